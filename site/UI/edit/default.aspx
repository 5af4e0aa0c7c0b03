<%@ Page Language="C#" Inherits="EPiServer.UI.EditPage" %>
<%-- Edit mode of the EPiServer stand-in (?id=page[_workversion]&epslanguage=): properties in edit mode; save, publish, delete. --%>
