/*
 * Runs a console process that opens an app service connection named "ScaleService" in the same
 * package family and drives a POS for .NET scale on command. Main shows the console and creates
 * the PosExplorer, then starts a thread that opens the connection, and finally polls keepRunning
 * to keep the process alive. Each incoming request is dispatched on the value of its first message
 * entry. "claimScale" must succeed first, because it sets the shared myScale that "getWeight",
 * "zeroScale" and "getStatus" use. "endProcess" clears keepRunning so that Main returns.
 */
using Microsoft.PointOfService;
using System;
using System.Linq;
using System.Threading;
using Windows.ApplicationModel.AppService;
using Windows.Foundation.Collections;
using System.Runtime.InteropServices;

namespace POSScaleService
{
    class Program
    {
        /// <summary>
        /// Held in a static field so the connection and its RequestReceived handler stay reachable
        /// after ConnectionThreadProc returns at its await.
        /// </summary>
        static private AppServiceConnection connection = null;

        static private PosExplorer myExplorer;
        /// <summary>
        /// Polled by Main once per second and set to false only by the "endProcess" request.
        /// </summary>
        static private Boolean keepRunning = true;

        /// <summary>
        /// Stays null until a "claimScale" request succeeds; until then the other scale commands
        /// throw inside their try blocks, log an error and send no response.
        /// </summary>
        static private Scale myScale = null;

