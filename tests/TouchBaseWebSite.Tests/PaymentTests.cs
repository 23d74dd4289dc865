/*
 * Tests walk the payment options page as a user would. They seed UPI apps, their handles and banks
 * straight into the database, then chain postbacks through a Browser helper. Each step gets a new
 * Page, and the next step must post from that Page, so the order of calls matters. After each
 * step, the tests check which panels the server rendered and what the chosen option filled in.
 */
using System.Net;

namespace TouchBaseWebSite.Tests;

// Payment.aspx, the payment options page (ids 5000s).
public class PaymentTests
{
    // Clicks the link button whose text is the given text.
    static Task<Page> Click(Browser b, Page page, string text) =>
        b.PostBack(page, page.Document.QuerySelectorAll("a").First(a => a.TextContent.Trim() == text).Id);

    /// <summary>
    /// A hidden panel is judged by its element being absent from the returned HTML, not by any
    /// style on it, so Shown is false for panels the server left out.
    /// </summary>
    static bool Shown(Page page, string id) => page.Document.GetElementById(id) != null;

    [Fact]
    public async Task Upi_app_shows_its_logo_and_only_its_handles()
    {
        // Handles are deleted before the apps they point to through fk_upi_id, and both are
        // deleted before inserting, so the test can run again on the same database. App 5001 gets
        // two handles and app 5002 one, so a leak from the other app would show.
        Db.Exec("DELETE FROM tbl_upi_tag WHERE pk_tag_id IN (5001, 5002, 5003);" +
                "DELETE FROM tbl_upi WHERE pk_upi_id IN (5001, 5002);" +
                "INSERT INTO tbl_upi (pk_upi_id, upi_name, upi_image) VALUES (5001, 'Test Pay 5001', 'images/upi/t5001.png'), (5002, 'Test Pay 5002', 'images/upi/t5002.png');" +
                "INSERT INTO tbl_upi_tag (pk_tag_id, fk_upi_id, upi_tag_name) VALUES (5001, 5001, '@tp1'), (5002, 5001, '@tp1b'), (5003, 5002, '@tp2');");
        var b = new Browser();
        var page = await b.Get("Payment.aspx");
        Assert.Equal(HttpStatusCode.OK, page.Status);

        // Choosing UPI opens the QR code panel first and drops the options panel; the app list is
        // one more postback away.
        page = await Click(b, page, "UPI");
        Assert.True(Shown(page, "pnl_QR_code"));
        Assert.False(Shown(page, "pnl_PaymentOption"));

        page = await b.PostBack(page, "lnk_From_QR_Code_To_UPIList");
        Assert.False(Shown(page, "pnl_QR_code"));
        Assert.True(Shown(page, "pnl_UPI_Options"));

        page = await Click(b, page, "Test Pay 5001");
        Assert.False(Shown(page, "pnl_UPI_Options"));
        // Picking an app puts its logo path into the image and its id into the hidden field the
        // later steps read.
        Assert.Equal("images/upi/t5001.png", page.Document.GetElementById("img_UIPID").GetAttribute("src"));
        Assert.Equal("5001", page.Document.GetElementById("hdn_UPID_Option").GetAttribute("value"));
        // Assert.Equal on sequences checks order and count, so the list must hold exactly 5001's
        // handles in id order, with '@tp2' of app 5002 absent.
        var tags = page.Document.QuerySelectorAll("#ddl_UPIID_tag_list option");
        Assert.Equal(new[] { "5001", "5002" }, tags.Select(o => o.GetAttribute("value")));
        Assert.Equal(new[] { "@tp1", "@tp1b" }, tags.Select(o => o.TextContent));
    }

    [Fact]
    public async Task Shipped_upi_app_logos_are_images()
    {
        var b = new Browser();
        // Reaches the UPI app list by the same two steps as the test above: UPI, then the link
        // from the QR code panel.
        var page = await b.PostBack(await Click(b, await b.Get("Payment.aspx"), "UPI"), "lnk_From_QR_Code_To_UPIList");
        // Leaves out apps named 'Test Pay…' seeded by other tests, so only logos shipped with the
        // site are fetched; each src is resolved against the page URL, so relative paths work.
        var logos = page.Document.QuerySelectorAll("#dl_UPIlist img")
            .Where(i => !i.GetAttribute("alt").StartsWith("Test Pay")).Select(i => new Uri(page.Url, i.GetAttribute("src"))).ToList();
        Assert.NotEmpty(logos);
        // Redirects are not followed, so a logo that redirects elsewhere fails on its status
        // instead of passing on the page it lands on.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        foreach (var logo in logos)
        {
            var answer = await http.GetAsync(logo);
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            // A missing Content-Type gives null here, which fails the check just as a non-image
            // type does.
            Assert.StartsWith("image/", answer.Content.Headers.ContentType?.MediaType);
        }
    }

    [Fact]
    public async Task Net_banking_lists_banks_after_choose_bank()
    {
        Db.Exec("DELETE FROM tbl_bank WHERE pk_bank_id = 5001;" +
                "INSERT INTO tbl_bank (pk_bank_id, Bank_Name) VALUES (5001, 'Test Bank 5001');");
        var b = new Browser();
        var page = await Click(b, await b.Get("Payment.aspx"), "Net Banking");
        Assert.True(Shown(page, "pnl_netbanking"));
        var options = page.Document.QuerySelectorAll("#ddl_Netbanking_banklist option");
        // The first option is the placeholder with value 0, ahead of any bank rows such as the
        // seeded 'Test Bank 5001'.
        Assert.Equal(("0", "-Choose bank-"), (options[0].GetAttribute("value"), options[0].TextContent));
        Assert.Contains(options, o => o.GetAttribute("value") == "5001" && o.TextContent == "Test Bank 5001");
    }

    [Fact]
    public async Task Card_change_link_goes_back_to_the_options()
    {
        var b = new Browser();
        var page = await Click(b, await b.Get("Payment.aspx"), "Debit / Credit Card");
        Assert.True(Shown(page, "pnl_card_section"));
        Assert.False(Shown(page, "pnl_PaymentOption"));

        // A card number is posted along with the change link, so going back must still work after
        // the card form has been filled in.
        page = await b.PostBack(page, "lnk_change_card_to_paymentoption", new() { ["txt_card_number"] = "4111111111111111" });
        Assert.False(Shown(page, "pnl_card_section"));
        Assert.True(Shown(page, "pnl_PaymentOption"));
        // The option links are rendered again, so the user can pick another method.
        Assert.NotNull(page.Document.QuerySelectorAll("a").FirstOrDefault(a => a.TextContent.Trim() == "UPI"));
    }
}
