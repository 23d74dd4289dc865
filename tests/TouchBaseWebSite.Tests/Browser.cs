/*
 * Test helpers that drive the running web site over HTTP and set up data around it. Browser sends
 * every request through one cookie store and wraps each response as a Page with its status, body,
 * Location header, request URI and parsed document. A test calls Get, then PostBack on each Page
 * it gets back, which rebuilds from the first form what a browser would post. Instamojo gets a
 * bearer token from the local payment service on port 8481, creates a payment request and pays it.
 * Db runs parameterised SQL against the test MySQL database.
 */
using System.Net;
using System.Text.Json;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using MySqlConnector;

namespace TouchBaseWebSite.Tests;

// A page as the browser got it: status, body, redirect target and the parsed document.
public sealed class Page
{
    public HttpStatusCode Status;
    public string Html;
    public string Location;
    /// <summary>
    /// This is the URI that was requested; redirects are not followed, so it is never a redirect
    /// target.
    /// </summary>
    public Uri Url;
    public IHtmlDocument Document;
}

// Drives the running site as a browser does: keeps cookies, and posts a form back with its hidden fields,
// inputs and selected options, naming the control that raised the postback.
public sealed class Browser
{
    /// <summary>
    /// TOUCHBASE_URL overrides the default; paths given to Get resolve against this base.
    /// </summary>
    public static readonly Uri Site = new(Environment.GetEnvironmentVariable("TOUCHBASE_URL") ?? "http://127.0.0.1:8480/");
    /// <summary>
    /// Redirects are not followed so a test can read the Status and Location of a redirect; the
    /// cookie container keeps session cookies for this instance only.
    /// </summary>
    readonly HttpClient http = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(2) };

    public Task<Page> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Site, path)));

    public Task<Page> PostBack(Page page, string raiser, Dictionary<string, string> fields = null)
    {
        var form = page.Document.Forms[0];
        // A control is named by its server ID, its client id or its posted name; a link button posts its target.
        string NameOf(string key)
        {
            // An exact id or name match wins; otherwise a suffix after "_" or "$" matches, e.g.
            // key btnPay finds ctl00$Main$btnPay.
            var e = page.Document.All.FirstOrDefault(x => x.Id == key || x.GetAttribute("name") == key)
                ?? page.Document.All.FirstOrDefault(x => (x.Id ?? "").EndsWith("_" + key) || (x.GetAttribute("name") ?? "").EndsWith("$" + key));
            var href = e?.GetAttribute("href") ?? "";
            if (e?.GetAttribute("name") is string n) return n;
            // For href javascript:__doPostBack('ctl00$Main$lnkNext',''), splitting on quotes gives
            // ctl00$Main$lnkNext at index 1.
            if (href.Contains("__doPostBack(")) return WebUtility.HtmlDecode(href).Split('\'')[1];
            return key;
        }
        var values = new List<KeyValuePair<string, string>>();
        foreach (var e in form.Elements)
        {
            var name = e.GetAttribute("name");
            // As in a browser, controls with no name and disabled controls are not posted.
            if (string.IsNullOrEmpty(name) || e.HasAttribute("disabled")) continue;
            switch (e)
            {
                // Only the raising button is posted, so the server sees which button was clicked.
                case IHtmlInputElement i when i.Type is "submit" or "button" or "image" or "reset":
                    if (name == NameOf(raiser)) values.Add(new(name, i.Value));
                    break;
                case IHtmlInputElement i when i.Type is "checkbox" or "radio":
                    if (i.IsChecked) values.Add(new(name, i.GetAttribute("value") ?? "on"));
                    break;
                case IHtmlInputElement i:
                    values.Add(new(name, i.Value));
                    break;
                case IHtmlSelectElement s:
                    // A select with no selected option posts its first option; a select with no
                    // options posts nothing.
                    var o = s.Options.FirstOrDefault(x => x.IsSelected) ?? s.Options.FirstOrDefault();
                    if (o != null) values.Add(new(name, o.Value));
                    break;
                case IHtmlTextAreaElement t:
                    values.Add(new(name, t.Value));
                    break;
            }
        }
        var set = new Dictionary<string, string>();
        // Caller keys go through NameOf too, so a test can name a field by its server ID.
        foreach (var f in fields ?? new()) set[NameOf(f.Key)] = f.Value;
        // A raiser that is not a posted button, such as a link button, is sent through
        // __EVENTTARGET; TryAdd keeps an __EVENTARGUMENT the caller gave.
        if (!values.Any(v => v.Key == NameOf(raiser)))
        {
            set["__EVENTTARGET"] = NameOf(raiser);
            set.TryAdd("__EVENTARGUMENT", "");
        }
        // Fields keep their place in the form, as a browser posts them; the rest follow.
        values = values.Select(v => set.Remove(v.Key, out var x) ? new(v.Key, x) : v).ToList();
        values.AddRange(set);
        // An empty action posts to the page's own path and query; a relative one resolves against
        // the page URL.
        var action = new Uri(page.Url, string.IsNullOrEmpty(form.GetAttribute("action")) ? page.Url.PathAndQuery : form.GetAttribute("action"));
        return Send(new HttpRequestMessage(HttpMethod.Post, action) { Content = new FormUrlEncodedContent(values) });
    }

    async Task<Page> Send(HttpRequestMessage request)
    {
        using var response = await http.SendAsync(request);
        // The body is read for every status, so an error page or redirect body is still parsed.
        var html = await response.Content.ReadAsStringAsync();
        return new Page
        {
            Status = response.StatusCode,
            Html = html,
            Location = response.Headers.Location?.ToString(),
            Url = request.RequestUri,
            Document = new HtmlParser().ParseDocument(html),
        };
    }
}

