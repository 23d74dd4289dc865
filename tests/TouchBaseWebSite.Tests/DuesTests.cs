/*
 * Drives MembershipDuesPay.aspx and DistrictDuesThankyou.aspx through Browser and checks what they
 * render and what they write to the database. Seed puts back a fixed set of 3000-range rows at the
 * start of each test, so the tests can run in any order. OpenMember is the common opening for the
 * member tests. It loads dues 3001, checks the ViewState, picks member 3001 and returns the same
 * Browser and Page, so the next postback carries that page's form state. The district-dues tests
 * build a return URL from the District query plus a request and payment id, either a credited pair
 * from Instamojo.CreditedPayment or ids the gateway does not hold.
 */
using System.Text;
using Xunit;

namespace TouchBaseWebSite.Tests;

// MembershipDuesPay.aspx and DistrictDuesThankyou.aspx (ids 3000s).
public class DuesTests
{
    // Dues 3001: member profile 3001 (stored mobile) owes fees 3001 (annual) and 3002 (half yearly). Dues 3002 has no members.
    // District dues 3001: club member 3001 owes fee 3001 of fee type 2.
    static void Seed()
    {
        // Rows that name a dues, member or district-dues id are deleted before the rows they name.
        // The same ids are then inserted again, so a rerun starts from identical data. The
        // tbl_membershipdues_member, tbl_district_dues and tbl_districtdues_club_member inserts
        // give no column list, so they depend on each table's column order.
        Db.Exec("DELETE FROM tbl_membership_member_fees_paymentrequest WHERE fk_membershipdues_id IN (3001, 3002);" +
                "DELETE FROM tbl_membership_member_fees WHERE Pk_membership_member_fees_id IN (3001, 3002);" +
                "DELETE FROM tbl_membershipdues_member WHERE fk_membershipdues_id IN (3001, 3002);" +
                "DELETE FROM tbl_membershipdues WHERE pk_membershipdues_id IN (3001, 3002);" +
                "DELETE FROM tbl_districtdues_club_member_fees WHERE Pk_DistrictDues_club_member_fees_id = 3001;" +
                "DELETE FROM tbl_districtdues_club_member WHERE pk_DistrictDues_Club_member_id = 3001;" +
                "DELETE FROM tbl_district_dues WHERE pk_District_Dues_id = 3001;" +
                "INSERT INTO tbl_membershipdues (pk_membershipdues_id, Title, description) VALUES (3001, 'Dues 2026-27', 'Club dues'), (3002, 'Empty dues', '');" +
                "INSERT INTO tbl_membershipdues_member VALUES (3001, 3001, 3001, 'Meera Iyer', 1, '9811100001', 'meera@example.org');" +
                "INSERT INTO tbl_membership_member_fees (Pk_membership_member_fees_id, fk_membership_member_id, Feestypeflag, feestype, feesamount, Purpose) VALUES " +
                "(3001, 3001, 1, 'Annual', 2400, 'Membership dues annual'), (3002, 3001, 2, 'Half yearly', 1200, 'Membership dues half');" +
                "INSERT INTO tbl_district_dues VALUES (3001, 'District dues', NULL);" +
                "INSERT INTO tbl_districtdues_club_member VALUES (3001, 3001, 'RC Riverside', 'Kiran Das');" +
                "INSERT INTO tbl_districtdues_club_member_fees (Pk_DistrictDues_club_member_fees_id, fk_DistrictDues_Club_member_id, Feestypeflag, feestype, feesamount) " +
                "VALUES (3001, 3001, 2, 'District dues', 900);");
    }

    /// <summary>
    /// Each member test starts here, so it reseeds first. It checks the state that Pay and Back
    /// rely on: member 3001 selected, the stored mobile locked, and both fee types offered.
    /// </summary>
    static async Task<(Browser, Page)> OpenMember()
    {
        Seed();
        var b = new Browser();
        var page = await b.Get("MembershipDuesPay.aspx?ID=3001&WID=3001");
        Assert.Equal(200, (int)page.Status);
        Assert.Equal("Dues 2026-27", page.Document.QuerySelector("#lbl_title").TextContent);
        // The gateway's bearer token stays on the server: the ViewState the browser holds carries none.
        var viewState = Encoding.UTF8.GetString(Convert.FromBase64String(page.Document.QuerySelector("#__VIEWSTATE").GetAttribute("value")));
        // The decoded ViewState must contain no run of 32 lowercase hex digits.
        Assert.DoesNotMatch("[0-9a-f]{32}", viewState);
        // Choosing member 3001 should fill the name from the stored row. It should also disable
        // the mobile box, because that member has a stored number.
        page = await b.PostBack(page, "ddl_memberlist", new() { ["ddl_memberlist"] = "3001" });
        Assert.Equal("Meera Iyer", page.Document.QuerySelector("#txt_name").GetAttribute("value"));
        Assert.True(page.Document.QuerySelector("#txt_Mobilenumber").HasAttribute("disabled"));
        // The radio values are the fee row ids, in the order seeded: 3001 annual, then 3002 half
        // yearly.
        Assert.Equal(new[] { "3001", "3002" }, page.Document.QuerySelectorAll("#rdo_feestype input").Select(i => i.GetAttribute("value")));
        return (b, page);
    }

