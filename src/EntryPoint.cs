/*
 * Plugin entry point for the iiko front host: the constructor builds a Serilog logger that writes
 * to Sentry and to an iiko sink, starts the view session and runs the test plugin, which pushes
 * its disposables onto a shared stack. Dispose undoes this in reverse order: it stops the plugin,
 * empties the stack, shuts down the view session, then flushes the logger. Each step catches and
 * logs its own errors, so one failure never blocks the later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Sentry.Serilog;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Стэк очистки ресурсов подписок.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Создание экземпляра <see cref="EntryPoint"/>.
        /// </summary>
        /// <remarks>Вызывается один раз, при загрузке плагина.</remarks>
        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // Any exception is logged and swallowed, so the plugin still loads. Subscriptions
            // pushed before the failure are still released in Dispose.
            try
            {
                InitializeComponents();
                ViewSession.Initialize();
                Test.Plugin.Run(subscriptions);
                // Logged at Warning so that, given the Sentry minimum event level, the startup
                // line is sent as an event rather than kept as a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", "iiko-sdk-v7", "0.1.82.7", "dev");
            }
            catch (Exception err)
            {
                // Goes to the host log because the Serilog logger may not have been configured if
                // setup failed.
                PluginContext.Log.Error(err.Message, err);
            }
        }


        /// <summary>
        /// Инициализация
        /// </summary>
        private void InitializeComponents()
        {
            // The logger is set up before anything else so that later initialization steps can log
            // through it.
            InitializeLogger();
            Test.PluginContext.Initialize();
        }
        
        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", "iiko-sdk-v7")
                .Enrich.WithProperty("SourceName", "plugin")
                .Enrich.WithProperty("ReleaseVersion", "0.1.82.7")
                .Enrich.WithProperty("ReleaseType", "dev")
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = Environment.GetEnvironmentVariable("SENTRY_DSN") ?? "";
                    options.SendDefaultPii = true;
                    options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 300;
                    options.Environment = "dev";
                    options.Release = "0.1.82.7";
                    options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    // Information events are kept as breadcrumbs, at most 300. Warning and above
                    // are sent as Sentry events.
                    options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    options.DefaultTags.Add("ProjectName", "iiko-sdk-v7");
                    options.DefaultTags.Add("SourceName", "plugin");
                    options.DefaultTags.Add("ReleaseVersion", "0.1.82.7");
                    options.DefaultTags.Add("ReleaseType", "dev");
                    // Needs the host operations to be available. An exception here ends up in the
                    // constructor's catch.
                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions options)
        {
            ITerminal iikoTerminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", iikoTerminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", iikoTerminal.Name);
            IRestaurant iikoRestaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", iikoRestaurant.Name);
            options.DefaultTags.Add("DepartmentCode", iikoRestaurant.DepartmentCode);
        }

        /// <summary>
        /// Очистка ресурсов.
        /// </summary>
        /// <remarks>Вызывается один раз, перед закрытием плагина.</remarks>
        public void Dispose()
        {
            try
            {
                // Stops the plugin before its subscriptions are disposed.
                Test.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
                //РМС уже остановлен, игнорируем исключение
            }
            catch (Exception err)
            {
                PluginContext.Log.Error(err.Message, err);
            }

            // Each Pop has its own try, so a failing Dispose still lets the remaining entries be
            // released.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    //РМС уже остановлен, игнорируем исключение
                }
                catch (Exception err)
                {
                    PluginContext.Log.Error(err.Message, err);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception err)
            {
                PluginContext.Log.Error(err.Message, err);
            }

            // Flushes pending Serilog events before the final message, which goes to the host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
