// Stand-in for the POS host: its log and operations.
using System;
using System.Collections.Concurrent;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

namespace Stubs
{
    /// <summary>Заглушка хоста.</summary>
    public sealed class StubHost(string terminalName, string restaurantName, string departmentCode)
        : ILog, IOperationService, ITerminal, IRestaurant
    {
        public ConcurrentQueue<string> Lines { get; } = new();
        public Guid Id { get; } = Guid.NewGuid();
        string ITerminal.Name => terminalName;
        string IRestaurant.Name => restaurantName;
        public string DepartmentCode => departmentCode;
        public ITerminal GetHostTerminal() => this;
        public IRestaurant GetHostRestaurant() => this;
        public void Info(string message) => Write("INFO " + message);
        public void Warn(string message) => Write("WARN " + message);
        /// <summary>
        /// Ignores the exception, which the host's real log records; only the message is kept.
        /// </summary>
        public void Error(string message, Exception exception) => Write("ERROR " + message);

        private void Write(string line)
        {
            Console.WriteLine(line);
            Lines.Enqueue(line);
        }
    }
}
