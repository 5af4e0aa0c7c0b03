<%@ Page Language="C#" %>
<%@ Import Namespace="ProcessMap.Server" %>
<%@ Import Namespace="ProcessMap.Server.Common" %>
<%@ Import Namespace="ProcessMap.EpiserverX.Common.Property" %>
<script runat="server">
    // Shows a map as the viewer control would (that control is not in the repo): ?id=<map file>
    // gives the image with its image map and link pop-ups, the map text and the editor link.
    protected string Id, AltText, Html, Text;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        Id = Request["id"];
        string xml = ServerDataFactory.Instance.LoadProcessMap(Id);
        if (xml == null)
        {
            throw new HttpException(404, "No process map " + Id);
        }
        ProcessMapImageData data = ServerDataFactory.Instance.CreateProcessMapImageData(xml);
        AltText = data.AltText;
        Html = Drawer.FixHtml(data.Html, new HtmlMapHelper { MapName = "pm", OpenLinkName = "OpenLink", OpenProcessMapName = "OpenProcessMap", OpenLayerByIdName = "OpenLayerById", UniqueLayerId = "pm" });
        Text = Drawer.GetMapText(xml);
    }
</script>
<html>
<head>
<title><%: Id %></title>
<style>.pmLinkPopupHidden { display: none; }</style>
<script type="text/javascript">
    function OpenLink(url, target) { window.open(url, target || '_self'); }
    function OpenProcessMap(url, target) { OpenLink('ViewProcessMap.aspx?id=' + encodeURIComponent(url), target); }
    function OpenLayerById(id) { var layer = document.getElementById(id); layer.className = layer.className == 'pmLinkPopupHidden' ? 'pmLinkPopup' : 'pmLinkPopupHidden'; }
</script>
</head>
<body>
<img src="<%: Id %>/ProcessMapImage.axd" usemap="#pm" alt="<%: AltText %>" />
<%= Html %>
<p id="mapText"><%: Text %></p>
<p><a id="editLink" href="<%: PropertyProcessMapControlUtil.CreateProcessMapEditorUrl(0, 0, Id, 0, 0, null) %>">Edit</a></p>
</body>
</html>
