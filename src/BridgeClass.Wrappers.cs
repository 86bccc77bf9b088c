using System;

namespace DorvaRio
{
    /// <summary>
    /// Wrappers for handler methods that no other BridgeClass method reached. They follow the
    /// pattern of BridgeClass.3.cs: the handler's code is returned, an exception becomes a status
    /// through HandleException, and SendCommit runs in finally.
    /// </summary>
    public partial class BridgeClass
    {
        #region SegmentedSweep Functions

        /// <summary>
        /// Turns CW mode of one segment on or off, in the table by frequency (FreqOrIndex 0) or by
        /// index (1).
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepCWMode(uint sessionId, short segment, short FreqOrIndex, bool cwMode)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepCWMode(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the CW mode of one segment of the chosen table.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepCWMode(uint sessionId, short segment, short FreqOrIndex, ref bool cwMode)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepCWMode(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets the span type of a segment (1 range, 2 step size); this also turns its CW mode off.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(uint sessionId, short segment, short FreqOrIndex, short spanType)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, spanType);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the span type of a segment as 1 (range) or 2 (step size).
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(uint sessionId, short segment, short FreqOrIndex, ref short spanType)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref spanType);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets F1 of a segment in Hz: the CW frequency in CW mode, the start frequency otherwise.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(uint sessionId, short segment, short FreqOrIndex, double f1Freq)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, f1Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads F1 of a segment in Hz, chosen by its CW mode as the setter does.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(uint sessionId, short segment, short FreqOrIndex, ref double f1Freq)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref f1Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets F2 of a segment in Hz: the stop frequency or the step size, by its span type. A CW
        /// segment has no F2, and the handler's exception comes back as a status.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(uint sessionId, short segment, short FreqOrIndex, double f2Freq)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, f2Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads F2 of a segment in Hz, by its span type; a CW segment gives a non-zero status.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(uint sessionId, short segment, short FreqOrIndex, ref double f2Freq)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref f2Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets the number of points of a segment, stored as given.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(uint sessionId, short segment, short FreqOrIndex, int numPoints)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, numPoints);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the number of points of a segment.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(uint sessionId, short segment, short FreqOrIndex, ref int numPoints)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref numPoints);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets the IF bandwidth of a segment in Hz.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepIFBW(uint sessionId, short segment, short FreqOrIndex, double ifbw)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepIFBW(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ifbw);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the IF bandwidth of a segment in Hz.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepIFBW(uint sessionId, short segment, short FreqOrIndex, ref double ifbw)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepIFBW(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref ifbw);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets the averaging factor of a segment.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepAveraging(uint sessionId, short segment, short FreqOrIndex, short numberofAverages)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepAveraging(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, numberofAverages);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the averaging factor of a segment.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepAveraging(uint sessionId, short segment, short FreqOrIndex, ref short numberofAverages)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepAveraging(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref numberofAverages);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets the source power of one port (1 or 2) in a segment; the other port keeps its power.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(uint sessionId, short segment, short FreqOrIndex, short portNumber, float portPower)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, portNumber, portPower);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the source power of one port (1 or 2) in a segment.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(uint sessionId, short segment, short FreqOrIndex, short portNumber, ref float portPower)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, portNumber, ref portPower);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Appends a segment to the chosen table; its index is the count before the call.
        /// </summary>
        public uint AddFrequencyOrIndexBasedSegmentedSweepSegment(uint sessionId, short FreqOrIndex)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().AddFrequencyOrIndexBasedSegmentedSweepSegment(this, SessionList[sessionId], sessionId, FreqOrIndex);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Deletes one segment of the chosen table. Note that FreqOrIndex comes before segment
        /// here.
        /// </summary>
        public uint DeleteFrequencyOrIndexBasedSegmentedSweepSegment(uint sessionId, short FreqOrIndex, short segment)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().DeleteFrequencyOrIndexBasedSegmentedSweepSegment(this, SessionList[sessionId], sessionId, FreqOrIndex, segment);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the number of segments in the chosen table.
        /// </summary>
        public uint QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(uint sessionId, short FreqOrIndex, ref short numSegments)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(this, SessionList[sessionId], sessionId, FreqOrIndex, ref numSegments);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Empties the chosen table; the other table is left as it was.
        /// </summary>
        public uint ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(uint sessionId, short FreqOrIndex)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(this, SessionList[sessionId], sessionId, FreqOrIndex);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Saves the chosen table to a file; a write error comes back as a status.
        /// </summary>
        public uint SaveFrequencyOrIndexBasedSegmentedSweepConfiguration(uint sessionId, short FreqOrIndex, string fileNameWithPath)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().SaveFrequencyOrIndexBasedSegmentedSweepConfiguration(this, SessionList[sessionId], sessionId, FreqOrIndex, fileNameWithPath);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Replaces the chosen table with the one saved in the file.
        /// </summary>
        public uint RecallFrequencyOrIndexBasedSegmentedSweepConfiguration(uint sessionId, short FreqOrIndex, string fileNameWithPath)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = SegmentedSweep.Instance().RecallFrequencyOrIndexBasedSegmentedSweepConfiguration(this, SessionList[sessionId], sessionId, FreqOrIndex, fileNameWithPath);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        #endregion

