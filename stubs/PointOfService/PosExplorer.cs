// Stand-in for POS for .NET (Microsoft.PointOfService): the explorer that finds devices by logical
// name in a configuration file, and creates their service objects from the assemblies in the
// program's folder. The configuration file is the one the POS_CONFIGURATION setting (an
// environment variable) names, else PosConfiguration.xml beside the program:
//   <PointOfServiceConfig>
//     <ServiceObject Type="Scale" Name="Avery Berkel 6710 Scale">
//       <Device HardwarePath="/tmp/scale"><LogicalName Name="Scale" /></Device>
//     </ServiceObject>
//   </PointOfServiceConfig>
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.PointOfService
{
    public sealed class DeviceInfo
    {
        internal DeviceInfo(string type, string serviceObjectName, string hardwarePath, string[] logicalNames)
        {
            Type = type; ServiceObjectName = serviceObjectName; HardwarePath = hardwarePath; LogicalNames = logicalNames;
        }
        public string Type { get; }
        public string ServiceObjectName { get; }
        public string HardwarePath { get; }
        public string[] LogicalNames { get; }
    }

    public class PosExplorer
    {
        static string ConfigurationFile => Environment.GetEnvironmentVariable("POS_CONFIGURATION")
            ?? Path.Combine(AppContext.BaseDirectory, "PosConfiguration.xml");

        /// <summary>The device configured under this logical name, or null when none is.</summary>
        public DeviceInfo GetDevice(string logicalName)
        {
            if (!File.Exists(ConfigurationFile)) throw new PosException("No POS configuration at " + ConfigurationFile);
            return XDocument.Load(ConfigurationFile).Root.Elements("ServiceObject")
                .SelectMany(so => so.Elements("Device").Select(d => new DeviceInfo((string)so.Attribute("Type"), (string)so.Attribute("Name"),
                    (string)d.Attribute("HardwarePath"), d.Elements("LogicalName").Select(n => (string)n.Attribute("Name")).ToArray())))
                .FirstOrDefault(d => d.LogicalNames.Contains(logicalName, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>Creates the [ServiceObject] class of that name found in the program's folder, with its DevicePath set.</summary>
        public PosCommon CreateInstance(DeviceInfo device)
        {
            if (device == null) throw new PosException("No device to create.");
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try { assembly = Assembly.LoadFrom(file); } catch (BadImageFormatException) { continue; }
                Type type;
                try
                {
                    type = assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ServiceObjectAttribute>()?.Name == device.ServiceObjectName);
                }
                catch (ReflectionTypeLoadException) { continue; }
                if (type == null) continue;
                var serviceObject = (PosCommon)Activator.CreateInstance(type);
                serviceObject.DevicePath = device.HardwarePath;
                return serviceObject;
            }
            throw new PosException("Service object not found: " + device.ServiceObjectName);
        }
    }
}
