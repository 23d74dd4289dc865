using System.Text;
using System.Text.Json;

namespace TouchBaseWebSite.Tests;

// event_pay_v2.aspx and event_thank_you_v2.aspx through the Cashfree stand-in (ids 4000s).
public class EventTests
{
    /// <summary>
    /// All calls share one static client. Its base address ends in a slash, so relative paths such
    /// as "pg/orders" resolve under it.
    /// </summary>
    static readonly HttpClient Cf = new() { BaseAddress = new Uri("http://127.0.0.1:8482/") };

    static async Task<JsonElement> Cashfree(HttpMethod method, string path, object body = null)
    {
        var req = new HttpRequestMessage(method, path);
        req.Headers.Add("x-client-id", "cf-client");
        req.Headers.Add("x-client-secret", "cf-secret");
        req.Headers.Add("x-api-version", "2023-08-01");
        if (body != null) req.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
        var resp = await Cf.SendAsync(req);
        resp.EnsureSuccessStatusCode();
        return JsonSerializer.Deserialize<JsonElement>(await resp.Content.ReadAsStringAsync());
    }

    // Link 4001: member form for district 4001's clubs (T-shirt and food on); link 4002: guest form with name.
    static void Seed()
    {
        // The tbl_eventpayment_registration_type insert has no column list; its values are id,
        // link, name and amount. Type 4004 costs 0.5, which is below the gateway's minimum and is
        // used by the refused-order test. Link 4002 has district 0 and no T-shirt or food fields,
        // which makes it the guest form.
        Db.Exec("DELETE FROM tbl_eventpayment_memberpayment WHERE fk_eventpayment_id IN (4001, 4002, 4003);" +
                "DELETE FROM tbl_eventpayment_registration_type WHERE fk_eventpayment_id IN (4001, 4002);" +
                "DELETE FROM tbl_eventpayment_link WHERE pk_eventpayment_id IN (4001, 4002);" +
                "DELETE FROM tbl_member_master_profile WHERE pk_member_master_profile_id IN (4001, 4002);" +
                "DELETE FROM tbl_group_master WHERE pk_group_master_id IN (4001, 4002);" +
                "DELETE FROM tbl_district_master WHERE pk_district_master_id = 4001;" +
                "INSERT INTO tbl_district_master VALUES (4001, '3141');" +
                "INSERT INTO tbl_group_master (pk_group_master_id, fk_district_master_id, ClubName) VALUES (4001, 4001, 'RC Hills'), (4002, 4001, 'RC Lakeside');" +
                "INSERT INTO tbl_member_master_profile (pk_member_master_profile_id, fk_group_master_id, member_name, member_mobile, member_emailid) " +
                "VALUES (4001, 4002, 'Asha Rao', '9800000001', 'asha@example.org'), (4002, 4002, 'Kiran Das', '', '');" +
                "INSERT INTO tbl_eventpayment_link (pk_eventpayment_id, Title, FormType, fk_district_master_id, OrderID, isform, istshirtsize, isfood, isPersonalname) " +
                "VALUES (4001, 'District Conference', 0, 4001, 'EV', 1, 1, 1, 0), (4002, 'Open Run', 1, 0, 'RUN', 0, 0, 0, 1);" +
                "INSERT INTO tbl_eventpayment_registration_type VALUES (4001, 4001, 'Member', 2500), (4002, 4001, 'Couple', 4000), " +
                "(4003, 4002, 'Runner', 500), (4004, 4002, 'Token', 0.5);");
    }

    // The session id must be the stand-in's for the stored order.
    static async Task AssertOpensCheckout(Page page, int link)
    {
        Assert.Contains("openPay();", page.Html);
        // Takes the newest payment row for the link (highest pk_memberpayment_id), which is the
        // one the last Pay postback wrote.
        var orderId = (string)Db.Scalar("SELECT order_id FROM tbl_eventpayment_memberpayment WHERE fk_eventpayment_id = @l ORDER BY pk_memberpayment_id DESC LIMIT 1", ("@l", link));
        var order = await Cashfree(HttpMethod.Get, "pg/orders/" + orderId);
        Assert.Equal("ACTIVE", order.GetProperty("order_status").GetString());
        Assert.Equal(order.GetProperty("payment_session_id").GetString(), page.Document.QuerySelector("#hdn_session_id").GetAttribute("value"));
        Assert.Equal("sandbox", page.Document.QuerySelector("#hdn_XEnvironment").GetAttribute("value"));
    }

