// Stand-in for the instrument's middle tier, which can't be had here: service log, device memory, text files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.VNAException;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// The lines one system control writes as it works. Lines for what it rejected carry "Error:".
    /// </summary>
    internal sealed partial class ServiceLog
    {
        internal const string ErrorMark = "Error:";

        private readonly object sync = new object();
        private readonly List<string> lines = new List<string>();
        private readonly string source;

        internal ServiceLog(string source)
        {
            this.source = source;
        }

        internal void Info(string message)
        {
            // An information line must never be counted as an error.
            Add((message ?? string.Empty).Replace(ErrorMark, "Error -"));
        }

        internal void Error(string message)
        {
            Add(ErrorMark + " " + message);
        }

        /// <summary>Logs the rejection and returns the exception to throw.</summary>
        internal VNAArgumentException RejectArgument(string message, string parameter)
        {
            Error(message);
            return new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, message, parameter);
        }

        /// <summary>Logs a rejected file and returns the exception to throw.</summary>
        internal VNAArgumentException RejectFile(string message, string fileName)
        {
            Error(message + " (" + (fileName ?? "null") + ")");
            return new VNAArgumentException(ExceptionEnum.FilePathNotValid, message, fileName ?? string.Empty);
        }

        /// <summary>Logs an action the system cannot take in its present state and returns the exception to throw.</summary>
        internal VNASystemException RejectState(string message, string action)
        {
            Error(message);
            return new VNASystemException(ExceptionEnum.CannotOpenDevice, message, action);
        }

        /// <summary>Throws (and logs) the rejection unless the value is a member of its enum.</summary>
        internal void CheckDefined<T>(T value, string message, string parameter) where T : struct
        {
            if (!StandInText.IsDefined(value))
            {
                throw RejectArgument(message, parameter);
            }
        }

        internal ArgumentOutOfRangeException RejectIndex(string parameter, object value, string message)
        {
            Error(message);
            return new ArgumentOutOfRangeException(parameter, value, message);
        }

        internal List<string> Snapshot()
        {
            lock (sync)
            {
                return new List<string>(lines);
            }
        }

        internal void Clear()
        {
            lock (sync)
            {
                lines.Clear();
            }
        }

        private void Add(string text)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" + source + "] " + text;
            lock (sync)
            {
                lines.Add(line);
            }
        }

        internal static bool IsErrorLine(string line)
        {
            return line != null && line.Contains(ErrorMark);
        }

        /// <summary>The lines of both driver logs, Vesuvius first.</summary>
        internal static List<string> DriverLines()
        {
            List<string> all = DriverWrapper_Vesuvius.VesuviusDriverWrapper.Devices.Log.Snapshot();
            all.AddRange(DriverWrapper_Krakatoa.KrakatoaDriverWrapper.Devices.Log.Snapshot());
            return all;
        }

        internal static void ClearDriverLogs()
        {
            DriverWrapper_Vesuvius.VesuviusDriverWrapper.Devices.Log.Clear();
            DriverWrapper_Krakatoa.KrakatoaDriverWrapper.Devices.Log.Clear();
        }
    }

    /// <summary>
    /// What a device keeps between sessions (its non-volatile memory), per model and device id,
    /// for the life of the process: serial number, first-use time stamp, hardware calibration time stamps.
    /// </summary>
    internal static partial class DeviceMemory
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<string, Dictionary<string, string>> records = new Dictionary<string, Dictionary<string, string>>();

        internal static string KeyOf(NIVNAModel model, uint deviceId)
        {
            return model.ToString() + ":" + deviceId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>A copy of the stored record, or null when the device has stored nothing yet.</summary>
        internal static Dictionary<string, string> Read(string deviceKey)
        {
            lock (sync)
            {
                Dictionary<string, string> record;
                return records.TryGetValue(deviceKey, out record) ? new Dictionary<string, string>(record) : null;
            }
        }

        internal static void Write(string deviceKey, Dictionary<string, string> values)
        {
            lock (sync)
            {
                records[deviceKey] = new Dictionary<string, string>(values);
            }
        }
    }

    /// <summary>Plain-text helpers shared by the Save/Recall members: "key=value" fields, invariant numbers.</summary>
    internal static partial class StandInText
    {
        internal static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static string Number(long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static bool TryNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && !double.IsNaN(value) && !double.IsInfinity(value);
        }

        internal static bool TryInteger(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        internal static bool TryBool(string text, out bool value)
        {
            return bool.TryParse(text, out value);
        }

        internal static bool TryEnum<T>(string text, out T value) where T : struct
        {
            return Enum.TryParse<T>(text, false, out value) && Enum.IsDefined(typeof(T), value);
        }

        internal static bool IsDefined<T>(T value) where T : struct
        {
            return Enum.IsDefined(typeof(T), value);
        }

        /// <summary>Joins "key=value" pairs with ';'.</summary>
        internal static string Fields(IEnumerable<KeyValuePair<string, string>> fields)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> field in fields)
            {
                parts.Add(field.Key + "=" + field.Value);
            }
            return string.Join(";", parts);
        }

        /// <summary>Splits "key=value;key=value"; false when a part has no '=' or a key repeats.</summary>
        internal static bool TryParseFields(string text, out Dictionary<string, string> fields)
        {
            fields = new Dictionary<string, string>();
            foreach (string part in text.Split(';'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                int equals = part.IndexOf('=');
                if (equals <= 0)
                {
                    return false;
                }
                string key = part.Substring(0, equals).Trim();
                if (fields.ContainsKey(key))
                {
                    return false;
                }
                fields[key] = part.Substring(equals + 1).Trim();
            }
            return true;
        }

        /// <summary>Reads a file the stand-in is asked to recall; a missing or unreadable file is rejected.</summary>
        internal static string[] ReadLines(string fileName, ServiceLog log, string what)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                throw log.RejectFile(what + ": file not found", fileName);
            }
            try
            {
                return File.ReadAllLines(fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException || ex is ArgumentException)
            {
                throw log.RejectFile(what + ": file cannot be read: " + ex.Message, fileName);
            }
        }

        /// <summary>Writes a file the stand-in is asked to save; a path that cannot be written is rejected.</summary>
        internal static void WriteLines(string fileName, IEnumerable<string> lines, ServiceLog log, string what)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw log.RejectFile(what + ": no file name", fileName);
            }
            try
            {
                File.WriteAllLines(fileName, lines);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException || ex is ArgumentException)
            {
                throw log.RejectFile(what + ": file cannot be written: " + ex.Message, fileName);
            }
        }

        /// <summary>The lines that carry content: not empty, not a '#' comment.</summary>
        internal static List<string> ContentLines(string[] lines)
        {
            List<string> content = new List<string>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length > 0 && !line.StartsWith("#", StringComparison.Ordinal))
                {
                    content.Add(line);
                }
            }
            return content;
        }
    }

    /// <summary>The instrument has two test ports.</summary>
    internal static partial class TestPorts
    {
        internal static readonly PortNumberEnum[] All = new PortNumberEnum[] { PortNumberEnum.Port1, PortNumberEnum.Port2 };

        internal static bool IsTestPort(PortNumberEnum port)
        {
            return port == PortNumberEnum.Port1 || port == PortNumberEnum.Port2;
        }

        /// <summary>Throws (and logs) unless the port is one of the two test ports.</summary>
        internal static void Check(PortNumberEnum port, ServiceLog log, string what)
        {
            if (!IsTestPort(port))
            {
                throw log.RejectArgument(what + ": " + port + " is not a test port of this instrument", "port");
            }
        }

        /// <summary>Only the path between the two test ports exists.</summary>
        internal static void CheckPath(TransmissionPort path, ServiceLog log, string what)
        {
            if (path != TransmissionPort.S12)
            {
                throw log.RejectArgument(what + ": path " + path + " needs a port this two-port instrument does not have", "path");
            }
        }
    }

    /// <summary>
    /// One item per test port, made up front, and the port a CurrentPortNum chose (PortNumberNoValue
    /// until chosen). Any other port is rejected (and logged) as <see cref="TestPorts.Check"/> does.
    /// </summary>
    internal sealed class TestPortTable<T>
    {
        private readonly ServiceLog log;
        private readonly string what;
        private readonly Dictionary<PortNumberEnum, T> items = new Dictionary<PortNumberEnum, T>();
        private PortNumberEnum current = PortNumberEnum.PortNumberNoValue;

        internal TestPortTable(ServiceLog log, string what, Func<PortNumberEnum, T> create)
        {
            this.log = log;
            this.what = what;
            foreach (PortNumberEnum port in TestPorts.All)
            {
                items[port] = create(port);
            }
        }

        internal T this[PortNumberEnum port]
        {
            get
            {
                TestPorts.Check(port, log, what);
                return items[port];
            }
        }

        internal PortNumberEnum Current
        {
            get { return current; }
            set
            {
                TestPorts.Check(value, log, what);
                current = value;
            }
        }
    }
}
