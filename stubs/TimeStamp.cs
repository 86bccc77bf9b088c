// Stand-in for the instrument's middle tier, which can't be had here: time stamps.
using System;
using System.Globalization;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// A date and time plus a temperature (hundredths of a degree Celsius). Each setter checks its
    /// range and throws ArgumentOutOfRangeException: Year 1..9999, Month 1..12, Date 1..days of the
    /// stamp's current year and month, Hour 0..23, Minute and Second 0..59.
    /// </summary>
    public partial class TimeStamp : ITimeStamp
    {
        private uint year;
        private uint month;
        private uint date;
        private uint hour;
        private uint minute;
        private uint second;
        private int temperature;
        private readonly ServiceLog log;

        /// <summary>Sets the fields as given, without checks (the device's own values).</summary>
        internal TimeStamp(uint year, uint month, uint date, uint hour, uint minute, uint second, int temperature, ServiceLog log)
        {
            this.year = year;
            this.month = month;
            this.date = date;
            this.hour = hour;
            this.minute = minute;
            this.second = second;
            this.temperature = temperature;
            this.log = log;
        }

        internal static TimeStamp At(DateTime moment, float celsius, ServiceLog log)
        {
            return new TimeStamp((uint)moment.Year, (uint)moment.Month, (uint)moment.Day, (uint)moment.Hour, (uint)moment.Minute, (uint)moment.Second,
                HundredthsOf(celsius), log);
        }

        /// <summary>A mutable copy of any time stamp, whose setters log what they reject into the given log.</summary>
        internal static TimeStamp CopyOf(ITimeStamp source, ServiceLog log)
        {
            return new TimeStamp(source.Year, source.Month, source.Date, source.Hour, source.Minute, source.Second, source.Temperature, log);
        }

        internal static int HundredthsOf(float celsius)
        {
            return float.IsNaN(celsius) ? 0 : (int)System.Math.Round(celsius * 100.0);
        }

        public uint Year
        {
            get { return year; }
            set { year = Checked("Year", value, 1, 9999, string.Empty); }
        }

        public uint Month
        {
            get { return month; }
            set { month = Checked("Month", value, 1, 12, string.Empty); }
        }

        /// <summary>The day of the month, checked against the stamp's year and month as they are now.</summary>
        public uint Date
        {
            get { return date; }
            set { date = Checked("Date", value, 1, DaysInMonth(year, month), " for " + year + "-" + month); }
        }

        public uint Hour
        {
            get { return hour; }
            set { hour = Checked("Hour", value, 0, 23, string.Empty); }
        }

        public uint Minute
        {
            get { return minute; }
            set { minute = Checked("Minute", value, 0, 59, string.Empty); }
        }

        public uint Second
        {
            get { return second; }
            set { second = Checked("Second", value, 0, 59, string.Empty); }
        }

        public int Temperature
        {
            get { return temperature; }
        }

        /// <summary>Null when every field is in range and the day exists in that month; otherwise what is wrong.</summary>
        internal string Problem()
        {
            if (year < 1 || year > 9999) return "year " + year + " is out of range";
            if (month < 1 || month > 12) return "month " + month + " is out of range";
            if (date < 1 || date > DaysInMonth(year, month)) return "day " + date + " does not exist in " + year + "-" + month;
            if (hour > 23) return "hour " + hour + " is out of range";
            if (minute > 59) return "minute " + minute + " is out of range";
            if (second > 59) return "second " + second + " is out of range";
            return null;
        }

        /// <summary>"year month date hour minute second temperature", as the device memory keeps it.</summary>
        internal string ToText()
        {
            return string.Join(" ", new string[]
            {
                year.ToString(CultureInfo.InvariantCulture), month.ToString(CultureInfo.InvariantCulture), date.ToString(CultureInfo.InvariantCulture),
                hour.ToString(CultureInfo.InvariantCulture), minute.ToString(CultureInfo.InvariantCulture), second.ToString(CultureInfo.InvariantCulture),
                temperature.ToString(CultureInfo.InvariantCulture)
            });
        }

        internal static bool TryParse(string text, ServiceLog log, out TimeStamp stamp)
        {
            stamp = null;
            string[] parts = (text ?? string.Empty).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 7)
            {
                return false;
            }
            uint[] fields = new uint[6];
            for (int i = 0; i < 6; i++)
            {
                if (!uint.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out fields[i]))
                {
                    return false;
                }
            }
            int hundredths;
            if (!int.TryParse(parts[6], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out hundredths))
            {
                return false;
            }
            TimeStamp parsed = new TimeStamp(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], hundredths, log);
            if (parsed.Problem() != null)
            {
                return false;
            }
            stamp = parsed;
            return true;
        }

        private static uint DaysInMonth(uint year, uint month)
        {
            if (year >= 1 && year <= 9999 && month >= 1 && month <= 12)
            {
                return (uint)DateTime.DaysInMonth((int)year, (int)month);
            }
            return 31;
        }

        /// <summary>The value, when it lies in min..max; otherwise the rejection is logged and thrown.</summary>
        private uint Checked(string field, uint value, uint min, uint max, string context)
        {
            if (value < min || value > max)
            {
                string message = "Time stamp " + field + " " + value.ToString(CultureInfo.InvariantCulture) + " rejected, allowed "
                    + min.ToString(CultureInfo.InvariantCulture) + ".." + max.ToString(CultureInfo.InvariantCulture) + context;
                if (log != null)
                {
                    log.Error(message);
                }
                throw new ArgumentOutOfRangeException(field, value, message);
            }
            return value;
        }
    }
}
