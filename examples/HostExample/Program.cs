/*
 * Launches one browser window from the command line and shows it modally, printing the launcher's
 * warnings to the console.
 */
using BrowserCore.Interfaces;
using FenriVex.Browser;
using System;

namespace HostExample
{
    /// <summary>
    /// Writes the library's warnings to the console.
    /// </summary>
    class ConsoleLogger : IBrowserLogger
    {
        public void Warning(string message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // With no argument this is null, so the launcher hands back its error window.
            string browserParam = args.Length > 0 ? args[0] : null;
            QBBrowserLauncher.CreateBrowserWindow(browserParam, new ConsoleLogger()).ShowDialog();
        }
    }
}
