// Stand-in for POS for .NET (Microsoft.PointOfService): the Scale device class with exactly the
// abstract members a scale service object overrides.
namespace Microsoft.PointOfService
{
    public abstract class Scale : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;

        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract bool AutoDisable { get; set; }
        public abstract bool AsyncMode { get; set; }
        public abstract bool CapDisplay { get; }
        public abstract bool CapDisplayText { get; }
        public abstract bool CapPriceCalculating { get; }
        public abstract bool CapTareWeight { get; }
        public abstract bool CapZeroScale { get; }
        public abstract bool CapFreezeValue { get; }
        public abstract bool CapReadLiveWeightWithTare { get; }
        public abstract bool CapSetPriceCalculationMode { get; }
        public abstract bool CapSetUnitPriceWithWeightUnit { get; }
        public abstract bool CapSpecialTare { get; }
        public abstract bool CapTarePriority { get; }
        public abstract int MaxDisplayTextChars { get; }
        public abstract decimal MaximumWeight { get; }
        public abstract decimal MinimumWeight { get; }
        public abstract decimal SalesPrice { get; }
        public abstract decimal TareWeight { get; set; }
        public abstract decimal UnitPrice { get; set; }
        public abstract WeightUnit WeightUnit { get; }
        public abstract bool ZeroValid { get; set; }

        public abstract void ClearInput();
        public abstract void DisplayText(string data);
        public abstract PriceCalculation DoPriceCalculating(int weightData, int tare, decimal unitPrice, decimal unitPriceX, int weightUnitX, int weightNumeratorX, int weightDenominatorX, decimal price, int timeout);
        public abstract void FreezeValue(int item, bool freeze);
        public abstract WeightTareInfo ReadLiveWeightWithTare(int weightData, int tare, int timeout);
        public abstract decimal ReadWeight(int timeout);
        public abstract void SetPriceCalculationMode(PriceCalculationMode mode);
        public abstract void SetSpecialTare(SpecialTare mode, int data);
        public abstract void SetTarePriority(TarePriority priority);
        public abstract void SetUnitPriceWithWeightUnit(decimal unitPrice, int weightUnit, int weightNumerator, int weightDenominator);
        public abstract void ZeroScale();
    }
}
