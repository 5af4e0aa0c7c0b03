<%@ Page Language="C#" AutoEventWireup="false" EnableEventValidation="false" Inherits="Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.ProcessMapExtension" %>
<%-- Admin settings of the process map editor and viewer. Rows of contentTable with a tabName become the tabs; the
     select lists are posted with all their options selected. --%>
<html>
<head>
    <title>ProcessMap</title>
    <link rel="stylesheet" type="text/css" href="<%= StylePath %>Tabs.css" />
    <script type="text/javascript">
        function toggleTabs(el, index) {
            for (var i = 0; document.getElementById('tabContent' + i) != null; i++) {
                document.getElementById('tabContent' + i).style.display = (i == index) ? '' : 'none';
            }
            var tabs = el.parentNode.getElementsByTagName('nobr');
            for (var t = 0; t < tabs.length; t++) {
                var state = (tabs[t] == el) ? 'epitabactive' : 'epitabinactive';
                var spans = tabs[t].getElementsByTagName('span');
                spans[0].className = state + 'left';
                spans[1].className = state;
                spans[2].className = state + 'right';
            }
        }
        function moveOptions(fromId, toId) {
            var from = document.getElementById(fromId), to = document.getElementById(toId);
            for (var i = from.options.length - 1; i >= 0; i--) {
                if (from.options[i].selected) {
                    var option = from.options[i];
                    from.remove(i);
                    to.appendChild(option);
                    option.selected = false;
                }
            }
        }
        function moveOption(id, step) {
            var list = document.getElementById(id), i = list.selectedIndex;
            if (i < 0 || i + step < 0 || i + step >= list.options.length) return;
            var option = list.options[i];
            list.remove(i);
            list.add(option, list.options[i + step] || null);
            option.selected = true;
        }
        function addColor(id, textId) {
            var color = document.getElementById(textId).value;
            if (color == '') return;
            var option = new Option(color, color);
            option.style.backgroundColor = color;
            document.getElementById(id).appendChild(option);
        }
        function removeColors(id) {
            var list = document.getElementById(id);
            for (var i = list.options.length - 1; i >= 0; i--) {
                if (list.options[i].selected) list.remove(i);
            }
        }
        function setLineColor(color) {
            document.getElementById('<%= hf_lineColor.ClientID %>').value = color;
            document.getElementById('<%= div_lineColor.ClientID %>').style.backgroundColor = color;
        }
        function selectAll() {
            var ids = ['<%= selSelectedTemplates.ClientID %>', '<%= selSelectedLines.ClientID %>', '<%= selTextColors.ClientID %>', '<%= selBackgroundColors.ClientID %>'];
            for (var i = 0; i < ids.length; i++) {
                var list = document.getElementById(ids[i]);
                for (var o = 0; o < list.options.length; o++) list.options[o].selected = true;
            }
            return true;
        }
    </script>
