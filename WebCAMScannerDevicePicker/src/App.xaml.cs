/*
 * Sets a new MainPage as the whole window content, with no Frame, and activates the window. The
 * page's constructor opens the scanner picker right away.
 */
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace WebCAMScanner_DevicePicker
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    sealed partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Window.Current.Content = new MainPage();
            // The window is not shown until Activate is called.
            Window.Current.Activate();
        }
    }
}