    [Fact]
    public async Task Member_form_opens_the_checkout_with_the_stand_ins_session()
    {
        Seed();
        var b = new Browser();
        var page = await b.Get("event_pay_v2.aspx?ID=4001&WID=4001");
        Assert.NotNull(page.Document.QuerySelector("#btn_back"));
        // The Back postback's result is checked and then dropped. page is not reassigned, so the
        // following postbacks continue from the form as first loaded.
        Assert.EndsWith("/weblink.aspx?WID=4001", (await b.PostBack(page, "btn_back")).Location);
        // The list starts with placeholder 0, then the clubs of district 4001: 4001 and 4002.
        Assert.Equal(new[] { "0", "4001", "4002" }, page.Document.QuerySelectorAll("#ddl_clublist option").Select(o => o.GetAttribute("value")));
        page = await b.PostBack(page, "ddl_clublist", new() { ["ddl_clublist"] = "4002" });
        page = await b.PostBack(page, "ddl_memberlist", new() { ["ddl_memberlist"] = "4001" });
        Assert.Equal("******0001", page.Document.QuerySelector("#lbl_mobilenumber").TextContent);
        Assert.Equal("a***@e******.org", page.Document.QuerySelector("#lbl_EmailId").TextContent);
        Assert.DoesNotContain("9800000001", page.Html);
        page = await b.PostBack(page, "ddl_registrationtype", new() { ["ddl_registrationtype"] = "4002" });
        // Type 4002 is Couple at 4000, shown with two decimals.
        Assert.Equal("4000.00", page.Document.QuerySelector("#lbl_Amount").TextContent);
        page = await b.PostBack(page, "btn_pay", new() { ["ddl_tshirtsize"] = "2", ["ddl_foodpreference"] = "1" });
        await AssertOpensCheckout(page, 4001);
        // The amount stored for member 4001 must be the chosen type's 4000.
        Assert.Equal(4000m, Convert.ToDecimal(Db.Scalar("SELECT amount FROM tbl_eventpayment_memberpayment WHERE fk_eventpayment_id = 4001 AND Fk_member_master_profile_id = 4001")));
    }

    // A member with no stored number, picked after one with a number, types one and pays.
    [Fact]
    public async Task Member_without_a_stored_number_types_one_and_pays()
    {
        Seed();
        var b = new Browser();
        var page = await b.Get("event_pay_v2.aspx?ID=4001");
        page = await b.PostBack(page, "ddl_clublist", new() { ["ddl_clublist"] = "4002" });
        page = await b.PostBack(page, "ddl_memberlist", new() { ["ddl_memberlist"] = "4001" });
        // Member 4001 is picked first, which disables the mobile box. Member 4002, who has an
        // empty mobile, is picked next, and the box must be enabled again rather than keep the
        // earlier state.
        page = await b.PostBack(page, "ddl_memberlist", new() { ["ddl_memberlist"] = "4002" });
        Assert.False(page.Document.QuerySelector("#txt_Mobilenumber").HasAttribute("disabled"));
        // The member now has no stored number or email, so the typed mobile and email are posted
        // together with the registration type and choices.
        page = await b.PostBack(page, "btn_pay", new()
        {
            ["ddl_registrationtype"] = "4001", ["ddl_tshirtsize"] = "2", ["ddl_foodpreference"] = "1",
            ["txt_Mobilenumber"] = "9800000002", ["txt_EmailID"] = "kiran@example.org",
        });
        await AssertOpensCheckout(page, 4001);
    }