</head>
<body>
<form id="form1" runat="server" onsubmit="return selectAll();">
    <h1>ProcessMap</h1>
    <asp:Label ID="lblErrorMessage" runat="server" ForeColor="Red" />
    <table>
        <tr><td id="cellTabs" runat="server"></td></tr>
    </table>
    <table id="contentTable" runat="server">
        <tr tabName="General" runat="server"><td>
            <table>
                <tr><td>Editor width</td><td><input type="text" name="EditorWidth" value="<%= EditorWidth %>" /></td></tr>
                <tr><td>Editor height</td><td><input type="text" name="EditorHeight" value="<%= EditorHeight %>" /></td></tr>
                <tr><td>Grid</td><td>
                    <select name="GridMode">
                        <option value="none" <%= GridMode == "None" ? "selected" : "" %>>None</option>
                        <option value="dots" <%= GridMode == "Dots" ? "selected" : "" %>>Dots</option>
                        <option value="hidden" <%= GridMode == "Hidden" ? "selected" : "" %>>Hidden</option>
                    </select></td></tr>
                <tr><td>Grid size</td><td><input type="text" name="GridSize" value="<%= GridSize %>" /></td></tr>
                <tr><td>Image format</td><td>
                    <select name="ProcessMapImageFormatExtension">
                        <option value=".png" <%= ProcessMapImageFormatExtension == ".png" ? "selected" : "" %>>PNG</option>
                        <option value=".gif" <%= ProcessMapImageFormatExtension == ".gif" ? "selected" : "" %>>GIF</option>
                        <option value=".jpg" <%= ProcessMapImageFormatExtension == ".jpg" ? "selected" : "" %>>JPEG</option>
                    </select></td></tr>
                <tr><td>Toolbar</td><td>
                    <label><input type="checkbox" name="ToolbarButtonChangeBackgroundColorEnabled" <%= ToolbarButtonChangeBackgroundColorEnabled ? "checked" : "" %> /> Background colour</label>
                    <label><input type="checkbox" name="ToolbarButtonChangeTextColorEnabled" <%= ToolbarButtonChangeTextColorEnabled ? "checked" : "" %> /> Text colour</label>
                    <label><input type="checkbox" name="ToolbarButtonRotateEnabled" <%= ToolbarButtonRotateEnabled ? "checked" : "" %> /> Rotate</label></td></tr>
                <tr><td>Editors may change</td><td>
                    <label><input type="checkbox" name="ChangeAlignments" <%= ChangeAlignmentsProperty %> /> Alignment</label>
                    <label><input type="checkbox" name="ChangeColors" <%= ChangeColorsProperty %> /> Colours</label>
                    <label><input type="checkbox" name="ChangeFonts" <%= ChangeFontsProperty %> /> Fonts</label></td></tr>
            </table>
        </td></tr>
        <tr tabName="Templates" runat="server"><td>
            <table>
                <tr><td>Available</td><td></td><td>Offered in the editor</td><td></td></tr>
                <tr>
                    <td><select id="selAvailableTemplates" runat="server" multiple="true" size="12" style="width:200px"></select></td>
                    <td><input type="button" value="&gt;" onclick="moveOptions('<%= selAvailableTemplates.ClientID %>', '<%= selSelectedTemplates.ClientID %>')" /><br />
                        <input type="button" value="&lt;" onclick="moveOptions('<%= selSelectedTemplates.ClientID %>', '<%= selAvailableTemplates.ClientID %>')" /></td>
                    <td><select id="selSelectedTemplates" runat="server" multiple="true" size="12" style="width:200px"></select></td>
                    <td><input type="button" value="Up" onclick="moveOption('<%= selSelectedTemplates.ClientID %>', -1)" /><br />
                        <input type="button" value="Down" onclick="moveOption('<%= selSelectedTemplates.ClientID %>', 1)" /></td>
                </tr>
            </table>
        </td></tr>
        <tr tabName="Lines" runat="server"><td>
            <table>
                <tr><td>Line type</td><td>
                    <select name="DefaultLineType">
                        <option value="Polyline" <%= DefaultLineType == "Polyline" ? "selected" : "" %>>Polyline</option>
                        <option value="Bezier" <%= DefaultLineType == "Bezier" ? "selected" : "" %>>Bezier</option>
                        <option value="Cascading" <%= DefaultLineType == "Cascading" ? "selected" : "" %>>Perpendicular</option>
                    </select></td></tr>
                <tr><td>Line colour</td><td>
                    <input type="hidden" id="hf_lineColor" runat="server" />
                    <div id="div_lineColor" runat="server" style="display:inline-block;width:20px;height:20px;border:solid 1px gray;"></div>
                    <input type="text" value="<%= LineColor %>" onchange="setLineColor(this.value)" /></td></tr>
                <tr><td>Arrow size</td><td><input type="text" name="ArrowSize" value="<%= ArrowSize %>" /></td></tr>
                <tr><td>Connectors</td><td>
                    <select id="selNotSelectedLines" runat="server" multiple="true" size="6" style="width:150px"></select>
                    <input type="button" value="&gt;" onclick="moveOptions('<%= selNotSelectedLines.ClientID %>', '<%= selSelectedLines.ClientID %>')" />
                    <input type="button" value="&lt;" onclick="moveOptions('<%= selSelectedLines.ClientID %>', '<%= selNotSelectedLines.ClientID %>')" />
                    <select id="selSelectedLines" runat="server" multiple="true" size="6" style="width:150px"></select></td></tr>
            </table>
        </td></tr>
        <tr tabName="Colors" runat="server"><td>
            <table>
                <tr><td>Background colours</td><td>Text colours</td></tr>
                <tr>
                    <td><select id="selBackgroundColors" runat="server" multiple="true" size="12" style="width:150px"></select><br />
                        <input type="text" id="newBackgroundColor" size="12" />
                        <input type="button" value="Add" onclick="addColor('<%= selBackgroundColors.ClientID %>', 'newBackgroundColor')" />
                        <input type="button" value="Remove" onclick="removeColors('<%= selBackgroundColors.ClientID %>')" /></td>
                    <td><select id="selTextColors" runat="server" multiple="true" size="12" style="width:150px"></select><br />
                        <input type="text" id="newTextColor" size="12" />
                        <input type="button" value="Add" onclick="addColor('<%= selTextColors.ClientID %>', 'newTextColor')" />
                        <input type="button" value="Remove" onclick="removeColors('<%= selTextColors.ClientID %>')" /></td>
                </tr>
            </table>
        </td></tr>
        <tr tabName="Menu" runat="server"><td>
            <table>
                <tr><td>Menu opacity (%)</td><td><input type="text" name="ProcessMapMenuOpacity" value="<%= MenuOpacity %>" /></td></tr>
                <tr><td>Menu</td><td>
                    <label><input type="checkbox" name="MenuAlwaysShow" <%= AlwaysShowMenu %> /> Always show the menu</label>
                    <label><input type="checkbox" name="MenuVisualizeLinks" <%= VisualizeLinksMenu %> /> Show which symbols have links</label></td></tr>
                <tr><td>Icon of a page</td><td><input type="text" name="MenuIconEPiPage" value="<%= Server.HtmlEncode(EPiPageIcon) %>" /></td></tr>
                <tr><td>Icon of a process map</td><td><input type="text" name="MenuIconProcessMap" value="<%= Server.HtmlEncode(ProcessMapIcon) %>" /></td></tr>
                <tr><td>Icon of an external link</td><td><input type="text" name="MenuIconExternalLink" value="<%= Server.HtmlEncode(ExternalLinkIcon) %>" /></td></tr>
                <tr><td>Icon of a Word document</td><td><input type="text" name="MenuIconWord" value="<%= Server.HtmlEncode(WordIcon) %>" /></td></tr>
                <tr><td>Icon of an Excel document</td><td><input type="text" name="MenuIconExcel" value="<%= Server.HtmlEncode(ExcelIcon) %>" /></td></tr>
                <tr><td>Icon of a folder</td><td><input type="text" name="MenuIconFolder" value="<%= Server.HtmlEncode(FolderIcon) %>" /></td></tr>
                <tr><td>Icon of a PDF document</td><td><input type="text" name="MenuIconPdf" value="<%= Server.HtmlEncode(PdfIcon) %>" /></td></tr>
                <tr><td>Icon of a PowerPoint document</td><td><input type="text" name="MenuIconPowerpoint" value="<%= Server.HtmlEncode(PowerpointIcon) %>" /></td></tr>
                <tr><td>Icon of other links</td><td><input type="text" name="MenuIconOther" value="<%= Server.HtmlEncode(OtherIcon) %>" /></td></tr>
            </table>
        </td></tr>
    </table>
    <input type="submit" value="Save" />
</form>
</body>
</html>