        /// <summary>
        /// Both values are passed as the nCmdShow argument of ShowWindow.
        /// </summary>
        static int HIDECONSOLE = 0;
        static int SHOWCONSOLE = 5;

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        static void Main(string[] args)
        {
            var handle = GetConsoleWindow();

            ShowWindow(handle, SHOWCONSOLE);

            myExplorer = new PosExplorer();
            
            var thread = new Thread(ConnectionThreadProc);
            thread.Start();

            // Main does no work of its own; this loop only keeps the process running while
            // requests arrive on the app service thread. After keepRunning turns false, the loop
            // ends within about a second.
            while (keepRunning)
            {
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// The handler is attached before OpenAsync so that requests arriving once the connection
        /// opens are not missed. Because the method is async void, the thread's start method
        /// returns at the await, and the remainder runs as a continuation. Each outcome only sets
        /// the console colour and writes a line. Status values not listed here produce no output.
        /// </summary>
        private static async void ConnectionThreadProc()
        {
            connection = new AppServiceConnection();
            connection.AppServiceName = "ScaleService";
            // Package.Current needs the process to run with package identity, so the service is
            // looked up in this process's own package family.
            connection.PackageFamilyName = Windows.ApplicationModel.Package.Current.Id.FamilyName;
            connection.RequestReceived += Connection_RequestReceived;

            var status = await connection.OpenAsync();
            switch (status)
            {
                case AppServiceConnectionStatus.Success:
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("Connection established - waiting for requests");
                    Console.WriteLine();
                    break;

                case AppServiceConnectionStatus.AppNotInstalled:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("The app AppServicesProvider is not installed.");
                    break;

                case AppServiceConnectionStatus.AppUnavailable:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("The app AppServicesProvider is not available.");
                    break;

                case AppServiceConnectionStatus.AppServiceUnavailable:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine($"The app AppServicesProvider is installed but it does not provide the app service {connection.AppServiceName}.");
                    break;

                case AppServiceConnectionStatus.Unknown:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine($"An unkown error occurred while we were trying to open an AppServiceConnection.");
                    break;
            }
        }
        
        /// <summary>
        /// Only the first entry of the message is read, and the key is used only for logging. A
        /// request must therefore carry at least one entry, because First throws on an empty set.
        /// Each recognised value sends at most one response. When an operation fails, only a
        /// console line is written and the caller receives no response.
        /// </summary>
        private static void Connection_RequestReceived(AppServiceConnection sender, AppServiceRequestReceivedEventArgs args)
        {
            var key = args.Request.Message.First().Key;
            var value = args.Request.Message.First().Value.ToString();

            var response = new ValueSet();
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine($"Received message '{key}' with value '{value}'");

            switch (value)
            {
                case "claimScale":
                    try
                    {
                      // Gets the device registered for the "Scale" device type. Open, Claim with a
                      // 1000 ms timeout and enabling must happen in this order before the scale
                      // can be read or zeroed. Only PosException is caught here, so any other
                      // exception escapes the handler.
                      var myScaleDeviceInfo = myExplorer.GetDevice("Scale");

                      myScale = (Scale)myExplorer.CreateInstance(myScaleDeviceInfo);
                      myScale.Open();
                      myScale.Claim(1000);
                      myScale.DeviceEnabled = true;
                      response.Add("response", "scaleReady");

                      args.Request.SendResponseAsync(response);
                      Console.WriteLine("Sending response: 'scaleReady'");
                      Console.WriteLine();
                      response.Clear();
                    }
                    catch (PosException posE)
                    {
                        Console.WriteLine("Error claiming scale: " + posE.ToString());
                    }
                    break;

                case "getWeight":
                    String currentWeightString = "";
                    try
                    {
                        // Waits up to 1000 ms for a weight. The number is sent as its string form,
                        // so a reading of 1250 is sent as "1250".
                        currentWeightString = myScale.ReadWeight(1000).ToString();

                        response.Add("response", currentWeightString);

                        args.Request.SendResponseAsync(response);
                        Console.WriteLine($"Sending response: '{currentWeightString}'");
                        Console.WriteLine();
                        response.Clear();
                    }
                    catch
                    {
                        currentWeightString = "0";

                        Console.WriteLine("Error getting weight");
                    }
                    
                    break;

                case "zeroScale":
                    try
                    {
                        myScale.ZeroScale();
                        response.Add("response", "Scale has been set to zero");

                        args.Request.SendResponseAsync(response);
                        Console.WriteLine("Sending response: 'Scale has been set to zero'");
                        Console.WriteLine();
                        response.Clear();
                    }
                    catch
                    {
                        Console.WriteLine("Error zeroing scale");
                    }
                    
                    break;

                case "getStatus":
                    String healthCheck = "";
                    try
                    {
                        // CheckHealth returns a string that is translated into a response text:
                        // "11", "12", "13" and "201" map to the four named states. For example,
                        // "13" yields "Stable-and-at-zero", and any other text yields "Unknown
                        // Error".
                        healthCheck = myScale.CheckHealth(HealthCheckLevel.Internal);

                        switch (healthCheck)
                        {
                            case "11":
                                response.Add("response", "Stable-not-zero");

                                args.Request.SendResponseAsync(response);
                                Console.WriteLine("Sending response: 'Stable and not zero'");
                                Console.WriteLine();
                                response.Clear();
                                break;

                            case "12":
                                response.Add("response", "In-motion-not-ready");

                                args.Request.SendResponseAsync(response);
                                Console.WriteLine("Sending response: 'In motion, not ready'");
                                Console.WriteLine();
                                response.Clear();
                                break;

                            case "13":
                                response.Add("response", "Stable-and-at-zero");

                                args.Request.SendResponseAsync(response);
                                Console.WriteLine("Sending response: 'Stable and at zero'");
                                Console.WriteLine();
                                response.Clear();
                                break;

                            case "201":
                                response.Add("response", "Over Max Weight");

                                args.Request.SendResponseAsync(response);
                                Console.WriteLine("Sending response: 'Over Max Weight'");
                                Console.WriteLine();
                                response.Clear();
                                break;

                            default:
                                response.Add("response", "Unknown Error");

                                args.Request.SendResponseAsync(response);
                                Console.WriteLine("Sending response: 'Unkown Error'");
                                Console.WriteLine();
                                response.Clear();
                                break;

                        }

                       }
                    catch
                    {
                        Console.WriteLine("Error getting health status.");
                    }

                    break;

                case "endProcess":
                    // The reply is sent before keepRunning is cleared. Main then leaves its loop
                    // and returns.
                    response.Add("response", "processEnded");

                    args.Request.SendResponseAsync(response);
                    keepRunning = false;
                    response.Clear();
                    
                    break;

                // Unrecognised values send no response at all.
                default:
                    break;
            }
        }
    }
}
