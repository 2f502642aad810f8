/*
 * Drives an ASP.NET WebForms app on a local address for tests, acting like a browser that keeps
 * cookies between requests. Each Get or Post stores the final path and the decoded page, and Post
 * rebuilds its form from that stored page, so a Get must come first. LogIn and Search are built on
 * these two calls. Row, Editor and EditorValue read or address the page's grid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

// A browser's part over HTTP: cookies, redirects, and a form posted back with its hidden fields.
public class Site
{
    /// <summary>
    /// Prefix of the page's control names; grid editor names nest under Grid, joined with '$'.
    /// </summary>
    public const string Content = "ctl00$MasterPageMainContentPlaceHolder$";
    public const string Grid = Content + "dgMain";
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new System.Uri("http://127.0.0.1:8080/") };

    public string Url { get; private set; }
    public string Html { get; private set; }

    async Task<Site> read(HttpResponseMessage response)
    {
        // Taken from the response's request, so Post goes back to the page actually shown after
        // any redirect.
        Url = response.RequestMessage.RequestUri.AbsolutePath;
        // Decoded before storing, so Row and the regexes see plain text rather than entities.
        Html = WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());
        return this;
    }

    public async Task<Site> Get(string path) => await read(await client.GetAsync(path));

    // Posts the current page back with its hidden fields, its grid editors and the given fields.
    public async Task<Site> Post(params (string name, string value)[] fields)
    {
        // Only inputs whose attributes come in exactly this order are collected; a duplicate name
        // makes ToDictionary throw.
        var form = Regex.Matches(Html, "<input type=\"(?:hidden|text)\" name=\"([^\"]+)\"(?: id=\"[^\"]*\")? value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]+)\">(.*?)</select>", RegexOptions.Singleline))
        {
            var chosen = Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\" selected");
            // A select posts its option marked selected, otherwise its first option, as a browser
            // would.
            form[select.Groups[1].Value] = (chosen.Success ? chosen : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"")).Groups[1].Value;
        }
        // Given fields overwrite scraped ones; a button name sent here is the one the server
        // treats as clicked.
        foreach (var (name, value) in fields) form[name] = value;
        // The leading slash is trimmed so the path resolves against BaseAddress.
        return await read(await client.PostAsync(Url.TrimStart('/'), new FormUrlEncodedContent(form)));
    }

    public async Task<Site> LogIn(string user, string password)
    {
        await Get("modules/system/loginPage.aspx");
        return await Post((Content + "txtUserName", user), (Content + "txtPassword", password), (Content + "btnLogin", "Log In"));
    }

    // Client Search: fills one field and clicks the Search button beside it.
    public async Task<Site> Search(string textBox, string button, string value)
    {
        await Get("clientSearch.aspx");
        return await Post((Content + textBox, value), (Content + button, "Search"));
    }

    public Task<Site> SearchByName(string name) => Search("_txtClientName", "btnClientName", name);

    // The cells of the grid row that holds the text, or null.
    public string[] Row(string text) => Regex.Matches(Html, "<tr>(.*?)</tr>", RegexOptions.Singleline)
        .Select(m => Regex.Matches(m.Groups[1].Value, "<td>(.*?)</td>").Select(c => c.Groups[1].Value).ToArray())
        .FirstOrDefault(cells => cells.Contains(text));

    public Task<Site> Command(string command, params (string name, string value)[] fields) =>
        Post(fields.Append((Grid, command)).ToArray());

    /// <summary>
    /// For example, Editor("ctl02", "txtName", "x") names the field Grid + "$ctl02$txtName".
    /// </summary>
    public static (string, string) Editor(string item, string field, string value) => ($"{Grid}${item}${field}", value);

    /// <summary>
    /// A failed match yields an empty group value, so a missing editor returns an empty string, not
    /// null.
    /// </summary>
    public string EditorValue(string item, string field) =>
        Regex.Match(Html, $"name=\"{Regex.Escape(Grid)}\\${item}\\${field}\" value=\"([^\"]*)\"").Groups[1].Value;
}
