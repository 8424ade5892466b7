#:project ../src/Plugin.csproj
// The host's part: load the plugin, unload it on Enter.
using Resto.Front.Api;
using Stubs;

var host = new StubHost(args[0], args[1], args[2]);
PluginContext.Log = host;
PluginContext.Operations = host;
if (Environment.GetEnvironmentVariable("SENTRY_DSN") == null)
{
    Environment.SetEnvironmentVariable("SENTRY_DSN", new SentryServer(8765).Dsn);
}
var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();
