/*
 * Loads and unloads EntryPoint against a StubHost and a shared local fake Sentry server, then
 * checks host log lines and posted envelopes. The constructor resets the host services and the
 * DSN, because xUnit builds a new instance for each test and one test points the DSN at a
 * malformed value.
 */
using System;
using System.Linq;
using System.Threading;
using Plugin;
using Resto.Front.Api;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>Загрузка и выгрузка плагина.</summary>
    public sealed class EntryPointTests
    {
        private static readonly SentryServer Sentry = new(8766);
        private readonly StubHost host = new("Kassa 2", "Cafe", "D-99");

        public EntryPointTests()
        {
            PluginContext.Log = host;
            PluginContext.Operations = host;
            Environment.SetEnvironmentVariable("SENTRY_DSN", Sentry.Dsn);
        }

        [Fact]
        public void LoadSendsTaggedStartEvent()
        {
            new EntryPoint().Dispose();
            // The server is shared by all tests, so envelopes from earlier runs may be present;
            // Contains tolerates that.
            Assert.Contains(host.Lines, line => line.StartsWith("WARN Start project:"));
            Assert.Contains(Sentry.Envelopes, body => body.Contains("\"TerminalName\":\"Kassa 2\"")
                && body.Contains("\"DepartmentCode\":\"D-99\"") && body.Contains("\"message\":\"Test module started\""));
        }

        [Fact]
        public void TestModuleLogsUntilUnload()
        {
            var plugin = new EntryPoint();
            Assert.True(SpinWait.SpinUntil(() => host.Lines.Contains("INFO Test record"), 5000));
            plugin.Dispose();
            // TakeLast(3) pins the shutdown order: test module, then Sentry session, then plugin.
            Assert.Equal(new[] { "INFO Test module stopped", "INFO View session ended", "INFO Plugin stopped." }, host.Lines.TakeLast(3));
        }

        [Fact]
        public void LoadFailureGoesToHostLog()
        {
            Environment.SetEnvironmentVariable("SENTRY_DSN", "htp:/key@sentry");
            var plugin = new EntryPoint();
            Assert.Contains(host.Lines, line => line.StartsWith("ERROR "));
            plugin.Dispose();
            // Even after a failed load, Dispose still writes the stop line last.
            Assert.Equal("INFO Plugin stopped.", host.Lines.Last());
        }
    }
}
