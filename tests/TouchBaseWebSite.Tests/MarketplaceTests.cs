/*
 * Tests Marketplace.aspx, comman.aspx and Thankyou.aspx on club 2001's payment links. Seed resets
 * the 2000-range rows, including two member payment rows that both already carry LongUrl. Because
 * those rows exist, comman.aspx updates a row and redirects to its stored address instead of
 * creating one. OpenMemberForm walks comman.aspx from club choice to member 2002's filled form,
 * and the two Pay tests continue from it. The Thankyou tests pass the gateway's return parameters
 * in the query string and check both the page blocks and the stored payment columns.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace TouchBaseWebSite.Tests
{
    // Marketplace.aspx, comman.aspx and Thankyou.aspx (ids 2000s).
    public class MarketplaceTests
    {
        /// <summary>
        /// Both seeded member payment rows store this address, so a successful Pay must redirect to
        /// exactly this value.
        /// </summary>
        const string LongUrl = "http://127.0.0.1:8481/@touchbase/2001/";

        // Club 2001 (district 3141) owns links 2001 (form with T-shirt and food, members of clubs 2001 and 2002) and 2002.
        static void Seed()
        {
            // The @u parameter fills both plongurl values. The tbl_member_master_profile insert
            // has no column list; its values are id, club, name, mobile and email. Link 2002 has
            // the form, T-shirt and food flags off.
            Db.Exec("DELETE FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id IN (2001, 2002);" +
                    "DELETE FROM tbl_instamojo_payment_link WHERE pk_payment_id IN (2001, 2002);" +
                    "DELETE FROM tbl_member_master_profile WHERE pk_member_master_profile_id IN (2001, 2002);" +
                    "DELETE FROM tbl_group_master WHERE pk_group_master_id IN (2001, 2002);" +
                    "DELETE FROM tbl_district_master WHERE pk_district_master_id = 2001;" +
                    "INSERT INTO tbl_district_master VALUES (2001, '3141');" +
                    "INSERT INTO tbl_group_master (pk_group_master_id, fk_district_master_id, ClubName, club_image) VALUES " +
                    "(2001, 2001, 'RC Hills', '/img/hills.png'), (2002, 2001, 'RC Lakeside', '');" +
                    "INSERT INTO tbl_instamojo_payment_link (pk_payment_id, fk_group_master_id, Title, pamount, isform, istshirtsize, isfood) VALUES " +
                    "(2001, 2001, 'Annual Gala', 1500, 1, 1, 1), (2002, 2001, 'Club Dues', 500, 0, 0, 0);" +
                    "INSERT INTO tbl_member_master_profile VALUES (2001, 2001, 'Asha Rao', '9800000001', 'asha@example.org'), " +
                    "(2002, 2002, 'Vikram Shah', '9800000002', 'vikram@example.org');" +
                    "INSERT INTO tbl_instamojo_clubuser_memberspayment_master (pk_memberpayment_id, Fk_payment_id, Fk_member_master_profile_id, fk_Club_id, plongurl) " +
                    "VALUES (2001, 2001, 2001, 2001, @u), (2002, 2001, 2002, 2002, @u);",
                ("@u", LongUrl));
        }

        // comman.aspx for link 2001 down to member 2002's form.
        static async Task<(Browser, Page)> OpenMemberForm()
        {
            Seed();
            var b = new Browser();
            var page = await b.Get("comman.aspx?PID=2001&ID=2001");
            Assert.Equal(200, (int)page.Status);
            // The list starts with placeholder 0, then both clubs of district 2001, which is the
            // district of the link's club.
            Assert.Equal(new[] { "0", "2001", "2002" }, page.Document.QuerySelectorAll("#ddl_clublist option").Select(o => o.GetAttribute("value")));
            page = await b.PostBack(page, "ddl_clublist", new() { ["ddl_clublist"] = "2002" });
            Assert.Equal("RC Lakeside", page.Document.QuerySelector("#lbl_clubname").TextContent);
            // Only club 2002's member appears, after the "-Select-" entry.
            Assert.Equal(new[] { "-Select-", "Vikram Shah" }, page.Document.QuerySelectorAll("#ddl_memberlist option").Select(o => o.TextContent));
            page = await b.PostBack(page, "ddl_memberlist", new() { ["ddl_memberlist"] = "2002" });
            // Picking member 2002 fills the mobile from the profile and shows the T-shirt, food
            // and Pay controls that link 2001 switches on.
            Assert.Equal("9800000002", page.Document.QuerySelector("#txt_Mobilenumber").GetAttribute("value"));
            Assert.NotNull(page.Document.QuerySelector("#ddl_tshirtsize"));
            Assert.NotNull(page.Document.QuerySelector("#ddl_foodpreference"));
            Assert.NotNull(page.Document.QuerySelector("#btn_pay"));
            return (b, page);
        }

        [Fact]
        public async Task Marketplace_lists_the_clubs_purposes()
        {
            Seed();
            // ID names the club. The page should show the club's name, its district number and its
            // logo path.
            var page = await new Browser().Get("Marketplace.aspx?ID=2001");
            Assert.Equal(200, (int)page.Status);
            Assert.Equal("RC Hills", page.Document.QuerySelector("#lbl_clubname").TextContent);
            Assert.Equal("3141", page.Document.QuerySelector("#lbl_districtnumber").TextContent);
            Assert.EndsWith("/img/hills.png", page.Document.QuerySelector("#img_logo").GetAttribute("src"));
            var links = page.Document.QuerySelectorAll("a.purpose").ToList();
            Assert.Equal(2, links.Count);
            Assert.Contains("Annual Gala", links[0].TextContent);
            // Each link's href carries the payment link id as PID and the club id as ID, in seeded
            // order: 2001, then 2002.
            Assert.Equal("comman.aspx?PID=2001&ID=2001", links[0].GetAttribute("href"));
            Assert.Equal("comman.aspx?PID=2002&ID=2001", links[1].GetAttribute("href"));
        }

        [Fact]
        public async Task Comman_saves_the_form_and_sends_the_member_to_the_payment_address()
        {
            var (b, page) = await OpenMemberForm();
            // The chosen size 3 and food Veg are saved on member 2002's existing row. The database
            // joins them with CONCAT into "3|Veg".
            page = await b.PostBack(page, "btn_pay", new() { ["ddl_tshirtsize"] = "3", ["ddl_foodpreference"] = "Veg" });
            Assert.Equal(LongUrl, page.Location);
            Assert.Equal("3|Veg", Db.Scalar("SELECT CONCAT(fk_tshirtsize_id, '|', foodtype) FROM tbl_instamojo_clubuser_memberspayment_master WHERE pk_memberpayment_id = 2002"));
        }

        [Fact]
        public async Task Comman_pay_with_a_required_field_empty_is_held_back()
        {
            var (b, page) = await OpenMemberForm();
            // A T-shirt size of "0" is the unselected value. The page must stay at 200 without
            // redirecting and leave both columns at their existing 0 values.
            page = await b.PostBack(page, "btn_pay", new() { ["ddl_tshirtsize"] = "0", ["ddl_foodpreference"] = "Veg" });
            Assert.Equal(200, (int)page.Status);
            Assert.Null(page.Location);
            Assert.Equal("0|0", Db.Scalar("SELECT CONCAT(fk_tshirtsize_id, '|', foodtype) FROM tbl_instamojo_clubuser_memberspayment_master WHERE pk_memberpayment_id = 2002"));
        }

        [Fact]
        public async Task Thankyou_records_the_payment()
        {
            Seed();
            var (request, payment) = await Instamojo.CreditedPayment();
            var page = await new Browser().Get($"Thankyou.aspx?GroupID=2001&fk_payment_id=2001&profile_id=2001&payment_id={payment}&payment_status=Credit&payment_request_id={request}");
            Assert.NotNull(page.Document.QuerySelector("#div_Done"));
            Assert.Null(page.Document.QuerySelector("#div_Not_Done"));
            // The payment id, status and request id are all stored on the member's row.
            Assert.Equal($"{payment}|Credit|{request}", Db.Scalar("SELECT CONCAT(payment_id, '|', payment_status, '|', payment_request_id) FROM tbl_instamojo_clubuser_memberspayment_master WHERE pk_memberpayment_id = 2001"));
        }

        [Fact]
        public async Task Thankyou_with_a_value_missing_or_a_payment_the_gateway_does_not_hold_shows_not_done()
        {
            Seed();
            foreach (var payment in new[] { "", "MOJO2001" })
            {
                var page = await new Browser().Get($"Thankyou.aspx?GroupID=2001&fk_payment_id=2001&profile_id=2001&payment_id={payment}&payment_status=Credit&payment_request_id=req2001");
                Assert.Null(page.Document.QuerySelector("#div_Done"));
                Assert.NotNull(page.Document.QuerySelector("#div_Not_Done"));
                Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id = 2001 AND payment_id IS NOT NULL"));
            }
        }
    }
}
