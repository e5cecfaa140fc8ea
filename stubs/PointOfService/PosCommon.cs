// Stand-in for POS for .NET (Microsoft.PointOfService), which is not served for this platform:
// the common base of a service object, with the members the Avery Berkel 6710 scale overrides.
using System;

namespace Microsoft.PointOfService
{
    public abstract class PosCommon
    {
        /// <summary>The hardware path the explorer gives the service object from its configuration.</summary>
        public string DevicePath { get; set; }

        public abstract event DirectIOEventHandler DirectIOEvent;
        public abstract event StatusUpdateEventHandler StatusUpdateEvent;

        public abstract bool DeviceEnabled { get; set; }
        public abstract bool FreezeEvents { get; set; }
        public abstract PowerReporting CapPowerReporting { get; }
        public abstract bool CapStatisticsReporting { get; }
        public abstract bool CapUpdateStatistics { get; }
        public abstract string CheckHealthText { get; }
        public abstract bool Claimed { get; }
        public abstract string DeviceDescription { get; }
        public abstract string DeviceName { get; }
        public abstract PowerNotification PowerNotify { get; set; }
        public abstract PowerState PowerState { get; }
        public abstract string ServiceObjectDescription { get; }
        public abstract ControlState State { get; }

        public abstract string CheckHealth(HealthCheckLevel level);
        public abstract void Claim(int timeout);
        public abstract void Close();
        public abstract DirectIOData DirectIO(int command, int data, object obj);
        public abstract void Open();
        public abstract void Release();
        public abstract void ResetStatistic(string statistic);
        public abstract void ResetStatistics();
        public abstract void ResetStatistics(StatisticCategories statistics);
        public abstract void ResetStatistics(string[] statistics);
        public abstract string RetrieveStatistic(string statistic);
        public abstract string RetrieveStatistics();
        public abstract string RetrieveStatistics(StatisticCategories statistics);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void UpdateStatistic(string name, object value);
        public abstract void UpdateStatistics(Statistic[] statistics);
        public abstract void UpdateStatistics(StatisticCategories statistics, object value);
    }

    /// <summary>
    /// Unlike the POS for .NET exception, this one carries only a message and an inner exception,
    /// with no ErrorCode or ErrorCodeExtended.
    /// </summary>
    public class PosException : Exception
    {
        public PosException(string message) : base(message) { }
        public PosException(string message, Exception inner) : base(message, inner) { }
    }
}
