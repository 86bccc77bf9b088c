// Stand-in for the instrument's middle tier, which can't be had here: self test and hardware calibration.
using System;
using System.Collections.Generic;
using System.Threading;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    public partial class Diagnostics : IDiagnostics
    {
        private readonly SelfTest selfTest;
        private readonly HardwareCal hardwareCal;

        internal Diagnostics(SystemControl system)
        {
            selfTest = new SelfTest(system);
            hardwareCal = new HardwareCal(system);
        }

        public ISelfTest SelfTest
        {
            get { return selfTest; }
        }

        public IHardwareCal HardwareCal
        {
            get { return hardwareCal; }
        }

        internal HardwareCal HardwareCalibration
        {
            get { return hardwareCal; }
        }
    }

    /// <summary>
    /// Runs a self test at once: it passes when the system is running, and the trigger test also
    /// needs a trigger configuration without conflicts. The result is in TestResult, then
    /// SelfTestCompleteEvent is set.
    /// </summary>
    public partial class SelfTest : ISelfTest
    {
        private readonly SystemControl system;
        private readonly ManualResetEvent complete = new ManualResetEvent(false);
        private CalStatus result = CalStatus.Fail;

        internal SelfTest(SystemControl system)
        {
            this.system = system;
        }

        public ManualResetEvent SelfTestCompleteEvent
        {
            get { return complete; }
        }

        public CalStatus TestResult
        {
            get { return result; }
        }

        public void Perform(SelfTestType testType)
        {
            system.Log.CheckDefined(testType, "Self test " + testType + " does not exist", "testType");
            complete.Reset();
            string reason = null;
            if (!system.IsRunning)
            {
                reason = "the system is not running";
            }
            else if (testType == SelfTestType.ST_Trigger)
            {
                Triggers failing;
                int line;
                if (system.TriggerSystem.TryFindConflict(out failing, out line))
                {
                    reason = "trigger line " + line + " carries more than one signal";
                }
            }
            result = reason == null ? CalStatus.Pass : CalStatus.Fail;
            if (reason == null)
            {
                system.Log.Info("Self test " + testType + " passed");
            }
            else
            {
                system.Log.Error("Self test " + testType + " failed: " + reason);
            }
            complete.Set();
        }
    }

    public partial class HardwareCal : IHardwareCal
    {
        private readonly IFCal ifCal;
        private readonly VesuviusCal vesuviusCal;
        private readonly KrakatoaCal krakatoaCal;

        internal HardwareCal(SystemControl system)
        {
            // Until a calibration is done or the device memory says otherwise, the factory
            // calibration is taken to be the moment the device is first seen, at ambient temperature.
            TimeStamp factory = TimeStamp.At(DateTime.Now, (float)system.AmbientCelsius, null);
            vesuviusCal = new VesuviusCal(system, factory);
            krakatoaCal = new KrakatoaCal(TimeStamp.CopyOf(factory, null));
            ifCal = new IFCal(system, this);
        }

        public IIFCal IFCal
        {
            get { return ifCal; }
        }

        public IVesuviusCal VesuviusCal
        {
            get { return vesuviusCal; }
        }

        public IKrakatoaCal KrakatoaCal
        {
            get { return krakatoaCal; }
        }

        internal VesuviusCal Vesuvius
        {
            get { return vesuviusCal; }
        }

        internal KrakatoaCal Krakatoa
        {
            get { return krakatoaCal; }
        }
    }

    /// <summary>
    /// IF calibration: runs at once, passes when the system is running, and then records the hardware
    /// calibration time stamp of the system's model. CalStatusEvent reports the result once per Perform.
    /// </summary>
    public partial class IFCal : IIFCal
    {
        private readonly SystemControl system;
        private readonly HardwareCal owner;

        internal IFCal(SystemControl system, HardwareCal owner)
        {
            this.system = system;
            this.owner = owner;
        }

        public event EventHandler<OneParamEventArg<CalStatus>> CalStatusEvent;

        public void Perform()
        {
            CalStatus status;
            if (system.IsRunning)
            {
                system.TakeTemperatureReading();
                TimeStamp now = TimeStamp.At(DateTime.Now, system.GetLastReadTemperatureInCelcius(), null);
                if (system.Model == NIVNAModel.Vesuvius)
                {
                    owner.Vesuvius.Stamp = now;
                }
                else
                {
                    owner.Krakatoa.Stamp = now;
                }
                system.Persist();
                status = CalStatus.Pass;
                system.Log.Info("IF calibration passed; hardware calibration time stamp " + now.ToText());
            }
            else
            {
                status = CalStatus.Fail;
                system.Log.Error("IF calibration failed: the system is not running");
            }
            EventHandler<OneParamEventArg<CalStatus>> handler = CalStatusEvent;
            if (handler != null)
            {
                handler(this, new OneParamEventArg<CalStatus>(status));
            }
        }
    }

    /// <summary>
    /// Vesuvius hardware calibration: its time stamp, and the check of a flatness power calibration
    /// file: a plain-text file with a first line "FlatnessPowerCal", then lines "Port1 frequencyHz correctionDb".
    /// </summary>
    public partial class VesuviusCal : IVesuviusCal
    {
        internal const string FlatnessHeader = "FlatnessPowerCal";

        private readonly SystemControl system;
        private TimeStamp stamp;

        internal VesuviusCal(SystemControl system, TimeStamp factoryStamp)
        {
            this.system = system;
            stamp = factoryStamp;
        }

        internal TimeStamp Stamp
        {
            get { return stamp; }
            set { stamp = value; }
        }

        public ITimeStamp HardwareCalTimeStamp
        {
            get { return TimeStamp.CopyOf(stamp, system.Log); }
        }

        /// <summary>False (and an "Error:" line) for a missing file or one that is not a flatness calibration.</summary>
        public bool LoadFlatnessPowerCal(string fileName)
        {
            string[] lines;
            try
            {
                lines = StandInText.ReadLines(fileName, system.Log, "Flatness power calibration");
            }
            catch (VNAException.VNAArgumentException)
            {
                return false;
            }
            List<string> content = StandInText.ContentLines(lines);
            if (content.Count < 2 || content[0] != FlatnessHeader)
            {
                system.Log.Error("Flatness power calibration rejected: " + fileName + " is not a flatness calibration file");
                return false;
            }
            for (int i = 1; i < content.Count; i++)
            {
                string[] parts = content[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                PortNumberEnum port;
                double frequency;
                double correction;
                if (parts.Length != 3 || !StandInText.TryEnum(parts[0], out port) || !TestPorts.IsTestPort(port)
                    || !StandInText.TryNumber(parts[1], out frequency) || frequency < 0 || !StandInText.TryNumber(parts[2], out correction))
                {
                    system.Log.Error("Flatness power calibration rejected: line " + (i + 1) + " of " + fileName + " is not \"Port frequencyHz correctionDb\"");
                    return false;
                }
            }
            system.Log.Info("Flatness power calibration loaded from " + fileName + " (" + (content.Count - 1) + " points)");
            return true;
        }
    }

    public partial class KrakatoaCal : IKrakatoaCal
    {
        private TimeStamp stamp;

        internal KrakatoaCal(TimeStamp factoryStamp)
        {
            stamp = factoryStamp;
        }

        internal TimeStamp Stamp
        {
            get { return stamp; }
            set { stamp = value; }
        }

        public ITimeStamp HardwareCalTimeStamp
        {
            get { return TimeStamp.CopyOf(stamp, null); }
        }
    }
}
