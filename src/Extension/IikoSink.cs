/*
 * Forwards Serilog events to the host's plugin log, choosing the host method by level, through a
 * sink that the extension method registers; PluginContext.Log is read on every event, so it must
 * be set before logging starts.
 */
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension
{
    /// <summary>Приёмник Serilog, пишущий в журнал iiko.</summary>
    public static class IikoSinkExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration configuration)
        {
            return configuration.Sink(new Sink());
        }

        private sealed class Sink : ILogEventSink
        {
            public void Emit(LogEvent logEvent)
            {
                string message = logEvent.RenderMessage();
                // Error and Fatal both go to Error with the exception, while Verbose and Debug
                // fall through to Info.
                if (logEvent.Level >= LogEventLevel.Error)
                {
                    PluginContext.Log.Error(message, logEvent.Exception);
                }
                else if (logEvent.Level == LogEventLevel.Warning)
                {
                    PluginContext.Log.Warn(message);
                }
                else
                {
                    PluginContext.Log.Info(message);
                }
            }
        }
    }
}
