/*
 * The client's start: configures log4net from FenneNia.exe.config, starts routing the server's
 * pushes once, and shows the login window. The program ends when its last window closes (relogin
 * closes the main window while the login window is open); on exit the socket is destroyed.
 */
using System.Windows;
using FenneNia.Client.Services;
using FenneNia.Client.Views;

namespace FenneNia.Client
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            log4net.Config.XmlConfigurator.Configure();
            //推送消息分发
            MessagerService.Start();

            new LoginView().Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            MessagerService.Stop();
            base.OnExit(e);
        }
    }
}
