/*
 * Serves an ASP.NET page that lists Customer rows in a Telerik RadGrid and lets users with the
 * right privileges insert, edit and delete them. Every request first checks that the session holds
 * a user name and a rights string containing WEB_LOGIN, and hands off to the router when it does
 * not. After that, substring checks on the rights string decide which grid commands may run. The
 * select handler builds a Customer query, optionally narrowed by a search field and value kept in
 * session, and passes it to a shared data-source helper. Grid commands go to helpers that extract
 * the edited row into a Hashtable, write it through DBExec or a DELETE statement, and keep the
 * active customer's ObjectID in session.
 */
using System;
using System.Data;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using System.Collections;
using System.Collections.Specialized;

using System.Web.Profile;

using Utils;
using DBExec;

public partial class clientBrowserEditor : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    # region Page Level Control variables and constants

    /// <summary>
    /// Used as the prefix of every error context string, giving for example
    /// "clientBrowserEditor::Page_Load", and as the start of the layout cookie name.
    /// </summary>
    public const string ModuleSignature = "clientBrowserEditor";

    /// <summary>
    /// Add, Edit and Delete share one rights code, so accessControll_CanChangeData is true exactly
    /// when the rights string holds both WEB_LOGIN and this code.
    /// </summary>
    const string user_access_rights_AddNew = "CLNT_UAR_RW";
    const string user_access_rights_Edit = "CLNT_UAR_RW";
    const string user_access_rights_Delete = "CLNT_UAR_RW";
    /// <summary>
    /// Matched with IndexOf, so this code is also found inside the read-write code: a rights string
    /// containing "CLNT_UAR_RW" passes the view test on this code as well.
    /// </summary>
    const string user_access_rights_View = "CLNT_UAR_R";

    /// <summary>
    /// Session key whose value changes page behaviour: "CLNT_ADD" opens the insert form on first
    /// load, and "CLNT_BROW_SEARCH" makes odsMain_Selecting apply the stored search filter.
    /// </summary>
    const string page_master_command_name = "CLNT_BE_CMD";
    /// <summary>
    /// Session key for the ObjectID of the customer currently in use. It is set after edit, update
    /// and insert, and emptied for add-new and after delete.
    /// </summary>
    const string session_key_for_PK = "CLIENT_SESSON_KEY_ACTIVE_PK";
    /// <summary>
    /// Holds the search type code compared in odsMain_Selecting; the value key below holds the text
    /// to search for.
    /// </summary>
    const string session_key_for_Browser_search_filed_name = "CLNT_BR_SEARCH_FIELD_NAME";
    const string session_key_for_Browser_search_filed_value = "CLNT_BR_SEARCH_FIELD_VALUE";

    /// <summary>
    /// Page fields last for one request, so each postback's command handlers set this mode afresh.
    /// </summary>
    protected RecordMode recordMode_dgMain;

    /// <summary>
    /// Filled from Session["USER_ID"] in dgMain_HelperUpdate and written to the UserID column on
    /// every save.
    /// </summary>
    string user_id = string.Empty;
    string layoutCookieName = String.Format("{0}{1}", ModuleSignature, "renbelioApplicationDockDtate");

    /// <summary>
    /// Receives the selected value of the task-list combo box, captured in dgMain_ItemDataBound
    /// while a row is in edit mode.
    /// </summary>
    protected string taskList_dgMain = string.Empty;


    #endregion




    /// <summary>
    /// Both security checks run on every request, postbacks included, before any grid work. Grid
    /// command visibility and the add-new request from session are handled only on first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string helperModuleName = "Page_Load";
        string pageMasterCommand = string.Empty;
        // Convert.ToString turns a missing session entry into an empty string, so the IndexOf
        // checks below never receive null.
        string userAccessPriviladges = Convert.ToString(Session["USER_ACCESS_RIGHTS"]);


        //************************************
        //begin - necessary security measurments
        validateUserInSession();
        //these function will abort the request to process, if does not match the prviladges.
        validateApplicationLoginRights();

        //begin - necessary security measurments
        //************************************


        if (!IsPostBack)
        {

            // Command buttons are shown only when add, edit and delete all pass. A user who holds
            // only some of these rights sees the grid without them.
            if (accessControll_CanChangeData())
            {
                // Passing true makes the delete column and the top command bar visible; false
                // hides them.
                lockUnlockInsertEditSaveButtonsOfGrid(dgMain, true);
            }
            else
            {
                lockUnlockInsertEditSaveButtonsOfGrid(dgMain, false);
            }

            // get some control state information from session, however, when you
            // leave the page, you should clear this information
            pageMasterCommand = Convert.ToString(Session[page_master_command_name]);

            // Only the add-new branch is inside this try; the security checks above run outside
            // it.
            try
            {
                //Page could be called for Add New Record
                if (pageMasterCommand == "CLNT_ADD")
                {
                    // Add-new needs both WEB_LOGIN and the add rights code in the rights string
                    // read at the top of this method.
                    if (accessControll_CanIAddNew(userAccessPriviladges))
                    {
                        // The stored key is emptied so that no previously active customer stays
                        // current while a new one is entered.
                        Session[session_key_for_PK] = String.Empty;
                        recordMode_dgMain = RecordMode.InsertNewPage;
                        // Opens the master table's insert form on first display. The record is
                        // saved later through the PerformInsert command.
                        dgMain.MasterTableView.InsertItem();

                    }
                    else
                    {
                        // The context string gets "/AddNewRecord" appended, so the error shows
                        // that the denial came from this branch.
                        WebHelper.CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(Context, string.Format("{0}::{1}/AddNewRecord", ModuleSignature, helperModuleName));
                    }
                }

            }
            catch (Exception E)
            {
                // Any exception in the add-new branch goes to the error page with a link back to
                // the home page.
                WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "UNSPECIFIED_ERROR", "Unspecified error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
            }

        }
    }


    #region Control access functions

    /// <summary>
    /// Both USER_NAME and USER_ACCESS_RIGHTS must be non-empty. Otherwise it stores an error code,
    /// an error text and a false processed flag in session, then calls
    /// SendCommandToRouterAndDisconnect with "INVALID_USERCTX".
    /// </summary>
    private void validateUserInSession()
    {
        String userName = string.Empty;
        String userAccessRights = string.Empty;


        userName = Convert.ToString(Session["USER_NAME"]);
        userAccessRights = Convert.ToString(Session["USER_ACCESS_RIGHTS"]);

        if (string.IsNullOrEmpty(userName) ||
            string.IsNullOrEmpty(userAccessRights))
        {
            // The three session entries are written before the router call, so they are already
            // set when it runs.
            Session["LAST_ERROR_CODE"] = "INV_SESSION";
            Session["LAST_ERROR_INFO"] = "Invalid session";
            Session["LAST_ERROR_INFO_PROCESSED"] = false;

            WebHelper.SendCommandToRouterAndDisconnect(Context, "INVALID_USERCTX");
        }
    }

    /// <summary>
    /// Plain substring test: "WEB_LOGIN,CLNT_UAR_R" passes, while an empty rights string gives
    /// IndexOf -1 and takes the failure path with code INV_PREVILADGES.
    /// </summary>
    private void validateApplicationLoginRights()
    {
        string userAccessPriviladges = string.Empty;

        userAccessPriviladges = Convert.ToString(Session["USER_ACCESS_RIGHTS"]);

        if (userAccessPriviladges.IndexOf("WEB_LOGIN") < 0)
        {
            Session["LAST_ERROR_CODE"] = "INV_PREVILADGES";
            Session["LAST_ERROR_INFO"] = "Invalid priviladges";
            Session["LAST_ERROR_INFO_PROCESSED"] = false;

            WebHelper.SendCommandToRouterAndDisconnect(Context, "INVALID_USERCTX");
        }
    }


    /// <summary>
    /// WEB_LOGIN is tested first, then the edit code. For example, "WEB_LOGIN,CLNT_UAR_RW" gives
    /// true, "CLNT_UAR_RW" alone gives false, and "WEB_LOGIN" alone gives false. Callers pass
    /// strings produced by Convert.ToString, so at worst the input is empty.
    /// </summary>
    private bool accessControll_CanIEdit(string userAccessPriviladges)
    {
        bool accessGranted = false;


        if (userAccessPriviladges.IndexOf("WEB_LOGIN") < 0)
        {
            accessGranted = false;
        }
        else if (userAccessPriviladges.IndexOf(user_access_rights_Edit) >= 0)
        {
            accessGranted = true;
        }
        else
        {
            accessGranted = false;
        }

        return accessGranted;
    }

    /// <summary>
    /// Same two-step test as accessControll_CanIEdit but with the delete code; since the codes are
    /// equal, both return the same result for any input.
    /// </summary>
    private bool accessControll_CanIDelete(string userAccessPriviladges)
    {
        bool accessGranted = false;


        if (userAccessPriviladges.IndexOf("WEB_LOGIN") < 0)
        {
            accessGranted = false;
        }
        else if (userAccessPriviladges.IndexOf(user_access_rights_Delete) >= 0)
        {
            accessGranted = true;
        }
        else
        {
            accessGranted = false;
        }

        return accessGranted;
    }

    /// <summary>
    /// Same two-step test with the add code, so it also agrees with the edit and delete checks for
    /// every rights string.
    /// </summary>
    private bool accessControll_CanIAddNew(string userAccessPriviladges)
    {
        bool accessGranted = false;


        if (userAccessPriviladges.IndexOf("WEB_LOGIN") < 0)
        {
            accessGranted = false;
        }
        else if (userAccessPriviladges.IndexOf(user_access_rights_AddNew) >= 0)
        {
            accessGranted = true;
        }
        else
        {
            accessGranted = false;
        }

        return accessGranted;
    }

    /// <summary>
    /// Unlike the other three checks, either condition alone grants access. "WEB_LOGIN" by itself
    /// gives true, "CLNT_UAR_R" by itself gives true, and an empty string gives false.
    /// </summary>
    private bool accessControll_CanIView(string userAccessPriviladges)
    {
        bool accessGranted = false;


        if (userAccessPriviladges.IndexOf("WEB_LOGIN") >= 0)
        {
            accessGranted = true;
        }
        else if (userAccessPriviladges.IndexOf(user_access_rights_View) >= 0)
        {
            accessGranted = true;
        }
        else
        {
            accessGranted = false;
        }

        return accessGranted;
    }

    /// <summary>
    /// Reads the rights string from session on each call instead of taking it as a parameter, and
    /// returns true only when add, delete and edit all pass.
    /// </summary>
    protected bool accessControll_CanChangeData()
    {
        bool hasPrviladges = false;
        String userAccessPriviladges = Convert.ToString(Session["USER_ACCESS_RIGHTS"]);

        if (accessControll_CanIAddNew(userAccessPriviladges) &&
            accessControll_CanIDelete(userAccessPriviladges) &&
            accessControll_CanIEdit(userAccessPriviladges))
        {
            hasPrviladges = true;
        }

        return hasPrviladges;
    }

    #endregion

    #region Object Data Source function

    /// <summary>
    /// Despite the name, lockState true shows the delete column and puts the command item bar at
    /// the top, and false hides both.
    /// </summary>
    private void lockUnlockInsertEditSaveButtonsOfGrid(RadGrid thisGrid, bool lockState)
    {
        GridColumn deleteColumn = null;

        deleteColumn = thisGrid.Columns.FindByUniqueName("deleteCommand");
        // FindByUniqueName returns null when no column has the unique name "deleteCommand", so a
        // grid without that column is tolerated and only the command bar changes.
        if (deleteColumn != null)
        {
            deleteColumn.Visible = lockState;
        }

        if (lockState == true)
        {
            //Set it to SHOW, Editing operation is not released
            thisGrid.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.Top;


        }
        else
        {
            // With the command item display set to None, the buttons that bar carries are not
            // rendered.
            thisGrid.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.None;

        }
    }

    protected void odsMain_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        string helperModuleName = "odsMain_Selecting";

        IDbConnection dbConn = DALDBEngineClassFactory.getIDbConnection();
        IDbCommand dbComm = DALDBEngineClassFactory.getIDbCommand();
        IDbDataParameter dbParam = null;

        // Two correlated subqueries run per customer row: lookupCustomerType turns the
        // CustomerType id into its name, and TotalProperties counts the SiteLocation rows whose
        // Customer is this row's ObjectID.
        string dbQuery = "SELECT ObjectID,UserID,Active,ObjectName,CustomerShortName,CustomerReferenceNumber,CustomerType,(SELECT ObjectName FROM CustomerType WHERE ObjectID = C.CustomerType) as lookupCustomerType,ContactPerson,PostalAddressLine01,PostalAddressLine02,PostalAddressLine03,PostalAddressLine04,PostalAddressLine05,PostalAddressLine06,PostalAddressLine07,PostalAddressLine08,PostalAddressLine09,PostalAddressForDisplay,BillingAddressLine01,BillingAddressLine02,BillingAddressLine03,BillingAddressLine04,BillingAddressLine05,BillingAddressLine06,BillingAddressLine07,BillingAddressLine08,BillingAddressLine09,BillingAddressForDisplay,PhoneNumber,FaxNumber,EmailAddress,Notes,ServiceContractActive,ServiceContractExpirsOn,TopupPercentage,WarningMessage,SageAccountID,(SELECT COUNT(ObjectID) FROM SiteLocation WHERE Customer = C.ObjectID) AS TotalProperties ";
        dbQuery = dbQuery + "  FROM Customer C ";
        // This condition is always present, so each optional filter below can simply begin with
        // AND.
        dbQuery = dbQuery + "  WHERE ObjectID <> '' ";

        try
        {
            #region Query String contorll code

            // The filter applies only while the page master command is CLNT_BROW_SEARCH; any other
            // value lists all customers.
            if (Convert.ToString(Session[page_master_command_name]) == "CLNT_BROW_SEARCH")
            {

                string partialWhereClause = string.Empty;
                string searchFieldType = string.Empty;

                searchFieldType = Convert.ToString(Session[session_key_for_Browser_search_filed_name]);

                // These are independent ifs on distinct values, so at most one matches. An unknown
                // search type leaves partialWhereClause empty and dbParam null.
                if (searchFieldType == "CLNT_SEARCH_BY_CLIENT_NAME")
                {
                    partialWhereClause = " AND ( ObjectName LIKE @XValue ) ";
                    dbParam = DALDBEngineClassFactory.getIDbDataParameter();
                    dbParam.DbType = DbType.String;
                    dbParam.Direction = ParameterDirection.Input;
                    dbParam.ParameterName = "XValue";
                    // Wrapping the value in % makes LIKE match anywhere in the name: a stored
                    // value of "smith" becomes "%smith%". An empty stored value gives "%%", which
                    // matches every non-null name.
                    dbParam.Value = "%" + Convert.ToString(Session[session_key_for_Browser_search_filed_value]) + "%";
                }

                if (searchFieldType == "CLNT_SEARCH_BY_CLIENT_CONTACTPERSON")
                {
                    // Same wildcard pattern as the name search, applied to ContactPerson.
                    partialWhereClause = " AND ( ContactPerson LIKE @XValue ) ";
                    dbParam = DALDBEngineClassFactory.getIDbDataParameter();
                    dbParam.DbType = DbType.String;
                    dbParam.Direction = ParameterDirection.Input;
                    dbParam.ParameterName = "XValue";
                    dbParam.Value = "%" + Convert.ToString(Session[session_key_for_Browser_search_filed_value]) + "%";
                }

                if (searchFieldType == "CLNT_SEARCH_BY_CLIENT_TPHONE")
                {
                    // Same wildcard pattern, applied to PhoneNumber.
                    partialWhereClause = " AND ( PhoneNumber LIKE @XValue ) ";
                    dbParam = DALDBEngineClassFactory.getIDbDataParameter();
                    dbParam.DbType = DbType.String;
                    dbParam.Direction = ParameterDirection.Input;
                    dbParam.ParameterName = "XValue";
                    dbParam.Value = "%" + Convert.ToString(Session[session_key_for_Browser_search_filed_value]) + "%";
                }

                if (searchFieldType == "CLNT_SEARCH_BY_CLIENT_ADDRESS")
                {
                    // Matches against PostalAddressForDisplay, the space-joined address that
                    // dgMain_HelperUpdate builds on save, so text that spans two address lines can
                    // still match.
                    partialWhereClause = " AND ( PostalAddressForDisplay LIKE @XValue ) ";
                    dbParam = DALDBEngineClassFactory.getIDbDataParameter();
                    dbParam.DbType = DbType.String;
                    dbParam.Direction = ParameterDirection.Input;
                    dbParam.ParameterName = "XValue";
                    dbParam.Value = "%" + Convert.ToString(Session[session_key_for_Browser_search_filed_value]) + "%";
                }

                // The reference number search uses exact equality, and the value is bound without
                // % wildcards.
                if (searchFieldType == "CLNT_SEARCH_BY_CLIENT_REFNO_INT")
                {
                    partialWhereClause = " AND ( CustomerReferenceNumber = @XValue ) ";
                    dbParam = DALDBEngineClassFactory.getIDbDataParameter();
                    dbParam.DbType = DbType.String;
                    dbParam.Direction = ParameterDirection.Input;
                    dbParam.ParameterName = "XValue";
                    dbParam.Value = Convert.ToString(Session[session_key_for_Browser_search_filed_value]);
                }


                // The parameter is added only together with its clause. When no search type
                // matched, dbParam is null and nothing is added to the command.
                if (!string.IsNullOrEmpty(partialWhereClause))
                {
                    dbComm.Parameters.Add(dbParam);
                    dbQuery = dbQuery + " " + partialWhereClause;
                }

            }


            #endregion

            // Reads use CONNECTION_READ from session, while the update and delete helpers use
            // CONNECTION_WRITE.
            dbConn.ConnectionString = Convert.ToString(Session["CONNECTION_READ"]);
            dbComm.CommandText = dbQuery;
            
            // The helper gets the prepared connection and command along with the data source's
            // selecting event arguments.
            WebHelper.ObjectDataSourceHelperSelectingEventHandeller(dbConn, dbComm, e);
        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "DATA_SELECT_ERROR", "Data load error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }

    }

    /// <summary>
    /// Supplies ObjectID and ObjectName from CustomerType, the same table the main query's
    /// lookupCustomerType subquery reads. It uses the helper overload that takes SQL text instead
    /// of a command.
    /// </summary>
    protected void odsLookupCustomerType_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        IDbConnection dbConn = DALDBEngineClassFactory.getIDbConnection();
        string helperModuleName = "odsLookupCustomerType_Selecting";
        string sqlString = string.Empty;

        try
        {
            sqlString = " SELECT ObjectID, ObjectName  FROM CustomerType ";

            dbConn.ConnectionString = Convert.ToString(Session["CONNECTION_READ"]);
            WebHelper.ObjectDataSourceHelperSelectingEventHandeller(dbConn, sqlString, e);
        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "DATA_SELECT_ERROR", "Data load error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }


    }


    #endregion

    #region dgMain RadGrid Control Events


    /// <summary>
    /// Rights are read from session again for each command, so the server enforces them even when
    /// the buttons are hidden. Each data-changing command is checked before its helper runs.
    /// </summary>
    protected void dgMain_ItemCommand(object source, GridCommandEventArgs e)
    {
        String helperModuleName = "dgMain_ItemCommand";
        String userAccessPriviladges = Convert.ToString(Session["USER_ACCESS_RIGHTS"]);


        switch (e.CommandName)
        {
            // A custom command name raised from the grid; its handler only rebinds dgMain.
            case "taskListProcessRequest":
                dgMain_processTaskList(e);
                break;

            // Starting an insert is gated by the edit check, which uses the same rights code as
            // add. dgMain_LoadDefaultValues then replaces the grid's own insert with one
            // pre-filled with defaults.
            case RadGrid.InitInsertCommandName:
                if (accessControll_CanIEdit(userAccessPriviladges))
                {
                    recordMode_dgMain = RecordMode.InsertNewPage;
                    dgMain_LoadDefaultValues(e);
                }
                else
                {
                    // Cancelling stops the grid from entering insert mode before the error helper
                    // runs.
                    e.Canceled = true;
                    WebHelper.CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(Context, string.Format("{0}::{1}", ModuleSignature, helperModuleName));
                }

                break;

            case RadGrid.EditCommandName:
            case RadGrid.EditAllCommandName:
                if (accessControll_CanIEdit(userAccessPriviladges))
                {
                    // The key is stored before the edit form opens, so the session already names
                    // the row being edited.
                    dgMain_HelperActivatePK(e);
                    recordMode_dgMain = RecordMode.LoadMaster_PK_And_Edit;
                }
                else
                {
                    e.Canceled = true;
                    WebHelper.CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(Context, string.Format("{0}::{1}", ModuleSignature, helperModuleName));
                }

                break;

            case RadGrid.CancelCommandName:
            case RadGrid.CancelAllCommandName:
                // Cancel changes only the record mode; the customer key stored in session keeps
                // its value.
                recordMode_dgMain = RecordMode.DeActivatePK;

                break;

            case RadGrid.UpdateCommandName:
                // Only editable items carry form values to extract. For other item types the
                // command does nothing.
                if (e.Item is GridEditableItem)
                {
                    if (accessControll_CanIEdit(userAccessPriviladges))
                    {
                        // dgMain_HelperUpdate stores the saved key itself. dgMain_HelperActivatePK
                        // then reads ObjectID from the same item and writes it to session again;
                        // this also happens after a failed validation has cancelled the event.
                        dgMain_HelperUpdate(e);
                        dgMain_HelperActivatePK(e);
                    }
                    else
                    {
                        e.Canceled = true;
                        WebHelper.CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(Context, string.Format("{0}::{1}", ModuleSignature, helperModuleName));
                    }
                }

                break;

            case RadGrid.PerformInsertCommandName:
                if (e.Item is GridEditableItem)
                {
                    // The insert form carries no ObjectID, so dgMain_HelperUpdate takes its
                    // new-record path and generates the key.
                    if (accessControll_CanIAddNew(userAccessPriviladges))
                    {
                        dgMain_HelperUpdate(e);

                    }
                    else
                    {
                        WebHelper.CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(Context, string.Format("{0}::{1}", ModuleSignature, helperModuleName));
                    }

                }

                break;

            case RadGrid.DeleteCommandName:
                if (accessControll_CanIDelete(userAccessPriviladges))
                {
                    // After the delete, the session key is emptied so that the removed customer is
                    // no longer the active one.
                    dgMain_HelperDelete(e);
                    dgMain_HelperDeActivatePK(e);
                }
                else
                {
                    WebHelper.CreateAndDisplayInsuffecientPriviladgesErrorAndGoHome(Context, string.Format("{0}::{1}", ModuleSignature, helperModuleName));
                }

                break;
        }
    }


    /// <summary>
    /// While a row is in edit mode, copies the selected value of radComboBoxTaskList into
    /// taskList_dgMain. FindControl gives null when the edit template has no such control, and then
    /// the field keeps its value.
    /// </summary>
    protected void dgMain_ItemDataBound(object sender, GridItemEventArgs e)
    {
        RadComboBox combo;

        // following function works in item edit mode,
        // find which other widgets exits, and populate the
        // grid with data
        if (e.Item.IsInEditMode)
        {
            // combo box has been populated
            // apply some conditional selection if required
            combo = e.Item.FindControl("radComboBoxTaskList") as RadComboBox;
            // The as cast also yields null if a control with that ID exists but is not a
            // RadComboBox.
            if (combo != null)
            {
                taskList_dgMain = combo.SelectedValue;
            }
        }
    }


    #endregion

    #region Grid Function helper

    /// <summary>
    /// Rebinds dgMain and does nothing else. Any exception goes to the error page with code
    /// UNSPECIFIED_ERROR.
    /// </summary>
    void dgMain_processTaskList(GridCommandEventArgs e)
    {
        String helperModuleName = "dgMain_processTaskList";

        try
        {
            // its always a safer option to always rebind, baefore you use
            // the datakeyvalues, because any cancel edit event will
            // distroy the binding of datakeys

            dgMain.Rebind();
        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "UNSPECIFIED_ERROR", "Unspecified error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }



    }
    /// <summary>
    /// Extracts the edited values and validates them. An empty ObjectID selects insert, anything
    /// else selects update. The column parameters are built on a DBExec instance, then
    /// ExecuteInsert or ExecuteUpdate is called with a separate key parameter. On success the saved
    /// key goes to session. The write connection is closed in finally whatever the outcome.
    /// </summary>
    void dgMain_HelperUpdate(GridCommandEventArgs e)
    {
        String helperModuleName = "dgMain_HelperUpdate";

        IDbConnection dbConn = DALDBEngineClassFactory.getIDbConnection();
        IDbDataParameter dbParam = DALDBEngineClassFactory.getIDbDataParameter();
        DBExec.DBExec dbCommon = new DBExec.DBExec();
        // Whether the record is new is decided only by the ObjectID value in the extracted form
        // values.
        bool recordisNew = false;


        string dbPrimaryKeyId = "ObjectID";
        string xPrimaryKeyValue = string.Empty;

        string dbTableNameToEdit = "Customer";

        string xKeyFieldValue = string.Empty;


        GridEditableItem editform = e.Item as GridEditableItem;
        user_id = Convert.ToString(Session["USER_ID"]);

        try
        {
            dbConn.ConnectionString = Convert.ToString(Session["CONNECTION_WRITE"]);

            Hashtable newValues = new Hashtable();
            // Fills the Hashtable from the item's editors, keyed by field name. The keys read
            // below must match those names, because a missing key yields null from the Hashtable
            // indexer.
            e.Item.OwnerTableView.ExtractValuesFromItem(newValues, editform);

            //tunnel the control state information into DB layer

            #region Business Logic validation

            dgMain_BusinessLogicValidation(newValues);

            #endregion

            // An insert form has no ObjectID, so Convert.ToString(null) gives "" and the record is
            // treated as new.
            xPrimaryKeyValue = Convert.ToString(newValues[dbPrimaryKeyId]);
            if (string.IsNullOrEmpty(xPrimaryKeyValue))
            {
                recordisNew = true;
            }

            // Init is called on the DBExec instance before any parameter is created on it.
            dbCommon.Init();

            //Following fileds does to in the grid mode
            if (recordisNew)
            {
                // A new record gets a GUID-based key from WebHelper and Active set to true.
                // Updates send no Active parameter.
                xPrimaryKeyValue = WebHelper.GenerateGUIDBasedUniquekey();

                dbCommon.CreateInputIDbDataParameterOfBoolean("Active", true);
            }
            // UserID is sent on both insert and update, carrying the session's USER_ID.
            dbCommon.CreateInputIDbDataParameterOfString("UserID", user_id);

            //#################################################
            // Grid field Level validations


            xKeyFieldValue = "ObjectName";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "CustomerShortName";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "CustomerReferenceNumber";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "CustomerType";
            // CustomerType goes as an int parameter, ServiceContractExpirsOn as a date, and the
            // remaining fields, ServiceContractActive included, as strings.
            dbCommon.CreateInputIDbDataParameterOfInt(xKeyFieldValue, newValues[xKeyFieldValue]);


            xKeyFieldValue = "ContactPerson";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);


            xKeyFieldValue = "PostalAddressLine01";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine02";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine03";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine04";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine05";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine06";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine07";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressLine08";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "PostalAddressForDisplay";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", newValues["PostalAddressLine01"], newValues["PostalAddressLine02"], newValues["PostalAddressLine03"], newValues["PostalAddressLine04"], newValues["PostalAddressLine05"], newValues["PostalAddressLine06"], newValues["PostalAddressLine07"], newValues["PostalAddressLine08"]));


            xKeyFieldValue = "BillingAddressLine01";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine02";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine03";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine04";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine05";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine06";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine07";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressLine08";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "BillingAddressForDisplay";
            // Built the same way from the eight billing lines, with one space between each pair of
            // lines.
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", newValues["BillingAddressLine01"], newValues["BillingAddressLine02"], newValues["BillingAddressLine03"], newValues["BillingAddressLine04"], newValues["BillingAddressLine05"], newValues["BillingAddressLine06"], newValues["BillingAddressLine07"], newValues["BillingAddressLine08"]));

            xKeyFieldValue = "PhoneNumber";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "FaxNumber";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "EmailAddress";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "Notes";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "ServiceContractActive";
            dbCommon.CreateInputIDbDataParameterOfString(xKeyFieldValue, newValues[xKeyFieldValue]);

            xKeyFieldValue = "ServiceContractExpirsOn";
            dbCommon.CreateInputIDbDataParameterOfDate(xKeyFieldValue, newValues[xKeyFieldValue]);


            //*********************************************
            // Create primary key

            xKeyFieldValue = dbPrimaryKeyId;

            // The key parameter is built directly rather than through dbCommon, and is passed to
            // ExecuteInsert or ExecuteUpdate as a string-typed input named ObjectID.
            dbParam = DALDBEngineClassFactory.getIDbDataParameter();
            dbParam.DbType = DbType.String;
            dbParam.Direction = ParameterDirection.Input;
            dbParam.ParameterName = xKeyFieldValue;
            dbParam.Value = xPrimaryKeyValue;

            if (recordisNew)
            {
                dbCommon.ExecuteInsert(dbConn, dbParam, dbTableNameToEdit);
            }
            else
            {
                dbCommon.ExecuteUpdate(dbConn, dbParam, dbTableNameToEdit);
            }

            // The record mode is reset while the session key is set to the saved record, so the
            // customer stays active after the save.
            recordMode_dgMain = RecordMode.DeActivatePK;


            //carry active pkey value into the LoadOnDemand process
            // this master session variable usage is begins here
            Session[session_key_for_PK] = xPrimaryKeyValue;

        }
        catch (BusinessLogicValidationException)
        {
            // The validation exception is thrown before any parameter or database call, so nothing
            // is written. Cancelling the event keeps the form open.
            e.Canceled = true;
        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "DATA_MODIFY_ERROR", "Data modify error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }
        finally
        {

            // The connection is closed only if it is open, because an exception may occur before
            // it is ever opened.
            if (dbConn.State == ConnectionState.Open) dbConn.Close();
        }

    }

    /// <summary>
    /// Reads ObjectID from the item and runs a parameterised DELETE against the Customer table on
    /// the write connection. Errors go to the error page and the connection is closed in finally.
    /// </summary>
    void dgMain_HelperDelete(GridCommandEventArgs e)
    {
        String helperModuleName = "dgMain_HelperDelete";

        IDbConnection dbConn = DALDBEngineClassFactory.getIDbConnection();
        IDbCommand dbComm = DALDBEngineClassFactory.getIDbCommand();
        IDbDataParameter dbParam = DALDBEngineClassFactory.getIDbDataParameter();


        // ********************
        // make sure to check the input parameter that is being feed to the
        //primary key field with the 'FieldType' wheather it is of string type,
        //or int type

        string dbPrimaryKeyId = "ObjectID";
        string xPrimaryKeyValue = string.Empty;

        string dbTableNameToEdit = "Customer";

        string sqlString = string.Empty;
        string xKeyFieldValue = string.Empty;


        try
        {
            dbConn.ConnectionString = Convert.ToString(Session["CONNECTION_WRITE"]);


            GridEditableItem editform = e.Item as GridEditableItem;

            Hashtable newValues = new Hashtable();
            e.Item.OwnerTableView.ExtractValuesFromItem(newValues, editform);

            xPrimaryKeyValue = Convert.ToString(newValues[dbPrimaryKeyId]);

            //*********************************************
            // Create primary key

            xKeyFieldValue = dbPrimaryKeyId;

            dbParam = DALDBEngineClassFactory.getIDbDataParameter();
            dbParam.DbType = DbType.String;
            dbParam.Direction = ParameterDirection.Input;
            dbParam.ParameterName = xKeyFieldValue;
            dbParam.Value = xPrimaryKeyValue;

            // Expands to "DELETE FROM Customer WHERE ObjectID=@ObjectID". The parameter name
            // "ObjectID", written without @, binds to that placeholder.
            sqlString = string.Format("DELETE FROM {0} WHERE {1}=@{1}", dbTableNameToEdit, dbPrimaryKeyId);

            dbComm.CommandText = sqlString;
            dbComm.Parameters.Add(dbParam);

            // DBUtility runs the statement on the write connection, without the DBExec instance
            // used for insert and update.
            DBUtility.ExecuteSQLNonQuery(dbConn, dbComm);

        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "DATA_MODIFY_ERROR", "Data modify error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }
        finally
        {

            if (dbConn.State == ConnectionState.Open) dbConn.Close();
        }
    }


    /// <summary>
    /// Cancels the grid's own insert first, then opens the insert form itself with a ListDictionary
    /// of starting values. Without the cancel, the grid would also run its default insert handling.
    /// </summary>
    protected void dgMain_LoadDefaultValues(GridCommandEventArgs e)
    {
        String helperModuleName = "dgMain_LoadDefaultValues";

        ListDictionary newValues = null;

        try
        {
            e.Canceled = true;

            newValues = new ListDictionary();

            // populate the default values
            newValues["ServiceContractActive"] = false;

            // Entries whose keys match field names pre-fill the insert form, so
            // ServiceContractActive starts as false.
            e.Item.OwnerTableView.InsertItem(newValues);
        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "DATA_MODIFY_ERROR", "Data modify error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }
    }


    /// <summary>
    /// Extracts the item's ObjectID and stores it in session as the active customer key. An empty
    /// key raises a generic error and leaves the stored value as it was.
    /// </summary>
    void dgMain_HelperActivatePK(GridCommandEventArgs e)
    {
        String helperModuleName = "dgMain_HelperActivatePK";
        string dbPrimaryKeyId = "ObjectID";

        string xPrimaryKeyValue = string.Empty;

        GridEditableItem editform = e.Item as GridEditableItem;

        try
        {
            // get the primary key from the grid, enable the access
            // priviladges to other module
            Hashtable newValues = new Hashtable();
            e.Item.OwnerTableView.ExtractValuesFromItem(newValues, editform);
            xPrimaryKeyValue = Convert.ToString(newValues[dbPrimaryKeyId]);


            if (!string.IsNullOrEmpty(xPrimaryKeyValue))
            {
                Session[session_key_for_PK] = xPrimaryKeyValue;
            }
            else
            {
                // The error helper gets the fixed text "Unspecified error" as its detail, because
                // there is no exception message in this path.
                WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "UNSPECIFIED_ERROR", "Unspecified error", "Unspecified error", "~/modules/system/homePage.aspx", "Home Page", true);
            }
        }
        catch (Exception E)
        {
            WebHelper.CreateAndDisplayError(Context, String.Format("{0}::{1}", ModuleSignature, helperModuleName), "UNSPECIFIED_ERROR", "Unspecified error", E.Message, "~/modules/system/homePage.aspx", "Home Page", true);
        }
    }

    /// <summary>
    /// Stores an empty string rather than removing the entry, which matches what Page_Load writes
    /// for add-new.
    /// </summary>
    void dgMain_HelperDeActivatePK(GridCommandEventArgs e)
    {
        Session[session_key_for_PK] = string.Empty;
    }


    /// <summary>
    /// Throws BusinessLogicValidationException, with Source set to "ERROR", when ContactPerson
    /// equals one fixed literal, and otherwise returns normally. The exception object is created on
    /// every call but thrown only on a match, and dgMain_HelperUpdate catches it by type to cancel
    /// the save.
    /// </summary>
    void dgMain_BusinessLogicValidation(Hashtable inputData)
    {
        BusinessLogicValidationException webEx = new BusinessLogicValidationException();

        if (Convert.ToString(inputData["ContactPerson"]) == "Renbelio")
        {
            webEx.Source = "ERROR";
            throw webEx;
        }
    }
    #endregion
}
