// Stand-in for the Telerik.Web.UI library (not served by any package registry): the RadGrid
// columns that the markup declares, each rendering its own cell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public abstract class GridColumn
    {
        private bool visible = true;

        public string HeaderText { get; set; }

        public string UniqueName { get; set; }

        public bool Visible { get { return visible; } set { visible = value; } }

        internal abstract void RenderCell(HtmlTextWriter writer, RadGrid grid, GridItem item);
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get; set; }

        public bool ReadOnly { get; set; }

        internal override void RenderCell(HtmlTextWriter writer, RadGrid grid, GridItem item)
        {
            if (item.IsInEditMode && !ReadOnly)
            {
                RenderEditor(writer, grid.EditorName(item, this), grid.EditorValue(item, this));
            }
            else
            {
                writer.Write(HttpUtility.HtmlEncode(DisplayText(item.Values[DataField])));
            }
        }

        protected virtual string DisplayText(object value)
        {
            return Convert.ToString(value);
        }

        protected virtual void RenderEditor(HtmlTextWriter writer, string editorName, string editorValue)
        {
            // Writes a raw input element; Telerik instead places a text box control in the edit
            // item's cell.
            writer.Write("<input type=\"text\" name=\"{0}\" value=\"{1}\" />", editorName, HttpUtility.HtmlAttributeEncode(editorValue));
        }
    }

    // Shows the list text of the row's value; its editor is a drop-down filled from DataSourceID.
    public class GridDropDownColumn : GridBoundColumn
    {
        private readonly List<ListItem> listItems = new List<ListItem>();

        public string DataSourceID { get; set; }

        public string ListTextField { get; set; }

        public string ListValueField { get; set; }

        internal void LoadListItems(RadGrid grid)
        {
            IDataSource dataSource = (IDataSource)grid.NamingContainer.FindControl(DataSourceID);
            listItems.Clear();
            dataSource.GetView(string.Empty).Select(DataSourceSelectArguments.Empty, delegate (IEnumerable data)
            {
                foreach (object dataItem in data)
                {
                    listItems.Add(new ListItem(DataBinder.GetPropertyValue(dataItem, ListTextField, null), DataBinder.GetPropertyValue(dataItem, ListValueField, null)));
                }
            });
        }

        protected override string DisplayText(object value)
        {
            ListItem listItem = listItems.Find(item => item.Value == Convert.ToString(value));
            return listItem == null ? string.Empty : listItem.Text;
        }

        protected override void RenderEditor(HtmlTextWriter writer, string editorName, string editorValue)
        {
            writer.Write("<select name=\"{0}\">", editorName);
            foreach (ListItem listItem in listItems)
            {
                writer.Write("<option value=\"{0}\"{1}>{2}</option>", HttpUtility.HtmlAttributeEncode(listItem.Value), listItem.Value == editorValue ? " selected=\"selected\"" : string.Empty, HttpUtility.HtmlEncode(listItem.Text));
            }
            writer.Write("</select>");
        }
    }

    // Edit in a data row; Update and Cancel in the edit row; Insert and Cancel in the insert row.
    public class GridEditCommandColumn : GridColumn
    {
        internal override void RenderCell(HtmlTextWriter writer, RadGrid grid, GridItem item)
        {
            if (!item.IsInEditMode)
            {
                grid.RenderButton(writer, item, RadGrid.EditCommandName, "Edit");
                return;
            }
            if (item.ItemIndex == -1) grid.RenderButton(writer, item, RadGrid.PerformInsertCommandName, "Insert");
            else grid.RenderButton(writer, item, RadGrid.UpdateCommandName, "Update");
            grid.RenderButton(writer, item, RadGrid.CancelCommandName, "Cancel");
        }
    }

    public class GridButtonColumn : GridColumn
    {
        public string CommandName { get; set; }

        public string Text { get; set; }

        internal override void RenderCell(HtmlTextWriter writer, RadGrid grid, GridItem item)
        {
            if (!item.IsInEditMode) grid.RenderButton(writer, item, CommandName, Text);
        }
    }
}
