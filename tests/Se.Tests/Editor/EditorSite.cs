using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor;
using ProcessMapEditor.Controls;
using ProcessMapEditor.Data;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Editor
{
    /// <summary>
    /// A site copy for the editor, whose Process template (100) rotates and has a minimum size of
    /// 60 x 40, and the editor started on its map order.xml as the host program starts it.
    /// </summary>
    public class EditorSite : SiteFixture
    {
        public const string Items = "Extensions/ProcessMapExtension/ProcessMapItems";
        public const string Maps = "Extensions/ProcessMapExtension/ProcessMapData/ProcessMap_XMLDefinitions";

        public EditorSite()
        {
            string template = Path.Combine(Site, Items, "100_process.xml");
            File.WriteAllText(template, File.ReadAllText(template).Replace("rotate=\"false\"", "rotate=\"true\" minimumWidth=\"60\" minimumHeight=\"40\""));
            // The settings and templates other tests fetched are not this site's.
            typeof(DataFactory).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public string MapFile(string name)
        {
            return Path.Combine(Site, Maps, name);
        }

        public Form StartEditor(params string[] more)
        {
            Form form = ProcessMapEditor.Program.CreateForm(new[] { "SiteUrl=" + BaseUrl, "ProcessMapOriginalFilename=order.xml", "StartPageId=12", "Language=en", "LoadingMessage=Loading" }.Concat(more).ToArray());
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static ProcessMapControl EditorOf(Form form)
        {
            return (ProcessMapControl)form.Controls[0];
        }

        public static FlowChart Chart(Form form)
        {
            return EditorOf(form).Controls.OfType<FlowChart>().Single();
        }

        public static T Panel<T>(Form form, string name) where T : Control
        {
            return (T)EditorOf(form).Controls.OfType<ProcessMapProperties>().Single().Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Presses and releases the left button at a point of the chart's document (the map is
        /// measured in pixels).
        /// </summary>
        public static void Click(FlowChart chart, float x, float y)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0);
            Call(chart, "OnMouseDown", e);
            Call(chart, "OnMouseUp", e);
        }

        /// <summary>
        /// Clicks the toolbar button whose tooltip is the text.
        /// </summary>
        public static void Press(Form form, string toolTipText)
        {
            Se.AlteTec.Windows.Forms.ToolBar toolBar = EditorOf(form).Controls.OfType<Se.AlteTec.Windows.Forms.ToolBar>().Single();
            Call(toolBar.Buttons.Cast<Se.AlteTec.Windows.Forms.ToolBarButton>().Single(b => b.ToolTipText == toolTipText), "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Raises an event of a control as the user's action would (Validated, Click...).
        /// </summary>
        public static void Call(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }
    }

    /// <summary>
    /// The editor's tests run alone: DataFactory.Instance, which the editor points at the site, is
    /// one for the whole test run.
    /// </summary>
    [CollectionDefinition("Editor", DisableParallelization = true)]
    public class EditorCollection : ICollectionFixture<EditorSite>
    {
    }
}
