/*
 * Turns a process map XML file into a rendered bitmap plus an HTML image map with popup link
 * menus, and writes both to a directory. The XML-file constructor loads the map into a MindFusion
 * FlowChart, hides the outlines of image-map boxes and captures the bitmap. DrawProcessMap then
 * calls GenerateHTML, which sets each linked box's hyperlink and builds menu layers, and saves the
 * image and the HTML under one shared base file name. The parameterless constructor leaves the
 * chart and bitmap unset, so DrawProcessMap depends on the XML-file constructor having run.
 */
using System;
using System.Text;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V2;
using System.IO;
using System.Web;
using Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.Data;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
    /// <summary>
    /// Represents the draw process map.
    /// </summary>
    public class Drawer
    {
        #region Private variables
        /// <summary>
        /// The loaded chart. GenerateHTML reads its boxes and writes their HyperLink values, which
        /// HtmlBuilder turns into image-map areas.
        /// </summary>
        private MindFusion.Diagramming.WinForms.FlowChart _ctrlFlowChart;
        private ProcessMapItemTemplateList _templates;
        private System.Drawing.Bitmap _newImage;
        private System.Drawing.Graphics _graphic;
        #endregion

        #region public variables
        /// <summary>
        /// Represents the html image map layer
        /// </summary>
        public string HtmlImageMapLayer;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Drawer"/> class.
        /// </summary>
        public Drawer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Drawer"/> class.
        /// </summary>
        /// <param name="XMLFile">The process map path (XML file path).</param>
        public Drawer(string XMLFile)
        {
            _ctrlFlowChart=new MindFusion.Diagramming.WinForms.FlowChart();
            _ctrlFlowChart.AutoSizeDoc = AutoSize.AllDirections;
            _ctrlFlowChart.AutoScroll = true;


            ProcessMapEditor.Data.V2.ProcessMap prcmp = new ProcessMapEditor.Data.V2.ProcessMap(_ctrlFlowChart);
            // LoadMap fills _ctrlFlowChart with the boxes described in the XML file.
            prcmp.LoadMap(XMLFile);
            _ctrlFlowChart.BackColor = System.Drawing.Color.White;
            _templates = prcmp.SymbolTemplates;

            //make image map boxes transparent
            for (int i = 0; i < _ctrlFlowChart.Boxes.Count; i++)
            {
                // Only boxes whose Tag is exactly a ProcessItem are considered.
                if (_ctrlFlowChart.Boxes[i].Tag.GetType() == typeof(ProcessItem))
                {
                    Box b = _ctrlFlowChart.Boxes[i];
                    ProcessItem p = (ProcessItem)b.Tag;
                    if (p.ProcessItemType == ProcessItem.ItemType.ImageMap)
                    {
                        // The outline is drawn with a transparent pen, but the box stays in the
                        // chart, so it can still carry a hyperlink and get an image-map area.
                        b.Pen = new MindFusion.Drawing.Pen(System.Drawing.Color.Transparent);
                    }
                }
            }

            _ctrlFlowChart.ShowGrid = false;
            // The grid is switched off and the document is fitted to its objects before
            // CreateImage, so the bitmap reflects both settings.
            _ctrlFlowChart.FitDocToObjects(0, true);

            // The bitmap is rendered here, once; DrawProcessMap saves this same image.
            _newImage = _ctrlFlowChart.CreateImage();
            _graphic = System.Drawing.Graphics.FromImage(_newImage);
            _graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            _graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

        }
        #endregion

        #region Methods

        /// <summary>
        /// Walks all ProcessItem boxes that have links, sets their hyperlinks, and collects the
        /// menu divs. It then asks HtmlBuilder for an image map built from the boxes' HyperLink
        /// values and stores the map followed by the divs in HtmlImageMapLayer.
        /// </summary>
        private void GenerateHTML()
        {
            HtmlBuilder html = new HtmlBuilder(_ctrlFlowChart);
            StringBuilder HtmlLayers = new StringBuilder();
            // i counts only items that have links, so layer ids run Layer0, Layer1 and so on among
            // them. For example, boxes A (no links), B (two links) and C (one link) give B Layer0
            // and C Layer1.
            int i = 0;
            for (int c = 0; c < this._ctrlFlowChart.Boxes.Count; c++)
            {
                if (_ctrlFlowChart.Boxes[c].Tag.GetType() == typeof(ProcessItem))
                {
                    ProcessItem p = (ProcessItem)_ctrlFlowChart.Boxes[c].Tag;

                    if (p.Links != null && p.Links.Count>0)
                    {
                        string layerstr = "javascript:OpenLayerById('Layer" + i.ToString() + "');";

                        // If we hav one or more imagemaplinks we always want the html layer
                        // the same if no link are specified but the layermenu i always wanted
                        if(p.Links.Count > 1 || EPiUtil.Configuration.MenuAlwaysShow)
                        {
                            layerstr = "javascript:OpenLayerById('Layer" + i.ToString() + "');";
                        }
                        else if (p.Links.Count == 1 && p.Links[0].Target == "_blank")
                        {
                            // A single link targeting _blank is opened through script, with the
                            // URL and target JavaScript-string-encoded.
                            layerstr = "javascript:OpenSingleLink('"+HttpUtility.JavaScriptStringEncode(p.Links[0].URL)+"','"+HttpUtility.JavaScriptStringEncode(p.Links[0].Target)+"');";
                        }
                        else if (p.Links.Count == 1 && p.Links[0].Target == "_top")
                        {
                            // Simple link submit the target is hidden parent to the html that its displayed in.
                            // This is necessary for linking to subframes in frameset sites.
                            layerstr = "javascript:OpenSingleLink('"+HttpUtility.JavaScriptStringEncode(p.Links[0].URL)+"','"+HttpUtility.JavaScriptStringEncode(p.Links[0].Target)+"');";
                        }
                        else
                        {
                            // Single link but self targeted, specify url directly for inclusion
                            // in image map not requiering any javascript transfer
                            layerstr = p.Links[0].URL;
                        }

                        // This hyperlink becomes the href of the box's area in the image map.
                        _ctrlFlowChart.Boxes[c].HyperLink = layerstr;

                        // Boxes attached in the subordinate group get the same action, so clicking
                        // any part of a grouped symbol behaves alike.
                        Group g = this._ctrlFlowChart.Boxes[c].SubordinateGroup;
                        if (g != null)
                        {
                            for (int a = 0; a < g.AttachedObjects.Count; a++)
                            {
                                Box attachedBox = (Box)g.AttachedObjects[a];
                                attachedBox.HyperLink = layerstr;
                            }
                        }

                        // Build html structure needed
                        DocumentHtmlLinkList hashedLinks = new DocumentHtmlLinkList();
                        // Copies each link into a DocumentHtmlLink, with its icon URL taken from
                        // the link type.
                        for (int l = 0; l < p.Links.Count; l++)
                        {
                            DocumentHtmlLink hl = new DocumentHtmlLink();
                            hl.Name = p.Links[l].Name;
                            hl.AltText = "";
                            hl.Link = p.Links[l].URL;
                            hl.Target = p.Links[l].Target;
                            hl.Image =
                                EPiUtil.GetImageUrl(p.Links[l].Type);
                            hashedLinks.Add(hl);
                        }

                        // If we hav one or more imagemaplinks we always want the html layer
                        if (hashedLinks.Count > 1 || EPiUtil.Configuration.MenuAlwaysShow)
                        { 
                            // The div is hidden and absolutely positioned, and its id matches the
                            // OpenLayerById call set as the box hyperlink under the same
                            // condition.
                            HtmlLayers.Append("<div id='Layer" + i.ToString() + "' style='position:absolute; top:0; left:0; background-color:#ffffff; display:none; border:solid gray 1; filter:progid:DXImageTransform.Microsoft.DropShadow(color=#99000000,offx=3,offy=3) alpha(opacity=50)'>");
                            HtmlLayers.Append("<table width=\"180\" cellpadding=\"0\" style='font-family:arial; font-size:11px;'>");
                            foreach (DocumentHtmlLink docLink in hashedLinks)
                            {
                                HtmlLayers.Append("<tr onmouseover='javaScript:HoverBG(this)' onmouseout='javaScript:HoverBGOut(this)'>");

                                // The icon cell is written only when the link type produced an
                                // image URL.
                                if (docLink.Image.Length > 0)
                                    HtmlLayers.Append("<td valign=\"middle\" width=\"1\"><img width=\"16\" height=\"16\" src='" + docLink.Image + "' alt='" + docLink.AltText + "' border=\"0\" /></td>");

                                // The target attribute is left out when empty. Target, href and
                                // name are HTML-encoded.
                                HtmlLayers.Append("<td valign=\"middle\"><a style='text-decoration:none;color=#000000' " + (!string.IsNullOrEmpty(docLink.Target) ? "target='" + HttpUtility.HtmlEncode(docLink.Target) + "' " : "") + "href='" + HttpUtility.HtmlEncode(docLink.Link) + "'>");
                                HtmlLayers.Append(HttpUtility.HtmlEncode(docLink.Name) + "</a></td>");

                                HtmlLayers.Append("</tr>");
                            }
                            HtmlLayers.Append("</table>");
                            HtmlLayers.Append("</div>");

                        }                        
                        // i advances even when no div was written, so later ids stay aligned with
                        // their hyperlinks.
                        i++;
                    }
                }
            }

            // The image map is named "BigMap" and its areas come from the HyperLink values set
            // above.
            string image_map = html.CreateImageMap("BigMap");
            HtmlImageMapLayer = HtmlValidationFix(image_map) + HtmlLayers.ToString();
        }

        /// <summary>
        /// Draws the process map.
        /// </summary>
        /// <param name="filepathpending">The pending file path.</param>
        /// <param name="pageid">The page id.</param>
        /// <param name="workid">The work id.</param>
        /// <param name="languageID">The language ID.</param>
        public void DrawProcessMap(string filepathpending, string pageid, string workid, string languageID)
        {
            // GenerateHTML must run first, so that HtmlImageMapLayer is filled before it is
            // written.
            GenerateHTML();

            string filename;
            // The base name is built from the parts given. For example, pageid "42", workid "7"
            // and languageID "en" give "42_7_en"; with a null workid it is "42_en".
            if (workid == null)
                filename = pageid;
            else
                filename = pageid + "_" + workid;
            if (languageID != null)
                filename = filename + "_" + languageID;

            // The image takes the configured extension and format; the HTML below takes the same
            // base name with ".html".
            _newImage.Save(Path.Combine(filepathpending, filename + EPiUtil.Configuration.ProcessMapImageFormatExtension), EPiUtil.Configuration.ProcessMapImageFormat);

            // FileMode.Create creates or empties the file before the writer opens it.
            FileStream FS = new FileStream(Path.Combine(filepathpending, filename + ".html"), FileMode.Create);
            FS.Close();
            StreamWriter SR = new StreamWriter(Path.Combine(filepathpending, filename + ".html"));
            SR.Write(HtmlImageMapLayer);
            SR.Close();
        }

        /// <summary>
        /// Lowercases the uppercase tag and attribute names in the builder output, gives the map an
        /// id, makes area tags self-closing with an alt text, and drops empty or _self targets. The
        /// plain Replace calls are case-sensitive and act on the whole text, attribute values
        /// included.
        /// </summary>
        private static string HtmlValidationFix(string html)
        {
            if (html != null)
            {

                html = html.Replace("MAP", "map");
                html = html.Replace("NAME", "name");
                html = html.Replace("AREA", "area");
                html = html.Replace("SHAPE", "shape");
                html = html.Replace("POLY", "poly");
                html = html.Replace("COORDS", "coords");
                html = html.Replace("HREF", "href");
                html = html.Replace("TARGET", "target");
                html = html.Replace("TITLE", "title");
                // Every <map tag gets id="bigMapId".
                html = System.Text.RegularExpressions.Regex.Replace(html, @"(<map\b)", @"$1 id=""bigMapId""");
                // Inserts "/" before the ">" of an area tag that does not already end in "/", so
                // <area ...> becomes <area .../>.
                html = System.Text.RegularExpressions.Regex.Replace(html, @"(<area\b(?:|[^>]*?[^>]*[^/]))(>[^<]*)(?!</area\b)", @"$1/$2");
                html = System.Text.RegularExpressions.Regex.Replace(html, @"(<area\b)", @"$1 alt=""ProcessMapArea""");
                // Removing target="" and target="_self" leaves those links opening in the same
                // window.
                html = html.Replace("target=\"\"", "");
                html = html.Replace("target=\"_self\"", "");
            }
            // A null input is returned unchanged.
            return html;
        }



        #endregion
    }
}