    /// <summary>
    /// Link 4002 is opened without WID, so the guest form must show neither a back button nor a
    /// member list. The registration type is set by its own postback before Pay posts the typed
    /// payer fields.
    /// </summary>
    static async Task<Page> PayAsGuest(int type)
    {
        Seed();
        var b = new Browser();
        var page = await b.Get("event_pay_v2.aspx?ID=4002");
        Assert.Null(page.Document.QuerySelector("#btn_back"));
        Assert.Null(page.Document.QuerySelector("#ddl_memberlist"));
        page = await b.PostBack(page, "ddl_registrationtype", new() { ["ddl_registrationtype"] = type.ToString() });
        return await b.PostBack(page, "btn_pay", new() { ["txt_name"] = "Ravi Kumar", ["txt_Mobilenumber"] = "9876543210", ["txt_EmailID"] = "ravi@example.org" });
    }

    [Fact]
    public async Task Guest_form_opens_the_checkout()
    {
        var page = await PayAsGuest(4003);
        await AssertOpensCheckout(page, 4002);
        // The guest's typed name is stored on the payment row, since no member profile is
        // involved.
        Assert.Equal("Ravi Kumar", Db.Scalar("SELECT member_name FROM tbl_eventpayment_memberpayment WHERE fk_eventpayment_id = 4002"));
    }

    [Fact]
    public async Task A_refused_order_alerts_the_gateways_message()
    {
        var page = await PayAsGuest(4004);
        Assert.Contains("alert('order_amount : must be greater than or equal to 1.00.');", page.Html);
        Assert.DoesNotContain("openPay();", page.Html);
    }

    // A registration (link 4003) with an order the test creates at the stand-in.
    static async Task<(string url, long id)> Registration(bool markPaid)
    {
        var orderId = "EVT" + Guid.NewGuid().ToString("N")[..20];
        await Cashfree(HttpMethod.Post, "pg/orders", new
        {
            order_id = orderId, order_amount = 500, order_currency = "INR",
            customer_details = new { customer_id = "test4003", customer_phone = "+919876543210" }
        });
        if (markPaid) await Cashfree(HttpMethod.Post, $"test/orders/{orderId}/pay");
        // The insert and LAST_INSERT_ID() run in one batch, so the id read back is the row just
        // inserted.
        var id = Convert.ToInt64(Db.Scalar("INSERT INTO tbl_eventpayment_memberpayment (fk_eventpayment_id, member_name, amount, order_id) " +
                                           "VALUES (4003, 'Ravi Kumar', 500, @o); SELECT LAST_INSERT_ID();", ("@o", orderId)));
        // The URL has the same two parameters the return page reads: the gateway order id and the
        // registration row id.
        return ($"event_thank_you_v2.aspx?order_id={orderId}&fk_memberpayment_id={id}", id);
    }

    static async Task AssertReturnPage(string url, bool done)
    {
        var page = await new Browser().Get(url);
        // Exactly one of the done and not-done blocks must be rendered, whichever done asks for.
        Assert.Equal(done, page.Document.QuerySelector("#div_Done") != null);
        Assert.Equal(!done, page.Document.QuerySelector("#div_Not_Done") != null);
    }

    [Fact]
    public async Task Return_page_for_an_unpaid_order_is_not_done()
    {
        var (url, id) = await Registration(false);
        await AssertReturnPage(url, false);
        Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT paid_flag FROM tbl_eventpayment_memberpayment WHERE pk_memberpayment_id = @i", ("@i", id))));
    }

    [Fact]
    public async Task Return_page_for_a_paid_order_records_it()
    {
        var (url, id) = await Registration(true);
        await AssertReturnPage(url, true);
        Assert.Equal("PAID", Db.Scalar("SELECT order_status FROM tbl_eventpayment_memberpayment WHERE pk_memberpayment_id = @i AND paid_flag = 1", ("@i", id)));
    }

    [Fact]
    public async Task Return_page_for_an_unknown_order_is_not_done()
    {
        await AssertReturnPage("event_thank_you_v2.aspx?order_id=NOSUCH4003&fk_memberpayment_id=4003", false);
    }
}
