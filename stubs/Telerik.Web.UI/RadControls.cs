// Stand-in for the Telerik.Web.UI library (not served by any package registry): the simple
// controls that the pages use, as plain ASP.NET controls. No script and no AJAX.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTextBox : TextBox
    {
    }

    public class RadComboBox : DropDownList
    {
    }

    // Parsed from the markup; every request is a whole postback, so the settings have no effect.
    [ParseChildren(true), PersistChildren(false)]
    public class RadAjaxManagerProxy : Control
    {
        private readonly List<AjaxSetting> ajaxSettings = new List<AjaxSetting>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<AjaxSetting> AjaxSettings { get { return ajaxSettings; } }
    }

    [ParseChildren(true)]
    public class AjaxSetting
    {
        private readonly List<AjaxUpdatedControl> updatedControls = new List<AjaxUpdatedControl>();

        public string AjaxControlID { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<AjaxUpdatedControl> UpdatedControls { get { return updatedControls; } }
    }

    public class AjaxUpdatedControl
    {
        public string ControlID { get; set; }
    }
}
