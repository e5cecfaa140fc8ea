/*
 * Serves a serial-port scale to POS for .NET as a Scale service object, using a short
 * command-and-reply exchange over one shared SerialPort. Open points that port at DevicePath and
 * opens it. ReadWeight, CheckHealth and ZeroScale each write a one-letter command ended by a
 * carriage return and then wait one second. ReadWeight and CheckHealth then read the reply up to
 * an ETX character (value 3) and choose their result from the three status characters after the
 * leading STX. The port is the only state these methods share, so Open must run before them and
 * Close ends their use.
 */
using System;
using System.Threading;
using Microsoft.PointOfService;
using System.IO.Ports;
using System.Linq;

namespace AveryBerkel6710SO
{
    /// <summary>
    /// Registers the class with POS for .NET as a service object of device type Scale; the two
    /// numbers give the UnifiedPOS major and minor version it declares.
    /// </summary>
    [ServiceObject(DeviceType.Scale, "Avery Berkel 6710 Scale", "WELRAZO EMS AB 6710 Scale SO", 1, 14)]
   public class AveryBerkel6710SO : Scale
    {
        public override event DataEventHandler DataEvent;
        public override event DeviceErrorEventHandler ErrorEvent;
        public override event DirectIOEventHandler DirectIOEvent;
        public override event StatusUpdateEventHandler StatusUpdateEvent;

        /// <summary>
        /// Line settings are 9600 baud, even parity, 7 data bits and one stop bit, and they must
        /// match the scale's own serial setup. Open later replaces only the port name, so these
        /// settings stay in force.
        /// </summary>
        protected SerialPort sPort = new SerialPort("COM1", 9600, Parity.Even, 7, StopBits.One);

        public override int DataCount
        { get { throw new NotImplementedException(); } }

        public override bool DataEventEnabled
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override bool DeviceEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override bool AutoDisable
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override bool CapDisplay
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CapDisplayText
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CapPriceCalculating
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CapTareWeight
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CapZeroScale
        {
            get { throw new NotImplementedException(); }
        }

        public override string DeviceDescription
        {
            get { throw new NotImplementedException(); }
        }

        public override string DeviceName
        {
            get { return "Avery Berkel 6710"; }
        }

        public override bool AsyncMode
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override bool FreezeEvents
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override int MaxDisplayTextChars
        { get { throw new NotImplementedException(); } }


        /// <summary>
        /// Reported in the unit that WeightUnit returns, so 30 here means 30 pounds.
        /// </summary>
        public override decimal MaximumWeight
        {
            get { return 30; }
        }


        public override decimal SalesPrice
        {
            get { throw new NotImplementedException(); }
        }

        public override decimal TareWeight
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override decimal UnitPrice
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override WeightUnit WeightUnit
        {
            get { return WeightUnit.Pound; }
        }

        public override bool ZeroValid
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override bool CapFreezeValue
        { get { throw new NotImplementedException(); } }

        public override bool CapReadLiveWeightWithTare
        { get { throw new NotImplementedException(); } }

        public override bool CapSetPriceCalculationMode
        { get { throw new NotImplementedException(); } }

        public override bool CapSetUnitPriceWithWeightUnit
        { get { throw new NotImplementedException(); } }

        public override bool CapSpecialTare
        { get { throw new NotImplementedException(); } }

        public override bool CapTarePriority
        { get { throw new NotImplementedException(); } }

        public override decimal MinimumWeight
        {
            get { throw new NotImplementedException(); }
        }


        public override PowerReporting CapPowerReporting
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CapStatisticsReporting
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CapUpdateStatistics
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reading this property runs a full CheckHealth exchange, so each read sends a status
        /// command to the scale and blocks for at least one second.
        /// </summary>
        public override string CheckHealthText
        {
            get { return CheckHealth(HealthCheckLevel.Internal); }
        }

        public override bool Claimed
        {
            get { return true; }
        }

        public override PowerNotification PowerNotify
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override PowerState PowerState
        { get { throw new NotImplementedException(); } }

        public override string ServiceObjectDescription
        {
            get { return "Scale"; }
        }

        public override ControlState State
        { get { throw new NotImplementedException(); } }


        /// <summary>
        /// The level argument is not used, so every level sends the same status command and returns
        /// the same code string. The result is "ok" when the reply's status matches none of S10,
        /// S20 or S00, "15" when the read fails, and otherwise the code picked below.
        /// </summary>
        public override string CheckHealth(HealthCheckLevel level)
        {
            //Send "Status" command to Scale
            char[] res = new char[7];
            // "ok" survives only when the read succeeds and the status characters match none of
            // the three known values.
            string r = "ok";
            // Any bytes the scale has already sent stay in the input buffer, and ReadTo below
            // consumes them first.
            sPort.Write("S\r");
            // The fixed pause gives the scale time to answer before the read starts. Together with
            // the read timeout set in Open, a call takes between one and about two seconds.
            Thread.Sleep(1000);
            try
            {
                // ReadTo returns the text before the ETX, without the ETX itself, and removes both
                // from the buffer. Index 0 holds the STX and indexes 1 to 3 hold the status. When
                // no ETX arrives within ReadTimeout, ReadTo throws TimeoutException.
                res = sPort.ReadTo(((char)3).ToString()).ToArray();
            }
            catch
            {
                // In this case res keeps its seven NUL characters. None of the comparisons below
                // can then match, and "15" is returned.
                r = "15";
            }

            // Response: <STX>S10<EXT>       <ETX>	
            if ((res[1].ToString() + res[2].ToString() + res[3].ToString()) == "S10")
            {
                r = "12";
            }


            // Response: <STX>S20<EXT>    <ETX>
            else if ((res[1].ToString() + res[2].ToString() + res[3].ToString()) == "S20")
            {
                r = "13";
            }


            // Response: <STX>S00<EXT>    <ETX>
            else if ((res[1].ToString() + res[2].ToString() + res[3].ToString()) == "S00")
            {
                // Worked trace: a reply whose characters 1 to 3 are 'S', '0', '0' concatenates to
                // "S00" and yields "11". A status such as "S11" matches no branch and leaves r as
                // it was.
                r = "11";
            }

            return r;
        }


