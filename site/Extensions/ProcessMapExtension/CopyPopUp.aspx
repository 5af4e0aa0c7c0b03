<%@ Page Language="C#" AutoEventWireup="true" Inherits="Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.CopyPopUp" %>
<%-- Pop-up of the ProcessMap property in edit mode: copies the map of another language version of the page into the
     field of the opener (opened with pageid, clientid, lang and uilang). --%>
<html>
<head>
    <title>ProcessMap</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="ErrorLable" runat="server" />
    <asp:Panel ID="TextPanel" runat="server">
        <EPiServer:Translate Text="/ProcessMapExtension/Copy/Text" runat="server" />
    </asp:Panel>
    <asp:DropDownList ID="LanguageDropDown" runat="server" />
    <asp:Button ID="SelectButton" runat="server" OnClick="ButtonClick" />
</form>
</body>
</html>
