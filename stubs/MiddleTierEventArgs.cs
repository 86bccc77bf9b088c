// Stand-in for the instrument's middle tier, which can't be had here: event arguments.
using System;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>Event data with one value.</summary>
    public partial class OneParamEventArg<T> : EventArgs
    {
        public OneParamEventArg(T arg1)
        {
            Arg1 = arg1;
        }

        public T Arg1 { get; private set; }
    }

    /// <summary>Event data with two values.</summary>
    public partial class TwoParamEventArgs<T1, T2> : EventArgs
    {
        public TwoParamEventArgs(T1 arg1, T2 arg2)
        {
            Arg1 = arg1;
            Arg2 = arg2;
        }

        public T1 Arg1 { get; private set; }

        public T2 Arg2 { get; private set; }
    }

    /// <summary>Event data that carries one parameter value.</summary>
    public partial class ThreeParamEventArgs<T> : EventArgs
    {
        public ThreeParamEventArgs(T paramValue)
        {
            ParamValue = paramValue;
        }

        public T ParamValue { get; private set; }
    }

    /// <summary>One row of the calibration measurement table: which standard, and whether it is done.</summary>
    public partial class CalMeasurementEventArgs : EventArgs
    {
        public CalMeasurementEventArgs(CalMeasurementType currentMeasurementType, bool isDone)
        {
            CurrentMeasurementType = currentMeasurementType;
            IsDone = isDone;
        }

        public CalMeasurementType CurrentMeasurementType { get; private set; }

        public bool IsDone { get; private set; }
    }
}
