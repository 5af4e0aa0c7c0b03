/*
 * Tests the EPiServer installation step against temporary sites built by TestSite. The checks
 * cover version filtering of web servers and folders, validation messages, and the merging of
 * binding redirects into web.config. The copy steps read their payload from
 * Application.StartupPath, so they run in a mono child process through RunBesidePayload. The
 * static InstallationHelper.SelectedWebFolder is set by several tests and cleared by
 * TestSite.Dispose.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml;
using EPiServer.Installation;
using Se.AlteTec.DirectoryServices.IIs;
using Se.AlteTec.Installation;
using Xunit;

namespace Se.Tests.Installation
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which keeps the shared static
    /// SelectedWebFolder from being set by two tests at once.
    /// </summary>
    [Collection("Installation")]
    public class EPiServerInstallationTests
    {
        /// <summary>
        /// The starting web.config holds a log4net redirect and an EPiServer redirect to 4.50.0.0.
        /// The verification test expects the EPiServer redirect rewritten to the site's dll version
        /// and an EPiServer.Scheduler one added after it.
        /// </summary>
        private const string RedirectsConfig =
            "<configuration><runtime><assemblyBinding xmlns='urn:schemas-microsoft-com:asm.v1'>" +
            "<dependentAssembly><assemblyIdentity name='log4net' publicKeyToken='1b44e1d426115821' culture='neutral'/>" +
            "<bindingRedirect oldVersion='0.0.0.0-1.2.10.0' newVersion='1.2.10.0'/></dependentAssembly>" +
            "<dependentAssembly><assemblyIdentity name='EPiServer' publicKeyToken='8fe83dea738b45b7' culture='neutral'/>" +
            "<bindingRedirect oldVersion='4.0.0.0-4.65535.65535.65535' newVersion='4.50.0.0'/></dependentAssembly>" +
            "</assemblyBinding></runtime></configuration>";

        /// <summary>
        /// A null minVersion adds no minimum-version key, so the step is built with an empty
        /// configuration.
        /// </summary>
        private static EPiServer.Installation.Installation Step(string minVersion)
        {
            EPiServer.Installation.Installation step = new EPiServer.Installation.Installation();
            step.InstallationConfiguration = new NameValueCollection();
            if (minVersion != null)
                step.InstallationConfiguration.Add(EPiServer.Installation.Installation.CONFIGURATION_EPISERVERMINVERSION, minVersion);
            return step;
        }

        [Fact]
        public void SiteOutsideTheVersionRangeIsRejectedWithItsMessage()
        {
            using (TestSite site = new TestSite("4.50.0.0", "<configuration/>"))
            {
                // A server whose root folder is the site and that has no virtual folders.
                IIsWebServer server = new IIsWebServer("Web", new IIsWebFolder("/", site.Path, new IIsWebFolder[0]));
                EPiServer.Installation.Installation step = Step("4.60.0.0");

                Assert.Empty(step.FilterWebServers(new[] { server }));
                Assert.Equal("This installation is restricted to EPiServer version 4.60.0.0 or greater.\nThis webserver has EPiServer version 4.50.0.0 installed.",
                    Assert.Throws<ApplicationException>(() => step.ValidateSelectedWebServer(server, server.RootVirtualDir)).Message);
            }
        }

        [Fact]
        public void ServerWithEPiServerOnlyInAVirtualFolderIsListedButItsRootIsRejected()
        {
            // The root site has no EPiServer.dll, and only the intranet site has one, at 4.61.0.0.
            using (TestSite site = new TestSite(null, "<configuration/>"))
            using (TestSite intranet = new TestSite("4.61.0.0", "<configuration/>"))
            {
                string file = Path.Combine(site.Path, "WebServers.xml");
                // The file holds two servers on the same root path. "Web" also has an /intranet
                // folder, and "Bare" has none. Only "Web" should survive the filter.
                File.WriteAllText(file, "<webServers><webServer name='Web' path='" + site.Path + "'>" +
                    "<webFolder virtualPath='/intranet' path='" + intranet.Path + "'/></webServer>" +
                    "<webServer name='Bare' path='" + site.Path + "'/></webServers>");
                EPiServer.Installation.Installation step = Step(null);

                IIsWebServer[] servers = step.FilterWebServers(IIsWebServer.GetWebServers(file));
                Assert.Equal(new[] { "Web" }, servers.Select(s => s.Name));
                // Of the root's folders, only the intranet folder with its dll is kept.
                Assert.Equal(new[] { intranet.Path }, step.FilterWebFolders(servers[0].RootVirtualDir.WebFolders).Select(f => f.PhysicalPath));
                // The server is listed, yet choosing its root still fails because the root has no
                // dll.
                Assert.Equal("EPiServer is not installed on this website",
                    Assert.Throws<ApplicationException>(() => step.ValidateSelectedWebServer(servers[0], servers[0].RootVirtualDir)).Message);
            }
        }

        [Fact]
        public void VerificationMergesTheBindingRedirectsIntoWebConfig()
        {
            using (TestSite site = new TestSite("4.61.0.0", RedirectsConfig))
            {
                // The verification step finds web.config through this static; Dispose clears it.
                InstallationHelper.SelectedWebFolder = new IIsWebFolder("/", site.Path, null);

                // An empty list means the step raised no started, done or error events.
                Assert.Empty(TestSite.Run(Step(null), InstallationProcedureSteps.VERIFICATION_COMPLETED));

                XmlDocument doc = new XmlDocument();
                doc.Load(site.WebConfig);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("b", "urn:schemas-microsoft-com:asm.v1");
                Assert.Equal(new[] { "log4net 1.2.10.0", "EPiServer 4.61.0.0", "EPiServer.Scheduler 4.61.0.0" },
                    doc.SelectNodes("/configuration/runtime/b:assemblyBinding/b:dependentAssembly", ns).Cast<XmlElement>().Select(e =>
                        ((XmlElement)e.SelectSingleNode("b:assemblyIdentity", ns)).GetAttribute("name") + " " +
                        ((XmlElement)e.SelectSingleNode("b:bindingRedirect", ns)).GetAttribute("newVersion")));
                // The saved file must not contain the text "_uniqueElementInParent".
                Assert.DoesNotContain("_uniqueElementInParent", File.ReadAllText(site.WebConfig));
            }
        }

        [Fact]
        public void CopyAssembliesCopiesTheAdminEditAndThemeFiles()
        {
            // The admin folder set in EPsAdminDir as /MyAdmin/ is expected on disk as lowercase
            // "myadmin" under the site.
            using (TestSite site = new TestSite("4.61.0.0", "<configuration><appSettings><add key='EPsAdminDir' value='/MyAdmin/'/></appSettings></configuration>"))
            using (TestSite edit = new TestSite(null, "<configuration/>"))
            {
                // The web servers file gives server "Web" an /Edit folder at the second site, and
                // the child process uses its root.
                string webServers = site.WriteWebServers("<webFolder virtualPath='/Edit' path='" + edit.Path + "'/>");

                // "Ok" is clicked on any modal dialog that opens in the child process.
                Assert.Equal(new[] { "Started Copy files for epi", "Done Copy files for epi True" },
                    TestSite.RunBesidePayload(webServers, "Ok", InstallationProcedureSteps.COPY_ASSEMBLIES));
                Assert.True(File.Exists(Path.Combine(site.Path, "myadmin/ProcessMap/readme.txt")));
                Assert.True(File.Exists(Path.Combine(edit.Path, "ProcessMap/readme.txt")));
                Assert.True(File.Exists(Path.Combine(site.Path, "App_Themes/Default/ProcessMap/readme.txt")));
            }
        }

        [Fact]
        public void CopyFilesRunsTheScriptsWithTheEPiServerDBConnectionAndReportsTheFailure()
        {
            const string connection = "Data Source=127.0.0.1,1;Initial Catalog=EPiServer;User ID=sa;Password=x;Connect Timeout=2";
            using (TestSite site = new TestSite("4.61.0.0", "<configuration><connectionStrings><add name='EPiServerDB' connectionString='" + connection + "'/></connectionStrings></configuration>"))
            using (new Scripts())
            {
                InstallationHelper.SelectedWebFolder = new IIsWebFolder("/", site.Path, null);
                // Runs in-process after the folder is set and checks that the connection is read
                // from the EPiServerDB entry of the site's web.config.
                Assert.Equal(connection, DataFactory.Instance.GetEPiConnection());

                // The first error line begins "Error Error : " because Run adds "Error " in front
                // of a message that itself starts with "Error : ". The test expects the scripts to
                // fail on this connection, and Connect Timeout=2 keeps the attempt short.
                string[] events = TestSite.RunBesidePayload(site.WriteWebServers(""), "Ok", InstallationProcedureSteps.COPY_FILES);
                Assert.Equal("Started Add data to EPiServer database", events[0]);
                Assert.StartsWith("Error Error : ", events[1]);
                Assert.Equal("Done Add data to EPiServer database False", events[2]);
            }
        }

        [Fact]
        public void AnEncryptedConnectionIsAskedForAndCancellingReportsIt()
        {
            // The connection setting carries the ENCRYPTED: prefix, and "Cancel" is clicked on any
            // modal dialog, so the database step ends with the encrypted-connection error and a
            // False result.
            using (TestSite site = new TestSite("4.61.0.0", "<configuration><appSettings><add key='EPsConnection' value='ENCRYPTED:x'/></appSettings></configuration>"))
            using (new Scripts())
            {
                Assert.Equal(new[] { "Started Add data to EPiServer database",
                    "Error Error : Failed to run EPiDB Installation scripts since connection string is encrypted.",
                    "Done Add data to EPiServer database False" },
                    TestSite.RunBesidePayload(site.WriteWebServers(""), "Cancel", InstallationProcedureSteps.COPY_FILES));
            }
        }

        /// <summary>
        /// A SQL script in the payload while it lives.
        /// </summary>
        private sealed class Scripts : IDisposable
        {
            /// <summary>
            /// The folder sits under the tests' base directory, where StepRunner.exe is also saved,
            /// so the child process finds the script beside its payload.
            /// </summary>
            private readonly string _folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files", "Database EPi");

            public Scripts()
            {
                Directory.CreateDirectory(_folder);
                File.WriteAllText(Path.Combine(_folder, "install.sql"), "SELECT 1");
            }

            public void Dispose()
            {
                Directory.Delete(_folder, true);
            }
        }
    }
}
