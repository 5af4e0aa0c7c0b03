using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Se.AlteTec.DirectoryServices.IIs;
using Se.AlteTec.Installation;

namespace Se.Tests.Installation
{
    /// <summary>
    /// A web site folder in the temp folder, with a web.config and, if asked, a bin/EPiServer.dll
    /// of a given version.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        private static string _program;
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "site" + Guid.NewGuid().ToString("N"));

        public TestSite(string epiServerVersion, string webConfig)
        {
            Directory.CreateDirectory(Path);
            if (epiServerVersion != null)
                WriteEPiServerDll(Path, epiServerVersion);
            File.WriteAllText(WebConfig, webConfig);
        }

        public string WebConfig
        {
            get { return System.IO.Path.Combine(Path, "web.config"); }
        }

        /// <summary>
        /// Emits the assembly in a passing domain, so that no assembly named EPiServer stays
        /// loaded in the tests' own.
        /// </summary>
        public static void WriteEPiServerDll(string site, string version)
        {
            AppDomain domain = AppDomain.CreateDomain("EPiServer.dll", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            domain.SetData("bin", System.IO.Path.Combine(site, "bin"));
            domain.SetData("version", version);
            domain.DoCallBack(EmitEPiServerDll);
            AppDomain.Unload(domain);
        }

        private static void EmitEPiServerDll()
        {
            string bin = (string)AppDomain.CurrentDomain.GetData("bin");
            Directory.CreateDirectory(bin);
            AssemblyName name = new AssemblyName("EPiServer");
            name.Version = new Version((string)AppDomain.CurrentDomain.GetData("version"));
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, bin);
            assembly.DefineDynamicModule("EPiServer", "EPiServer.dll");
            assembly.Save("EPiServer.dll");
        }

        /// <summary>
        /// Writes a web servers file naming this site, with the given webFolder elements.
        /// </summary>
        public string WriteWebServers(string webFolders)
        {
            string file = System.IO.Path.Combine(Path, "WebServers.xml");
            File.WriteAllText(file, "<webServers><webServer name='Web' path='" + Path + "'>" + webFolders + "</webServer></webServers>");
            return file;
        }

        /// <summary>
        /// Runs the steps as the installer does and returns what they reported, one line per event.
        /// </summary>
        public static List<string> Run(InstallationBaseClass installation, params InstallationProcedureSteps[] steps)
        {
            List<string> events = new List<string>();
            installation.InstallationStepStarted += (s, e) => events.Add("Started " + e.Title);
            installation.InstallationStepDone += (s, e) => events.Add("Done " + e.Title + " " + e.Success);
            installation.ErrorOccuredInInstallation += (s, e) => events.Add("Error " + e.Message);
            foreach (InstallationProcedureSteps step in steps)
                installation.PerformInstallationStep(step);
            return events;
        }

        /// <summary>
        /// Runs a step of EPiServer.Installation on the first site of a web servers file in a program beside the
        /// payload (the Files folder the Installer project ships into the test output), since the
        /// step reads it from Application.StartupPath, and returns the lines Main prints.
        /// </summary>
        public static string[] RunBesidePayload(string webServersFile, string button, InstallationProcedureSteps step)
        {
            if (_program == null)
            {
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("StepRunner"), AssemblyBuilderAccess.Save, AppDomain.CurrentDomain.BaseDirectory);
                TypeBuilder type = assembly.DefineDynamicModule("StepRunner", "StepRunner.exe").DefineType("Program", TypeAttributes.Public);
                MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new[] { typeof(string[]) });
                ILGenerator il = main.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Call, typeof(TestSite).GetMethod("Main"));
                il.Emit(OpCodes.Ret);
                type.CreateType();
                assembly.SetEntryPoint(main, PEFileKinds.WindowApplication);
                assembly.Save("StepRunner.exe");
                _program = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StepRunner.exe");
            }
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + _program + "\" \"" + webServersFile + "\" " + button + " " + step);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// The program of RunBesidePayload: modal dialogs that open are closed with the named button;
        /// line breaks in the events print as '|'.
        /// </summary>
        public static void Main(string[] args)
        {
            InstallationHelper.SelectedWebFolder = IIsWebServer.GetWebServers(args[0])[0].RootVirtualDir;
            Application.Idle += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    foreach (Button button in form.Controls.OfType<Button>().Where(b => b.Text == args[1]))
                        button.PerformClick();
            };
            foreach (string line in Run(new EPiServer.Installation.Installation(), (InstallationProcedureSteps)Enum.Parse(typeof(InstallationProcedureSteps), args[2])))
                Console.WriteLine(line.Replace("\n", "|"));
        }

        public void Dispose()
        {
            InstallationHelper.SelectedWebFolder = null;
            Directory.Delete(Path, true);
        }
    }
}
