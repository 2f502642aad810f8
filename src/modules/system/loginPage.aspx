<%@ Page Language="C#" MasterPageFile="~/modules/system/masterpages/infoMasterPage.master" AutoEventWireup="true" CodeFile="loginPage.aspx.cs" Inherits="loginPage" Title="Log In" StyleSheetTheme="SystemSkin" %>

<asp:Content ID="contentPageTitle" ContentPlaceHolderID="MasterPagePageTitle" runat="server">
Log In
</asp:Content>
<asp:Content ID="contentMain" ContentPlaceHolderID="MasterPageMainContentPlaceHolder" runat="server">
    <p><asp:Label ID="lblMessage" runat="server" ForeColor="Red" /></p>
    <table>
        <tr>
            <td>User Name :</td>
            <td><asp:TextBox ID="txtUserName" runat="server" /></td>
        </tr>
        <tr>
            <td>Password :</td>
            <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td>
        </tr>
    </table>
    <asp:Button ID="btnLogin" runat="server" Text="Log In" OnClick="btnLogin_Click" />
</asp:Content>
