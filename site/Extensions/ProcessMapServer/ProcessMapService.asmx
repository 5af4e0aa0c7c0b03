<%@ WebService Language="C#" Class="ProcessMap.Server.WebServices.ProcessMapService, ProcessMap.Server" %>
