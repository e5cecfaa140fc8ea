// Stand-in for POS for .NET (Microsoft.PointOfService): the attribute, event types, enums and
// structs that a scale service object names.
using System;

namespace Microsoft.PointOfService
{
    /// <summary>
    /// Only Scale is defined here, while the library's enum names every device class.
    /// </summary>
    public enum DeviceType { Scale }

    /// <summary>Marks a class as a service object that the explorer can find by its name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceObjectAttribute : Attribute
    {
        /// <summary>
        /// Only the name is kept; the library's attribute also exposes the device type, description
        /// and version numbers.
        /// </summary>
        public ServiceObjectAttribute(DeviceType type, string name, string description, int versionMajor, int versionMinor) { Name = name; }
        public string Name { get; }
    }

    public class DataEventArgs : EventArgs { public int Status { get; set; } }
    /// <summary>
    /// ErrorCode is an int here, not the library's ErrorCode enum.
    /// </summary>
    public class DeviceErrorEventArgs : EventArgs { public int ErrorCode { get; set; } }
    public class DirectIOEventArgs : EventArgs { public int EventNumber { get; set; } public int Data { get; set; } public object Object { get; set; } }
    public class StatusUpdateEventArgs : EventArgs { public int Status { get; set; } }

    public delegate void DataEventHandler(object sender, DataEventArgs e);
    public delegate void DeviceErrorEventHandler(object sender, DeviceErrorEventArgs e);
    public delegate void DirectIOEventHandler(object sender, DirectIOEventArgs e);
    public delegate void StatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);

    public enum HealthCheckLevel { Internal = 1, External = 2, Interactive = 3 }
    public enum WeightUnit { Gram = 1, Kilogram = 2, Ounce = 3, Pound = 4 }
    public enum PowerReporting { None, Standard, Advanced }
    public enum PowerNotification { Disabled, Enabled }
    public enum PowerState { Unknown, Online, Off, Offline, OffOffline }
    public enum ControlState { Closed, Idle, Busy, Error }
    public enum StatisticCategories { All, Manufacturer, Upos }
    public enum PriceCalculationMode { Pricing, Operator }
    public enum SpecialTare { Manual, Percent }
    public enum TarePriority { First, None }

    public class Statistic
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public struct DirectIOData
    {
        public DirectIOData(int data, object obj) { Data = data; Object = obj; }
        public int Data { get; }
        public object Object { get; }
    }

    public struct PriceCalculation
    {
        public int WeightData { get; set; }
        public int Tare { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Price { get; set; }
    }

    public struct WeightTareInfo
    {
        public int WeightData { get; set; }
        public int Tare { get; set; }
    }
}
