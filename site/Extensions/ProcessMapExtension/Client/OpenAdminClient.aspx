<%@ Page Language="C#" Inherits="ProcessMap.EpiserverX.Common.Extensions.ProcessMapExtension.Client.OpenAdminClientPage" %>
