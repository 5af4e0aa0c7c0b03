<%@ Page Language="C#" Inherits="EPiServer.TemplatePage" %>
<%-- Page template of the site (?id=page[_workversion], &epslanguage=): the page's name and its process map, shown by the
     ProcessMap property through the viewer. --%>
<html>
<head>
    <title><%= Server.HtmlEncode(CurrentPage.PageName) %></title>
</head>
<body>
    <h1><%= Server.HtmlEncode(CurrentPage.PageName) %></h1>
    <EPiServer:Property PropertyName="XMLDefinition" runat="server" />
</body>
</html>
