using System.Net;

namespace TouchBaseWebSite.Tests;

// Pay.aspx and successfully.aspx (ids 2900s), against the Instamojo stand-in on 8481.
public class PayTests
{
    const string StandIn = "http://127.0.0.1:8481/@touchbase/";

    // Districts 2901/2902, clubs 2901 and 2902 in district 2901, member 2901 of club 2901.
    // Link 2901: member form for all districts with a T-shirt size; link 2902: guest form (FormType 1).
    static void AddRows()
    {
        // The request rows go first, since they name the links deleted after them. The "DELETE r
        // FROM ... r" alias form is MySQL multi-table delete syntax. In the link rows, 2901 sets
        // IsForAllDistricts and a T-shirt size. 2902 sets FormType 1 and every personal field,
        // including district number and club name.
        Db.Exec("DELETE r FROM tbl_instamojo_memberpayment_request r WHERE r.Fk_payment_id IN (2901, 2902);" +
                "DELETE FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id IN (2901, 2902);" +
                "DELETE FROM tbl_instamojo_payment_link WHERE pk_payment_id IN (2901, 2902);" +
                "DELETE FROM tbl_member_master_profile WHERE pk_member_master_profile_id = 2901;" +
                "DELETE FROM tbl_group_master WHERE pk_group_master_id IN (2901, 2902);" +
                "DELETE FROM tbl_district_master WHERE pk_district_master_id IN (2901, 2902);" +
                "INSERT INTO tbl_district_master VALUES (2901, '2901-A'), (2902, '2902-B');" +
                "INSERT INTO tbl_group_master (pk_group_master_id, fk_district_master_id, ClubName) VALUES (2901, 2901, 'RC Pay One'), (2902, 2901, 'RC Pay Two');" +
                "INSERT INTO tbl_member_master_profile (pk_member_master_profile_id, fk_group_master_id, member_name, member_mobile, member_emailid) " +
                "VALUES (2901, 2901, 'Meera Pay', '9811122233', 'meera@example.org');" +
                "INSERT INTO tbl_instamojo_payment_link (pk_payment_id, fk_group_master_id, Title, pamount, isform, istshirtsize, IsForAllDistricts, FormType, " +
                "isPersonalname, isPersonalmobile, isPersonalemailid, isPersonaldistrictnumber, isPersonalclubname) VALUES " +
                "(2901, 2901, 'Pay Gala', 1200, 1, 1, 1, 0, 1, 1, 1, 0, 0), (2902, 2901, 'Guest Pass', 300, 0, 0, 0, 1, 1, 1, 1, 1, 1);");
    }

    /// <summary>
    /// Every guest field is posted, along with country code choice "1". Only the mobile varies, so
    /// one test can send a number the gateway refuses.
    /// </summary>
    static Task<Page> PayAsGuest(Browser b, Page page, string mobile) => b.PostBack(page, "btn_pay", new()
    {
        ["txt_name"] = "Guest Payer", ["ddl_personalcountrycode"] = "1", ["txt_Mobilenumber"] = mobile,
        ["txt_EmailID"] = "guest@example.org", ["txt_DistrictNumber"] = "3141", ["txt_ClubName"] = "RC Elsewhere",
    });

    [Fact]
    public async Task Member_form_goes_to_the_stand_in_long_url()
    {
        AddRows();
        var b = new Browser();
        // WID is used only to build the back link checked below.
        var page = await b.Get("Pay.aspx?ID=2901&WID=1001");
        Assert.Equal("Pay Gala", page.Document.QuerySelector("#lbl_title").TextContent);
        // District 2901 holds clubs 2901 and 2902, listed after placeholder 0.
        page = await b.PostBack(page, "ddl_district_list", new() { ["ddl_district_list"] = "2901" });
        Assert.Equal(new[] { "0", "2901", "2902" }, page.Document.QuerySelectorAll("#ddl_clublist option").Select(o => o.GetAttribute("value")));
        // posted in page order, club before member, as a browser does
        page = await b.PostBack(page, "ddl_clublist", new() { ["ddl_clublist"] = "2901" });
        page = await b.PostBack(page, "ddl_memberlist", new() { ["ddl_memberlist"] = "2901" });
        Assert.Equal("Meera Pay", page.Document.QuerySelector("#txt_name").GetAttribute("value"));
        Assert.Equal("9811122233", page.Document.QuerySelector("#txt_Mobilenumber").GetAttribute("value"));

        // The Back result is checked and then dropped. page still holds the member-selected form,
        // which Pay posts next.
        var back = await b.PostBack(page, "btn_back");
        // Only the last path segment is compared, so the host part of the redirect does not
        // matter.
        Assert.Equal("weblink.aspx?WID=1001", back.Location?.Split('/').Last());

        var paid = await b.PostBack(page, "btn_pay", new() { ["ddl_tshirtsize"] = "3" });
        Assert.Equal(HttpStatusCode.Found, paid.Status);
        Assert.StartsWith(StandIn, paid.Location);
        Assert.Equal(paid.Location, Db.Scalar("SELECT plongurl FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id = 2901 AND Fk_member_master_profile_id = 2901"));
        Assert.Equal(3, Convert.ToInt32(Db.Scalar("SELECT fk_tshirtsize_id FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id = 2901")));

        var request = await new HttpClient().GetStringAsync(paid.Location);
        Assert.Contains("1200.00", request);
        Assert.Contains("+919811122233", request);
        Assert.Contains("unpaid", request);
    }

