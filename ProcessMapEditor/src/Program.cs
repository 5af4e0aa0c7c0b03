using System;
using System.Reflection;
using System.Windows.Forms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;

namespace ProcessMapEditor
{
    /// <summary>
    /// Hosts the editor in a form, in place of the edit page that held it. Each argument is
    /// Name=value: SiteUrl, the address of the site, or a value the page set by its param of that
    /// name (ProcessMapOriginalFilename, StartPageId, Language, FormsAuthenticateCookieValue...).
    /// </summary>
    public class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(CreateForm(args));
        }

        public static Form CreateForm(string[] args)
        {
            ProcessMapControl control = new ProcessMapControl();
            foreach (string argument in args)
            {
                int separator = argument.IndexOf('=');
                string name = argument.Substring(0, Math.Max(separator, 0));
                string value = argument.Substring(separator + 1);
                PropertyInfo property = typeof(IProcessMapControlCOMIncoming).GetProperty(name);
                if (name == "SiteUrl")
                {
                    DataFactory.ProcessMapBasePath = value.TrimEnd('/') + "/" + ProcessMapConfiguration.EXTENSION_FOLDER;
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(control, Convert.ChangeType(value, property.PropertyType), null);
                }
                else
                {
                    throw new ArgumentException("Unknown setting " + argument + "; give SiteUrl=address or Name=value with Name a setting of the editor.");
                }
            }
            control.InitiateControls();
            control.LoadProcessMap();

            Form form = new Form();
            form.Text = "Process map editor";
            form.ClientSize = DataFactory.Instance.Configuration.EditorSize;
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            return form;
        }
    }
}
