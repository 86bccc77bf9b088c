// Stand-in for the instrument's middle tier, which can't be had here: channels and internal sources.
using System;
using System.Collections.Generic;
using System.Threading;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.PostProcessing.Calibration;
using SOLXConnectorId = AC_MiddleTierPublic.CalKitConst.SOLXConnectorId;

namespace AC_MiddleTierPublic
{
    /// <summary>The instrument has one channel, index 0.</summary>
    public partial class ChannelCollection : IChannelCollection
    {
        private readonly SystemControl system;
        private readonly List<Channel> channels = new List<Channel>();

        internal ChannelCollection(SystemControl system)
        {
            this.system = system;
            channels.Add(new Channel(system, ChannelEnum.Ch1));
        }

        public IChannel this[int index]
        {
            get
            {
                if (index < 0 || index >= channels.Count)
                {
                    throw system.Log.RejectIndex("index", index, "No channel at index " + index);
                }
                return channels[index];
            }
        }
    }

    /// <summary>
    /// One channel. A commit of its application runs a sweep at once: the frequency list becomes
    /// ready, WFSCompleted turns true and FinalDataEOS is set.
    /// </summary>
    public partial class Channel : IChannel
    {
        internal const string SetupHeader = "ChannelSetupAndCal";

        private readonly SystemControl system;
        private readonly ChannelEnum id;
        private readonly TransmissionReflection application;
        private readonly InternalSrcControlCollection sources;
        private readonly ManualResetEvent finalDataEOS = new ManualResetEvent(false);
        private volatile bool wfsCompleted;
        private int sweeps;

        internal Channel(SystemControl system, ChannelEnum id)
        {
            this.system = system;
            this.id = id;
            sources = new InternalSrcControlCollection(system);
            application = new TransmissionReflection(system, this);
        }

        public bool WFSCompleted
        {
            get { return wfsCompleted; }
        }

        public ManualResetEvent FinalDataEOS
        {
            get { return finalDataEOS; }
        }

        public ITransmissionReflection TransmisionReflection
        {
            get { return application; }
        }

        public IInternalSrcControlCollection InternalSrcControl
        {
            get { return sources; }
        }

        /// <summary>One whole sweep; a regeneration that was asked for ends with it.</summary>
        internal void PerformSweep()
        {
            wfsCompleted = false;
            finalDataEOS.Reset();
            bool regeneration = application.RegenerateWholeSweep;
            application.FrequencySweep.BuildFrequencyList();
            system.CountSweep();
            sweeps++;
            wfsCompleted = true;
            finalDataEOS.Set();
            system.Log.Info(id + ": sweep " + sweeps + " complete, " + application.FrequencySweep.PointCount + " points"
                + (regeneration ? ", whole sweep regenerated" : string.Empty));
            if (regeneration)
            {
                application.EndRegeneration();
            }
        }

        /// <summary>
        /// Reads a channel setup: a plain-text file of "key=value" lines ('#' starts a comment). Keys:
        /// HighSensitivityMode, ACComPortName, ThruType (TrueThrough/Reciprocal), AutoCal.ModuleMovesToPort2,
        /// AutoCal.ExternalIsolation, Connector.Port1/Port2 (=SOLXConnectorId,ConnectorSex),
        /// ReferencePlane.DielectricVal, AppConfigType, MultipleSource.InvertPhase,
        /// InternalSource.One/Two (=IsAuto,IsActive), EmbeddingDeembedding.IsOn. A missing file, an
        /// unknown key or a bad value rejects the whole file and changes nothing.
        /// </summary>
        public void RecallChannelSetupAndCal(string fileName)
        {
            string[] lines = StandInText.ReadLines(fileName, system.Log, "Channel setup");
            List<string> content = StandInText.ContentLines(lines);
            if (content.Count > 0 && content[0] == SetupHeader)
            {
                content.RemoveAt(0);
            }
            if (content.Count == 0)
            {
                throw system.Log.RejectFile("Channel setup rejected: the file holds no settings", fileName);
            }
            List<Action> changes = new List<Action>();
            foreach (string line in content)
            {
                int equals = line.IndexOf('=');
                string key = equals > 0 ? line.Substring(0, equals).Trim() : line;
                string value = equals > 0 ? line.Substring(equals + 1).Trim() : null;
                Action change = value == null ? null : SetupChange(key, value);
                if (change == null)
                {
                    throw system.Log.RejectFile("Channel setup rejected: \"" + line + "\" is not a setting this channel knows", fileName);
                }
                changes.Add(change);
            }
            foreach (Action change in changes)
            {
                change();
            }
            system.Log.Info("Channel setup recalled from " + fileName + " (" + changes.Count + " settings)");
        }

