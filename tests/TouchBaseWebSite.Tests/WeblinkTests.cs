/*
 * Tests seed web links and their child links into the database, then load weblink.aspx and
 * weblinkchild.aspx and check headings, sub-link lists and button, logo and PDF addresses. AddLink
 * clears a link's children and the link itself and reinserts it in group 7. AddChild only inserts,
 * so it must follow AddLink for the same link. Files of group 7 are expected under
 * Documents/Weblink/Group7 at the absolute Base address.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace TouchBaseWebSite.Tests
{
    public class WeblinkTests
    {
        /// <summary>
        /// Logos and PDFs come back as absolute addresses starting with this, unlike the relative
        /// child-page links.
        /// </summary>
        const string Base = "http://127.0.0.1:8480/";

        static void AddLink(int id, int isPdf, string url = null, string pdf = null)
        {
            // Children go first, in descending id order, so among the seeded rows a grandchild
            // such as 1003 is removed before the parent 1001 it points to. A null url or pdf is
            // stored as a null column.
            Db.Exec("DELETE FROM tbl_weblink_child WHERE fk_weblink_id = @id ORDER BY pk_weblink_child_id DESC;" +
                    "DELETE FROM tbl_weblink WHERE pk_weblink_id = @id;" +
                    "INSERT INTO tbl_weblink (pk_weblink_id, fk_group_master_id, link_title, aboutweblink, isPdf, link_url, PdffileName, Mainbtntext) " +
                    "VALUES (@id, 7, @t, '<p>About it</p>', @p, @u, @f, 'Go');",
                ("@id", id), ("@t", "Link " + id), ("@p", isPdf), ("@u", url), ("@f", pdf));
        }

        /// <summary>
        /// parent null makes a direct sub-link of the web link; a child id makes it that child's
        /// own link.
        /// </summary>
        static void AddChild(int id, int weblinkId, int? parent, string title, string logo = null, string pdf = null)
        {
            Db.Exec("INSERT INTO tbl_weblink_child (pk_weblink_child_id, fk_weblink_id, fk_parent_child_id, Title, aboutchildweblink, pdffile, logo_image) " +
                    "VALUES (@id, @w, @pa, @t, 'About child', @f, @l);",
                ("@id", id), ("@w", weblinkId), ("@pa", parent), ("@t", title), ("@f", pdf), ("@l", logo));
        }

        [Fact]
        public async Task Sub_links_show_with_their_logos_or_noimg()
        {
            AddLink(1001, 3, "https://example.org/x");
            AddChild(1001, 1001, null, "With logo", "logo1.png");
            AddChild(1002, 1001, null, "No logo");
            // Shares the link 1001 with the child of the same id, but its parent makes it a
            // grandchild.
            AddChild(1003, 1001, 1001, "Grandchild"); // a sub-link's own link, not on the web link page

            var page = await new Browser().Get("weblink.aspx?ID=1001");
            Assert.Equal(200, (int)page.Status);
            Assert.Equal("Link 1001", page.Document.QuerySelector("#lbl_mainheading").TextContent);
            var links = page.Document.QuerySelectorAll("#div_sublinks a").ToList();
            // Only the two direct sub-links are listed; the grandchild 1003 is left out.
            Assert.Equal(2, links.Count);
            Assert.Equal("weblinkchild.aspx?CID=1001", links[0].GetAttribute("href"));
            Assert.Contains("With logo", links[0].TextContent);
            Assert.Equal(Base + "Documents/Weblink/Group7/logo1.png", links[0].QuerySelector("img").GetAttribute("src"));
            Assert.Equal("weblinkchild.aspx?CID=1002", links[1].GetAttribute("href"));
            // A sub-link without a logo falls back to Images/noimg.png.
            Assert.Equal(Base + "Images/noimg.png", links[1].QuerySelector("img").GetAttribute("src"));

            // the back buttons of the payment pages come with WID
            var back = await new Browser().Get("weblink.aspx?WID=1001");
            Assert.Equal("Link 1001", back.Document.QuerySelector("#lbl_mainheading").TextContent);
        }

        /// <summary>
        /// Cases: isPdf 0 renders no button; 1 appends &amp;WID to link_url; 2 points at the PDF in
        /// the group folder; 3 uses link_url as it stands.
        /// </summary>
        [Theory]
        [InlineData(0, null)]
        [InlineData(1, "Pay.aspx?PID=5&WID=1010")]
        [InlineData(2, Base + "Documents/Weblink/Group7/guide.pdf")]
        [InlineData(3, "https://example.org/page")]
        public async Task Main_button_address_follows_isPdf(int isPdf, string expected)
        {
            // Only case 1 gets the relative Pay.aspx?PID=5 address, which already has a query, so
            // WID is joined with &.
            AddLink(1010, isPdf, isPdf == 1 ? "Pay.aspx?PID=5" : "https://example.org/page", "guide.pdf");
            var page = await new Browser().Get("weblink.aspx?ID=1010");
            var btn = page.Document.QuerySelector("#href_mainbtntext");
            if (expected == null) Assert.Null(btn);
            else Assert.Equal(expected, btn.GetAttribute("href"));
        }

        [Fact]
        public async Task Unknown_id_shows_no_data_panel()
        {
            // Removes any 1999 rows left behind, so the ID is surely unknown.
            Db.Exec("DELETE FROM tbl_weblink_child WHERE fk_weblink_id = 1999; DELETE FROM tbl_weblink WHERE pk_weblink_id = 1999;");
            var page = await new Browser().Get("weblink.aspx?ID=1999");
            Assert.Equal(200, (int)page.Status);
            Assert.NotNull(page.Document.QuerySelector("#pnl_nodata"));
            Assert.Null(page.Document.QuerySelector("#pnl_event"));
        }

        [Fact]
        public async Task Child_with_pdf_embeds_it()
        {
            // isPdf 0 with no url or pdf, since only the child page is under test.
            AddLink(1020, 0);
            AddChild(1020, 1020, null, "Child doc", null, "doc.pdf");
            // Child 1021 hangs under child 1020, so it shows on 1020's page as one of its own
            // links.
            AddChild(1021, 1020, 1020, "Own link", "own.png");

            var page = await new Browser().Get("weblinkchild.aspx?CID=1020");
            Assert.Equal("Child doc", page.Document.QuerySelector("#lbl_mainheading").TextContent);
            // A child with a pdffile embeds it in an object element inside pnl_pdf.
            var obj = page.Document.QuerySelector("#pnl_pdf object");
            Assert.Equal(Base + "Documents/Weblink/Group7/doc.pdf", obj.GetAttribute("data"));
            Assert.Equal("application/pdf", obj.GetAttribute("type"));
            var own = page.Document.QuerySelector("a[href='weblinkchild.aspx?CID=1021']");
            Assert.Equal(Base + "Documents/Weblink/Group7/own.png", own.QuerySelector("img").GetAttribute("src"));
        }
    }
}
