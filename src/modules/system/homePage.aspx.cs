using System;
using System.Web.UI;

public partial class homePage : System.Web.UI.Page
{
    #region events

    protected void btnAddClient_Click(object sender, EventArgs e)
    {
        // clientBrowserEditor.aspx opens its insert form when it finds this command in the session.
        Session["CLNT_BE_CMD"] = "CLNT_ADD";

        WebHelper.SendCommandToRouterAndKeepOnProcessing(this.Context, "CLNT_ADD");
    }

    #endregion
}
