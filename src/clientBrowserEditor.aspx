<%@ Page Language="C#" MasterPageFile="~/modules/system/masterpages/infoMasterPage.master" AutoEventWireup="true" CodeFile="clientBrowserEditor.aspx.cs" Inherits="clientBrowserEditor" Title="Client Browser" StyleSheetTheme="SystemSkin" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>

<asp:Content ID="contentPageTitle" ContentPlaceHolderID="MasterPagePageTitle" runat="server">
Client Browser
</asp:Content>
<asp:Content ID="contentMain" ContentPlaceHolderID="MasterPageMainContentPlaceHolder" runat="server">
    <asp:ObjectDataSource ID="odsMain" runat="server" TypeName="WebHelper" SelectMethod="ObjectDataSourceHelperSelect" OnSelecting="odsMain_Selecting" />
    <asp:ObjectDataSource ID="odsLookupCustomerType" runat="server" TypeName="WebHelper" SelectMethod="ObjectDataSourceHelperSelect" OnSelecting="odsLookupCustomerType_Selecting" />

    <telerik:RadGrid ID="dgMain" runat="server" DataSourceID="odsMain" OnItemCommand="dgMain_ItemCommand" OnItemDataBound="dgMain_ItemDataBound">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="ObjectID" HeaderText="ID" ReadOnly="true" />
                <telerik:GridBoundColumn DataField="ObjectName" HeaderText="Client Name" />
                <telerik:GridBoundColumn DataField="CustomerShortName" HeaderText="Short Name" />
                <telerik:GridBoundColumn DataField="CustomerReferenceNumber" HeaderText="Reference Number" />
                <telerik:GridDropDownColumn DataField="CustomerType" HeaderText="Client Type" DataSourceID="odsLookupCustomerType" ListTextField="ObjectName" ListValueField="ObjectID" />
                <telerik:GridBoundColumn DataField="ContactPerson" HeaderText="Contact Person" />
                <telerik:GridBoundColumn DataField="PostalAddressLine01" HeaderText="Postal Address Line 1" />
                <telerik:GridBoundColumn DataField="PostalAddressLine02" HeaderText="Postal Address Line 2" />
                <telerik:GridBoundColumn DataField="PostalAddressLine03" HeaderText="Postal Address Line 3" />
                <telerik:GridBoundColumn DataField="PostalAddressLine04" HeaderText="Postal Address Line 4" />
                <telerik:GridBoundColumn DataField="PostalAddressLine05" HeaderText="Postal Address Line 5" />
                <telerik:GridBoundColumn DataField="PostalAddressLine06" HeaderText="Postal Address Line 6" />
                <telerik:GridBoundColumn DataField="PostalAddressLine07" HeaderText="Postal Address Line 7" />
                <telerik:GridBoundColumn DataField="PostalAddressLine08" HeaderText="Postal Address Line 8" />
                <telerik:GridBoundColumn DataField="PostalAddressForDisplay" HeaderText="Postal Address" ReadOnly="true" />
                <telerik:GridBoundColumn DataField="BillingAddressLine01" HeaderText="Billing Address Line 1" />
                <telerik:GridBoundColumn DataField="BillingAddressLine02" HeaderText="Billing Address Line 2" />
                <telerik:GridBoundColumn DataField="BillingAddressLine03" HeaderText="Billing Address Line 3" />
                <telerik:GridBoundColumn DataField="BillingAddressLine04" HeaderText="Billing Address Line 4" />
                <telerik:GridBoundColumn DataField="BillingAddressLine05" HeaderText="Billing Address Line 5" />
                <telerik:GridBoundColumn DataField="BillingAddressLine06" HeaderText="Billing Address Line 6" />
                <telerik:GridBoundColumn DataField="BillingAddressLine07" HeaderText="Billing Address Line 7" />
                <telerik:GridBoundColumn DataField="BillingAddressLine08" HeaderText="Billing Address Line 8" />
                <telerik:GridBoundColumn DataField="BillingAddressForDisplay" HeaderText="Billing Address" ReadOnly="true" />
                <telerik:GridBoundColumn DataField="PhoneNumber" HeaderText="Telephone" />
                <telerik:GridBoundColumn DataField="FaxNumber" HeaderText="Fax" />
                <telerik:GridBoundColumn DataField="EmailAddress" HeaderText="Email" />
                <telerik:GridBoundColumn DataField="Notes" HeaderText="Notes" />
                <telerik:GridBoundColumn DataField="ServiceContractActive" HeaderText="Service contract active" />
                <telerik:GridBoundColumn DataField="ServiceContractExpirsOn" HeaderText="Service contract expires on" />
                <telerik:GridBoundColumn DataField="TotalProperties" HeaderText="Site Locations" ReadOnly="true" />
                <telerik:GridEditCommandColumn />
                <telerik:GridButtonColumn CommandName="Delete" Text="Delete" UniqueName="deleteCommand" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
