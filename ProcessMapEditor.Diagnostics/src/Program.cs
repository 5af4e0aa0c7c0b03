/*
 * Runs the diagnostics control as a desktop window: Main builds the form through CreateForm and
 * starts the message loop on it. CreateForm copies each named setting from the command line onto a
 * new DiagnosticControl and stops on any unrecognised name. Only after all arguments are applied
 * does it dock the control in the form.
 */
using System;
using System.Windows.Forms;

namespace ProcessMapEditor.Diagnostics
{
    /// <summary>
    /// Hosts the diagnostics control in a form, in place of the Internet Explorer page that set its
    /// parameters. Each argument is Name=value, Name being one of the control's settings:
    /// PageUrl, ProcessMapBasePath, SymbolsVirtualDir and the four FormsAuthenticateCookie* ones.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(CreateForm(args));
        }

        public static Form CreateForm(string[] args)
        {
            DiagnosticControl control = new DiagnosticControl();
            foreach (string argument in args)
            {
                // The argument is split at its first '=', so the value may itself contain '=':
                // PageUrl=a=b sets PageUrl to a=b.
                int separator = argument.IndexOf('=');
                // With no '=' (separator -1) or a leading '=' (separator 0), the name is empty and
                // falls to the throwing default. The next line still works in those cases, as
                // separator + 1 is then 0 or 1.
                string name = separator > 0 ? argument.Substring(0, separator) : "";
                string value = argument.Substring(separator + 1);
                switch (name)
                {
                    case "PageUrl": control.PageUrl = value; break;
                    case "ProcessMapBasePath": control.ProcessMapBasePath = value; break;
                    case "SymbolsVirtualDir": control.SymbolsVirtualDir = value; break;
                    case "FormsAuthenticateCookieName": control.FormsAuthenticateCookieName = value; break;
                    case "FormsAuthenticateCookieValue": control.FormsAuthenticateCookieValue = value; break;
                    case "FormsAuthenticateCookiePath": control.FormsAuthenticateCookiePath = value; break;
                    case "FormsAuthenticateCookieDomain": control.FormsAuthenticateCookieDomain = value; break;
                    default: throw new ArgumentException("Unknown setting " + argument + "; give Name=value with Name one of PageUrl, ProcessMapBasePath, SymbolsVirtualDir, FormsAuthenticateCookieName, FormsAuthenticateCookieValue, FormsAuthenticateCookiePath, FormsAuthenticateCookieDomain.");
                }
            }

            Form form = new Form();
            form.Text = "ProcessMap Diagnostics";
            form.ClientSize = new System.Drawing.Size(600, 450);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            return form;
        }
    }
}
