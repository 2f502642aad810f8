<%@ Page Language="C#" MasterPageFile="~/modules/system/masterpages/infoMasterPage.master" AutoEventWireup="true" CodeFile="homePage.aspx.cs" Inherits="homePage" Title="Home Page" StyleSheetTheme="SystemSkin" %>

<asp:Content ID="contentPageTitle" ContentPlaceHolderID="MasterPagePageTitle" runat="server">
Home Page
</asp:Content>
<asp:Content ID="contentMain" ContentPlaceHolderID="MasterPageMainContentPlaceHolder" runat="server">
    <ul>
        <li><asp:HyperLink ID="lnkClientSearch" runat="server" NavigateUrl="~/clientSearch.aspx" Text="Client Search" /></li>
    </ul>
    <asp:Button ID="btnAddClient" runat="server" Text="Add Client" OnClick="btnAddClient_Click" />
</asp:Content>
