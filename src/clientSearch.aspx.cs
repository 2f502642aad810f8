/*
 * Client search page. On every load it first checks that the session holds a user name and access
 * rights, and that those rights include WEB_LOGIN. If either check fails, it records an error
 * code, error text and an unprocessed flag in the session, then sends INVALID_USERCTX to the
 * router and disconnects. Each of the five search buttons writes the same command, a field name
 * tied to that button, and its text box's raw text into the session. It then sends
 * CLNT_BROW_SEARCH to the router and keeps processing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

public partial class clientSearch : System.Web.UI.Page
{
    protected RadTextBox _txtClientName;
    protected Button btnClientName;
    protected RadTextBox _txtPostalAddress;
    protected Button btnPostalAddress;
    protected RadTextBox _txtContactPerson;
    protected Button btnContactPerson;
    protected RadTextBox _txtPhone;
    protected Button btnTelephone;
    protected RadTextBox _txtReferenceNo;
    protected Button btnReferenceNo;
    protected RadAjaxManagerProxy radAjaxProxy;

    public const string ModuleSignature = "enquirySearch";
    /// <summary>
    /// Repeats ModuleSignature's literal instead of referencing the constant, so changing one does
    /// not change the other.
    /// </summary>
    private string layoutCookieName = string.Format("{0}{1}", "enquirySearch", "renbelioApplicationDockDtate");
   
    #region events

    protected void Page_Load(object sender, EventArgs e)
    {
        // The session check runs before the rights check, so a missing user name is reported as
        // INV_SESSION rather than INV_PREVILADGES.
        validateUserInSession();
        validateApplicationLoginRights();

    }


    #endregion


    //User Validation
    #region helper functions
    private void validateUserInSession()
    {
        string userName = string.Empty;
        string accessRights = string.Empty;

        //Validate the USER_NAME and Access Rights - If Invalid send INVALID_USERCTX to the router
        userName = Convert.ToString(this.Session["USER_NAME"]);
        accessRights = Convert.ToString(this.Session["USER_ACCESS_RIGHTS"]);

        // Convert.ToString turns a missing session entry into an empty string, so a missing value
        // and an empty value are both rejected here.
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(accessRights))
        {
            this.Session["LAST_ERROR_CODE"] = "INV_SESSION";
            this.Session["LAST_ERROR_INFO"] = "Invalid session";
            // The flag is reset to false together with the new code and text, so the error is
            // marked as not yet handled.
            this.Session["LAST_ERROR_INFO_PROCESSED"] = false;
            WebHelper.SendCommandToRouterAndDisconnect(this.Context, "INVALID_USERCTX");
        }
    }
    private void validateApplicationLoginRights()
    {
        string accessRights = string.Empty;

        // A missing entry becomes an empty string, so IndexOf returns -1 and the check fails
        // instead of throwing.
        accessRights = Convert.ToString(this.Session["USER_ACCESS_RIGHTS"]);

        // This is a case-sensitive substring match, so a rights string such as "READ,WEB_LOGIN"
        // passes.
        if (accessRights.IndexOf("WEB_LOGIN") < 0)
        {
            this.Session["LAST_ERROR_CODE"] = "INV_PREVILADGES";
            this.Session["LAST_ERROR_INFO"] = "Invalid priviladges";
            this.Session["LAST_ERROR_INFO_PROCESSED"] = false;
            WebHelper.SendCommandToRouterAndDisconnect(this.Context, "INVALID_USERCTX");
        }

    }





    #endregion


    #region events

    protected void btnClientName_Click(object sender, EventArgs e)
    {

        // Each click overwrites all three session keys, so only the last search clicked is kept.
        // The stored value is the box text as typed, even if it is empty.
        Session["CLNT_BE_CMD"] = "CLNT_BROW_SEARCH";
        Session["CLNT_BR_SEARCH_FIELD_NAME"] = "CLNT_SEARCH_BY_CLIENT_NAME";
        Session["CLNT_BR_SEARCH_FIELD_VALUE"] = _txtClientName.Text;

        WebHelper.SendCommandToRouterAndKeepOnProcessing(this.Context, "CLNT_BROW_SEARCH");


    }
    protected void btnPostalAddress_Click(object sender, EventArgs e)
    {

        Session["CLNT_BE_CMD"] = "CLNT_BROW_SEARCH";
        Session["CLNT_BR_SEARCH_FIELD_NAME"] = "CLNT_SEARCH_BY_CLIENT_ADDRESS";
        Session["CLNT_BR_SEARCH_FIELD_VALUE"] = _txtPostalAddress.Text;

        WebHelper.SendCommandToRouterAndKeepOnProcessing(this.Context, "CLNT_BROW_SEARCH");



    }
    protected void btnContactPerson_Click(object sender, EventArgs e)
    {
        Session["CLNT_BE_CMD"] = "CLNT_BROW_SEARCH";
        Session["CLNT_BR_SEARCH_FIELD_NAME"] = "CLNT_SEARCH_BY_CLIENT_CONTACTPERSON";
        Session["CLNT_BR_SEARCH_FIELD_VALUE"] = _txtContactPerson.Text;

        WebHelper.SendCommandToRouterAndKeepOnProcessing(this.Context, "CLNT_BROW_SEARCH");

    }
    protected void btnTelephone_Click(object sender, EventArgs e)
    {
        Session["CLNT_BE_CMD"] = "CLNT_BROW_SEARCH";
        Session["CLNT_BR_SEARCH_FIELD_NAME"] = "CLNT_SEARCH_BY_CLIENT_TPHONE";
        Session["CLNT_BR_SEARCH_FIELD_VALUE"] = _txtPhone.Text;

        WebHelper.SendCommandToRouterAndKeepOnProcessing(this.Context, "CLNT_BROW_SEARCH");


    }
    protected void btnReferenceNo_Click(object sender, EventArgs e)
    {
        Session["CLNT_BE_CMD"] = "CLNT_BROW_SEARCH";
        Session["CLNT_BR_SEARCH_FIELD_NAME"] = "CLNT_SEARCH_BY_CLIENT_REFNO_INT";
        Session["CLNT_BR_SEARCH_FIELD_VALUE"] = _txtReferenceNo.Text;

        WebHelper.SendCommandToRouterAndKeepOnProcessing(this.Context, "CLNT_BROW_SEARCH");
    }

    #endregion
}
