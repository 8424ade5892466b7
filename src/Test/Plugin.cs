/*
 * Runs a test module that writes a record at once and then every minute on a timer, which Run
 * pushes onto the caller's stack for disposal; Stop needs Run first.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Test
{
    /// <summary>Тестовый модуль.</summary>
    public static class Plugin
    {
        private static Timer timer;

        public static void Run(Stack<IDisposable> subscriptions)
        {
            timer = new Timer(_ => PluginContext.Log.Information("Test record"), null, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            subscriptions.Push(timer);
            PluginContext.Log.Information("Test module started");
        }

        public static void Stop()
        {
            // Only halts further callbacks; disposal stays with whoever owns the stack.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            PluginContext.Log.Information("Test module stopped");
        }
    }
}
