/*
 * Brackets a Sentry release-health session with log lines: Initialize starts the session before
 * logging, and Shutdown logs before ending it.
 */
using Sentry;
using Serilog;

namespace Awesome.Iiko.ViewSession
{
    /// <summary>Сессия плагина в Sentry.</summary>
    public static class ViewSession
    {
        public static void Initialize()
        {
            SentrySdk.StartSession();
            Log.Information("View session started");
        }

        public static void Shutdown()
        {
            Log.Information("View session ended");
            SentrySdk.EndSession();
        }
    }
}
