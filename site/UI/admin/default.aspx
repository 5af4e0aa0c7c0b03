<%@ Page Language="C#" Inherits="EPiServer.UI.PlugInListPage" %>
<%-- Admin mode of the EPiServer stand-in: the admin-menu links and scheduled jobs of the plug-ins in bin (?run=job). --%>
