using System.Runtime.CompilerServices;
using System.Web;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestFramework("Se.Tests.TestRun", "Se.Tests")]

namespace Se.Tests
{
    /// <summary>
    /// xunit's framework, which first runs HttpRuntime's type initializer, before the tests run in
    /// parallel. Under Mono that initializer reads the web configuration under WebConfigurationManager's
    /// lock, while reading a section under that lock (as a SOAP client's constructor does) waits for
    /// HttpRuntime: a first HttpUtility call on one test thread and a first SOAP client on another
    /// would wait for each other for ever.
    /// </summary>
    public class TestRun : XunitTestFramework
    {
        public TestRun(IMessageSink messageSink) : base(messageSink)
        {
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
        }
    }
}
