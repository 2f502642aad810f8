/*
 * Checks a user name and password against the SystemUser table. On a match, it stores the user's
 * id, name and access rights, plus the connection string for reading and writing, in session
 * state, then redirects home. The database hashes the password with SHA2 at 256 bits and compares
 * it there, so the plain text travels only as a parameter.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web.UI;

using DBExec;

public partial class loginPage : System.Web.UI.Page
{
    #region events

    protected void Page_Load(object sender, EventArgs e)
    {
        // An error left by another page (such as an invalid session) is shown once.
        if (Session["LAST_ERROR_INFO_PROCESSED"] is bool && !(bool)Session["LAST_ERROR_INFO_PROCESSED"])
        {
            lblMessage.Text = Convert.ToString(Session["LAST_ERROR_INFO"]);
            Session["LAST_ERROR_INFO_PROCESSED"] = true;
        }
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string connectionString = ConfigurationManager.ConnectionStrings["clientModule"].ConnectionString;

        IDbConnection dbConn = DALDBEngineClassFactory.getIDbConnection();
        IDbCommand dbComm = DALDBEngineClassFactory.getIDbCommand();

        dbConn.ConnectionString = connectionString;
        dbComm.Connection = dbConn;
        // Only active users match. A wrong name, a wrong password or an inactive user all give no
        // row and the same message.
        dbComm.CommandText = "SELECT ObjectID, ObjectName, AccessRights FROM SystemUser WHERE Active = 1 AND ObjectName = @UserName AND Password = SHA2(@Password, 256)";
        addInputParameter(dbComm, "UserName", txtUserName.Text);
        addInputParameter(dbComm, "Password", txtPassword.Text);

        try
        {
            dbConn.Open();
            using (IDataReader dbReader = dbComm.ExecuteReader())
            {
                if (!dbReader.Read())
                {
                    lblMessage.Text = "Invalid user name or password";
                    // The return still runs the finally block, so the connection is closed and no
                    // session value is written.
                    return;
                }

                Session["USER_ID"] = Convert.ToString(dbReader["ObjectID"]);
                Session["USER_NAME"] = Convert.ToString(dbReader["ObjectName"]);
                Session["USER_ACCESS_RIGHTS"] = Convert.ToString(dbReader["AccessRights"]);
                // Reading and writing use the same connection string.
                Session["CONNECTION_READ"] = connectionString;
                Session["CONNECTION_WRITE"] = connectionString;
            }
        }
        finally
        {
            dbConn.Close();
        }

        // Reached only after a matching row; false lets the page finish instead of ending the
        // request.
        Response.Redirect(WebHelper.HomePageUrl, false);
    }

    #endregion

    #region helper functions

    private void addInputParameter(IDbCommand dbComm, string parameterName, string parameterValue)
    {
        IDbDataParameter dbParam = DALDBEngineClassFactory.getIDbDataParameter();
        dbParam.DbType = DbType.String;
        dbParam.Direction = ParameterDirection.Input;
        dbParam.ParameterName = parameterName;
        dbParam.Value = parameterValue;
        dbComm.Parameters.Add(dbParam);
    }

    #endregion
}
