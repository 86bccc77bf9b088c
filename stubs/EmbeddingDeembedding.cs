// Stand-in for the instrument's middle tier, which can't be had here: embedding/de-embedding circuits.
using System;
using System.Collections.Generic;
using System.IO;
using AC_MiddleTierPublic.VNAException;
using ObneTec.PostProcessing;
using CalPort = AC_MiddleTierPublic.MTEnum.CalPort;
using EmbedType = ObneTec.MTEnum.EmbedType;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// The circuits of one application, in the order they were added. SaveCircuits writes a plain-text
    /// file (first line "EdeCircuits", then one "Circuit key=value;…" line per circuit) that
    /// RecallCircuits reads back, replacing the list.
    /// </summary>
    public partial class EmbeddingDeembedding : IEmbeddingDeembedding
    {
        internal const string FileHeader = "EdeCircuits";
        internal const string CircuitPrefix = "Circuit ";

        private readonly SystemControl system;
        private readonly List<IEdeCircuit> circuits = new List<IEdeCircuit>();
        private bool isOn;

        internal EmbeddingDeembedding(SystemControl system)
        {
            this.system = system;
        }

        public IEdeCircuit GetBlankCircuit()
        {
            return new EdeCircuit();
        }

        /// <summary>Keeps the circuit object itself; circuit ids need not be unique.</summary>
        public void AddEdeCircuit(IEdeCircuit circuit)
        {
            if (circuit == null)
            {
                throw system.Log.RejectArgument("AddEdeCircuit: no circuit given", "circuit");
            }
            lock (circuits)
            {
                circuits.Add(circuit);
            }
            system.Log.Info("Embedding/de-embedding circuit " + circuit.CircuitId + " added (" + circuit.EmbedType + ", " + circuit.CalPort + ")");
        }

        public IReadOnlyList<IEdeCircuit> EmbedList
        {
            get
            {
                lock (circuits)
                {
                    return circuits.ToArray();
                }
            }
        }

        public bool IsOn
        {
            get { return isOn; }
            set
            {
                isOn = value;
                system.Log.Info("Embedding/de-embedding " + (value ? "on" : "off"));
            }
        }

        public void SaveCircuits(string fileName)
        {
            List<string> lines = new List<string>();
            lines.Add(FileHeader);
            foreach (IEdeCircuit circuit in EmbedList)
            {
                lines.Add(CircuitPrefix + StandInText.Fields(EdeCircuit.ToFields(circuit)));
            }
            StandInText.WriteLines(fileName, lines, system.Log, "Embedding/de-embedding circuits");
            system.Log.Info("Embedding/de-embedding circuits saved to " + fileName + " (" + (lines.Count - 1) + ")");
        }

        public void RecallCircuits(string fileName)
        {
            List<string> content = StandInText.ContentLines(StandInText.ReadLines(fileName, system.Log, "Embedding/de-embedding circuits"));
            if (content.Count == 0 || content[0] != FileHeader)
            {
                throw system.Log.RejectFile("Embedding/de-embedding recall rejected: not a circuit file", fileName);
            }
            List<IEdeCircuit> recalled = new List<IEdeCircuit>();
            for (int i = 1; i < content.Count; i++)
            {
                Dictionary<string, string> fields;
                EdeCircuit circuit;
                if (!content[i].StartsWith(CircuitPrefix, StringComparison.Ordinal)
                    || !StandInText.TryParseFields(content[i].Substring(CircuitPrefix.Length), out fields)
                    || !EdeCircuit.TryFromFields(fields, out circuit))
                {
                    throw system.Log.RejectFile("Embedding/de-embedding recall rejected: line " + (i + 1) + " is not a circuit", fileName);
                }
                recalled.Add(circuit);
            }
            lock (circuits)
            {
                circuits.Clear();
                circuits.AddRange(recalled);
            }
            system.Log.Info("Embedding/de-embedding circuits recalled from " + fileName + " (" + recalled.Count + ")");
        }
    }
}

namespace ObneTec.PostProcessing
{
    /// <summary>A two-port circuit to embed or de-embed at a calibration port.</summary>
    public partial interface IEdeCircuit
    {
        CalPort CalPort { get; set; }
        EmbedType EmbedType { get; set; }
        int CircuitId { get; set; }
        double Ind1 { get; set; }
        double Cap1 { get; set; }
        double Resistance { get; set; }
        double RelDielectric { get; set; }
        bool IsSwapPort { get; set; }
        double LineImpedance { get; set; }
        double Length { get; set; }
        double LineLoss { get; set; }
        double RefFrequency { get; set; }
        string S2PFile { get; set; }
    }

    /// <summary>A circuit that keeps what is set. A blank one: port 1, de-embed, a 50 ohm air line, no elements.</summary>
    public partial class EdeCircuit : IEdeCircuit
    {
        public CalPort CalPort { get; set; } = CalPort.Port1;
        public EmbedType EmbedType { get; set; } = EmbedType.Deembed;
        public int CircuitId { get; set; }
        public double Ind1 { get; set; }
        public double Cap1 { get; set; }
        public double Resistance { get; set; }
        public double RelDielectric { get; set; } = 1.000649;
        public bool IsSwapPort { get; set; }
        public double LineImpedance { get; set; } = 50.0;
        public double Length { get; set; }
        public double LineLoss { get; set; }
        public double RefFrequency { get; set; }
        private string s2pFile;

