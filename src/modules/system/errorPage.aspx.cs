/*
 * Copies the error stored in session state into the labels and the return link, HTML-encoding only
 * the message, and marks the error as processed.
 */
using System;
using System.Web.UI;

public partial class errorPage : System.Web.UI.Page
{
    #region events

    // Shows the error that WebHelper.CreateAndDisplayError kept in the session.
    protected void Page_Load(object sender, EventArgs e)
    {
        lblErrorInfo.Text = Convert.ToString(Session["LAST_ERROR_INFO"]);
        lblErrorMessage.Text = Server.HtmlEncode(Convert.ToString(Session["LAST_ERROR_MESSAGE"]));
        lnkReturn.NavigateUrl = Convert.ToString(Session["LAST_ERROR_RETURN_URL"]);
        lnkReturn.Text = Convert.ToString(Session["LAST_ERROR_RETURN_URL_NAME"]);
        Session["LAST_ERROR_INFO_PROCESSED"] = true;
    }

    #endregion
}
