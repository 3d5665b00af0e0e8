// Does the host program's part and no more: hands the plug-in a console log and the host's
// terminal and restaurant, creates the plug-in as the host does, waits for Enter, then disposes it.
using System;
using Resto.Front.Api;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Аргументы: имя терминала, имя ресторана, код подразделения.
        /// </summary>
        public static void Main(string[] args)
        {
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = new Operations(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));
            using (new Plugin.EntryPoint())
            {
                Console.ReadLine();
            }
        }
    }

    internal sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO " + message);
        public void Warn(string message) => Console.WriteLine("WARN " + message);
        public void Error(string message) => Console.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + Environment.NewLine + exception);
    }

    internal sealed class Operations : IOperationService
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public Operations(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => terminal;
        public Restaurant GetHostRestaurant() => restaurant;
    }
}
