<%@ Control Language="C#" AutoEventWireup="false" Inherits="Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.ProcessViewer" %>
<%-- The map of a page: its image with the image map BigMap and the link menus (LayerN) that Drawer wrote. The script
     stands in a placeholder: a code block at the top level would keep the messages the control adds from showing. --%>
<asp:PlaceHolder runat="server"><script type="text/javascript">
    var pmOpenLayer = null;
    function OpenLayerById(id) {
        var layer = document.getElementById(id);
        if (pmOpenLayer != null && pmOpenLayer != layer) pmOpenLayer.style.display = 'none';
        var e = window.event;
        if (e) {
            layer.style.left = (e.clientX + document.documentElement.scrollLeft) + 'px';
            layer.style.top = (e.clientY + document.documentElement.scrollTop) + 'px';
        }
        layer.style.opacity = <%= MenuOpacity %> / 100;
        layer.style.display = (layer.style.display == 'none') ? 'block' : 'none';
        pmOpenLayer = layer;
    }
    function OpenSingleLink(url, target) {
        if (target == '_top') window.top.location.href = url;
        else window.open(url, target);
    }
    function HoverBG(tr) { tr.style.backgroundColor = '#e0e0e0'; }
    function HoverBGOut(tr) { tr.style.backgroundColor = ''; }
</script></asp:PlaceHolder>
<div class="processMapViewer">
    <h2><EPiServer:Translate ID="Translate1" Text="/ProcessMapExtension/Viewer/Heading" runat="server" /></h2>
    <asp:PlaceHolder ID="ProcessMapLabel" runat="server">
        <asp:Image ID="ProcessMapImage" runat="server" usemap="#BigMap" BorderWidth="0" />
        <asp:Literal ID="LayersMap" runat="server" />
        <p><EPiServer:Translate ID="Translate2" Text="/ProcessMapExtension/Viewer/Help" runat="server" /></p>
    </asp:PlaceHolder>
    <p><EPiServer:Translate ID="Translate3" Text="/ProcessMapExtension/Viewer/CloseMenu" runat="server" /></p>
</div>