    [Fact]
    public async Task Pay_creates_the_request_and_goes_to_the_gateway()
    {
        var (b, page) = await OpenMember();
        // Fee 3002 is the half-yearly fee of 1200, with the purpose "Membership dues half".
        page = await b.PostBack(page, "btn_pay", new() { ["rdo_feestype"] = "3002" });
        Assert.StartsWith("http://127.0.0.1:8481/@touchbase/", page.Location);
        // The address the browser is sent to must be the one saved on the payment request row for
        // that fee.
        Assert.Equal(page.Location, Db.Scalar("SELECT plongurl FROM tbl_membership_member_fees_paymentrequest WHERE fk_membership_member_fees_id = 3002"));
        var gateway = await b.Get(page.Location);
        Assert.Contains("Membership dues half", gateway.Html);
        // The seeded amount 1200 appears at the gateway with two decimals. The stored mobile
        // 9811100001 appears with +91 in front.
        Assert.Contains("1200.00", gateway.Html);
        Assert.Contains("+919811100001", gateway.Html);
        Assert.NotNull(gateway.Document.QuerySelector("#unpaid"));
    }

    [Fact]
    public async Task Pay_with_no_fee_type_reaches_no_gateway()
    {
        var (b, page) = await OpenMember();
        // No rdo_feestype is posted, so no fee is chosen. The page must answer 200 with no
        // redirect and write no payment request for dues 3001.
        page = await b.PostBack(page, "btn_pay");
        Assert.Equal(200, (int)page.Status);
        Assert.Null(page.Location);
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM tbl_membership_member_fees_paymentrequest WHERE fk_membershipdues_id = 3001")));
    }

    [Fact]
    public async Task Back_returns_to_the_web_link()
    {
        var (b, page) = await OpenMember();
        page = await b.PostBack(page, "btn_back");
        // The WID of 3001 from the opening query string is carried into the back link.
        Assert.EndsWith("/weblink.aspx?WID=3001", page.Location);
    }

    [Fact]
    public async Task Dues_with_no_members_show_no_data()
    {
        Seed();
        // Dues 3002 has no member rows, so the page should show the no-data panel and no event
        // panel. No WID is given here.
        var page = await new Browser().Get("MembershipDuesPay.aspx?ID=3002");
        Assert.NotNull(page.Document.QuerySelector("#pnl_nodata"));
        Assert.Null(page.Document.QuerySelector("#pnl_event"));
    }

    /// <summary>
    /// The district, fee, club member and fee type ids match the Seed rows, and the status is
    /// already Credit. Each test appends only id and, in some tests, payment_id.
    /// </summary>
    const string District = "DistrictDuesThankyou.aspx?fk_District_Dues_id=3001&Pk_DistrictDues_club_member_fees_id=3001" +
                            "&fk_DistrictDues_Club_member_id=3001&Feestype=2&payment_status=Credit";

    [Fact]
    public async Task District_dues_return_records_the_payment()
    {
        Seed();
        var (request, payment) = await Instamojo.CreditedPayment();
        var page = await new Browser().Get(District + $"&id={request}&payment_id={payment}");
        Assert.NotNull(page.Document.QuerySelector("#div_Done"));
        Assert.Null(page.Document.QuerySelector("#div_Not_Done"));
        // Success means fee row 3001 is marked paid and stores the gateway's payment id.
        Assert.Equal(payment, Db.Scalar("SELECT payment_id FROM tbl_districtdues_club_member_fees WHERE Is_paid = 1 AND Pk_DistrictDues_club_member_fees_id = 3001"));
    }

    [Fact]
    public async Task District_dues_return_with_a_value_missing_records_nothing()
    {
        Seed();
        // There is no payment_id at all, so the page must show not done and leave Is_paid at 0.
        var page = await new Browser().Get(District + "&id=req3001");
        Assert.NotNull(page.Document.QuerySelector("#div_Not_Done"));
        Assert.Null(page.Document.QuerySelector("#div_Done"));
        Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT Is_paid FROM tbl_districtdues_club_member_fees WHERE Pk_DistrictDues_club_member_fees_id = 3001")));
    }

    // The return address alone proves nothing: the gateway must hold the payment as credited, for that request.
    [Fact]
    public async Task District_dues_return_the_gateway_does_not_confirm_records_nothing()
    {
        Seed();
        var (request, payment) = await Instamojo.CreditedPayment();
        var (other, _) = await Instamojo.CreditedPayment();
        // First case: a real request paired with an unknown payment id. Second case: a credited
        // payment presented under a different credited request. Each run uses a fresh Browser, and
        // after each one fee 3001 must still be unpaid.
        foreach (var query in new[] { $"&id={request}&payment_id=MOJO3001", $"&id={other}&payment_id={payment}" })
        {
            var page = await new Browser().Get(District + query);
            Assert.NotNull(page.Document.QuerySelector("#div_Not_Done"));
            Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT Is_paid FROM tbl_districtdues_club_member_fees WHERE Pk_DistrictDues_club_member_fees_id = 3001")));
        }
    }
}
