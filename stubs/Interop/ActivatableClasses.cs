// Stand-in for the Windows Runtime's activatable classes that McgMarshal.ActivateInstance creates
// by runtime class name, as native objects of the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Windows.Security.ExchangeActiveSyncProvisioning;

namespace System.Runtime.InteropServices
{
    internal static class ActivatableClasses
    {
        internal static readonly Dictionary<string, Func<object>> Factories = new Dictionary<string, Func<object>>
        {
            ["Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation"] = () => new NativeEasClientDeviceInformation(),
        };
    }

    /// <summary>This machine's description: its operating system, and its maker and product as the firmware names them ("" where it does not).</summary>
    internal sealed class NativeEasClientDeviceInformation : IEasClientDeviceInformation
    {
        static string Firmware(string name)
        {
            string file = Path.Combine("/sys/class/dmi/id", name);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
        }

        public string get_OperatingSystem() => RuntimeInformation.OSDescription;
        public string get_SystemManufacturer() => Firmware("sys_vendor");
        public string get_SystemProductName() => Firmware("product_name");
    }
}
