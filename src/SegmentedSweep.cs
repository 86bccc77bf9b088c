using System;
using System.Linq;


using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.VNAException;
using AC_MiddleTierPublic.Sweep;

namespace DorvaRio
{
  /// <summary>
  /// Stateless bridge between the client API and the segmented sweep of channel 1. Every setting
  /// lives in the session object passed to each call, so the single instance keeps nothing between
  /// calls. Each public method validates the session first, then works on the frequency-based table
  /// or the index-based table, chosen by FreqOrIndex. A FreqOrIndex matching neither mode changes
  /// and reads nothing, and the validation code is still returned.
  /// </summary>
  class SegmentedSweep
  {
    #region Singleton
    private static SegmentedSweep instance;
    private SegmentedSweep()
    {
    }

    /// <summary>
    /// Lazily creates the one instance on first use. The class has no fields besides the instance,
    /// so callers share no segment state through it.
    /// </summary>
    public static SegmentedSweep Instance()
    {
      if (instance == null) instance = new SegmentedSweep();
      return instance;
    }
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepCWMode
    /*
     * This method set the user established frequency segment CW mode enable/disable.
     * It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and should one need to 
     * delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    */
    public uint SetFrequencyOrIndexBasedSegmentedSweepCWMode(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, bool cwMode)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        // This check runs before rtnCode is looked at, so a session with no product returns this
        // fixed code whatever ValidateSession returned.
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        // Writes only when validation succeeded. Otherwise the validation code goes back to the
        // caller and the segment is untouched.
        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode = cwMode;
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode = cwMode;
        } //end if <Success>
      }
      catch (Exception )
      {
        // Exceptions from the session object, such as a bad segment index, reach the caller
        // instead of being turned into a return code.
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepCWMode
    /*
     * This method is to retrieve the user established frequency segment CW mode enable/disable.
    */
    public uint GetFrequencyOrIndexBasedSegmentedSweepCWMode(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, ref bool cwMode)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // cwMode keeps its incoming value when validation fails or FreqOrIndex matches neither
            // mode, so callers must check the return code before using it.
            cwMode = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            cwMode = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode;
          }
        } //end of if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }// end GetFrequencyOrIndexBasedSegmentedSweepCWMode
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType
    /// <summary>
    /// This method sets the user established frequency segment change for a defined
    /// range or to a defined step size.  It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and
    /// should one need to delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    public uint SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, short spanType)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;
      VariableSpanTypeEnum varSpanType = VariableSpanTypeEnum.vVariableRange;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        // convert variable span type short to the middletier enum
        if (rtnCode == (uint)RetCodeType.Success && 
            GetAppropriateVariableSpanEnum(spanType, ref varSpanType))
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Choosing a span type turns CW mode off first. The span type only means something for
            // a swept segment, and after this F1 goes to StartFreq and F2 is accepted instead of
            // throwing.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode = false;
            // Set this before F2. The span type decides whether a later F2 is stored as StopFreq
            // or StepSize.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].VariableSpanType = varSpanType;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode = false;
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].VariableSpanType = varSpanType;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType
    /// <summary>
    /// This method gets the user established frequency segment change for a defined
    /// range or to a defined step size.
    /// </summary>
    public uint GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId, short segment, short FreqOrIndex, ref short spanType)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;
      VariableSpanTypeEnum varSpanType = VariableSpanTypeEnum.vVariableRange;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency) 
            varSpanType = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].VariableSpanType;
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
            varSpanType = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].VariableSpanType;

          // convert middletier enum to short
          spanType = ConvertMTVariableSpanEnumTypeToShort(varSpanType, productName);

        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
     }// end of GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne
    /// <summary>
    /// This method sets the user established frequency segment's F1 value (start frequency)  It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and
    /// should one need to delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    /// <param name="f1Freq">Hz</param>
    public uint SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, double f1Freq)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // F1 means the CW frequency when CW mode is on and the start frequency otherwise. Set
            // CW mode before F1, or the value lands in the other field.
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode)
            {
              // Only StartFreq changes here. A CwFreq stored earlier stays as it was and returns
              // if CW mode is turned on again.
              sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].StartFreq = f1Freq;
            }
            else
            {
              sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwFreq = f1Freq;
            }
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode)
            {
              sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].StartFreq = f1Freq;
            }
            else
            {
              sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwFreq = f1Freq;
            }
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne
    /// <summary>
    /// This method gets the user established frequency segment's F1 value (start frequency) .
    /// </summary>
    /// <param name="f1Freq">Hz</param>
    public uint GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(IBridgeClass bridge, ISessionObj sessionObject,
                                                           uint sessionId, short segment, short FreqOrIndex, ref double f1Freq)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);

        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Reads the same field the setter would write for the current CW mode, so toggling CW
            // mode between a set and a get returns the other value.
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode)
                f1Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].StartFreq;
            else
                f1Freq =sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwFreq;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode)
                f1Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].StartFreq;
            else
                f1Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwFreq;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo
    /// <summary>
    /// This method sets the user established frequency segment's F2 value (stop frequency or step size, depending
    /// on the current segment's SpanType value.  It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment
    /// and should one need to delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    public uint SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, double f2Freq)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;
      VariableSpanTypeEnum varSpanType = VariableSpanTypeEnum.vVariableRange;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // F2 exists only for a swept segment. In CW mode the call throws instead of returning
            // an error code.
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode)
            {
              varSpanType = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].VariableSpanType;
              // The segment's current span type decides the meaning of F2. With vVariableRange,
              // 2e9 is a stop frequency of 2 GHz. With vConstantStepSize, the same 2e9 is stored
              // as a 2 GHz step.
              if (varSpanType == VariableSpanTypeEnum.vVariableRange)
              {
                sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].StopFreq = f2Freq;
              }
              else if (varSpanType == VariableSpanTypeEnum.vConstantStepSize)
              {
                sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].StepSize = f2Freq;
              }
            }
            else
            {
              // This exception passes through the rethrowing catch, so the caller gets an
              // exception and no return code.
              throw new VNAArgumentException(ExceptionEnum.Error3_0_5_0Emu, "There is no F2 in the CW mode", "f2Freq");

            }
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode)
            {
              varSpanType = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].VariableSpanType;
              if (varSpanType == VariableSpanTypeEnum.vVariableRange)
              {
                sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].StopFreq = f2Freq;
              }
              else if (varSpanType == VariableSpanTypeEnum.vConstantStepSize)
              {
                sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].StepSize = f2Freq;
              }
            }
            else
            {
              throw new VNAArgumentException(ExceptionEnum.Error3_0_5_0Emu, "There is no F2 in the CW mode", "f2Freq"); 
            }
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo
    /// <summary>
    /// This method gets the user established frequency segment's F2 value (stop frequency or step size, depending
    /// on the current segment's SpanType value.
    /// </summary>
    public uint GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(IBridgeClass bridge, ISessionObj sessionObject,
                                                           uint sessionId, short segment, short FreqOrIndex, ref double f2Freq)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;
      VariableSpanTypeEnum varSpanType = VariableSpanTypeEnum.vVariableRange;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].CwMode)
            {
              // Returns whichever of StopFreq or StepSize matches the span type now set. If the
              // span type changed after F2 was written, the value read back comes from the other
              // field.
              varSpanType = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].VariableSpanType;
              if (varSpanType == VariableSpanTypeEnum.vVariableRange)
              {
                f2Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].StopFreq;
              }
              else if (varSpanType == VariableSpanTypeEnum.vConstantStepSize)
              {
                f2Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].StepSize;
              }
            }
            else
            {
              // Reading F2 of a CW segment throws, the same as writing it does.
              throw new VNAArgumentException(ExceptionEnum.Error3_0_5_0Emu, "There is no F2 in the CW mode", "f2Freq");
             }
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            if (!sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].CwMode)
            {
              varSpanType = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].VariableSpanType;
              if (varSpanType == VariableSpanTypeEnum.vVariableRange)
              {
                f2Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].StopFreq;
              }
              else if (varSpanType == VariableSpanTypeEnum.vConstantStepSize)
              {
                f2Freq = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].StepSize;
              }
            }
            else
            {
              throw new VNAArgumentException(ExceptionEnum.Error3_0_5_0Emu, "There is no F2 in the CW mode", "f2Freq");
            }

          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints
    /// <summary>
    /// This method sets number of points in the user defined frequency segment.
    /// It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and
    /// should one need to delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    public uint SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, int numPoints)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
                // Stored as given. This code does not check the value against zero, negatives or
                // an instrument limit.
                sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].NumPoints = numPoints;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
                sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].NumPoints = numPoints;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints
    /// <summary>
    /// This method gets number of points in the user defined frequency segment.
    /// </summary>
    public uint GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(IBridgeClass bridge, ISessionObj sessionObject,
                                                           uint sessionId, short segment, short FreqOrIndex, ref int numPoints)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
                // numPoints keeps its incoming value when validation fails or FreqOrIndex matches
                // neither mode.
                numPoints = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].NumPoints;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
                numPoints = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].NumPoints;

          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepIFBW
    /// <summary>
    /// This method sets the user established frequency segment IFBW.  It is used with 
    /// the method AddFrequencyOrIndexBasedSegmentedSweepSegment and
    /// should one need to delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    /// <param name="ifbw">IFBW (Hz)</param>
    public uint SetFrequencyOrIndexBasedSegmentedSweepIFBW(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, double ifbw)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Stored in hertz, as given, with no range check in this method.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].SegmentIFBW = ifbw;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].SegmentIFBW = ifbw;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepIFBW
    /// <summary>
    /// This method gets the user established frequency segment IFBW.
    /// </summary>
    /// <param name="ifbw">IFBW (Hz)</param>
    public uint GetFrequencyOrIndexBasedSegmentedSweepIFBW(IBridgeClass bridge, ISessionObj sessionObject,
                                                           uint sessionId, short segment, short FreqOrIndex, ref double ifbw)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            ifbw = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].SegmentIFBW;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            ifbw = sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].SegmentIFBW;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepAveraging
    /// <summary>
    /// This method sets the user defined frequency segment averaging factor.  It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and
    /// should one need to delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    public uint SetFrequencyOrIndexBasedSegmentedSweepAveraging(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, short numberofAverages)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // The short is widened into AveragingFactor. The getter narrows it back with a cast.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].AveragingFactor = numberofAverages;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].AveragingFactor = numberofAverages;

          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepAveraging
    /// <summary>
    /// This method gets the user defined frequency segment averaging factor.
    /// </summary>
    public uint GetFrequencyOrIndexBasedSegmentedSweepAveraging(IBridgeClass bridge, ISessionObj sessionObject,
                                                           uint sessionId, short segment, short FreqOrIndex, ref short numberofAverages)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
                // Narrowing cast. If AveragingFactor holds more than 32767, the value returned
                // wraps instead of raising an error.
                numberofAverages = (short)sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].AveragingFactor;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
                numberofAverages = (short)sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].AveragingFactor;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr
    /// <summary>
    /// This method sets the source power for the defined port number for the user defined frequency segment.
    /// It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and should one need to 
    /// delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    public uint SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short segment, short FreqOrIndex, short portNumber, float portPower)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;
      PortNumberEnum portNumberEnum = PortNumberEnum.PortNumberNoValue;

      try
      {
        // This overload also takes the port number, so the port is validated along with the
        // session.
        rtnCode = bridge.ValidateSession(sessionId, portNumber, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        // The port must map to a PortNumberEnum before anything is written. If it does not, the
        // segment is unchanged and the validation code, which can be Success, is returned.
        if ((rtnCode == (uint)RetCodeType.Success) &&
          (ConversionFunctions.GetAppropriatePortNumberEnum((uint)portNumber, ref portNumberEnum)))
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Source power is kept per port inside each segment. Setting one port leaves the other
            // ports' power in that segment as it was.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].PowerCollections[portNumberEnum].SrcPower = portPower;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].PowerCollections[portNumberEnum].SrcPower = portPower;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr
    /// <summary>
    /// This methoud gets the source power for the defined port number for the user defined frequency segment.
    /// It is used with the method AddFrequencyOrIndexBasedSegmentedSweepSegment and should one need to 
    /// delete the segment we need to call DeleteFrequencyOrIndexBasedSegmentedSweepSegment.
    /// </summary>
    public uint GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(IBridgeClass bridge, ISessionObj sessionObject,
                                                           uint sessionId, short segment, short FreqOrIndex, short portNumber, ref float portPower)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;
      PortNumberEnum portNumberEnum = PortNumberEnum.PortNumberNoValue;

      try
      {
        // Validated with the port number, like the setter, so reads and writes accept the same set
        // of ports.
        rtnCode = bridge.ValidateSession(sessionId, portNumber, out productName);
        if (productName == (NIVNAProduct.NoProduct)) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if ((rtnCode == (uint)RetCodeType.Success) &&
          (ConversionFunctions.GetAppropriatePortNumberEnum((uint)portNumber, ref portNumberEnum)))
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // SrcPower is cast to float for the client, which may drop precision if it is stored
            // as a double.
            portPower = (float)(sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments[segment].PowerCollections[portNumberEnum].SrcPower);
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            portPower = (float)(sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments[segment].PowerCollections[portNumberEnum].SrcPower);
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }
      return rtnCode;
    }
    #endregion

    #region Method AddFrequencyOrIndexBasedSegmentedSweepSegment
    /// <summary>
    /// This method adds a frequency segment to the user defined segment table.
    /// </summary>
    public uint AddFrequencyOrIndexBasedSegmentedSweepSegment(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short FreqOrIndex)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Appends a segment to the chosen table. The new segment's index is the old count,
            // which QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments returns before this
            // call.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.AddSegment();
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.AddSegment();
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }

      return rtnCode;
    }
    #endregion

    #region Method DeleteFrequencyOrIndexBasedSegmentedSweepSegment
    /// <summary>
    /// This method deletes frequency segment from segment table.
    /// </summary>
    public uint DeleteFrequencyOrIndexBasedSegmentedSweepSegment(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short FreqOrIndex, short segment)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // The short is cast to uint. A negative segment becomes a very large index, not a
            // negative one.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.DeleteSegmentAt((uint)segment);
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.DeleteSegmentAt((uint)segment);
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }

      return rtnCode;
    }
    #endregion

    #region Method QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments
    /// <summary>
    /// This method returns the number of segments in the user defined segment table.
    /// </summary>
    public uint QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short FreqOrIndex, ref short numSegments)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Count is narrowed to short. A table with more than 32767 segments would report a
            // wrapped count.
            numSegments = (short)sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.Segments.Count;
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            numSegments = (short)sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.Segments.Count;
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }

      return rtnCode;
    }
    #endregion

    #region Method ClearAllFrequencyOrIndexBasedSegmentedSweepSegments
    /// <summary>
    /// This method clears all the user defined frequency segment table.
    /// </summary>
    public uint ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short FreqOrIndex)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Empties only the chosen table. The other table, frequency-based or index-based, is
            // left as it was.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.ClearAllSegments();
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.ClearAllSegments();
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }

      return rtnCode; 
    }
    #endregion

    #region Method SaveFrequencyOrIndexBasedSegmentedSweepConfiguration
    /// <summary>
    /// This method saves the user defined frequency segment table to a user specified location and name.
    /// </summary>
    public uint SaveFrequencyOrIndexBasedSegmentedSweepConfiguration(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short FreqOrIndex, string fileNameWithPath)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9
        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // The path goes through unchanged. Errors writing the file come back as exceptions,
            // not as a return code.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.SaveSegmentTable(fileNameWithPath);
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.SaveSegmentTable(fileNameWithPath);
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }

      return rtnCode; 
    }
    #endregion

    #region Method RecallFrequencyOrIndexBasedSegmentedSweepConfiguration
    /// <summary>
    /// This method recalls the user defined frequency segment table from a user specified location and name.
    /// </summary>
    public uint RecallFrequencyOrIndexBasedSegmentedSweepConfiguration(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId,
                                                           short FreqOrIndex, string fileNameWithPath)
    {
      uint rtnCode = (uint)RetCodeType.Success;
      NIVNAProduct productName = NIVNAProduct.Unassigned;

      try
      {
        rtnCode = bridge.ValidateSession(sessionId, out productName);
        if (productName == NIVNAProduct.NoProduct) return (uint)RetCodeType.NoProduct;                  // added for 6.0.1.9

        if (rtnCode == (uint)RetCodeType.Success)
        {
          // freq based
          if (FreqOrIndex == (short)FreqIndirection.modeFrequency)
          {
            // Loading a table replaces the chosen table from the file, so segment indices read
            // before this call may no longer match.
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.FreqBased.RecallSegmentTable(fileNameWithPath);
          }
          else if (FreqOrIndex == (short)FreqIndirection.modeIndex)          // index based
          {
            sessionObject.Channel1.TransmisionReflection.LinearSegmentedSweep.IndexBased.RecallSegmentTable(fileNameWithPath);
          }
        } //end if <Success>
      }
      catch (Exception )
      {
        throw;
      }

      return rtnCode; 
    }
    #endregion

    #region HELPER METHODS

    /// <summary>
    /// This method converts the short variable span type to the middletier variable span type enum.
    /// </summary>
    public bool GetAppropriateVariableSpanEnum(short inVal, ref VariableSpanTypeEnum rtn)
    {
      bool ValueReturned = true;
      rtn = VariableSpanTypeEnum.vVariableRange;

      switch (inVal)
      {
        case 1:
          rtn = VariableSpanTypeEnum.vVariableRange;
          break;
        case 2:
          rtn = VariableSpanTypeEnum.vConstantStepSize;
          break;
        default:
          ValueReturned = false;
          break;

      }
      return ValueReturned;
    }
    /// <summary>
    /// This method converts the middletier enum variable span type to a short.
    /// </summary>
    public static short ConvertMTVariableSpanEnumTypeToShort(VariableSpanTypeEnum inVal,
                                                             NIVNAProduct productName)
    {
      short rtn = 0;
      switch (inVal)
      {
        case (VariableSpanTypeEnum.vVariableRange): { rtn = 1; break; }
        case (VariableSpanTypeEnum.vConstantStepSize): { rtn = 2; break; }
        // Any other enum value is reported as 1, so the getter always returns a code that the
        // setter accepts.
        default: { rtn = 1; break; }
      }
      return rtn;
    }
    #endregion


  }// end class
}// end namespace
