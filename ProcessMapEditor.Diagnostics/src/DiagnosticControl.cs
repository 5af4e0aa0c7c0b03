/*
 * Runs a fixed sequence of client-side checks when Start is clicked and writes timestamped, styled
 * results into a rich text box. Most public properties hold no state of their own and forward to
 * the shared DataFactory singleton or its static members, so the host sets them before the click.
 * The click handler runs the tests in order. The first check that fails throws an
 * ApplicationException, which the outer catch prints as the failure, and no later test runs.
 * StartTest, TestSucceeded and TestFailed build each result line, and all of them append through
 * the five-argument PrintMessage.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security;
using System.Security.Permissions;

using ProcessMapEditor.Data;


#endregion Using Directives

namespace ProcessMapEditor.Diagnostics
{
    /// <summary>
    /// Implements IDiagnosticControl, which exposes the page URL and forms-cookie settings for the
    /// host to set; the base path and symbols directory are only on the class.
    /// </summary>
    public class DiagnosticControl : System.Windows.Forms.UserControl, IDiagnosticControl
    {
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bu_start;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RichTextBox rtb_message;
        private System.Windows.Forms.Label label2;

        #region private fields

        /// <summary>
        /// Absolute base URL of the services; every Start click copies it into
        /// DataFactory.ProcessMapBasePath and parses it as a Uri, so a relative value fails that
        /// run.
        /// </summary>
        private string _processMapBasePath;
        /// <summary>
        /// URL of the hosting page, compared against the services base path for port, scheme and
        /// host.
        /// </summary>
        private string _pageUrl;

        /// <summary>
        /// One font instance per style, shared by every output run this control writes.
        /// </summary>
        private Font defaultFont = new Font("Verdana", 10F);
        private Font boldFont = new Font("Verdana", 10F, FontStyle.Bold);
        private Font italicFont = new Font("Verdana", 10F, FontStyle.Italic);
        private string currentMessage = "";
        private string oldMessage = "";

        ProcessMapEditor.Data.WebServices.ProcessMapService _ws;
        
        #endregion private fields

        #region public properties

        public string ProcessMapBasePath
        {
            get
            {
                return _processMapBasePath;
            }
            set
            {
                _processMapBasePath = value;
            }
        }

        public string PageUrl
        {
            get
            {
                return _pageUrl;
            }
            set
            {
                _pageUrl = value;
            }
        }

        /// <summary>
        /// These cookie properties read and write DataFactory.Instance, so any other code using
        /// that instance sees the same values.
        /// </summary>
        public string FormsAuthenticateCookieName
        {
            get
            {
                return DataFactory.Instance.FormsAuthenticateCookieName;
            }
            set
            {
                DataFactory.Instance.FormsAuthenticateCookieName = value;
            }
        }
        public string FormsAuthenticateCookieValue
        {
            get
            {
                return DataFactory.Instance.FormsAuthenticateCookieValue;
            }
            set
            {
                DataFactory.Instance.FormsAuthenticateCookieValue = value;
            }
        }
        public string FormsAuthenticateCookiePath
        {
            get
            {
                return DataFactory.Instance.FormsAuthenticateCookiePath;
            }
            set
            {
                DataFactory.Instance.FormsAuthenticateCookiePath = value;
            }
        }
        public string FormsAuthenticateCookieDomain
        {
            get
            {
                return DataFactory.Instance.FormsAuthenticateCookieDomain;
            }
            set
            {
                DataFactory.Instance.FormsAuthenticateCookieDomain = value;
            }
        }

        /// <summary>
        /// Resolved from DataFactory.Instance on each access, so every test call goes to whatever
        /// service the factory currently holds.
        /// </summary>
        public IProcessMapService WS
        {
            get
            {
                return DataFactory.Instance.ProcessMapService;
            }
        }

        /// <summary>
        /// Backed by the static DataFactory.BasePath, shared by all controls in the process.
        /// </summary>
        public string SymbolsVirtualDir
        {
            get
            {
                return DataFactory.BasePath;
            }
            set
            {
                DataFactory.BasePath = value;
            }
        }

        #endregion public properties

        public DiagnosticControl()
        {
            InitializeComponent();

            // Marks DataFactory as running on the client before any test can use it.
            DataFactory.IsServerSide = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.bu_start = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rtb_message = new System.Windows.Forms.RichTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(350, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Standard Diagnostics";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bu_start
            // 
            this.bu_start.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_start.BackColor = System.Drawing.Color.Silver;
            this.bu_start.Location = new System.Drawing.Point(266, 8);
            this.bu_start.Name = "bu_start";
            this.bu_start.TabIndex = 2;
            this.bu_start.Text = "Start";
            this.bu_start.Click += new System.EventHandler(this.bu_start_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.bu_start);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 260);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(350, 40);
            this.panel1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(250, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Press start button to perform tests";
            // 
            // rtb_message
            // 
            this.rtb_message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_message.Location = new System.Drawing.Point(0, 23);
            this.rtb_message.Name = "rtb_message";
            this.rtb_message.Size = new System.Drawing.Size(350, 237);
            this.rtb_message.TabIndex = 4;
            this.rtb_message.Text = "";
            // 
            // DiagnosticControl
            // 
            this.BackColor = System.Drawing.Color.RosyBrown;
            this.Controls.Add(this.rtb_message);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Name = "DiagnosticControl";
            this.Size = new System.Drawing.Size(350, 300);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void bu_start_Click(object sender, System.EventArgs e)
        {
            // Copied on each click, so a base path changed between runs takes effect on the next
            // run; a null value is copied too and is rejected by the check further down.
            DataFactory.ProcessMapBasePath = this.ProcessMapBasePath;

            try
            {
                // The inner try turns a SecurityException into an ApplicationException with
                // guidance, so the outer catch prints that guidance instead of the bare security
                // error.
                try
                {
                    StartTest("UserName: ");
                    EnvironmentPermission environmentPermission =
                        new EnvironmentPermission(EnvironmentPermissionAccess.Read, "USERNAME");
                    // Demand throws SecurityException when the running code has not been granted
                    // read access to the USERNAME variable.
                    environmentPermission.Demand();

                    TestSucceeded(Environment.UserName);
                }
                catch (SecurityException)
                {
                    throw new ApplicationException("EnvironmentPermission denied, can't retrieve username or credentials.\r\nMake sure that you\r\n" +
                        "1. Are in the Local intranet zone\r\n  and\r\n2. the Local intranet zone permission set has granted read access to the USERNAME environment variable.");
                }

                StartTest("UserInteractive: ");
                TestSucceeded(Environment.UserInteractive.ToString());

                StartTest("OSVersion: ");
                TestSucceeded(Environment.OSVersion.ToString());

                StartTest("CLR Version running in IE: ");
                Version version = Environment.Version;
                // Only major 2, minor 0 passes: 2.0.50727 is accepted, while 1.1 or 4.0 fails with
                // the running version in the message.
                if (version.Major != 2 || version.Minor != 0)
                {
                    string alternative = "Install dotnet framework version 2.0 on the client";

                    
                    throw new ApplicationException("This version of ProcessMap is only supported on version 2.0 of the .Net framework. Currently ie is running on version " + version.ToString() + " of the framework.\n" 
                        + alternative);
                }
                TestSucceeded(Environment.Version.ToString());



                StartTest("Checking WebService configuration");
                if (this.PageUrl == null)
                {
                    throw new ApplicationException("PageUrl parameter is not set, error in diagnostic configuration");
                }

                if (this.ProcessMapBasePath == null)
                {
                    throw new ApplicationException("ProcessMapServicesBasePath parameter is not set, error in diagnostic configuration");
                }

                // The Uri constructor throws on a relative or malformed string; the outer catch
                // reports that exception's message.
                Uri pageUri = new Uri(PageUrl);
                Uri serviceUri = new Uri(ProcessMapBasePath);

                if (pageUri.Port != serviceUri.Port)
                {
                    throw new ApplicationException("not same port on Page and service uri " + pageUri.Port + ", " + serviceUri.Port);
                }

                if (pageUri.Port != 80)
                {
                    throw new ApplicationException("Processmap can only be run over port 80.");
                }

                // Both schemes must match and must be http, so a page and service that both use
                // https still fail.
                if (!pageUri.Scheme.Equals(serviceUri.Scheme) || pageUri.Scheme != Uri.UriSchemeHttp)
                {
                    throw new ApplicationException("You have to use " + Uri.UriSchemeHttp);
                }

                if (string.Compare(pageUri.Host, serviceUri.Host, true) != 0)
                {
                    string message = "not same hostname on Page and service uri\n" +
                        "Either change the way that you are accessing this page (navigate to " + pageUri.Scheme + Uri.SchemeDelimiter + serviceUri.Host + pageUri.PathAndQuery + 
                        ")\nor\nchange web.config app settings value ProcessMapServicesBasePath to " + serviceUri.Scheme + Uri.SchemeDelimiter + pageUri.Host + serviceUri.PathAndQuery;
                        
                    throw new ApplicationException(message);
                }

                TestSucceeded("ProcessMapServicesBasePath has the same host as the page. (" + pageUri.Host + ")");



                StartTest("Checking Authentication:\n");
                // Any exception from the first service call is rewrapped with login guidance plus
                // the full exception text from its ToString.
                try
                {
                    // When the user is authenticated, the message printed depends only on whether
                    // the service has a cookie container.
                    if (WS.IsCurrentUserAuthenticated())
                    {
                        if (WS.CookieContainer != null)
                        {
                            PrintMessage("Forms authentication supported", Color.Fuchsia);
                        }
                        else
                        {
                            PrintMessage("Windows authentication supported", Color.Fuchsia);
                        }
                    }
                    else
                    {
                        PrintMessage("Windows authentication with different users and forms authentication supported" +
                            "\nYou have to give anonymous read access to all pages in EPiServer", Color.DarkRed);
                    }
                }
                catch (Exception wse)
                {
                    throw new ApplicationException("Error contacting webservice. Make sure that you are automatically logged in to the server (not via a  prompt).\n" + wse);
                }
                // This second call sits outside the wrapper, so an exception here reaches
                // TestFailed with its raw message.
                TestSucceeded(WS.IsCurrentUserAuthenticated().ToString());

                StartTest("Checking Authentication type: ");
                TestSucceeded(WS.GetAuthenticationType());

                StartTest("Checking Authenticated username: ");
                TestSucceeded(WS.GetCurrentUserName());

                StartTest("Checking Language data: ");
                // A null result would throw at the Length call, and the outer catch would report
                // it.
                string langData = this.WS.GetLanguageData("en");
                TestSucceeded(langData.Length + " bytes of language data recieved");




                StartTest("Retrieving configuration: ");
                ProcessMapEditor.Data.Configuration.ProcessMapConfiguration conf = WS.GetConfiguration();
                TestSucceeded("Configuration retrieved.");


                // Each selected template id adds two tests, one for the template and one for its
                // icon; an empty selection ends the run after the configuration test.
                foreach (int templateId in conf.SelectedTemplates)
                {
                    StartTest("Retrieving template " + templateId + " ");

                    ProcessMapItemTemplate template = this.WS.GetTemplate(templateId);
                    if (template == null)
                        throw new ApplicationException("The template was not successfully retrieved from the server.");

                    TestSucceeded("Template " + template.Name + " retrieved");


                    StartTest("Retrieving icon image");
                    string imageName = template.SvgIconImage.ImageName;
                    // The icon data comes from the static DataFactory.GetSvgXmlData by image name,
                    // not through WS.
                    string imageData = DataFactory.GetSvgXmlData(imageName);
                    if (imageData == null)
                        throw new ApplicationException("The imagedata was not successfully retrieved from the server.");

                    TestSucceeded(imageData.Length + " bytes of imagedata retrieved.");
                }
            }
            catch (Exception ex)
            {
                // Ending here stops the whole run; only the exception message is shown.
                TestFailed(ex);
            }
        }

        /// <summary>
        /// Opens a new line with a blue timestamp, then puts " - " and the bold test label on that
        /// same line.
        /// </summary>
        private void StartTest(string message)
        {
            PrintMessage("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "]", true, Color.Blue, HorizontalAlignment.Left, defaultFont);
            PrintMessage(" - ", false);
            PrintMessage(message, false, Color.Black, HorizontalAlignment.Left, boldFont);
        }

        /// <summary>
        /// The result text goes on its own line, which puts "[OK]" on a separate line, so its right
        /// alignment affects only that paragraph.
        /// </summary>
        private void TestSucceeded(string message)
        {
            PrintMessage("\n" + message + "\n", false, Color.Black, HorizontalAlignment.Left, italicFont);
            PrintMessage("[OK]", false, Color.Green, HorizontalAlignment.Right, defaultFont);
        }

        /// <summary>
        /// Uses the same layout as TestSucceeded, in red with a bold message.
        /// </summary>
        private void TestFailed(string message)
        {
            PrintMessage("\n" + message + "\n", false, Color.Red, HorizontalAlignment.Left, boldFont);
            PrintMessage("[FAILED]", false, Color.Red, HorizontalAlignment.Right, defaultFont);
        }

        /// <summary>
        /// Only Message is printed, without the exception type or stack trace.
        /// </summary>
        private void TestFailed(Exception ex)
        {
            TestFailed(ex.Message);
        }

        /// <summary>
        /// Uses the same layout as TestFailed, in Firebrick with an "[IGNORED]" marker.
        /// </summary>
        private void TestIgnored(string message)
        {
            PrintMessage("\n" + message + "\n", false, Color.Firebrick, HorizontalAlignment.Left, boldFont);
            PrintMessage("[IGNORED]", false, Color.Firebrick, HorizontalAlignment.Right, defaultFont);
        }

        /// <summary>
        /// Writes black, left-aligned text in the default font.
        /// </summary>
        private void PrintMessage(string message, bool newMessage)
        {
            PrintMessage(message, newMessage, Color.Black, HorizontalAlignment.Left, defaultFont);
        }

        /// <summary>
        /// Appends to the current line in the given colour, left-aligned in the default font.
        /// </summary>
        private void PrintMessage(string message, Color color)
        {
            PrintMessage(message, false, color, HorizontalAlignment.Left, defaultFont);
        }
        
        /// <summary>
        /// Text is inserted at the current selection, then selected to take the colour, alignment
        /// and font. (Set on the empty caret instead, a style throws in Mono's RichTextBox when the
        /// last line is empty and right-aligned.)
        /// </summary>
        private void PrintMessage(string message, bool newMessage, Color color, HorizontalAlignment alignment, Font font)
        {
            // Write to the textbox
            bool isNet1 = true;
            if (isNet1)
            {
                // The separator is only added when the box already has text, so the first entry
                // has no blank line above it.
                if (newMessage && rtb_message.Text.Length > 0)
                {
                    rtb_message.SelectedText = "\n";
                }
                // The start is captured before inserting, so the inserted run can be reselected
                // and styled on its own.
                int start = rtb_message.SelectionStart;
                rtb_message.SelectedText = message;
                rtb_message.Select(start, message.Length);
                rtb_message.SelectionColor = color;
                rtb_message.SelectionAlignment = alignment;
                rtb_message.SelectionFont = font;
                // Collapsing the selection to the end of the run makes the next SelectedText
                // assignment append instead of replacing the text just written.
                rtb_message.Select(start + message.Length, 0);
                return;
            }


            if (newMessage)
            {
                oldMessage = rtb_message.Rtf;
                currentMessage = "";
            }

            rtb_message.Clear();
            rtb_message.SelectedRtf = currentMessage;

            rtb_message.SelectionColor = color;
            rtb_message.SelectionAlignment = alignment;
            rtb_message.SelectionFont = font;
            rtb_message.SelectedText = message;

            currentMessage = rtb_message.Rtf;


            rtb_message.SelectedText = "\n";
            rtb_message.SelectedRtf = oldMessage;
        }
    }

    /// <summary>
    /// Settings a host can assign before the diagnostics run; the setters on the class pass the
    /// cookie values on to DataFactory.
    /// </summary>
    public interface IDiagnosticControl
    {
        string PageUrl { get; set; }
        
        string FormsAuthenticateCookieName { get; set; }
        string FormsAuthenticateCookieValue { get; set; }
        string FormsAuthenticateCookiePath { get; set; }
        string FormsAuthenticateCookieDomain { get; set; }
    }
}