        public override void Claim(int timeout)
        {
        }


        public override void ClearInput()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// After this, Write in ReadWeight, CheckHealth or ZeroScale throws
        /// InvalidOperationException until Open runs again.
        /// </summary>
        public override void Close()
        {
            sPort.Close();
        }


        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            throw new NotImplementedException();
        }


        public override void DisplayText(string data)
        {
            throw new NotImplementedException();
        }


        public override PriceCalculation DoPriceCalculating(int weightData, int tare, decimal unitPrice, decimal unitPriceX, int weightUnitX, int weightNumeratorX, int weightDenominatorX, decimal price, int timeout)
        {
            //Function not available on this device            
            throw new NotImplementedException();
        }


        public override void FreezeValue(int item, bool freeze)
        {
            throw new NotImplementedException();
        }


        public override void Open()
        {
            // SerialPort refuses a new PortName while the port is open, so the name from
            // DevicePath has to be set before Open.
            sPort.PortName = DevicePath;
            // A scale that does not answer ends a read after a second instead of blocking it.
            sPort.ReadTimeout = 1000;
            sPort.Open();
            
        }


        public override WeightTareInfo ReadLiveWeightWithTare(int weightData, int tare, int timeout)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// The timeout argument is not used. The wait is always the fixed one-second pause plus the
        /// port's one-second read timeout. The result is -1 for a failed read or a status of S10 or
        /// S11; any other status, S00 included, goes on to numeric parsing.
        /// </summary>
        public override decimal ReadWeight(int timeout)
        {
            // This array is replaced by the ReadTo result. If the read fails, the catch returns
            // before the array is ever used.
            char[] res = new char[16];

            // The weight command uses the same framing as the status command in CheckHealth: one
            // letter followed by a carriage return.
            sPort.Write("W\r");
            Thread.Sleep(1000);
            try
            {
                res = sPort.ReadTo(((char)3).ToString()).ToArray();
            }
            catch
            {
                // Any exception from the read, a timeout included, becomes the same -1 that an
                // unusable status produces, so callers cannot tell the two apart.
                return -1; // No valid weight;
            }
            // Response: <STX>S00<EXT>100123052.50KGNT<ETX>
            // Response: <STX>S10<EXT>       <ETX>	
            if ((res[1].ToString() + res[2].ToString() + res[3].ToString()) == "S10")
            {
                // S10 and S11 both return -1. A status not tested here falls through to the parse.
                // Worked example: reply characters 5 to 10 of "001250" parse to 1250, the value
                // the method returns.
                return -1; // No valid weight;
            }


            // Response: <STX>S11<EXT>    <ETX>
            else if ((res[1].ToString() + res[2].ToString() + res[3].ToString()) == "S11")
            {
                return -1; // No valid weight;
            }
            else
            {
                // The six characters after the status and its separator are parsed as a decimal
                // using the current culture. If they are not numeric, decimal.Parse throws a
                // FormatException, and nothing here catches it.
                return decimal.Parse(res[5].ToString() + res[6].ToString() + res[7].ToString() + res[8].ToString() + res[9].ToString() + res[10].ToString());
            }
        }


        public override void Release()
        {
        }


        public override void ResetStatistic(string statistic)
        {
            throw new NotImplementedException();
        }


        public override void ResetStatistics()
        {
            throw new NotImplementedException();
        }


        public override void ResetStatistics(StatisticCategories statistics)
        {
            throw new NotImplementedException();
        }


        public override void ResetStatistics(string[] statistics)
        {
            throw new NotImplementedException();
        }


        public override string RetrieveStatistic(string statistic)
        {
            throw new NotImplementedException();
        }


        public override string RetrieveStatistics()
        {
            throw new NotImplementedException();
        }


        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            throw new NotImplementedException();
        }


        public override string RetrieveStatistics(string[] statistics)
        {
            throw new NotImplementedException();
        }


        public override void SetPriceCalculationMode(PriceCalculationMode mode)
        {
            //Function not available on this device   
            throw new NotImplementedException();
        }


        public override void SetSpecialTare(SpecialTare mode, int data)
        {
            throw new NotImplementedException();
        }


        public override void SetTarePriority(TarePriority priority)
        {
            throw new NotImplementedException();
        }


        public override void SetUnitPriceWithWeightUnit(decimal unitPrice, int weightUnit, int weightNumerator, int weightDenominator)
        {
            throw new NotImplementedException();
        }


        public override void UpdateStatistic(string name, object value)
        {
            throw new NotImplementedException();
        }


        public override void UpdateStatistics(Statistic[] statistics)
        {
            throw new NotImplementedException();
        }


        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Only writes the zero command and waits. No reply is read here, so any answer the scale
        /// sends stays in the input buffer until the next ReadTo.
        /// </summary>
        public override void ZeroScale()
        {
            // Uses the same one-letter command and carriage-return framing as the status and
            // weight commands.
            sPort.Write("Z\r");
            // Like the other commands, this blocks the calling thread for one second after
            // writing.
            Thread.Sleep(1000);
        }
    }
}
