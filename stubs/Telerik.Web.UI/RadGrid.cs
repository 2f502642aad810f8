// Stand-in for the Telerik.Web.UI library (not served by any package registry): RadGrid, bound
// through DataSourceID, rendered as a plain table. Every button is a plain submit button named
// after the grid, whose value is "command:item index"; each click is a whole postback.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridCommandItemDisplay
    {
        None,
        Top
    }

    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);

    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, string commandName) : base(commandName, null)
        {
            Item = item;
        }

        public GridItem Item { get; private set; }

        public bool Canceled { get; set; }
    }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item)
        {
            Item = item;
        }

        public GridItem Item { get; private set; }
    }

    // An item of the grid: the command row (index -2), the insert row (-1) or a data row.
    public class GridItem : Control
    {
        internal GridItem(GridTableView ownerTableView, int itemIndex, Hashtable values, bool isInEditMode)
        {
            OwnerTableView = ownerTableView;
            ItemIndex = itemIndex;
            Values = values;
            IsInEditMode = isInEditMode;
        }

        public GridTableView OwnerTableView { get; private set; }

        public bool IsInEditMode { get; private set; }

        internal int ItemIndex { get; private set; }

        internal Hashtable Values { get; private set; }
    }

    public class GridEditableItem : GridItem
    {
        internal GridEditableItem(GridTableView ownerTableView, int itemIndex, Hashtable values, bool isInEditMode)
            : base(ownerTableView, itemIndex, values, isInEditMode)
        {
        }
    }

    public class GridColumnCollection : System.Collections.Generic.List<GridColumn>
    {
        public GridColumn FindByUniqueName(string uniqueName)
        {
            // A name that matches no column gives null in this stub, unlike Telerik, where
            // FindByUniqueName throws and FindByUniqueNameSafe returns null.
            return Find(column => column.UniqueName == uniqueName);
        }
    }

    [ParseChildren(true)]
    public class GridTableView
    {
        private readonly RadGrid owner;
        private readonly GridColumnCollection columns = new GridColumnCollection();

        internal GridTableView(RadGrid owner)
        {
            this.owner = owner;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridColumnCollection Columns { get { return columns; } }

        public GridCommandItemDisplay CommandItemDisplay
        {
            get { return (GridCommandItemDisplay)(owner.State["CommandItemDisplay"] ?? 0); }
            set { owner.State["CommandItemDisplay"] = (int)value; }
        }

        // Opens the insert row through the InitInsert command, as the Add new record button does.
        public void InsertItem()
        {
            owner.FireCommand(RadGrid.InitInsertCommandName, new GridItem(this, -2, null, false));
        }

        public void InsertItem(IDictionary values)
        {
            owner.State["InsertValues"] = new Hashtable(values);
        }

        // The editors' values for an item in edit mode (read-only columns keep the item's own
        // value), else the item's own values.
        public void ExtractValuesFromItem(IDictionary values, GridEditableItem item)
        {
            foreach (GridBoundColumn boundColumn in columns.OfType<GridBoundColumn>())
            {
                values[boundColumn.DataField] = item.IsInEditMode && !boundColumn.ReadOnly
                    ? owner.Page.Request.Form[owner.EditorName(item, boundColumn)]
                    : item.Values[boundColumn.DataField];
            }
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : DataBoundControl, IPostBackDataHandler
    {
        public const string InitInsertCommandName = "InitInsert";
        public const string EditCommandName = "Edit";
        public const string EditAllCommandName = "EditAll";
        public const string CancelCommandName = "Cancel";
        public const string CancelAllCommandName = "CancelAll";
        public const string UpdateCommandName = "Update";
        public const string PerformInsertCommandName = "PerformInsert";
        public const string DeleteCommandName = "Delete";

        private readonly GridTableView masterTableView;
        private readonly ArrayList renderedItems = new ArrayList();
        private string postedCommand;

        public RadGrid()
        {
            masterTableView = new GridTableView(this);
        }

        public event GridCommandEventHandler ItemCommand;

        public event GridItemEventHandler ItemDataBound;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return masterTableView; } }

        public GridColumnCollection Columns { get { return masterTableView.Columns; } }

        internal StateBag State { get { return ViewState; } }

        private ArrayList rows { get { return (ArrayList)ViewState["Rows"] ?? new ArrayList(); } }

        private int editIndex { get { return (int)(ViewState["EditIndex"] ?? -1); } }

        public void Rebind()
        {
            // Only marks the grid for binding later in the request; Telerik's Rebind binds the
            // grid at once.
            RequiresDataBinding = true;
        }

        #region Commands

        internal void FireCommand(string commandName, GridItem item)
        {
            GridCommandEventArgs e = new GridCommandEventArgs(item, commandName);
            if (ItemCommand != null) ItemCommand(this, e);
            if (e.Canceled) return;

            switch (commandName)
            {
                case EditCommandName:
                    ViewState["EditIndex"] = item.ItemIndex;
                    break;
                case InitInsertCommandName:
                    masterTableView.InsertItem(new Hashtable());
                    break;
                case CancelCommandName:
                case UpdateCommandName:
                case PerformInsertCommandName:
                case DeleteCommandName:
                    ViewState["EditIndex"] = -1;
                    ViewState["InsertValues"] = null;
                    if (commandName != CancelCommandName) Rebind();
                    break;
            }
        }

        private GridItem createItem(int itemIndex)
        {
            if (itemIndex == -2) return new GridItem(masterTableView, -2, null, false);
            if (itemIndex == -1) return new GridEditableItem(masterTableView, -1, (Hashtable)ViewState["InsertValues"], true);
            return new GridEditableItem(masterTableView, itemIndex, (Hashtable)rows[itemIndex], itemIndex == editIndex);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            postedCommand = postCollection[postDataKey];
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            int separator = postedCommand.LastIndexOf(':');
            FireCommand(postedCommand.Substring(0, separator), createItem(int.Parse(postedCommand.Substring(separator + 1))));
        }

        #endregion

        #region Binding and state

        protected override void PerformDataBinding(IEnumerable data)
        {
            ArrayList newRows = new ArrayList();
            foreach (object dataItem in data)
            {
                Hashtable values = new Hashtable();
                foreach (GridBoundColumn boundColumn in Columns.OfType<GridBoundColumn>())
                {
                    object value = DataBinder.GetPropertyValue(dataItem, boundColumn.DataField);
                    values[boundColumn.DataField] = value is DBNull ? null : value;
                }
                newRows.Add(values);
            }
            ViewState["Rows"] = newRows;
        }

        protected override object SaveViewState()
        {
            string columnsVisible = string.Empty;
            foreach (GridColumn column in Columns) columnsVisible += column.Visible ? "1" : "0";
            ViewState["ColumnsVisible"] = columnsVisible;

            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);

            string columnsVisible = (string)ViewState["ColumnsVisible"];
            for (int i = 0; columnsVisible != null && i < Columns.Count; i++) Columns[i].Visible = columnsVisible[i] == '1';
        }

        #endregion

        #region Rendering

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            foreach (GridDropDownColumn dropDownColumn in Columns.OfType<GridDropDownColumn>()) dropDownColumn.LoadListItems(this);

            if (ViewState["InsertValues"] != null) renderedItems.Add(createItem(-1));
            for (int i = 0; i < rows.Count; i++) renderedItems.Add(createItem(i));

            foreach (GridItem item in renderedItems)
            {
                // Fires for every rendered item on every request, whether or not data was bound;
                // in Telerik, ItemDataBound fires only while the grid binds data.
                if (ItemDataBound != null) ItemDataBound(this, new GridItemEventArgs(item));
            }
        }

        internal string EditorName(GridItem item, GridBoundColumn column)
        {
            return string.Format("{0}${1}${2}", UniqueID, item.ItemIndex, column.DataField);
        }

        // A posted value wins, so that a form that stays open keeps what was typed.
        internal string EditorValue(GridItem item, GridBoundColumn column)
        {
            return Page.Request.Form[EditorName(item, column)] ?? Convert.ToString(item.Values[column.DataField]);
        }

        internal void RenderButton(HtmlTextWriter writer, GridItem item, string commandName, string text)
        {
            writer.Write("<button type=\"submit\" name=\"{0}\" value=\"{1}:{2}\">{3}</button> ", UniqueID, commandName, item.ItemIndex, HttpUtility.HtmlEncode(text));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            System.Collections.Generic.List<GridColumn> visibleColumns = Columns.FindAll(column => column.Visible);

            writer.Write("<table id=\"{0}\" class=\"RadGrid\"><tr>", ClientID);
            foreach (GridColumn column in visibleColumns) writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.HeaderText));
            writer.Write("</tr>");

            if (masterTableView.CommandItemDisplay == GridCommandItemDisplay.Top)
            {
                writer.Write("<tr><td colspan=\"{0}\">", visibleColumns.Count);
                RenderButton(writer, createItem(-2), InitInsertCommandName, "Add new record");
                writer.Write("</td></tr>");
            }

            foreach (GridItem item in renderedItems)
            {
                writer.Write(item.IsInEditMode ? "<tr class=\"rgEditRow\">" : "<tr>");
                foreach (GridColumn column in visibleColumns)
                {
                    writer.Write("<td>");
                    column.RenderCell(writer, this, item);
                    writer.Write("</td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }

        #endregion
    }
}
