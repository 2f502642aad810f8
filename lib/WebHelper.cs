/*
 * Gives pages three kinds of help. The router turns a command string into a page URL and redirects
 * there. The error display stores an error's fields in session state for the error page to read
 * back. The selecting helpers run a query into a DataTable and pass it to an ObjectDataSource,
 * whose select method receives it as an argument and returns it unchanged.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

using DBExec;

/// <summary>
/// The site's helper for the pages: the router that maps a command to its page, the error
/// display, and the bridge between a page's SQL and its ObjectDataSource.
/// </summary>
public static class WebHelper
{
    public const string HomePageUrl = "~/modules/system/homePage.aspx";
    public const string ErrorPageUrl = "~/modules/system/errorPage.aspx";

    #region Router

    /// <summary>
    /// Any unknown command, including null, falls back to the home page. The two client commands
    /// share one page.
    /// </summary>
    private static string getRouterPage(string command)
    {
        switch (command)
        {
            case "INVALID_USERCTX":
                return "~/modules/system/loginPage.aspx";
            case "CLNT_BROW_SEARCH":
            case "CLNT_ADD":
                return "~/clientBrowserEditor.aspx";
            default:
                return HomePageUrl;
        }
    }

    // Ends the request at once: nothing after this call runs in the page.
    public static void SendCommandToRouterAndDisconnect(HttpContext context, string command)
    {
        context.Response.Redirect(getRouterPage(command), true);
    }

    // Redirects, but the page finishes its processing.
    public static void SendCommandToRouterAndKeepOnProcessing(HttpContext context, string command)
    {
        context.Response.Redirect(getRouterPage(command), false);
    }

    #endregion

    #region Error display

    /// <summary>
    /// endResponse goes straight to Response.Redirect: true stops the request at once, and false
    /// lets the page run on. LAST_ERROR_INFO_PROCESSED starts as false and is set to true by the
    /// page that shows the error.
    /// </summary>
    public static void CreateAndDisplayError(HttpContext context, string errorSource, string errorCode, string errorInfo, string errorMessage, string returnUrl, string returnUrlName, bool endResponse)
    {
        context.Session["LAST_ERROR_SOURCE"] = errorSource;
        context.Session["LAST_ERROR_CODE"] = errorCode;
        context.Session["LAST_ERROR_INFO"] = errorInfo;
        context.Session["LAST_ERROR_MESSAGE"] = errorMessage;
        context.Session["LAST_ERROR_RETURN_URL"] = returnUrl;
        context.Session["LAST_ERROR_RETURN_URL_NAME"] = returnUrlName;
        context.Session["LAST_ERROR_INFO_PROCESSED"] = false;

        context.Response.Redirect(ErrorPageUrl, endResponse);
    }

    public static void CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(HttpContext context, string errorSource)
    {
        // Passes false for endResponse, so code after this call in the calling page still runs.
        CreateAndDisplayError(context, errorSource, "INV_PREVILADGES", "Insuffecient priviladges", "You have no rights for this operation", HomePageUrl, "Home Page", false);
    }

    #endregion

    #region Object Data Source helpers

    // The ObjectDataSource's SelectMethod: returns the table that the Selecting handler put into
    // its input parameters.
    public static DataTable ObjectDataSourceHelperSelect(DataTable selectedData)
    {
        return selectedData;
    }

    public static void ObjectDataSourceHelperSelectingEventHandeller(IDbConnection dbConn, string sqlString, ObjectDataSourceSelectingEventArgs e)
    {
        // Builds a bare command with no parameters; the overload below opens and closes the
        // connection.
        IDbCommand dbComm = DALDBEngineClassFactory.getIDbCommand();
        dbComm.CommandText = sqlString;

        ObjectDataSourceHelperSelectingEventHandeller(dbConn, dbComm, e);
    }

    public static void ObjectDataSourceHelperSelectingEventHandeller(IDbConnection dbConn, IDbCommand dbComm, ObjectDataSourceSelectingEventArgs e)
    {
        DataTable selectedData = new DataTable();

        dbComm.Connection = dbConn;
        try
        {
            // Open is called without a state check, so the connection must arrive closed. The
            // finally block closes it even when the query throws.
            dbConn.Open();
            using (IDataReader dbReader = dbComm.ExecuteReader())
            {
                selectedData.Load(dbReader);
            }
        }
        finally
        {
            dbConn.Close();
        }

        // The key must equal the select method's parameter name, selectedData, so that the
        // ObjectDataSource passes the table to ObjectDataSourceHelperSelect.
        e.InputParameters["selectedData"] = selectedData;
    }

    #endregion

    public static string GenerateGUIDBasedUniquekey()
    {
        // Returns the 36-character hyphenated form of a new GUID.
        return Guid.NewGuid().ToString();
    }
}
