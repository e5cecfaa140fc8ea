/*
 * Sets a new MainPage directly as the window content, with no navigation Frame, so the page fills
 * the whole window.
 */
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;

namespace PrinterCD_DevicePicker
{
    /// <summary>
    /// Shows the main page at launch.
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
