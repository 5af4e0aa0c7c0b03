<%@ Page Language="C#" AutoEventWireup="false" Inherits="ElviRix.ElviRix" %>
<%@ Import Namespace="ElviRix" %>
<%-- The ElviRix link dialog. Query: the current link (url, text, image, alt, title, target, cssClass, icon) and
     CallbackFunction, the opener's function that Insert hands the new link to as a query string of the same names
     (Delete hands it an empty string); also PageFolderID, PageID, parentID (for plug-ins), AltTextInputHeading and
     HideDeleteButton=true. --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>ElviRix <%= LinkToolVersion %></title>
    <style type="text/css">
        body { font-family: Arial, sans-serif; font-size: 12px; margin: 8px; }
        h2 { font-size: 13px; margin: 10px 0 4px 0; }
        .Invisible { display: none; }
        .tab { display: inline-block; padding: 3px 10px; border: solid 1px #999; border-bottom: none; background-color: #ddd; cursor: pointer; }
        .tab.active { background-color: #fff; font-weight: bold; }
        #targetTable { border: solid 1px #999; width: 100%; }
        input[type=text], select { width: 260px; box-sizing: border-box; }
        .buttons { margin-top: 10px; text-align: right; }
    </style>
    <script type="text/javascript">
        var elviRix = {
            pageFolderID: '<%= PageFolderID %>', pageID: '<%= PageID %>', parentID: '<%= ParentID %>',
            iconPath: <%= Js(VirtualIconPath) %>, activeTab: 0
        };

        function trim(value) { return value.replace(/^\s+|\s+$/g, ''); }

        function check(id) { var radio = document.getElementById(id); if (radio) { radio.checked = true; } }

        function setValue(id, value) { var input = document.getElementById(id); if (input) { input.value = value; } }

        // the target rows, one for each tab
        function targetRows() {
            var rows = [], all = document.getElementById('targetTable').rows;
            for (var i = 0; i < all.length; i++) {
                if (all[i].getAttribute('IsTargetContent') == 'true') { rows.push(all[i]); }
            }
            return rows;
        }

        function checkedRadio(container, name) {
            var radios = container.getElementsByTagName('input');
            for (var i = 0; i < radios.length; i++) {
                if (radios[i].type == 'radio' && radios[i].checked && (!name || radios[i].name == name)) { return radios[i]; }
            }
            return null;
        }

        function showTab(index) {
            var rows = targetRows(), tabs = document.getElementById('targetTabs').getElementsByTagName('span');
            for (var i = 0; i < rows.length; i++) { rows[i].style.display = i == index ? '' : 'none'; }
            for (var t = 0; t < tabs.length; t++) { tabs[t].className = t == index ? 'tab active' : 'tab'; }
            elviRix.activeTab = index;
            if (rows[index] && !checkedRadio(rows[index])) {
                var first = rows[index].querySelector('input[type=radio]');
                if (first) { first.checked = true; }
            }
        }

        function valueOf(radio) {
            var input = document.getElementById(radio.getAttribute('valueInputID') || '');
            return input ? trim(input.value) : '';
        }

        function targetUrl(radio) {
            var value = valueOf(radio);
            switch (radio.getAttribute('linkType')) {
                case 'External': return value == 'http://' ? '' : value;
                case 'Bookmark': value = value.replace(/^#/, ''); return value ? '#' + value : '';
                case 'NetworkFile': return value == 'file:///' ? '' : value;
                case 'MailTo': value = value.replace(/^mailto:/i, ''); return value ? 'mailto:' + value : '';
            }
            return value;
        }

        function previewIcon() {
            var select = document.getElementById('linkIcon'), preview = document.getElementById('linkIconPreview');
            if (select) {
                preview.style.visibility = select.value ? 'visible' : 'hidden';
                preview.src = select.value ? elviRix.iconPath + select.value : '';
            }
        }

        // checks the link and hands the action to the page, which gives it to the opener's callback
        function act(action) {
            var fields = document.getElementById('actionForm').elements;
            fields['Action'].value = action;
            if (action == 'insert') {
                var linkRadio = checkedRadio(document.getElementById('informationTable'), 'linkRadio');
                if (!linkRadio || linkRadio.id == 'linkRadioText') {
                    fields['text'].value = trim(document.getElementById('linkText').value);
                    if (!fields['text'].value) { alert(<%= Js(MustEnterTextForTextLinkMessage) %>); return; }
                }
                else {
                    fields['image'].value = valueOf(linkRadio);
                    if (!fields['image'].value) { alert(<%= Js(MustSelectImageForImageLinkMessage) %>); return; }
                }
                var radio = checkedRadio(targetRows()[elviRix.activeTab]);
                fields['url'].value = radio ? targetUrl(radio) : '';
                if (!fields['url'].value) { alert(<%= Js(MustSelectTargetForLinkMessage) %>); return; }
                fields['alt'].value = trim(document.getElementById('linkAlt').value);
                fields['title'].value = trim(document.getElementById('linkTitle').value);
                fields['target'].value = document.getElementById('linkContentTargetFrame').value;
                fields['cssClass'].value = trim(document.getElementById('linkCssClass').value);
                fields['icon'].value = document.getElementById('linkIcon') ? document.getElementById('linkIcon').value : '';
            }
            document.getElementById('actionForm').submit();
        }

        function init() {
            check(<%= Js(ActiveLinkRadio) %>);
            check(<%= Js(ActiveTargetRadio) %>);
            <% if (ActiveTargetPlugin != null) { %>setValue(<%= Js(ActiveTargetPlugin.ValueInputID) %>, <%= Js(PlugInValue) %>);<% } %>
            <% if (ActiveInformationPlugin != null) { %>setValue(<%= Js(ActiveInformationPlugin.ValueInputID) %>, <%= Js(Image) %>);<% } %>
            showTab(<%= ActiveTargetTab %>);
            previewIcon();
            <% foreach (IElviRixPlugin plugin in AllPlugins) { %><%= plugin.InitializingScriptCalls %>
            <% } %>
        }
    </script>
    <% foreach (IElviRixPlugin plugin in AllPlugins) { %><%= plugin.CustomScripts %>
    <% } %>
</head>
<body onload="init()">
    <h2><%= HeadingInformation %></h2>
    <table id="informationTable">
        <tr>
            <td><input type="radio" name="linkRadio" id="linkRadioText" /><label for="linkRadioText"><%= TextClickableText %></label></td>
            <td><input type="text" id="linkText" value="<%= Attr(LinkValue("text")) %>" onfocus="check('linkRadioText')" /></td>
        </tr>
        <%= PluginRows(InformationPlugins, "linkRadio") %>
        <tr>
            <td><label for="linkAlt"><%= HttpUtility.HtmlEncode(AltTextInputHeading) %></label></td>
            <td><input type="text" id="linkAlt" value="<%= Attr(LinkValue("alt")) %>" /></td>
        </tr>
        <tr>
            <td><label for="linkTitle"><%= HttpUtility.HtmlEncode(TextLinkTitle) %></label></td>
            <td><input type="text" id="linkTitle" value="<%= Attr(LinkValue("title")) %>" /></td>
        </tr>
        <% if (LinkIcons != null) { %>
        <tr>
            <td><label for="linkIcon"><%= TextLinkIcon %></label></td>
            <td>
                <select id="linkIcon" onchange="previewIcon()">
                    <option value=""></option>
                    <% foreach (string icon in LinkIcons) { %><option value="<%= Attr(icon) %>"<%= icon == LinkValue("icon") ? " selected=\"selected\"" : "" %>><%= HttpUtility.HtmlEncode(icon) %></option>
                    <% } %>
                </select>
                <img id="linkIconPreview" alt="<%= Attr(LinkIconPreviewImageAltText) %>" style="visibility: hidden;" />
            </td>
        </tr>
        <% } %>
        <tr>
            <td><label for="linkContentTargetFrame"><%= TextTargetFrame %></label></td>
            <td><select id="linkContentTargetFrame" runat="server"></select></td>
        </tr>
        <tr>
            <td><label for="linkCssClass"><%= TextLinkCssClass %></label></td>
            <td><input type="text" id="linkCssClass" value="<%= Attr(CssClass) %>" /></td>
        </tr>
    </table>

    <h2><%= HeadingTarget %></h2>
    <div id="targetTabs"><span class="tab" onclick="showTab(0)"><%= TabWebPage %></span><span class="tab" onclick="showTab(1)"><%= TabFile %></span><span class="tab" onclick="showTab(2)"><%= TabMailTo %></span><% for (int i = 0; i < CustomTabTargetPlugins.Count; i++) { %><span class="tab" onclick="showTab(<%= NUMBER_NATIVE_OF_TABS + i %>)"><%= HttpUtility.HtmlEncode(CustomTabTargetPlugins[i].TabName) %></span><% } %></div>
    <table id="targetTable">
        <tr id="targetWebPage" IsTargetContent="true" style="display: none;">
            <td>
                <table>
                    <tr>
                        <td><input type="radio" name="targetRadio" id="targetRadioExternal" linkType="External" valueInputID="externalURL" /><label for="targetRadioExternal"><%= TargetWebPagePageOnOtherSite %></label></td>
                        <td><input type="text" id="externalURL" value="<%= Attr(ExternalURL) %>" onfocus="check('targetRadioExternal')" /></td>
                    </tr>
                    <tr>
                        <td><input type="radio" name="targetRadio" id="targetRadioBookmark" linkType="Bookmark" valueInputID="bookmark" /><label for="targetRadioBookmark"><%= TargetWebPageBookmarkOnThisPage %></label></td>
                        <td><input type="text" id="bookmark" value="<%= Attr(Bookmark) %>" onfocus="check('targetRadioBookmark')" /></td>
                    </tr>
                    <%= PluginRows(WebbPageTargetPlugins, "targetRadio") %>
                </table>
            </td>
        </tr>
        <tr id="targetFile" IsTargetContent="true" style="display: none;">
            <td>
                <table>
                    <tr>
                        <td><input type="radio" name="targetRadio" id="targetRadioNetworkFile" linkType="NetworkFile" valueInputID="localFileURL" /><label for="targetRadioNetworkFile"><%= TargetFileDocumentOnNetwork %></label></td>
                        <td><input type="text" id="localFileURL" value="<%= Attr(LocalFileURL) %>" onfocus="check('targetRadioNetworkFile')" /></td>
                    </tr>
                    <%= PluginRows(FileTargetPlugins, "targetRadio") %>
                </table>
            </td>
        </tr>
        <tr id="targetMailTo" IsTargetContent="true" style="display: none;">
            <td>
                <table>
                    <tr>
                        <td><input type="radio" name="targetRadio" id="targetRadioMailTo" linkType="MailTo" valueInputID="mailTo" /><label for="targetRadioMailTo"><%= TargetEmailAddress.Replace("\n", "<br />") %></label></td>
                        <td><input type="text" id="mailTo" value="<%= Attr(MailTo) %>" onfocus="check('targetRadioMailTo')" /></td>
                    </tr>
                    <%= PluginRows(MailToTargetPlugins, "targetRadio") %>
                </table>
            </td>
        </tr>
        <asp:PlaceHolder ID="CustomTabsPlaceHolder" runat="server" />
    </table>

    <div class="buttons">
        <input type="button" id="insertButton" value="<%= Attr(ButtonInsertLink) %>" onclick="act('insert')" />
        <% if (!HideDeleteButton) { %><input type="button" id="deleteButton" value="<%= Attr(ButtonDelete) %>" onclick="act('delete')" /><% } %>
        <input type="button" id="cancelButton" value="<%= Attr(ButtonCancel) %>" onclick="window.close()" />
    </div>

    <form id="actionForm" method="get" action="ElviRix.aspx">
        <input type="hidden" name="ActionMode" value="true" />
        <input type="hidden" name="Action" value="" />
        <input type="hidden" name="CallbackFunction" value="<%= Attr(Request.QueryString["CallbackFunction"]) %>" />
        <% foreach (string name in LinkQueryNames) { %><input type="hidden" name="<%= name %>" value="" />
        <% } %>
    </form>
    <% foreach (IElviRixPlugin plugin in AllPlugins) { %><%= plugin.CustomInvisibleHTML %>
    <% } %>
</body>
</html>