    [Fact]
    public async Task Guest_form_saves_the_payer_and_goes_to_the_long_url()
    {
        AddRows();
        var b = new Browser();
        var page = await b.Get("Pay.aspx?ID=2902");
        Assert.Null(page.Document.QuerySelector("#ddl_memberlist"));
        Assert.Null(page.Document.QuerySelector("#btn_back"));
        var paid = await PayAsGuest(b, page, "9822233344");
        Assert.Equal(HttpStatusCode.Found, paid.Status);
        Assert.StartsWith(StandIn, paid.Location);
        // A guest row has no member profile. It stores the typed name, the typed club name and the
        // long URL the browser was sent to.
        Assert.Equal("Guest Payer|RC Elsewhere|" + paid.Location, Db.Scalar(
            "SELECT CONCAT(personal_name, '|', clubnamestr, '|', plongurl) FROM tbl_instamojo_clubuser_memberspayment_master " +
            "WHERE Fk_payment_id = 2902 AND Fk_member_master_profile_id IS NULL"));
    }

    // The gateway answers 400 for the phone: the page alerts its error and stores no request.
    [Fact]
    public async Task Mobile_number_refused_by_the_gateway_alerts()
    {
        AddRows();
        var b = new Browser();
        var page = await PayAsGuest(b, await b.Get("Pay.aspx?ID=2902"), "1234567890");
        Assert.Equal(HttpStatusCode.OK, page.Status);
        Assert.Contains("alert('Enter valid mobile number.')", page.Html);
        // The payer row is still written, but with an empty long URL, and no request row exists
        // for link 2902.
        Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM tbl_instamojo_memberpayment_request WHERE Fk_payment_id = 2902"));
        Assert.Equal("", Db.Scalar("SELECT plongurl FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id = 2902"));
    }

    [Fact]
    public async Task Successfully_records_the_payment_or_shows_not_done()
    {
        AddRows();
        var (request, payment) = await Instamojo.CreditedPayment();
        Db.Exec("INSERT INTO tbl_instamojo_clubuser_memberspayment_master (pk_memberpayment_id, Fk_payment_id, Fk_member_master_profile_id, fk_Club_id) " +
                "VALUES (2901, 2901, 2901, 2901);" +
                "INSERT INTO tbl_instamojo_memberpayment_request (fk_memberpayment_id, Fk_payment_id, Fk_member_master_profile_id, pid, pamount, " +
                "psend_sms, psend_email, pallow_repeated_payments, pmark_fulfilled) VALUES (2901, 2901, 2901, @r, 1200, 0, 0, 0, 1);", ("@r", request));
        // The query names the member payment row and request but has no payment_id yet. Each case
        // appends its own.
        var query = "successfully.aspx?fk_payment_id=2901&profile_id=2901&pk_memberpayment_id=2901&payment_status=Credit&payment_request_id=" + request;

        // no payment id, then one the gateway does not hold
        foreach (var notDone in new[] { query, query + "&payment_id=MOJO2901" })
        {
            var page = await new Browser().Get(notDone);
            Assert.NotNull(page.Document.QuerySelector("#div_Not_Done"));
            Assert.Null(page.Document.QuerySelector("#div_Done"));
        }

        // Only the credited payment id shows done and stores "payment id|Credit" on row 2901.
        var done = await new Browser().Get(query + "&payment_id=" + payment);
        Assert.NotNull(done.Document.QuerySelector("#div_Done"));
        Assert.Null(done.Document.QuerySelector("#div_Not_Done"));
        Assert.Equal(payment + "|Credit", Db.Scalar("SELECT CONCAT(payment_id, '|', payment_status) FROM tbl_instamojo_clubuser_memberspayment_master WHERE pk_memberpayment_id = 2901"));
    }
}