        private Action SetupChange(string key, string value)
        {
            bool flag;
            double number;
            RFCalibrator rf = application.Calibrator;
            switch (key)
            {
                case "HighSensitivityMode":
                    if (!StandInText.TryBool(value, out flag)) return null;
                    return delegate { rf.HighSensitivityMode = flag; };
                case "ACComPortName":
                    return delegate { rf.AutoCal.ACComPortName = value; };
                case "AutoCal.ModuleMovesToPort2":
                    if (!StandInText.TryBool(value, out flag)) return null;
                    return delegate { rf.AutoCal.ModuleMovesToPort2 = flag; };
                case "AutoCal.ExternalIsolation":
                    if (!StandInText.TryBool(value, out flag)) return null;
                    return delegate { rf.AutoCal.ExternalIsolation = flag; };
                case "ThruType":
                    TrueReciprocal thru;
                    if (!StandInText.TryEnum(value, out thru)) return null;
                    return delegate { rf.ThruType = thru; };
                case "ReferencePlane.DielectricVal":
                    if (!StandInText.TryNumber(value, out number) || number <= 0) return null;
                    return delegate { application.Plane.Dielectric = number; };
                case "AppConfigType":
                    AppConfigType config;
                    if (!StandInText.TryEnum(value, out config)) return null;
                    return delegate { application.AppConfigType = config; };
                case "MultipleSource.InvertPhase":
                    if (!StandInText.TryBool(value, out flag)) return null;
                    return delegate { application.MultiSource.InvertPhase = flag; };
                case "EmbeddingDeembedding.IsOn":
                    if (!StandInText.TryBool(value, out flag)) return null;
                    return delegate { application.Ede.IsOn = flag; };
            }
            string[] pair = value.Split(',');
            if (key.StartsWith("Connector.", StringComparison.Ordinal) && pair.Length == 2)
            {
                PortNumberEnum port;
                SOLXConnectorId type;
                ConnectorSex sex;
                if (!StandInText.TryEnum(key.Substring("Connector.".Length), out port) || !TestPorts.IsTestPort(port)
                    || !StandInText.TryEnum(pair[0].Trim(), out type) || !StandInText.TryEnum(pair[1].Trim(), out sex))
                {
                    return null;
                }
                ISOLXConnector connector = rf.Solx.PortConnectors[port].Connector;
                return delegate { connector.ConnectorType = type; connector.ConnectorSex = sex; };
            }
            if (key.StartsWith("InternalSource.", StringComparison.Ordinal) && pair.Length == 2)
            {
                IntSrcEnum source;
                bool isAuto;
                bool isActive;
                if (!StandInText.TryEnum(key.Substring("InternalSource.".Length), out source)
                    || !StandInText.TryBool(pair[0].Trim(), out isAuto) || !StandInText.TryBool(pair[1].Trim(), out isActive))
                {
                    return null;
                }
                IInternalSrcControl control = sources[source];
                return delegate { control.IsAuto = isAuto; control.IsActive = isActive; };
            }
            return null;
        }
    }

    public partial class InternalSrcControlCollection : IInternalSrcControlCollection
    {
        private readonly SystemControl system;
        private readonly Dictionary<IntSrcEnum, InternalSrcControl> controls = new Dictionary<IntSrcEnum, InternalSrcControl>();

        internal InternalSrcControlCollection(SystemControl system)
        {
            this.system = system;
            foreach (IntSrcEnum source in Enum.GetValues(typeof(IntSrcEnum)))
            {
                controls[source] = new InternalSrcControl(system, source);
            }
        }

        public IInternalSrcControl this[IntSrcEnum source]
        {
            get
            {
                InternalSrcControl control;
                if (!controls.TryGetValue(source, out control))
                {
                    throw system.Log.RejectArgument("No internal source " + source, "source");
                }
                return control;
            }
        }
    }

    /// <summary>An internal source: automatic by default; IsActive matters when it is not automatic.</summary>
    public partial class InternalSrcControl : IInternalSrcControl
    {
        private readonly SystemControl system;
        private readonly IntSrcEnum source;
        private bool isAuto = true;
        private bool isActive = true;

        internal InternalSrcControl(SystemControl system, IntSrcEnum source)
        {
            this.system = system;
            this.source = source;
        }

        public bool IsAuto
        {
            get { return isAuto; }
            set
            {
                isAuto = value;
                system.Log.Info("Internal source " + source + (value ? " automatic" : " manual"));
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                system.Log.Info("Internal source " + source + (value ? " active" : " inactive"));
            }
        }
    }
}
