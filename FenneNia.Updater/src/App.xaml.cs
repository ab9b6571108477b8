/*
 * Configures logging, then runs the update window only in the first process to create the named
 * mutex; any other copy exits.
 */
using System;
using System.Threading;
using System.Windows;
using log4net;

namespace FenneNia.Updater
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [STAThread]
        private static void Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            // With fewer than the six arguments the view model reads, Main returns before any window or mutex exists.
            if (args.Length < 6) return;
            System.Windows.Application application = new System.Windows.Application();
            var wnd = new UpdaterWindow(args);
            Mutex mutex = new Mutex(true, "ElectronicNeedleTherapySystem", out var mutexRet);
            if (mutexRet)
            {
                application.Run(wnd);
                // Keeps the mutex reachable until Run returns, so collection cannot release it
                // early.
                GC.KeepAlive(mutex);
            }
            else
            {
                Environment.Exit(0);
            }
        }
    }
}