// The Instamojo stand-in as a test reaches it: a payment request, and a payment of it that the test's own call credits.
public static class Instamojo
{
    static readonly HttpClient Http = new() { BaseAddress = new Uri("http://127.0.0.1:8481/") };

    static async Task<string> Post(string path, string field, Dictionary<string, string> form = null, string token = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(form ?? new()) };
        if (token != null) request.Headers.Add("Authorization", "Bearer " + token);
        using var response = await Http.SendAsync(request);
        // A non-success status throws HttpRequestException and fails the test at this call.
        response.EnsureSuccessStatusCode();
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty(field).GetString();
    }

    public static async Task<(string request, string payment)> CreditedPayment()
    {
        var token = await Post("oauth2/token/", "access_token",
            new() { ["grant_type"] = "client_credentials", ["client_id"] = "touchbase-client", ["client_secret"] = "touchbase-secret" });
        var request = await Post("v2/payment_requests/", "id", new() { ["amount"] = "900", ["purpose"] = "Test payment" }, token);
        // The pay call sends no token; the tuple pairs the request id with the payment id it
        // returns.
        return (request, await Post($"test/payment_requests/{request}/pay", "payment_id"));
    }
}

// The test database: a test puts its own rows in before it drives the site.
public static class Db
{
    /// <summary>
    /// TOUCHBASE_DB overrides this connection string.
    /// </summary>
    static readonly string Conn = Environment.GetEnvironmentVariable("TOUCHBASE_DB")
        ?? "Server=127.0.0.1;Port=3380;Database=touchbase;User ID=touchbase;Password=touchbase;AllowUserVariables=true";

    static MySqlCommand Command(MySqlConnection c, string sql, (string, object)[] args)
    {
        var cmd = new MySqlCommand(sql, c);
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        return cmd;
    }

    public static void Exec(string sql, params (string, object)[] args)
    {
        // Each call opens and disposes its own connection, so no session state or transaction
        // spans two calls.
        using var c = new MySqlConnection(Conn);
        c.Open();
        Command(c, sql, args).ExecuteNonQuery();
    }

    public static object Scalar(string sql, params (string, object)[] args)
    {
        using var c = new MySqlConnection(Conn);
        c.Open();
        return Command(c, sql, args).ExecuteScalar();
    }
}
