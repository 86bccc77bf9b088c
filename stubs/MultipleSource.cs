// Stand-in for the instrument's middle tier, which can't be had here: multiple-source bands.
using System;
using System.Collections.Generic;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// The multiple-source setup. NumBands and the indexer show the bands; AddBand, DeleteBand (the
    /// last band) and ClearAllBands change them, and DoneEditing logs that the edit is applied.
    /// Every band carries a full equation table (each MSEqnSrc × SrcEnum), filled with the identity
    /// equation f × 1 / 1 + 0.
    /// </summary>
    public partial class MultipleSource : IMultipleSource
    {
        private readonly ServiceLog log;
        private readonly List<MultipleSrcBand> editing = new List<MultipleSrcBand>();
        private bool invertPhase;

        internal MultipleSource(ServiceLog log)
        {
            this.log = log;
        }

        internal ServiceLog Log
        {
            get { return log; }
        }

        public IMultipleSrcBand GetBlankBand()
        {
            return new MultipleSrcBand(this, 0.0, 0.0);
        }

        /// <summary>
        /// Valid when the band runs from a frequency ≥ 0 up to one not below it, the divisor is at least 1,
        /// the multiplier is above 0, and the source frequency it gives stays ≥ 0 over the band.
        /// errMessage is empty when valid and says what is wrong otherwise.
        /// </summary>
        public bool ValidateSrc(double startFreq, double stopFreq, IMSEquation equation, MSEqnSrc source, ref string errMessage)
        {
            string problem = Problem(startFreq, stopFreq, equation, source);
            if (problem == null)
            {
                errMessage = string.Empty;
                return true;
            }
            errMessage = problem;
            log.Error("Multiple-source equation rejected: " + problem);
            return false;
        }

        public int NumBands
        {
            get { lock (editing) { return editing.Count; } }
        }

        public IMultipleSrcBand this[int band]
        {
            get
            {
                lock (editing)
                {
                    if (band < 0 || band >= editing.Count)
                    {
                        throw log.RejectIndex("band", band, "No multiple-source band " + band + " (" + editing.Count + " bands)");
                    }
                    return editing[band];
                }
            }
        }

        /// <summary>Appends a band that starts and stops where the last band stops.</summary>
        public void AddBand()
        {
            int count;
            lock (editing)
            {
                double start = editing.Count > 0 ? editing[editing.Count - 1].StopFreq : 0.0;
                editing.Add(new MultipleSrcBand(this, start, start));
                count = editing.Count;
            }
            log.Info("Multiple-source band added (" + count + " bands, not yet applied)");
        }

        public void DeleteBand()
        {
            int count;
            lock (editing)
            {
                if (editing.Count == 0)
                {
                    throw log.RejectArgument("Multiple-source band delete refused: there is no band", "band");
                }
                editing.RemoveAt(editing.Count - 1);
                count = editing.Count;
            }
            log.Info("Multiple-source band deleted (" + count + " bands, not yet applied)");
        }

        public void ClearAllBands()
        {
            lock (editing)
            {
                editing.Clear();
            }
            log.Info("Multiple-source bands cleared (not yet applied)");
        }

        public void DoneEditing()
        {
            log.Info("Multiple-source setup applied (" + NumBands + " bands)");
        }

        public bool InvertPhase
        {
            get { return invertPhase; }
            set
            {
                invertPhase = value;
                log.Info("Multiple-source phase inversion " + (value ? "on" : "off"));
            }
        }

        /// <summary>Null when the equation may drive the band; otherwise what is wrong.</summary>
        internal static string Problem(double startFreq, double stopFreq, IMSEquation equation, MSEqnSrc source)
        {
            if (!StandInText.IsDefined(source)) return "there is no equation source " + source;
            if (equation == null) return "no equation given";
            if (!IsFinite(startFreq) || !IsFinite(stopFreq)) return "the band frequencies must be finite numbers";
            if (startFreq < 0) return "the start frequency " + startFreq + " Hz is below 0";
            if (stopFreq < startFreq) return "the stop frequency " + stopFreq + " Hz is below the start frequency " + startFreq + " Hz";
            if (equation.Divisor < 1) return "the divisor " + equation.Divisor + " must be at least 1";
            if (!IsFinite(equation.Multiplier) || equation.Multiplier <= 0) return "the multiplier " + equation.Multiplier + " must be above 0";
            if (!IsFinite(equation.Offset)) return "the offset must be a finite number";
            double low = equation.CwFlag ? equation.Offset : equation.Multiplier * startFreq / equation.Divisor + equation.Offset;
            if (low < 0) return "the source frequency " + low + " Hz would be below 0";
            return null;
        }

        private static bool IsFinite(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }
    }

    public partial class MultipleSrcBand : IMultipleSrcBand
    {
        private readonly MultipleSource owner;
        private readonly MSEquationCollection equations;
        private double startFreq;
        private double stopFreq;

        internal MultipleSrcBand(MultipleSource owner, double startFreq, double stopFreq)
        {
            this.owner = owner;
            this.startFreq = startFreq;
            this.stopFreq = stopFreq;
            equations = new MSEquationCollection(owner.Log);
        }

        public IMSEquationCollection MSEquations
        {
            get { return equations; }
        }

        public double StartFreq
        {
            get { return startFreq; }
        }

        public double StopFreq
        {
            get { return stopFreq; }
        }

        /// <summary>Sets the band's range and copies the equation into its table; what ValidateSrc rejects is rejected.</summary>
        public void SetBandSrcReceiver(double startFreq, double stopFreq, MSEqnSrc source, SrcEnum srcNum, IMSEquation equation)
        {
            string problem = MultipleSource.Problem(startFreq, stopFreq, equation, source);
            if (problem == null && !StandInText.IsDefined(srcNum))
            {
                problem = "there is no source " + srcNum;
            }
            if (problem != null)
            {
                throw owner.Log.RejectArgument("Multiple-source band rejected: " + problem, "equation");
            }
            MSEquation target = equations.Get(source, srcNum);
            target.CopyFrom(equation);
            this.startFreq = startFreq;
            this.stopFreq = stopFreq;
            owner.Log.Info("Multiple-source band " + startFreq + " to " + stopFreq + " Hz, " + source + "/" + srcNum + ": "
                + (target.CwFlag ? "CW " : string.Empty) + target.Multiplier + "/" + target.Divisor + " + " + target.Offset + " Hz");
        }
    }

    public partial class MSEquationCollection : IMSEquationCollection
    {
        private readonly ServiceLog log;
        private readonly Dictionary<MSEqnSrc, MSEquationSrcCollection> sources = new Dictionary<MSEqnSrc, MSEquationSrcCollection>();

        internal MSEquationCollection(ServiceLog log)
        {
            this.log = log;
            foreach (MSEqnSrc source in Enum.GetValues(typeof(MSEqnSrc)))
            {
                sources[source] = new MSEquationSrcCollection(log);
            }
        }

        public IMSEquationSrcCollection this[MSEqnSrc source]
        {
            get { return GetSource(source); }
        }

        internal MSEquation Get(MSEqnSrc source, SrcEnum srcNum)
        {
            return GetSource(source).Get(srcNum);
        }

        private MSEquationSrcCollection GetSource(MSEqnSrc source)
        {
            MSEquationSrcCollection found;
            if (!sources.TryGetValue(source, out found))
            {
                throw log.RejectArgument("There is no equation source " + source, "source");
            }
            return found;
        }
    }

    public partial class MSEquationSrcCollection : IMSEquationSrcCollection
    {
        private readonly ServiceLog log;
        private readonly Dictionary<SrcEnum, MSEquation> equations = new Dictionary<SrcEnum, MSEquation>();

        internal MSEquationSrcCollection(ServiceLog log)
        {
            this.log = log;
            foreach (SrcEnum srcNum in Enum.GetValues(typeof(SrcEnum)))
            {
                equations[srcNum] = new MSEquation();
            }
        }

        public IMSEquation this[SrcEnum srcNum]
        {
            get { return Get(srcNum); }
        }

        internal MSEquation Get(SrcEnum srcNum)
        {
            MSEquation found;
            if (!equations.TryGetValue(srcNum, out found))
            {
                throw log.RejectArgument("There is no source " + srcNum, "srcNum");
            }
            return found;
        }
    }

    /// <summary>An equation keeps what is set; ValidateSrc judges it.</summary>
    public partial class MSEquation : IMSEquation
    {
        public bool CwFlag { get; set; }
        public double Multiplier { get; set; } = 1.0;
        public int Divisor { get; set; } = 1;
        public double Offset { get; set; }

        internal void CopyFrom(IMSEquation source)
        {
            CwFlag = source.CwFlag;
            Multiplier = source.Multiplier;
            Divisor = source.Divisor;
            Offset = source.Offset;
        }
    }
}
