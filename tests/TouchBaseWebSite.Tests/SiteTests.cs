/*
 * Smoke tests load the home page and follow the error page's home link. Upload tests post files to
 * the CKEditor upload handler, read the script it answers with, then fetch the returned address or
 * check that none was given.
 */
using System.Net;

namespace TouchBaseWebSite.Tests;

public class SiteTests
{
    [Fact]
    public async Task Index_opens()
    {
        var page = await new Browser().Get("index.aspx");
        Assert.Equal(HttpStatusCode.OK, page.Status);
        Assert.NotNull(page.Document.GetElementById("form1"));
    }

    [Fact]
    public async Task Oops_home_link_without_a_role_goes_to_the_group_list()
    {
        var browser = new Browser();
        // Loaded in a fresh Browser with no role set, so the postback takes the no-role branch.
        var oops = await browser.Get("ErrorPages/Oops.aspx");
        var home = await browser.PostBack(oops, "lnkHome");
        // The answer is a 302, not a rendered page; only the end of its Location header is
        // checked.
        Assert.Equal(HttpStatusCode.Found, home.Status);
        Assert.EndsWith("/pages/GroupListDashboard.aspx", home.Location);
    }
}

public class UploadTests
{
    /// <summary>
    /// A single client is shared by every upload and fetch in this class.
    /// </summary>
    static readonly HttpClient Http = new();

    // Posts a file as CKEditor does, with function number 7, and returns the handler's answer.
    static async Task<string> Upload(byte[] content, string fileName)
    {
        var form = new MultipartFormDataContent
        {
            { new ByteArrayContent(content), "upload", fileName },
            { new StringContent("7"), "CKEditorFuncNum" },
        };
        // The handler's answer is a script that calls callFunction with the function number and an
        // address.
        return await (await Http.PostAsync(new Uri(Browser.Site, "Upload.ashx"), form)).Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task Uploaded_file_is_served_at_the_answered_address()
    {
        var answer = await Upload("upload test"u8.ToArray(), "my file.txt");
        // If the pattern doesn't match, Groups[1].Value is empty and the fetch below fails.
        var url = System.Text.RegularExpressions.Regex.Match(answer, @"callFunction\(""7"", ""([^""]+)""\)").Groups[1].Value;
        // The space in 'my file.txt' comes back as an underscore.
        Assert.Contains("/Documents/EntityInfo/my_file", url);
        Assert.Equal("upload test", await Http.GetStringAsync(url));
    }

    // A page the server would run is refused, and no address comes back for it.
    [Fact]
    public async Task Uploaded_page_is_refused()
    {
        var answer = await Upload("<%@ Page Language=\"C#\" %><%= 6 * 7 %>"u8.ToArray(), "page.aspx");
        // A refused file still gets a callFunction answer, but with an empty address as its second
        // argument.
        Assert.Contains(@"callFunction(""7"", """", ", answer);
        Assert.DoesNotContain("Documents/EntityInfo", answer);
    }
}
