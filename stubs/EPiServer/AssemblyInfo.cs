// Stand-in for EPiServer CMS 5: the assembly version that EPiServer.Installation reads from a site's bin/EPiServer.dll.
using System.Reflection;

[assembly: AssemblyTitle("EPiServer")]
[assembly: AssemblyVersion("5.2.0.0")]
[assembly: AssemblyFileVersion("5.2.0.0")]
