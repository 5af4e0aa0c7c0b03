/*
 * A scheduled job that finds pages of the page types listed in web.config and, for each page whose
 * stored map is in the old format, backs up the map file, converts it through a MindFusion chart
 * into the V2 format and saves it back, unless report-only is set. Settings come from the
 * processMapExtension section of web.config through lazily cached static properties. A
 * MessageReporter writes each step to an HTML file in the configured output directory and mails
 * the same text when a receiver is configured. Execute's return value is the job status: the
 * recorded error message, or a success line.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Text;

using EPiServer;
using EPiServer.Core;
using EPiServer.Security;
using Se.Beldavia.EPiServer.Extensions.ProcessMapExtension;

using EPiServer.PlugIn;
using ProcessMapCMS.CMS;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V2;
using MindFusion.Diagramming.WinForms;
using System.Xml;
using System.Drawing.Drawing2D;

namespace Se.Beldavia.EPiServer.Schedule
{
    /// <summary>
    /// ScheduledPlugIn makes EPiServer list this class as a scheduled job and call its static
    /// Execute; the returned string is shown as the run's result.
    /// </summary>
    [ScheduledPlugIn(DisplayName = "ProcessMapConverter", Description = "Converts processmaps from old versions of ProcessMap", LanguagePath = "/ProcessMap/Scheduler/ProcessMapConverter/ScheduledJobTitle")]
    public class ProcessMapConverter
    {
        /// <summary>
        /// The caches below live in static fields, so values found once are kept for all later
        /// runs; a null cache means the lookup is tried again on the next access.
        /// </summary>
        private static XmlDocument _config;
        private static DirectoryInfo _xmlDirectory; 
        private static string[] _pageTypeIDs;
        private static string _pageTypesIdString;
        private static string _processMapConvertionResponsibleMailAddress;
        private static string _processMapConverterFromMailAddress;
        /// <summary>
        /// One shared adapter gives the search start page, the mail's content base and the SMTP
        /// setup.
        /// </summary>
        private static ProcessMapCMS.EPiServer5.ConfigImpl config = new ProcessMapCMS.EPiServer5.ConfigImpl();
        private static DirectoryInfo _processMapConverterOutputDirectory; 


        #region Properties
        
        /// <summary>
        /// Loads the raw web.config file from EPiServer's base directory, so the custom section is
        /// read with XPath; the document is loaded once and then reused.
        /// </summary>
        private static XmlDocument Config
        {
            get
            {
                if (_config == null)
                {
                    _config = new XmlDocument();
                    DirectoryInfo di = new DirectoryInfo(global::EPiServer.Global.BaseDirectory);
                    _config.Load(di.FullName + "\\web.config"); 
                }

                return _config; 
            }
        }

        /// <summary>
        /// Not cached: each access builds a new DirectoryInfo from the current EPiUtil.XMLDataPath,
        /// which the startup module sets either from web.config or to a default folder.
        /// </summary>
        private static DirectoryInfo XmlDirectory
        {
            get
            {
                _xmlDirectory = new DirectoryInfo(EPiUtil.XMLDataPath);
                return _xmlDirectory; 
            }
        }

        /// <summary>
        /// Splits the comma-separated value and trims each part, so " 12, 14 " gives {"12","14"};
        /// an empty value gives one empty ID. A missing key leaves the cache null, and Execute then
        /// reports the setting as undefined.
        /// </summary>
        private static string[] PageTypeIDs
        {
            get
            {
                if (_pageTypeIDs == null)
                {
                    XmlNode pageTypeIdNode = 
                        Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"ProcessMapPageTypeIDs\"]");
                    if (pageTypeIdNode != null && pageTypeIdNode.Attributes != null && pageTypeIdNode.Attributes["value"] != null && pageTypeIdNode.Attributes["value"].Value != null)
                    {
                        string pageTypeIds = pageTypeIdNode.Attributes["value"].Value; 
                        if (pageTypeIds != null)
                        {
                            string[] ids = pageTypeIds.Split(','); 
                            if (ids != null && ids.Length > 0)
                            {
                                _pageTypeIDs = new string[ids.Length]; 
                                for (int i = 0; i < ids.Length; i++)
                                {
                                    _pageTypeIDs[i] = ids[i].Trim(); 
                                }
                            }
                        }
                    }
                }
                return _pageTypeIDs; 
            }
        }

        /// <summary>
        /// Puts ", " after each ID, so {"12","14"} gives "12, 14, "; it is only used for the report
        /// line. Execute reads it only after checking PageTypeIDs, since on null the foreach would
        /// throw.
        /// </summary>
        private static string PageTypesIdString
        {
            get
            {
                if (_pageTypesIdString == null)
                {
                    StringBuilder sb = new StringBuilder(); 
                    foreach (string id in PageTypeIDs)
                    {
                        sb.Append(id + ", "); 
                    }
                    _pageTypesIdString = sb.ToString(); 
                }
                return _pageTypesIdString; 
            }
        }

        /// <summary>
        /// Receiver of the report mail; null when the key or its value is missing. SendMail sends
        /// only when this holds "@" after its first character.
        /// </summary>
        private static string MailReciever
        {
            get
            {
                if (_processMapConvertionResponsibleMailAddress == null)
                {
                    XmlNode node = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"ProcessMapConverterResponsibleMailAddress\"]");
                    if (node != null && node.Attributes != null && node.Attributes["value"] != null && node.Attributes["value"].Value != null)
                    {
                        _processMapConvertionResponsibleMailAddress = node.Attributes["value"].Value;
                    }
                }
                return _processMapConvertionResponsibleMailAddress;
            }
        }

        /// <summary>
        /// Sender of the report mail; it may be null and is passed to the message as it is.
        /// </summary>
        private static string MailSender
        {
            get
            {
                if (_processMapConverterFromMailAddress == null)
                {
                    XmlNode node = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"ProcessMapConverterFromMailAddress\"]");
                    if (node != null && node.Attributes != null && node.Attributes["value"] != null && node.Attributes["value"].Value != null)
                    {
                        _processMapConverterFromMailAddress = node.Attributes["value"].Value;
                    }
                }
                return _processMapConverterFromMailAddress;
            }
        }

        /// <summary>
        /// Throws when the key is absent. A key without a value leaves null, and MessageReporter's
        /// constructor then fails on FullName. A configured folder that does not exist is created
        /// on first access.
        /// </summary>
        private static DirectoryInfo ProcessMapConverterOutputDirectory
        {
            get
            {
                if (_processMapConverterOutputDirectory == null)
                {
                    XmlNode node = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"ProcessMapConverterOutputDirectory\"]");
                    if (node != null)
                    {
                        if (node.Attributes != null && node.Attributes["value"] != null && node.Attributes["value"].Value != null)
                        {
                            _processMapConverterOutputDirectory = new DirectoryInfo(node.Attributes["value"].Value);
                        }
                    }
                    else
                    {
                        throw new Exception("ProcessMapConverterOutputDirectory not set in Web.config"); 
                    }

                    if (_processMapConverterOutputDirectory != null && !_processMapConverterOutputDirectory.Exists)
                    {
                        _processMapConverterOutputDirectory.Create(); 
                    }
                }
                return _processMapConverterOutputDirectory;
            }
        }

        /// <summary>
        /// Read on each access, not cached; true only for "true" in any casing, e.g. "True". Any
        /// other value, or no key at all, means converted maps are saved.
        /// </summary>
        private static bool ReportOnly
        {
            get
            {
                XmlNode node = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"ProcessMapConverterReportOnly\"]");
                if (node != null && node.Attributes != null && node.Attributes["value"] != null && node.Attributes["value"].Value != null && node.Attributes["value"].Value != null && node.Attributes["value"].Value.ToLower().Equals("true"))
                {
                    return true;
                }
                return false;
            }
        }

        #endregion
        
        /// <summary>
        /// The reporter is built before the try, so a failure to open the report file, such as a
        /// missing output directory setting, leaves Execute by exception with nothing reported or
        /// mailed. Any exception inside the try ends the run at that page: later pages and page
        /// types are not converted, and the message becomes the returned status.
        /// </summary>
        public static string Execute()
        {
            // The timestamp opens the report and names its file, with colons made dashes
            // ("yyyy-MM-dd HH-mm-ss.html").
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            MessageReporter reporter = new MessageReporter(timestamp);
            try
            {
                if (XmlDirectory != null && PageTypeIDs != null && PageTypeIDs.Length > 0)
                {
                    reporter.AddMessage("XmlDirectory : " + XmlDirectory + "<br> PageTypeIDs : " + PageTypesIdString);

                    for (int i = 0; i < PageTypeIDs.Length; i++)
                    {
                        // One search per page type, with a fresh collection holding a single
                        // required criterion, so a page matches only when its PageTypeID equals
                        // this ID; the search runs below the site's start page.
                        PropertyCriteriaCollection criterias = new PropertyCriteriaCollection();

                        PropertyCriteria pageTypeCriteria = new PropertyCriteria();
                        pageTypeCriteria.Condition = global::EPiServer.Filters.CompareCondition.Equal;
                        pageTypeCriteria.Type = PropertyDataType.PageType;
                        pageTypeCriteria.Value = PageTypeIDs[i];
                        pageTypeCriteria.Name = "PageTypeID";
                        pageTypeCriteria.Required = true;
                        criterias.Add(pageTypeCriteria);

                        PageDataCollection mapPages = global::EPiServer.DataFactory.Instance.FindPagesWithCriteria(config.StartPage(), criterias);

                        if (mapPages != null && mapPages.Count > 0)
                        {
                            for (int j = 0; j < mapPages.Count; j++)
                            {
                                PageData page = mapPages[j];
                                if (page != null)
                                {
                                    PropertyData xmlDefinition = page.Property["XmlDefinition"];
                                    if (xmlDefinition != null && xmlDefinition.Value != null)
                                    {
                                        // The file name is the text before the first '|', so
                                        // "a.xml|b" gives "a.xml"; with no '|' the whole text is
                                        // used. Split always returns at least one element, so
                                        // data[0] exists.
                                        string[] data = xmlDefinition.ToString().Split('|');
                                        if (data != null && data.Length > 0)
                                        {
                                            string xmlfileName = data[0];
                                            string processMap = ProcessMapEditor.Data.DataFactory.Instance.ProcessMapService.LoadProcessMap(xmlfileName);
                                            // Only old-format maps go on: "<ProcessMap" must occur
                                            // at an index above 0, e.g. after an XML declaration.
                                            // Text that starts with it at index 0, or lacks it, is
                                            // skipped without a report line.
                                            if (processMap != null && processMap.IndexOf("<ProcessMap") > 0)
                                            {
                                                reporter.AddMessage("<h3>Converting page " + page.PageName + "</h3><br><hr>");
                                                DirectoryInfo xmldir = new DirectoryInfo(EPiUtil.XMLDataPath);
                                                FileInfo file = new FileInfo(xmldir.FullName + "/" + xmlfileName);
                                                // The backup sits beside the map with ".bak"
                                                // appended, e.g. "a.xml.bak". An existing backup is
                                                // kept, so repeated runs never replace the first
                                                // copy. CopyTo throws if the map file is not in
                                                // XMLDataPath, which ends the run through the catch.
                                                FileInfo br = new FileInfo(xmldir.FullName + "/" + xmlfileName + ".bak");
                                                if (br.Exists)
                                                {
                                                    reporter.AddMessage("No backupfile created since it already exists : " + br.Name);
                                                }
                                                else
                                                {
                                                    reporter.AddMessage("Creating backup copy : " + br.Name);
                                                    file.CopyTo(br.FullName);
                                                }
                                                reporter.AddMessage("Converting");
                                                // A fresh chart per page; LoadOldMap fills it from
                                                // the old text and returns report text, which is
                                                // logged.
                                                FlowChart flowchart = GetFlowChart();
                                                ProcessMapConversionUtil conversionUtil = new ProcessMapConversionUtil(flowchart);
                                                reporter.AddMessage(conversionUtil.LoadOldMap(processMap, flowchart));
                                                // In report-only mode the chart is built and its
                                                // messages logged, but only the backup copy is
                                                // written to disk.
                                                if (ReportOnly)
                                                {
                                                    reporter.AddMessage("Skipping step \"Saving data\"");
                                                }
                                                else
                                                {
                                                    reporter.AddMessage("Saving data");
                                                    // The V2 map reads the filled chart, SaveMap gives
                                                    // its text, and the service stores it under the same
                                                    // file name as the old map.
                                                    ProcessMapEditor.Data.V2.ProcessMap convertedMap = new ProcessMapEditor.Data.V2.ProcessMap(flowchart);
                                                    string converted = convertedMap.SaveMap();
                                                    ProcessMapEditor.Data.DataFactory.Instance.ProcessMapService.SaveProcessMap(xmlfileName, converted, true);
                                                }
                                                reporter.AddMessage("Conversion done!<br><hr>");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    reporter.AddMessage("Either XmlDirectory or PageTypeIDs is undefined <br>XmlDirectory : " + XmlDirectory + "<br> PageTypeIDs : " + _pageTypeIDs);
                }
            }
            catch (Exception e)
            {
                // Setting ErrorMessage also writes it to the still open file and marks the run as
                // failed for the return value and the mail body.
                reporter.AddMessage("Error : " + e.Message); 
                reporter.ErrorMessage = "An error occured during conversion! Check report in " + ProcessMapConverterOutputDirectory.FullName; 
            }
            finally
            {
                // The file is closed before mailing, so it is complete even if the mail fails. A
                // mail error replaces any conversion error as status, and, the file being closed,
                // it is not written there.
                try
                {
                    reporter.CloseFile(); 
                    reporter.SendMail();
                }
                catch (Exception e)
                {
                    reporter.ErrorMessage = "An error occured when creating report! : " + e.Message;
                }
            }
            // Failed when an error message was set in either the catch or the finally block.
            if (reporter.ErrorsOccured)
            {
                return reporter.ErrorMessage; 
            }
            else
            {
                return "Conversion done without errors!";
            }
        }

        /// <summary>
        /// Each call returns a new chart, so shapes from one page's map never reach the next page's
        /// map.
        /// </summary>
        private static FlowChart GetFlowChart()
        {
            // A chart is a control, which would give the request thread a Windows Forms
            // synchronization context; no message loop runs there, so the web requests that
            // thread makes later (the service calls of this job) would wait for ever.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            FlowChart flowChart = new FlowChart();

            flowChart.AntiAlias = SmoothingMode.AntiAlias;
            flowChart.AutoSizeDoc = AutoSize.RightAndDown;
            flowChart.AutoScroll = true;
            flowChart.ShadowsStyle = ShadowsStyle.OneLevel;
            flowChart.ArrowCrossings = ArrowCrossings.Arcs;
            flowChart.AllowSplitArrows = true;
            flowChart.Selection.AllowMultiSel = true;
            flowChart.SnapToAnchor = SnapToAnchor.OnCreateOrModify;
            flowChart.ShowAnchors = ShowAnchors.Auto;
            flowChart.AllowUnanchoredArrows = false;
            flowChart.AllowUnconnectedArrows = true;
            flowChart.ArrowHandlesStyle = HandlesStyle.Invisible;
            flowChart.BoxHandlesStyle = HandlesStyle.SquareHandles2;
            flowChart.Behavior = BehaviorType.FlowChart;
            flowChart.BoxCustomDraw = CustomDraw.Additional;
            flowChart.ArrowsSnapToBorders = true;
            flowChart.GridStyle = GridStyle.Points;
            flowChart.GridColor = System.Drawing.Color.Black;
            flowChart.ShowGrid = false;
            flowChart.SelectionOnTop = false;
            flowChart.SelectAfterCreate = true;
            flowChart.AllowInplaceEdit = false;


            flowChart.UndoManager.UndoEnabled = true;

            return flowChart;
        }

        #region Message reporter

        /// <summary>
        /// Collects report lines: each message goes into an in-memory list for the mail and is
        /// flushed at once to the HTML file, so the file keeps everything written before a crash.
        /// After CloseFile, AddMessage would throw because the writer is null.
        /// </summary>
        internal class MessageReporter
        {
            private ArrayList _msg;
            private string _timestamp;
            private StreamWriter _writer;
            private bool _errors;
            private string _errorMessage;

            /// <summary>
            /// Opens the report file in the output directory as UTF-8, replacing any existing file
            /// (append is false). Two runs in the same second share a name, so the second replaces
            /// the first.
            /// </summary>
            public MessageReporter(string timestamp)
            {
                _timestamp = timestamp;

                _msg = new ArrayList();

                FileInfo result = new FileInfo(ProcessMapConverterOutputDirectory.FullName + "\\" + _timestamp.Replace(":","-") + ".html");
                _writer = new StreamWriter(result.FullName, false, Encoding.UTF8);
            }

            /// <summary>
            /// A run counts as failed exactly when some error message, even an empty one, has been
            /// set.
            /// </summary>
            public bool ErrorsOccured
            {
                get
                {
                    return null != _errorMessage;
                }
            }

            public string ErrorMessage
            {
                get
                {
                    return _errorMessage;
                }
                // The text goes to the file only while it is open; GetMessage also adds it to the
                // mail body.
                set
                {
                    _errorMessage = value;
                    if (_writer != null)
                    {
                        _writer.Write(value);
                        _writer.Flush();
                    }
                }
            }

            /// <summary>
            /// Each element must be a string, or the foreach cast throws InvalidCastException.
            /// </summary>
            public void AddMessage(ArrayList msgList)
            {
                foreach(string msg in msgList)
                {
                    AddMessage(msg); 
                }
            }

            /// <summary>
            /// "&lt;br&gt;" is appended in both the list and the file, so each message ends its own
            /// HTML line.
            /// </summary>
            public void AddMessage(string msg)
            {
                _msg.Add(msg + "<br>");
                _writer.Write(msg + "<br>");
                _writer.Flush();
            }

            public void SendMail()
            {
                System.Web.Mail.MailMessage m = new System.Web.Mail.MailMessage();

                if (!(MailReciever != null && MailReciever.IndexOf("@") > 0))
                    return;

                m.From = MailSender;
                m.To = MailReciever;

                m.Subject = "ProcessMap convertion report";

                // Add headers and content.

                m.UrlContentBase = config.HostUrl();

                m.Headers["X-Mailer"] = "EPiServer CMS";
                m.BodyFormat = System.Web.Mail.MailFormat.Html;
                // The body is built from the in-memory list, so mailing still works after
                // CloseFile.
                m.Body = GetMessage();

                // Initialize the SMTP server information.

                config.InitSmtpServer(m);

                // Send the message.

                System.Web.Mail.SmtpMail.Send(m);
            }

            /// <summary>
            /// Nulling the writer makes later ErrorMessage sets skip the file instead of writing to
            /// a closed stream.
            /// </summary>
            public void CloseFile()
            {
                _writer.Flush();
                _writer.Close();
                _writer = null; 
            }

            /// <summary>
            /// Header, each message, the error text if any, then the footer. The file written
            /// through the writer gets the messages and error only, without this header and footer.
            /// </summary>
            private string GetMessage()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(GetHeader()); 
                foreach (string str in _msg)
                {
                    sb.Append(str);
                }

                if (ErrorsOccured)
                {
                    sb.Append(ErrorMessage); 
                }

                sb.Append(GetFooter()); 

                return sb.ToString(); 
            }

            /// <summary>
            /// Opens the html and body elements that GetFooter closes; the timestamp matches the
            /// one in the report file's name.
            /// </summary>
            private string GetHeader()
            {
                return "<html>\r\n\t\t<head>\r\n\t\t\t<title>ProcessMap Converter</title>\r\n\t\t</head>\r\n\t\t<body>\r\n\t\t\tStarting conversion " + _timestamp + "<br>";
            }

            private string GetFooter()
            {
                return "\t\t</body>\r\n</html>";
            }
        }

        #endregion
    }
}
