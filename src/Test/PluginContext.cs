/*
 * Initialize captures the current global Serilog logger tagged Module=Test, so it must run after
 * Serilog is configured.
 */
using Serilog;

namespace Test
{
    /// <summary>Контекст тестового модуля.</summary>
    public static class PluginContext
    {
        public static ILogger Log { get; private set; }

        public static void Initialize()
        {
            Log = Serilog.Log.ForContext("Module", "Test");
        }
    }
}
