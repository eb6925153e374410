/*
 * Shows a borderless, topmost window with the program's name, centred on the screen and kept out
 * of the taskbar, and closes it through a dispatcher timer set in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace SPA
{
    /// <summary>
    /// Shows the program's name over the main window and closes itself after a moment.
    /// </summary>
    public class SPASplashScreen : Window
    {
        public SPASplashScreen()
        {
            Title = "Static Pile Analysis";
            Content = new System.Windows.Controls.Label { Content = "Static Pile Analysis", FontSize = 24, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            Width = 360;
            Height = 160;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The timer starts in the constructor, so the two seconds count from when the window
            // is made, not from when it is shown.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(2);
            timer.Tick += delegate
            {
                // Stopping first makes the tick run only once.
                timer.Stop();
                Close();
            };
            timer.Start();
        }
    }
}
