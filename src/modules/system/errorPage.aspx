<%@ Page Language="C#" MasterPageFile="~/modules/system/masterpages/infoMasterPage.master" AutoEventWireup="true" CodeFile="errorPage.aspx.cs" Inherits="errorPage" Title="Error" StyleSheetTheme="SystemSkin" %>

<asp:Content ID="contentPageTitle" ContentPlaceHolderID="MasterPagePageTitle" runat="server">
Error
</asp:Content>
<asp:Content ID="contentMain" ContentPlaceHolderID="MasterPageMainContentPlaceHolder" runat="server">
    <p><b><asp:Label ID="lblErrorInfo" runat="server" /></b></p>
    <p><asp:Label ID="lblErrorMessage" runat="server" /></p>
    <p><asp:HyperLink ID="lnkReturn" runat="server" /></p>
</asp:Content>
