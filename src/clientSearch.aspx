<%@ Page Language="C#" MasterPageFile="~/modules/system/masterpages/infoMasterPage.master" AutoEventWireup="true" Src="clientSearch.aspx.cs" Inherits="clientSearch" Title="Client Search" StyleSheetTheme="SystemSkin" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>

<asp:Content ID="contentPageTitle" ContentPlaceHolderID="MasterPagePageTitle" runat="server">
Client Search
</asp:Content>
<asp:Content ID="contentMain" ContentPlaceHolderID="MasterPageMainContentPlaceHolder" runat="server">
    <fieldset>
        <div>
            <table>
                <tr>
                    <td>
                        Client Name :
                    </td>
                    <td>
                        <telerik:RadTextBox ID="_txtClientName" runat="server" Width="200px" />
                    </td>
                    <td>
                        <asp:Button ID="btnClientName" runat="server" Text="Search" OnClick="btnClientName_Click" />
                    </td>
                </tr>

                
                <tr>
                    <td>
                        Postal Address :
                    </td>
                    <td>
                        <telerik:RadTextBox ID="_txtPostalAddress" runat="server" Width="200px" />
                    </td>
                    <td>
                        <asp:Button ID="btnPostalAddress" runat="server" Text="Search" OnClick="btnPostalAddress_Click" />
                    </td>
                </tr>

                
                <tr>
                    <td>
                        Contact Person :
                    </td>
                    <td>
                        <telerik:RadTextBox ID="_txtContactPerson" runat="server" Width="200px" />
                    </td>
                    <td>
                        <asp:Button ID="btnContactPerson" runat="server" Text="Search" OnClick="btnContactPerson_Click" />
                    </td>
                </tr>
                
                
                <tr>
                    <td>
                        Telephone :
                    </td>
                    <td>
                        <telerik:RadTextBox ID="_txtPhone" runat="server" Width="200px" />
                    </td>
                    <td>
                        <asp:Button ID="btnTelephone" runat="server" Text="Search" OnClick="btnTelephone_Click" />
                    </td>
                </tr>

                
                <tr>
                    <td>
                        Reference Number :
                    </td>
                    <td>
                        <telerik:RadTextBox ID="_txtReferenceNo" runat="server" Width="200px" />
                    </td>
                    <td>
                        <asp:Button ID="btnReferenceNo" runat="server" Text="Search" OnClick="btnReferenceNo_Click" />
                    </td>
                </tr>
                
            </table>
            <br />
        </div>
    </fieldset>

    
    
    
    <telerik:RadAjaxManagerProxy ID="radAjaxProxy" runat="server">
        <AjaxSettings>
            <telerik:AjaxSetting AjaxControlID="dgMain">
                <UpdatedControls>
                    <telerik:AjaxUpdatedControl ControlID="dgMain" />
                </UpdatedControls>
            </telerik:AjaxSetting>
        </AjaxSettings>
    </telerik:RadAjaxManagerProxy>

</asp:Content>
