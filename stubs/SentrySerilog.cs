// Replacement for Sentry.Serilog, which no registry here serves.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    /// <summary>Настройки Sentry для Serilog.</summary>
    public sealed class SentrySerilogOptions : SentryOptions
    {
        /// <summary>
        /// Unset levels default to Verbose in this stub, so every event is captured; Sentry.Serilog
        /// defaults to Information for breadcrumbs and Error for events.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    /// <summary>Приёмник Serilog для Sentry.</summary>
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            SentrySdk.Init(options);
            return configuration.Sink(new SentrySink(options));
        }

        private sealed class SentrySink(SentrySerilogOptions options) : ILogEventSink, IDisposable
        {
            public void Emit(LogEvent logEvent)
            {
                // Sentry's event levels start one Serilog level up, its breadcrumb levels two.
                int level = (int)logEvent.Level;
                if (logEvent.Level >= options.MinimumEventLevel)
                {
                    SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = logEvent.RenderMessage(), Level = (SentryLevel)Math.Max(0, level - 1) });
                }
                else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
                {
                    SentrySdk.AddBreadcrumb(logEvent.RenderMessage(), level: (BreadcrumbLevel)Math.Max(-1, level - 2));
                }
            }

            public void Dispose() => SentrySdk.Close();
        }
    }
}
