<%@ WebService Language="C#" Class="Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.ProcessMapService, Se.Beldavia.EPiServer" %>