        #region MultipleSourceSetup Functions (band fields)

        /// <summary>
        /// Only validates the session; the handler does not store the start frequency.
        /// </summary>
        public uint SetStartFrequency(uint sessionId, double startFrequencyinhz)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetStartFrequency(this, SessionList[sessionId], sessionId, startFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; startFrequencyinhz keeps the caller's value.
        /// </summary>
        public uint GetStartFrequency(uint sessionId, ref double startFrequencyinhz)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetStartFrequency(this, SessionList[sessionId], sessionId, ref startFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; the handler does not store the stop frequency.
        /// </summary>
        public uint SetStopFrequency(uint sessionId, double stopFrequencyinhz)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetStopFrequency(this, SessionList[sessionId], sessionId, stopFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; stopFrequencyinhz keeps the caller's value.
        /// </summary>
        public uint GetStopFrequency(uint sessionId, ref double stopFrequencyinhz)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetStopFrequency(this, SessionList[sessionId], sessionId, ref stopFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; the handler does not store the CW mode.
        /// </summary>
        public uint SetCWMode(uint sessionId, bool cwMode)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetCWMode(this, SessionList[sessionId], sessionId, cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; cwMode keeps the caller's value.
        /// </summary>
        public uint GetCWMode(uint sessionId, ref bool cwMode)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetCWMode(this, SessionList[sessionId], sessionId, ref cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; use ConfigureMultipleSourceSrcReceiver to set a band's
        /// multiplier.
        /// </summary>
        public uint SetMultiplier(uint sessionId, int bandNum, short srcorreceiver, int multiplier)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetMultiplier(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, multiplier);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; use GetMultipleSourceSetupBandParameters to read a band's
        /// multiplier.
        /// </summary>
        public uint GetMultiplier(uint sessionId, int bandNum, short srcorreceiver, ref int multiplier)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultiplier(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, ref multiplier);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; use ConfigureMultipleSourceSrcReceiver to set a band's
        /// divisor.
        /// </summary>
        public uint SetDivisor(uint sessionId, int bandNum, short srcorreceiver, int divisor)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetDivisor(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, divisor);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; use GetMultipleSourceSetupBandParameters to read a band's
        /// divisor.
        /// </summary>
        public uint GetDivisor(uint sessionId, int bandNum, short srcorreceiver, ref int divisor)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetDivisor(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, ref divisor);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; use ConfigureMultipleSourceSrcReceiver to set a band's
        /// offset.
        /// </summary>
        public uint SetOffsetFrequency(uint sessionId, int bandNum, short srcorreceiver, double offsetFrequency)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetOffsetFrequency(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Only validates the session; use GetMultipleSourceSetupBandParameters to read a band's
        /// offset.
        /// </summary>
        public uint GetOffsetFrequency(uint sessionId, int bandNum, short srcorreceiver, ref double offsetFrequency)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetOffsetFrequency(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, ref offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        #endregion

        #region EmbeddingDeEmbedding Functions (port, embed type, add)

        /// <summary>
        /// Sets the port (1 or 2) of the pending circuit; the port is validated with the session.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingPortConfig(uint sessionId, short portNumber)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingPortConfig(this, SessionList[sessionId], sessionId, portNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads the port of an added circuit. The incoming portNumber is validated first, so pass
        /// 1 or 2.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingPortConfig(uint sessionId, int circuitId, ref short portNumber)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingPortConfig(this, SessionList[sessionId], sessionId, circuitId, ref portNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Sets embed (0) or de-embed (1) on the pending circuit; other values are stored as de-
        /// embed.
        /// </summary>
        public uint SetEmbeddingDeEmbedding(uint sessionId, short emdebOrDeembed)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId, emdebOrDeembed);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Reads embed (0) or de-embed (1) from an added circuit.
        /// </summary>
        public uint GetEmbeddingDeEmbedding(uint sessionId, int circuitId, ref short emdebOrDeembed)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId, circuitId, ref emdebOrDeembed);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        /// <summary>
        /// Adds the pending circuit to the session under the given id. With no Set call since the
        /// last add, nothing is pending and a non-zero status comes back.
        /// </summary>
        public uint AddEmbeddingDeEmbeddingTwoPortNetwork(uint sessionId, int id)
        {
            uint rc = (int)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().AddEmbeddingDeEmbeddingTwoPortNetwork(this, SessionList[sessionId], sessionId, id);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                SessionList[sessionId].SendCommit();
            }

            return (rc);
        }

        #endregion
    }
}
