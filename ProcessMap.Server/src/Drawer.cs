/*
 * Turns a process map XML definition into a rendered image and an HTML image map, and extracts its
 * searchable text. CreateProcessMapImageData loads the XML into a MindFusion Diagram, applies the
 * configured property rules to each ProcessItem node, adds a license overlay when needed, encodes
 * the image with GetImageBytes, and then builds the HTML with GenerateHtml. GenerateHtml writes
 * placeholders such as ${OpenLink(...)} and the {BigMap} map name. FixHtml later swaps these for
 * page-specific JavaScript calls and names taken from an HtmlMapHelper. Custom links are resolved
 * through ILinkPlugin instances created once from configuration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Se.AlteTec;
using Se.AlteTec.License;
using Se.AlteTec.Security;
using MindFusion.Diagramming;
using ProcessMap.Server.Common;
using ProcessMap.Server.Configuration;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.Property;
using ProcessMapEditor.Data.V3;
using log4net;

namespace ProcessMap.Server
{
    public static class Drawer
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Drawer));

        /// <summary>
        /// Image extensions should be declared with a preceding dot (e.g. .png)
        /// This is extracted from the configured ProcessMapImageContentType
        /// </summary>
        public static string ImageExtension
        {
            // Takes the subtype after "image/" as the extension, so "image/png" gives ".png" and
            // "image/svg+xml" gives ".svg" because \w stops at "+". A value without the image/
            // prefix throws on every read.
            get
            {
                Match m = Regex.Match(ProcessMapConfigurationSection.Instance.ProcessMapImageContentType, @"^image/(\w+)");
                if (!m.Success)
                {
                    throw new ConfigurationErrorsException("The configurated ProcessMapImageContentType " + ProcessMapConfigurationSection.Instance.ProcessMapImageContentType + " is not a valid image content type.");
                }
                return "." + m.Groups[1].Value;
            }
        }

        /// <summary>
        /// Placeholder map name written into the generated HTML, including the id added by
        /// HtmlValidationFix; FixHtml replaces it with HtmlMapHelper.MapName.
        /// </summary>
        private const string DefaultImageMapName = "{BigMap}";
		/// <summary>
		/// Placeholder function names used inside ${...} tokens; FixHtml matches these exact names
		/// and rewrites them to the helper's JavaScript function names.
		/// </summary>
		private const string OpenProcessMapName = "OpenProcessMap";
        private const string OpenLinkName = "OpenLink";

        /// <summary>
        /// Script function that opens a link popup layer by its id.
        /// </summary>
        private const string OpenLayerByIdName = "OpenLayerById";

        /// <summary>
        /// Built lazily. The volatile field and the lock in LinkPlugins form a double-checked
        /// initialization, so the dictionary is created once and is published only after it is
        /// complete.
        /// </summary>
        private static volatile Dictionary<string, ILinkPlugin> _linkPlugins = null;
        private static readonly object LinkPluginsLock = new object();

        public static Dictionary<string, ILinkPlugin> LinkPlugins
        {
            // Plugins are keyed by their Name. If a plugin fails to load, or two plugins share a
            // Name so that Dictionary.Add throws, the error is logged and rethrown. _linkPlugins
            // then stays null and the next access builds the whole list again.
            get
            {
                if (_linkPlugins == null)
                {
                    lock (LinkPluginsLock)
                    {
                        if (_linkPlugins == null)
                        {
                            Dictionary<string, ILinkPlugin> plugins = new Dictionary<string, ILinkPlugin>();
                            foreach (TypeConfigurationElement typeElement in ProcessMapConfigurationSection.Instance.LinkPlugins)
                            {
                                try
                                {
                                    ILinkPlugin linkPlugin = typeElement.CreateInstance<ILinkPlugin>();
                                    plugins.Add(linkPlugin.Name, linkPlugin);
                                }
                                catch(Exception ex)
                                {
                                    Log.Error("Error creating LinkPlugin " + typeElement.TypeName, ex);
                                    throw;
                                }
                            }
                            _linkPlugins = plugins;
                        }
                    }
                }
                return _linkPlugins;
            }
        }

        /// <summary>
        /// ProcessMap links become ${OpenProcessMap('url','target')}, Custom links are handed to
        /// the named ILinkPlugin, and every other type becomes ${OpenLink('url','target')}. Doubled
        /// braces in the format strings produce literal braces; the URL is encoded for a JavaScript
        /// string and the target is HTML-encoded.
        /// </summary>
        private static string CreateLinkUrl(ProcessItemLink link) {
			if (link == null) {
				throw new ArgumentNullException("link");
			}
			if (link.Type == DocumentTypes.ProcessMap) {
				return string.Format(@"${{{0}('{1}','{2}')}}",
					OpenProcessMapName,
					StringUtil.UrlEncodeLinkForJavaScript(link.Url),
					HttpUtility.HtmlEncode(link.Target));
			} else if (link.Type == DocumentTypes.Custom) {
                // The argument must start with Custom:<name>, matched case-insensitively, and the
                // name runs up to the next colon, so "Custom:Wiki:page" selects "Wiki". The
                // dictionary lookup below is case-sensitive.
                Match m = Regex.Match(link.Argument, "^Custom:(?<pluginName>[^:]+)", RegexOptions.IgnoreCase);
                if (m.Success) {
                    string pluginName = m.Groups["pluginName"].Value;
                    ILinkPlugin linkPlugin;
                    LinkPlugins.TryGetValue(pluginName, out linkPlugin);
                    if (linkPlugin == null) {
                        throw new ConfigurationErrorsException(string.Format("The link {0} uses the Custom ILinkPlugin named {1} that was not found in the configuration. Please add it to the configuration/se.beldavia/ProcessMap/linkPlugins section to allow correct links.", link, pluginName));
                    }
                    return linkPlugin.CreateLink(link);

                } else {
                    throw new ConfigurationErrorsException(string.Format("Found a custom link but argument ({0}) was not correctly formatted. Should be on the format Custom:<pluginName>", link.Argument));
                }
			} else {
				return string.Format(@"${{{0}('{1}','{2}')}}",
                    OpenLinkName,
					StringUtil.UrlEncodeLinkForJavaScript(link.Url),
					HttpUtility.HtmlEncode(link.Target)
					);
			}
		}

		/// <summary>
		/// Sets a hyperlink on every ProcessItem node and on the nodes attached to its subordinate
		/// group. It appends a hidden popup div for each item whose links are shown as a menu.
		/// CreateImageMap is called only after the loop, once every hyperlink has been set.
		/// </summary>
		private static string GenerateHtml(Diagram flowChart)
		{
            HtmlBuilder htmlBuilder = new HtmlBuilder(flowChart);
            StringBuilder layers = new StringBuilder();
            // Counts every ProcessItem, not only those that get a popup, so layer ids can skip
            // numbers; each id still pairs one OpenLayerById call with its own div.
            int layerId = 0;

            for (int i = 0; i < flowChart.Items.Count; i++)
			{
                // The exact type check means subclasses of ProcessItem and untagged nodes, such as
                // the license overlay, get no hyperlink.
                if (flowChart.Items[i].Tag != null && flowChart.Items[i].Tag.GetType() == typeof(ProcessItem))
				{
                    ProcessItem item = (ProcessItem)flowChart.Items[i].Tag;

					// check PropertyRules
                    EditorConfiguration configuration = ServerDataFactory.Instance.GetConfiguration();
                    if (configuration.PropertyRules.Count > 0)
                    {
                        // Rule conditions take no argument, so the item is supplied through this
                        // Context scope. Effects are applied only to ShapeNode items.
                        using (new Context<ProcessItem>(item))
                        {
                            foreach (PropertyRule rule in configuration.PropertyRules)
                            {
                                if (rule.Condition.Evaluate())
                                {
                                    DiagramItem di = flowChart.Items[i];
                                    if (di is ShapeNode)
                                    {
                                        rule.ApplyEffects((ShapeNode)di);
                                    }
                                }
                            }
                        }
                    }

                    // get link url
                    bool menuAlwaysShow;
                    // An item without links gets an empty link added to its own Links list, so the
                    // single-link path below still has a link to format. This changes the
                    // ProcessItem in the loaded diagram.
                    if (item.Links.Count <= 0)
                    {
                        menuAlwaysShow = false;
                        item.Links.Add(new ProcessItemLink());
                        item.Links[0].Url = "";                    
                    }
                    else
                    {
                        // A menu is shown when there is more than one link, or for any linked item
                        // when MenuAlwaysShow is configured.
                        menuAlwaysShow = (item.Links.Count > 1 || ServerDataFactory.Instance.GetConfiguration().MenuAlwaysShow);
                    }
                    // The fourth ProcessItem, at diagram index 7 and with two links, gets
                    // ${OpenLayerById('Layer3',7)}, which points at the div with id Layer3 built
                    // below.
                    string link = menuAlwaysShow ? string.Format(@"${{{0}('Layer{1}',{2})}}", OpenLayerByIdName, layerId, i) : CreateLinkUrl(item.Links[0]);
                    flowChart.Items[i].HyperLink = link;
                    if (flowChart.Items[i].SubordinateGroup != null)
                    {
                        MindFusion.Diagramming.Group g = flowChart.Items[i].SubordinateGroup;
                        for (int k = 0; k < g.AttachedNodes.Count; k++)
                        {
                            DiagramNode n = g.AttachedNodes[k];
                            n.HyperLink = link;
                        }
                    }

					// create layer popup
                    if (menuAlwaysShow)
                    {
                        // The single-quoted id='Layer...' lets FixHtml's 'Layer replacement prefix
                        // these ids and the OpenLayerById arguments alike, so the two stay paired.
                        layers.AppendLine(string.Format(@"<div id='Layer{0}' class=""pmLinkPopupHidden"">", layerId));
                        layers.AppendLine(@"<div class=""pmLinkPopupHead""></div><ul>");
                        foreach (ProcessItemLink linkInfo in item.Links)
                        {
                            string style = string.Empty;
                            // Each entry shows the icon for its document type as a background
                            // image when the factory returns one; the link text is HTML-encoded.
                            string icon = ServerDataFactory.Instance.GetImageUrl(linkInfo.Type);

                            if (!string.IsNullOrEmpty(icon))
                            {
                                style = " style=\"background-image: url(" + icon + ")\"";
                            }
                            layers.AppendLine(string.Format(@"<li><p><a href=""{0}""{1}>{2}</a></p></li>", 
                                CreateLinkUrl(linkInfo),
                                style,
                                HttpUtility.HtmlEncode(linkInfo.Text)));

                        }
                        layers.AppendLine(@"</ul><div class=""pmLinkPopupFoot""></div></div>");
                    }
                    layerId++;
				}
			}
            // The image map still carries the {BigMap} name and the ${...} placeholders at this
            // point.
            string html = htmlBuilder.CreateImageMap(DefaultImageMapName);

            html = HtmlValidationFix(html);

			return html + layers;
		}

        /// <summary>
        /// Replaces upper to lowercase to avoid html xhtml validation failures
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        private static string HtmlValidationFix(string html)
        {
            if (html != null)
            {
                
                // Plain string replacement over the whole HTML, not only inside tags.
                html = html.Replace("MAP", "map").Replace("NAME", "name").Replace("AREA", "area").Replace("SHAPE", "shape").Replace("POLY", "poly").Replace("COORDS", "coords").Replace("HREF", "href").Replace("TARGET", "target").Replace("TITLE", "title");
                // Gives the map element id="{BigMap}Id". FixHtml later swaps the placeholder, so a
                // map name of "MainMap" gives the id "MainMapId".
                html = Regex.Replace(html, @"(<map\b)", @"$1 id=""{BigMap}Id""");
                // Adds a self-closing slash, so <area shape="poly"> becomes <area shape="poly"/>.
                // A tag that already ends in "/>" is left alone because group 1 must end in a
                // character other than "/".
                html = Regex.Replace(html, @"(<area\b(?:|[^>]*?[^>]*[^/]))(>[^<]*)(?!</area\b)", @"$1/$2");
                html = html.Replace("target=\"_self\"", "");

                //dirty hack
                string myHtml = "";
                // Copies each title value into a following alt attribute. The loop copies text up
                // to just past title=" (7 characters), reads the value up to the closing quote,
                // and appends that value plus " alt=". The remaining text still starts with the
                // value, so it supplies the alt value and its closing quote. For example,
                // title="Start" becomes title="Start" alt="Start".
                while (html.IndexOf("title=") > 0)
                {
                    var index = html.IndexOf("title=") + 7;
                    myHtml += html.Substring(0, index);
                    html = html.Substring(index);
                    var title = html.Substring(0, html.IndexOf("\""));
                    myHtml += title + "\" alt=\"";
                }
                myHtml += html;
                html = myHtml;
                
            }

            return html;
        }
        
        /// <summary>
        /// Encodes the image at quality 100 with the GDI+ encoder whose MIME type equals
        /// contentType exactly (the comparison is case-sensitive) and returns the bytes. Any
        /// failure while saving is rethrown as ApplicationException with image, codec and stream
        /// diagnostics.
        /// </summary>
        internal static byte[] GetImageBytes(Image image, string contentType)
		{
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            if (contentType == null)
            {
                throw new ArgumentNullException("contentType");
            }
			ImageCodecInfo codec = null;
			foreach (ImageCodecInfo codecInfo in ImageCodecInfo.GetImageEncoders())
			{
				if (codecInfo.MimeType == contentType)
				{
					codec = codecInfo;
					break;
				}
			}
            if (codec == null)
            {
                throw new ArgumentException("Cannot find codec for contentType " + contentType);
            }

            // Create an Encoder object based on the GUID 
            // for the Quality parameter category.
            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

            // Create an EncoderParameters object. 
            // An EncoderParameters object has an array of EncoderParameter 
            // objects. In this case, there is only one 
            // EncoderParameter object in the array.
            using (EncoderParameters myEncoderParameters = new EncoderParameters())
            {
                // Save the image with quality level 100.
                myEncoderParameters.Param[0] = new EncoderParameter(myEncoder, 100L);

			    // Two bytes per pixel is only the initial capacity, for example 960,000 bytes for
			    // 800x600; the stream grows if the encoded image is larger.
			    using (MemoryStream ms = new MemoryStream(image.Size.Width * image.Size.Height * 2))
			    {
                    try
                    {
                        // Debug logging has its own try block, so a failure while describing the
                        // image cannot stop the save.
                        try
                        {
                            if (Log.IsDebugEnabled)
                            {
                                Log.Debug("Before saving image: " + CreateImageSaveLogInformation(image, contentType, codec, ms));
                            }
                        }
                        catch (Exception ex)
                        { // just incase the logging fails.
                            Log.Error("Unable to log image save information", ex);
                        }
                        image.Save(ms, codec, myEncoderParameters);
                        try
                        {
                            if (Log.IsDebugEnabled)
                            {
                                Log.Debug("After saving image: " + CreateImageSaveLogInformation(image, contentType, codec, ms));
                            }
                        }
                        catch (Exception ex) { // just incase the logging fails.
                            Log.Error("Unable to log image save information", ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ApplicationException("Unable to save image to stream. " + CreateImageSaveLogInformation(image, contentType, codec, ms), ex);
                    }
                    return ms.ToArray();
			    }
            }
		}

        /// <summary>
        /// Each section has its own try block, so one failing property, such as a null codec, still
        /// leaves the other sections in the text.
        /// </summary>
        private static string CreateImageSaveLogInformation(Image image, string contentType, ImageCodecInfo codec, MemoryStream ms)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("Image:Width=" + image.Width);
                sb.Append(",Height=" + image.Height);
                sb.Append(",PixelFormat=" + image.PixelFormat);
                sb.Append(",Type=" + image.GetType().FullName);
                sb.AppendLine();
            }
            catch (Exception ex) // ignore logging errors
            {
                sb.AppendLine("Error parsing image info:" + ex.Message);
            }

            if (!string.IsNullOrEmpty(contentType))
            {
                sb.AppendLine("ContentType:" + contentType);
            }

            try
            {
                sb.Append("Codec: Name=" + codec.CodecName);
                sb.Append(",MimeType=" + codec.MimeType);
                sb.Append(",Version=" + codec.Version);
                sb.AppendLine();
            }
            catch (Exception ex) // ignore logging errors
            {
                sb.AppendLine("Error parsing codec info:" + ex.Message);
            }

            try
            {
                sb.Append("MemoryStream: Position=" + ms.Position);
                sb.Append(",Length=" + ms.Length);
                sb.Append(",Capacity=" + ms.Capacity);
                sb.Append(",Write?=" + ms.CanWrite);
                sb.Append(",Seek?=" + ms.CanSeek);
                sb.Append(",Reed?=" + ms.CanRead);
                sb.AppendLine();
            }
            catch (Exception ex) // ignore logging errors
            {
                sb.AppendLine("Error parsing memorystream info:" + ex.Message);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Turns GenerateHtml's placeholders into page-specific values. {BigMap} becomes
        /// helper.MapName, and ${OpenLink('u','t')} becomes
        /// javascript:&lt;helper.OpenLinkName&gt;('u','t'); OpenProcessMap and OpenLayerById are
        /// handled the same way. The lazy (.*?) keeps each match inside one placeholder. Every
        /// 'Layer then gets the helper.UniqueLayerId prefix, which changes the div ids and their
        /// OpenLayerById arguments together. Null or empty input is returned unchanged.
        /// </summary>
        public static string FixHtml(string html, HtmlMapHelper helper) {
            if (string.IsNullOrEmpty(html)) {
                return html;
            }
            html = Regex.Replace(html, Regex.Escape(DefaultImageMapName), helper.MapName);
            html = Regex.Replace(html, @"\$\{" + OpenLinkName + @"(\(.*?\))\}", @"javascript:" + helper.OpenLinkName + "$1");
            html = Regex.Replace(html, @"\$\{" + OpenProcessMapName + @"(\(.*?\))\}", @"javascript:" + helper.OpenProcessMapName + "$1");
            html = Regex.Replace(html, @"\$\{" + OpenLayerByIdName + @"(\(.*?\))\}", @"javascript:" + helper.OpenLayerByIdName + "$1");
            html = html.Replace("'Layer", "'" + helper.UniqueLayerId + "_Layer");

            return html;
        }

        /// <summary>
        /// Order matters here. Rules change the look of the nodes before the image is drawn, and
        /// the license overlay is added before CreateImage so that it appears in the picture. If
        /// image creation fails, the error is logged and Data is left unassigned, while Html and
        /// AltText are still filled.
        /// </summary>
        public static ProcessMapImageData CreateProcessMapImageData(string xmlDefinition)
        {
            if (xmlDefinition == null)
            {
                throw new ArgumentNullException("xmlDefinition");
            }

            EditorConfiguration configuration = ServerDataFactory.Instance.GetConfiguration();
			using (new Context<IDataService>(ServerDataFactory.Instance.DataService))
			{
				ProcessMapImageData processMapImageData = new ProcessMapImageData();
				using (Diagram diagramm = new Diagram())
				{
					diagramm.AutoResize = AutoResize.AllDirections;
					ProcessMapEditor.Data.V3.ProcessMap map = new ProcessMapEditor.Data.V3.ProcessMap(diagramm);
					map.LoadMap(xmlDefinition);

                    for (int i = 0; i < diagramm.Items.Count; i++)
					{
                        if (diagramm.Items[i].Tag != null && diagramm.Items[i].Tag.GetType() == typeof(ProcessItem))
						{
                            DiagramItem di = diagramm.Items[i];
							if (di.Tag != null)
							{
								ProcessItem item = (ProcessItem)di.Tag;
                                
                                // Check PropertyRules
                                if (configuration != null && configuration.PropertyRules.Count > 0)
								{
									using (new Context<ProcessItem>(item))
									{
                                        foreach (PropertyRule rule in configuration.PropertyRules)
										{
											if (rule.Condition.Evaluate() && di is ShapeNode)
											{
												rule.ApplyEffects((ShapeNode)di);
											}
										}
									}
								}
							}
						}
					}
					diagramm.ShowGrid = false;
					// Fits the diagram to its items with no margin; ApplyLicenseMessage then sizes
					// its overlay to these bounds.
					diagramm.ResizeToFitItems(0f, true);
					ApplyLicenseMessage(diagramm);
					try
					{
						using (Image image = diagramm.CreateImage())
						{
							processMapImageData.Data = Drawer.GetImageBytes(image, ProcessMapConfigurationSection.Instance.ProcessMapImageContentType);
						}
					}
					catch (Exception ex)
					{
						Log.Error("Unable to create the processmap image", ex);
					}

                    // GenerateHtml evaluates the property rules again for each item and assigns
                    // hyperlinks on this same diagram.
                    processMapImageData.Html = GenerateHtml(diagramm);
					processMapImageData.AltText = diagramm.ToolTip;
				}
				return processMapImageData;
			}
		}

		/// <summary>
		/// For easier metadata search.
		/// </summary>
        /// <param name="xmlDefinition"></param>
		/// <returns></returns>
        public static string GetMapText(string xmlDefinition)
		{
            // A node with the text "Start" and one link with Text "Spec" and Url "spec.pdf" adds
            // "Start Spec spec.pdf ". Every piece is followed by a space, and nodes whose Tag is
            // not exactly a ProcessItem add nothing.
            if (string.IsNullOrEmpty(xmlDefinition))
			{
                return "";
			}
            StringBuilder sb = new StringBuilder();
			using (new Context<IDataService>(ServerDataFactory.Instance.DataService))
			{
				using (Diagram diagramm = new Diagram())
				{
					diagramm.AutoResize = AutoResize.AllDirections;
					ProcessMapEditor.Data.V3.ProcessMap map = new ProcessMapEditor.Data.V3.ProcessMap(diagramm);
                    map.LoadMap(xmlDefinition);

                    for (int i = 0; i < diagramm.Items.Count; i++)
					{
                        if (diagramm.Items[i].Tag != null && diagramm.Items[i].Tag.GetType() == typeof(ProcessItem))
						{
                            DiagramItem di = diagramm.Items[i];

							if (di.Tag != null)
							{
                                if (di is ShapeNode)
                                {
                                    sb.Append((di as ShapeNode).Text + " ");
                                }
                                else if (di is DiagramLink)
                                {
                                    sb.Append((di as DiagramLink).Text + " ");
                                }

								ProcessItem item = (ProcessItem)di.Tag;

								// extract data
								foreach (ProcessItemLink link in item.Links)
								{
									sb.Append(link.Text + " " + link.Url + " ");
								}
							}
						}
					}
				}
                return sb.ToString();
			}
		}
        
		/// <summary>
		/// A demo license, or a license that cannot be read, gets a message. A developer license
		/// returns early, even if it is also marked as demo. Any other license adds nothing.
		/// </summary>
		private static void ApplyLicenseMessage(Diagram chart)
		{
			string message = null;
			try
			{
				LicenseData data = ServerDataFactory.Instance.DataService.GetLicenseData();
				if (data.IsDemoLicense)
				{
					message = "ProcessMap DEMO License";					
				}
				if (data.IsDeveloperLicense)
				{
                    // no message needed.
					return;
				}
			}
			catch (LicenseException ex)
			{
				// Failures while reading the license are logged with the current identity and
				// shown in the overlay together with the exception message.
				Log.Error("Error validating License; CurrentPrincipal: " + Impersonator.GetUserIdentityDiagnostics(), ex);
				message = "This process is created using an UNREGISTERED version of ProcessMap" + Environment.NewLine + ex.Message;
			}
			catch (Exception ex)
			{
				Log.Error("Error validating License, Other exception. CurrentPrincipal: " + Impersonator.GetUserIdentityDiagnostics(), ex);
				message = "Error validating ProcessMap license" + Environment.NewLine + ex.Message;
			}
			if (string.IsNullOrEmpty(message))
			{
				return;
			}

			// The node spans chart.Bounds exactly, so it has to be created after ResizeToFitItems
			// to cover the final drawing area.
			ShapeNode node = chart.Factory.CreateShapeNode(chart.Bounds.X, chart.Bounds.Y, chart.Bounds.Width, chart.Bounds.Height);
			node.Text = message;
			node.RotateText = true;
			node.TextColor = Color.Red;
			node.Font = new Font(FontFamily.GenericMonospace, 8, FontStyle.Bold);
			node.Transparent = true;
			chart.Items.Add(node);
			chart.Selection.Clear();
        }
    }
}
