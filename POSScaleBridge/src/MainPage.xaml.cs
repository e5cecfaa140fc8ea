/*
 * Bridges the page's buttons to a full-trust background process that talks to the scale. The
 * constructor launches that process, then claims the scale. Each button sends a ValueSet whose
 * "request" key names the action, and shows the reply's "response" string. Closing the window
 * holds shutdown until an "endProcess" request is sent and the shared App.AppConnection is
 * disposed. Every request is skipped while App.AppConnection is null.
 */
using System;
using Windows.ApplicationModel;
using Windows.ApplicationModel.AppService;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Core.Preview;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Threading.Tasks;

namespace POSScale_Bridge
{
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {

            this.InitializeComponent();

            // Because this is async void, the constructor returns at its first await and the scale
            // claim finishes later.
            POSSetup();
            SystemNavigationManagerPreview.GetForCurrentView().CloseRequested += MainPage_CloseRequested;
        }
        #region UI Events
        private async void POSSetup()
        {
            try
            {
                // Launch the full trust process, if it's not already running
                await FullTrustProcessLauncher.LaunchFullTrustProcessForCurrentAppAsync();
                // Gives App.AppConnection two seconds to be set; if it is still null afterwards,
                // no claim is sent and the status text stays unchanged.
                await Task.Delay(2000);
                var message = new ValueSet { { "request", "claimScale" } };
                if (App.AppConnection != null)
                {
                 // Send a message to the full trust process to claimscale
                 AppServiceResponse response = await App.AppConnection.SendMessageAsync(message);
                 var result = response.Message;
                 // The as cast leaves the text null when the reply's value is not a string.
                 txtStatus.Text = result["response"] as string;
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here, whether from launching, sending or reading the reply, so
                // this text does not say which step failed.
                txtStatus.Text = "Rebuild the solution and make sure the BackgroundProcess is in your AppX folder";
            }
        }
        private async void btnGetWeight_Click(object sender, RoutedEventArgs e)
        {         
            try
            {
                var message = new ValueSet { { "request", "getWeight" } };
                if(App.AppConnection != null)
                {
                    AppServiceResponse response = await App.AppConnection.SendMessageAsync(message);
                    var result = response.Message;
                    txtbWeight.Text = result["response"] as string;
                    // Reached only after a reply arrives; a null connection skips both the weight
                    // and this status.
                    txtStatus.Text = "Weight Read OK";
                }
            }
            catch (Exception ex)
            {
                txtStatus.Text = "Error to communicate with scale";
            }
        }
        private async void btnZeroScale_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                var message = new ValueSet { { "request", "zeroScale" } };
                if (App.AppConnection != null)
                {
                    AppServiceResponse response = await App.AppConnection.SendMessageAsync(message);
                    var result = response.Message;
                    txtStatus.Text = result["response"] as string;
                }
            }
            catch (Exception ex)
            {
                txtStatus.Text = "Error to communicate with scale";
            }
        }
        private async void btnGetStatus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var message = new ValueSet { { "request", "getStatus" } };
                if (App.AppConnection != null)
                {
                    AppServiceResponse response = await App.AppConnection.SendMessageAsync(message);
                    var result = response.Message;
                    txtStatus.Text = result["response"] as string;
                }
            }
            catch (Exception ex)
            {
                txtStatus.Text = "Error to communicate with scale";
            }
        }
        private async void MainPage_CloseRequested(object sender, SystemNavigationCloseRequestedPreviewEventArgs e)
        {
            // The deferral holds the close until Complete is called, so the async send below can
            // finish first.
            var deferral = e.GetDeferral();
            var message = new ValueSet { { "request", "endProcess" } };
            try
            {
                if (App.AppConnection != null)
                {
                    AppServiceResponse response = await App.AppConnection.SendMessageAsync(message);
                }
                // An exception here, including a null connection, is swallowed by the empty catch,
                // so the deferral is still completed.
                App.AppConnection.Dispose();
            }
            catch (Exception ex)
            {
            }
            deferral.Complete();
        }
        #endregion
    }
}