        /// <summary>A Touchstone file, read when set: it must hold a data line (a frequency and eight numbers).</summary>
        public string S2PFile
        {
            get { return s2pFile; }
            set
            {
                if (string.IsNullOrWhiteSpace(value) || !File.Exists(value) || !Array.Exists(File.ReadAllLines(value), IsDataLine))
                {
                    throw new VNAArgumentException(ExceptionEnum.FilePathNotValid, "S2P file not found or without Touchstone data", value ?? string.Empty);
                }
                s2pFile = value;
            }
        }

        /// <summary>'!' starts a comment; the '#' option line never parses as nine numbers.</summary>
        private static bool IsDataLine(string line)
        {
            string[] parts = line.Split('!')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 9 && Array.TrueForAll(parts, part => AC_MiddleTierPublic.StandInText.TryNumber(part, out _));
        }

        internal static List<KeyValuePair<string, string>> ToFields(IEdeCircuit circuit)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            fields.Add(new KeyValuePair<string, string>("CircuitId", AC_MiddleTierPublic.StandInText.Number(circuit.CircuitId)));
            fields.Add(new KeyValuePair<string, string>("CalPort", circuit.CalPort.ToString()));
            fields.Add(new KeyValuePair<string, string>("EmbedType", circuit.EmbedType.ToString()));
            fields.Add(new KeyValuePair<string, string>("Ind1", AC_MiddleTierPublic.StandInText.Number(circuit.Ind1)));
            fields.Add(new KeyValuePair<string, string>("Cap1", AC_MiddleTierPublic.StandInText.Number(circuit.Cap1)));
            fields.Add(new KeyValuePair<string, string>("Resistance", AC_MiddleTierPublic.StandInText.Number(circuit.Resistance)));
            fields.Add(new KeyValuePair<string, string>("RelDielectric", AC_MiddleTierPublic.StandInText.Number(circuit.RelDielectric)));
            fields.Add(new KeyValuePair<string, string>("IsSwapPort", circuit.IsSwapPort.ToString()));
            fields.Add(new KeyValuePair<string, string>("LineImpedance", AC_MiddleTierPublic.StandInText.Number(circuit.LineImpedance)));
            fields.Add(new KeyValuePair<string, string>("Length", AC_MiddleTierPublic.StandInText.Number(circuit.Length)));
            fields.Add(new KeyValuePair<string, string>("LineLoss", AC_MiddleTierPublic.StandInText.Number(circuit.LineLoss)));
            fields.Add(new KeyValuePair<string, string>("RefFrequency", AC_MiddleTierPublic.StandInText.Number(circuit.RefFrequency)));
            fields.Add(new KeyValuePair<string, string>("S2PFile", circuit.S2PFile));
            return fields;
        }

        /// <summary>Every field must be present and readable.</summary>
        internal static bool TryFromFields(Dictionary<string, string> fields, out EdeCircuit circuit)
        {
            circuit = null;
            string text, s2p;
            int id;
            CalPort port;
            EmbedType type;
            bool swap;
            double ind1, cap1, resistance, dielectric, impedance, length, loss, reference;
            if (fields.Count != 13
                || !fields.TryGetValue("CircuitId", out text) || !AC_MiddleTierPublic.StandInText.TryInteger(text, out id)
                || !fields.TryGetValue("CalPort", out text) || !AC_MiddleTierPublic.StandInText.TryEnum(text, out port)
                || !fields.TryGetValue("EmbedType", out text) || !AC_MiddleTierPublic.StandInText.TryEnum(text, out type)
                || !fields.TryGetValue("IsSwapPort", out text) || !AC_MiddleTierPublic.StandInText.TryBool(text, out swap)
                || !TryNumberField(fields, "Ind1", out ind1)
                || !TryNumberField(fields, "Cap1", out cap1)
                || !TryNumberField(fields, "Resistance", out resistance)
                || !TryNumberField(fields, "RelDielectric", out dielectric)
                || !TryNumberField(fields, "LineImpedance", out impedance)
                || !TryNumberField(fields, "Length", out length)
                || !TryNumberField(fields, "LineLoss", out loss)
                || !TryNumberField(fields, "RefFrequency", out reference)
                || !fields.TryGetValue("S2PFile", out s2p))
            {
                return false;
            }
            circuit = new EdeCircuit
            {
                CircuitId = id,
                CalPort = port,
                EmbedType = type,
                IsSwapPort = swap,
                Ind1 = ind1,
                Cap1 = cap1,
                Resistance = resistance,
                RelDielectric = dielectric,
                LineImpedance = impedance,
                Length = length,
                LineLoss = loss,
                RefFrequency = reference,
                s2pFile = s2p,
            };
            return true;
        }

        private static bool TryNumberField(Dictionary<string, string> fields, string key, out double value)
        {
            string text;
            value = 0.0;
            return fields.TryGetValue(key, out text) && AC_MiddleTierPublic.StandInText.TryNumber(text, out value);
        }
    }
}
