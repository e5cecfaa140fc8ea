using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.AppService;
using Windows.UI.Xaml;

namespace BookShipper
{
    /// <summary>
    /// Shows the sale page at launch, and keeps the app service connection that the full-trust
    /// scale service opens, for MainPage to send its requests on.
    /// </summary>
    sealed partial class App : Application
    {
        public static AppServiceConnection AppConnection = null;

        public App()
        {
            this.InitializeComponent();
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Window.Current.Content = new MainPage();
            Window.Current.Activate();
        }

        protected override void OnBackgroundActivated(BackgroundActivatedEventArgs args)
        {
            base.OnBackgroundActivated(args);
            if (args.TaskInstance.TriggerDetails is AppServiceTriggerDetails details)
            {
                AppConnection = details.AppServiceConnection;
            }
        }
    }
}
