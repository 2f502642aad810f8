/*
 * Drives the site through a Site object that keeps the current URL and HTML, logs in, posts form
 * fields and sends grid commands. A grid command is written as "command:item index", where -2 is
 * the command row, -1 the insert row and 0 the first data row. Each test uses its own Site. Each
 * checks where the request ends and what the page shows, relying on the test data's users (admin,
 * reader with read rights only, viewer) and clients.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// One test for each task of the client module, through the site that ./run.sh test serves with tests/testdata.sql.
public class ClientModuleTests
{
    /// <summary>
    /// Each call logs a fresh Site in as admin, so tests share no session.
    /// </summary>
    static async Task<Site> loggedIn()
    {
        var site = new Site();
        await site.LogIn("admin", "admin123");
        return site;
    }

    [Fact]
    public async Task LogIn_WrongPasswordIsRefused()
    {
        var site = new Site();
        await site.LogIn("admin", "wrong");
        // A refused login stays on the login page. The same Site then logs in, so one failed
        // attempt does not block the next.
        Assert.Equal("/modules/system/loginPage.aspx", site.Url);
        Assert.Contains("Invalid user name or password", site.Html);

        await site.LogIn("admin", "admin123");
        Assert.Equal("/modules/system/homePage.aspx", site.Url);
        Assert.Contains("Client Search", site.Html);
    }

    [Fact]
    public async Task SessionGuard_EndsOnTheLoginPage()
    {
        var site = new Site();
        // Without a session, a client page ends on the login page with an "Invalid session"
        // message.
        await site.Get("clientSearch.aspx");
        Assert.Equal("/modules/system/loginPage.aspx", site.Url);
        Assert.Contains("Invalid session", site.Html);

        // A postback without a session never reaches the click handler.
        await site.Post((Site.Content + "btnClientName", "Search"));
        Assert.Equal("/modules/system/loginPage.aspx", site.Url);

        await site.Get("clientBrowserEditor.aspx");
        Assert.Equal("/modules/system/loginPage.aspx", site.Url);
        Assert.Contains("Invalid session", site.Html);

        // A logged-in user without client rights also ends on the login page, but with a different
        // message.
        await site.LogIn("viewer", "viewer123");
        await site.Get("clientSearch.aspx");
        Assert.Equal("/modules/system/loginPage.aspx", site.Url);
        Assert.Contains("Invalid priviladges", site.Html);
    }

    /// <summary>
    /// Each row names a search box, its button, the text typed and the one client expected. For
    /// example, "222" must match only Alpha Plumbing's phone.
    /// </summary>
    [Theory]
    [InlineData("_txtClientName", "btnClientName", "Bakery", "Beta Bakery")]
    [InlineData("_txtPostalAddress", "btnPostalAddress", "Park", "Gamma Garden")]
    [InlineData("_txtContactPerson", "btnContactPerson", "Dean", "Delta Dairy")]
    [InlineData("_txtPhone", "btnTelephone", "222", "Alpha Plumbing")]
    [InlineData("_txtReferenceNo", "btnReferenceNo", "1001", "Alpha Plumbing")]
    public async Task Search_ListsJustTheMatchingClients(string textBox, string button, string value, string client)
    {
        var site = await loggedIn();
        await site.Search(textBox, button, value);
        Assert.Equal("/clientBrowserEditor.aspx", site.Url);
        foreach (var other in new[] { "Alpha Plumbing", "Beta Bakery", "Gamma Garden", "Delta Dairy" })
            Assert.Equal(other == client, site.Row(other) != null);
    }

    [Fact]
    public async Task Browse_ShowsTypeNameAndSiteCount()
    {
        var site = await loggedIn();
        await site.Get("clientBrowserEditor.aspx");
        var row = site.Row("Alpha Plumbing");
        Assert.Contains("Commercial", row);
        // Cells are read by position; cell 30 holds the site count, which is 2 for Alpha Plumbing.
        Assert.Equal("2", row[30]);
        Assert.Contains("Add new record", site.Html);
    }

    [Fact]
    public async Task AddClient_FromHomePageAndFromTheGrid()
    {
        var site = await loggedIn();
        await site.Post((Site.Content + "btnAddClient", "Add Client"));
        Assert.Equal("/clientBrowserEditor.aspx", site.Url);
        // Add Client opens the grid's insert row with ServiceContractActive preset to False.
        Assert.Equal("False", site.EditorValue("-1", "ServiceContractActive"));

        await site.Command("PerformInsert:-1", Site.Editor("-1", "ObjectName", "Omega Optics"), Site.Editor("-1", "CustomerType", "3"),
            Site.Editor("-1", "PostalAddressLine01", "4 Lens Street"), Site.Editor("-1", "PostalAddressLine02", "Glasston"));
        await site.SearchByName("Omega Optics");
        var row = site.Row("Omega Optics");
        // The new row's first cell is 36 characters long, the length of a GUID string.
        Assert.Equal(36, row[0].Length);
        Assert.Contains("Public Sector", row);
        // The two postal lines appear in cell 14, joined by a space.
        Assert.StartsWith("4 Lens Street Glasston", row[14]);

        // InitInsert from the command row opens the insert row again with the same preset.
        await site.Command("InitInsert:-2");
        Assert.Equal("False", site.EditorValue("-1", "ServiceContractActive"));
        Assert.Contains("PerformInsert:-1", site.Html);
    }

    [Fact]
    public async Task EditUpdateAndCancel()
    {
        var site = await loggedIn();
        await site.SearchByName("Edit Target");
        await site.Command("Edit:0");
        Assert.Equal("0444 100", site.EditorValue("0", "PhoneNumber"));
        // Cancel posts a changed phone number, which must not be stored.
        await site.Command("Cancel:0", Site.Editor("0", "PhoneNumber", "0444 999"));
        Assert.Equal("0444 100", site.Row("Edit Target")[24]);

        await site.Command("Edit:0");
        await site.Command("Update:0", Site.Editor("0", "PhoneNumber", "0444 101"));
        // The updated number is found through a phone search.
        await site.Search("_txtPhone", "btnTelephone", "0444 101");
        Assert.NotNull(site.Row("Edit Target"));
    }

    [Fact]
    public async Task Delete_AndReadOnlyUserIsRefused()
    {
        // Read rights alone may neither add, edit nor delete.
        var reader = new Site();
        await reader.LogIn("reader", "reader123");
        await reader.Post((Site.Content + "btnAddClient", "Add Client"));
        Assert.Contains("Insuffecient priviladges", reader.Html);
        // The search is repeated before each command so that the target row is at index 0.
        foreach (var command in new[] { "Edit:0", "Delete:0" })
        {
            await reader.SearchByName("Delete Target");
            await reader.Command(command);
            Assert.Contains("Insuffecient priviladges", reader.Html);
        }

        var site = await loggedIn();
        await site.SearchByName("Delete Target");
        await site.Command("Delete:0");
        await site.SearchByName("Delete Target");
        Assert.Null(site.Row("Delete Target"));
    }

    [Fact]
    public async Task BusinessRule_StoresNothingAndKeepsTheFormOpen()
    {
        // The name that dgMain_BusinessLogicValidation compares the contact person with.
        var refusedName = Regex.Match(File.ReadAllText("../../../../src/clientBrowserEditor.aspx.cs"), "inputData\\[\"ContactPerson\"\\]\\) == \"([^\"]+)\"").Groups[1].Value;
        var site = await loggedIn();
        await site.Get("clientBrowserEditor.aspx");
        await site.Command("InitInsert:-2");
        await site.Command("PerformInsert:-1", Site.Editor("-1", "ObjectName", "Refused Client"), Site.Editor("-1", "ContactPerson", refusedName));
        // The insert row is still open and still shows the typed name.
        Assert.Equal("Refused Client", site.EditorValue("-1", "ObjectName"));

        await site.SearchByName("Refused Client");
        Assert.Null(site.Row("Refused Client"));
    }

    [Fact]
    public async Task FailedSave_ShowsTheErrorPage()
    {
        var site = await loggedIn();
        await site.SearchByName("Gamma Garden");
        await site.Command("Edit:0");
        // A value that is not a date makes the save fail, and the site answers with the error
        // page.
        await site.Command("Update:0", Site.Editor("0", "ServiceContractExpirsOn", "not a date"));
        Assert.Equal("/modules/system/errorPage.aspx", site.Url);
        Assert.Contains("Data modify error", site.Html);
        // The message label must not be empty.
        Assert.Matches("lblErrorMessage\">[^<]+</span>", site.Html);
        // The return link leads to the home page and reads Home Page.
        Assert.Matches("<a [^>]*href=\"homePage.aspx\">Home Page</a>", site.Html);
    }
}
