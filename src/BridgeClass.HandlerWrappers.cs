/*
 * Routes calls for several instrument features through one uniform wrapper per operation. Each
 * wrapper picks the session object for the given id out of SessionList and fetches the feature's
 * handler through its static Instance(). It then hands the handler the bridge itself, that session
 * object and the raw id, plus the caller's values. Inputs arrive as plain parameters. Outputs come
 * back through ref parameters that the handler fills, and status comes back as the uint return
 * value. The wrappers share no state of their own beyond SessionList and the handlers they reach.
 */
using System;

namespace DorvaRio
{
    public partial class BridgeClass : IBridgeClass
    {
        #region EmbeddingDeEmbedding Functions

        /// <summary>
        /// Every public method in this file follows one pattern. It resolves the session, forwards
        /// to a singleton handler, turns any exception into a result code through HandleException,
        /// and calls SendCommit on the session whenever the session exists, even when the call
        /// failed or only reads a value.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingLCircuitInductance(uint sessionId, double inductance)
        {
            // The result starts as RC_OK and is replaced by the handler's return value or by the
            // code from HandleException.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            // SessionList[sessionId] and Instance() are both evaluated as part of the call inside
            // this try. An exception from the session lookup, from getting the handler or from the
            // handler itself therefore lands in the same catch.
            try
            {
                // Besides the value, the handler receives the bridge (this), the session object
                // and the id, so it can reach the session both directly and by key. This setter
                // carries no circuitId, so the handler decides which circuit takes the inductance,
                // whereas the getter below names one.
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingLCircuitInductance(this, SessionList[sessionId], sessionId, inductance);
            }
            catch(Exception ex)
            {
                // This catch does not rethrow. A failure in the try reaches the caller only as the
                // uint that HandleException produces.
                rc = HandleException(ex);
            }
            finally
            {               
                // This runs after the try and its catch. A sessionId missing from SessionList has
                // nothing to commit, so the code from the catch is returned. This holds in every
                // method below.
                if (ValidateSession(sessionId) == 0)
                {
                    // The session is checked here rather than assumed, because the try may have
                    // failed on the lookup itself. An exception thrown by ValidateSession or
                    // SendCommit is outside the catch, so it leaves the method in place of rc.
                    SessionList[sessionId].SendCommit();
                }
            }

            // rc holds either the handler's own code, which can itself be a failure code, or
            // HandleException's code. The caller gets RC_OK only when the handler returned it.
            return (rc);
        }

        /// <summary>
        /// circuitId is a signed int while sessionId is a uint. Both pass through without any range
        /// check, so a circuit id of -1 or 0 reaches the handler as given.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingLCircuitInductance(uint sessionId, int circuitId, ref double inductance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // inductance is passed by ref, so the handler writes straight into the caller's
                // variable. Anything it writes before throwing stays there, even though rc then
                // reports the failure.
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingLCircuitInductance(this, SessionList[sessionId], sessionId, circuitId, ref inductance);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally 
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Same shape as the inductance setter. capacitance is forwarded with no range check or
        /// unit conversion here, so zero, negative or NaN values reach the handler unchanged.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingCCircuitCapacitance(uint sessionId, double capacitance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingCCircuitCapacitance(this, SessionList[sessionId], sessionId, capacitance);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Like the inductance getter, this one needs both the session and a circuitId. The method
        /// never resets capacitance, so after a non-OK rc the variable may still hold whatever it
        /// held before the call.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingCCircuitCapacitance(uint sessionId, int circuitId, ref double capacitance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingCCircuitCapacitance(this, SessionList[sessionId], sessionId, circuitId, ref capacitance);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// This wrapper adds no validation of its own. A rejected resistance shows up only through
        /// the code the handler returns.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingRCircuitResistance(uint sessionId, double resistance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingRCircuitResistance(this, SessionList[sessionId], sessionId, resistance);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Mirrors the capacitance getter: the handler picks the circuit by circuitId and writes
        /// resistance by ref. The returned uint is the only success signal.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingRCircuitResistance(uint sessionId, int circuitId, ref double resistance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingRCircuitResistance(this, SessionList[sessionId], sessionId, circuitId, ref resistance);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Impedance, length, loss and loss frequency are each set by a separate wrapper taking one
        /// double. Setting a whole line therefore takes several calls, each followed by its own
        /// SendCommit when the session is valid.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineImpedance(uint sessionId, double impedance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingTransmissionLineImpedance(this, SessionList[sessionId], sessionId, impedance);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// impedance is filled by ref for the circuit named by circuitId. If an exception occurs
        /// before the handler runs, such as while obtaining the session or the handler, impedance
        /// is left untouched.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineImpedance(uint sessionId, int circuitId, ref double impedance)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingTransmissionLineImpedance(this, SessionList[sessionId], sessionId, circuitId, ref impedance);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// lineLength is forwarded unchanged. This wrapper does not check it against the impedance
        /// or loss set through the neighbouring methods, so any consistency between them is left to
        /// the handler.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineLength(uint sessionId, double lineLength)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingTransmissionLineLength(this, SessionList[sessionId], sessionId, lineLength);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The handler arguments follow the order every getter in this region uses: bridge, session
        /// object, id, circuitId, then the ref output.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineLength(uint sessionId, int circuitId, ref double lineLength)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingTransmissionLineLength(this, SessionList[sessionId], sessionId, circuitId, ref lineLength);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Loss and its frequency are set by two separate wrappers. For a valid session, SendCommit
        /// runs after each, so a commit happens between setting the loss and setting its frequency.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineLoss(uint sessionId, double lineLoss)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingTransmissionLineLoss(this, SessionList[sessionId], sessionId, lineLoss);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// lineLoss is filled by ref for one circuit. A zero in lineLoss after a non-OK rc may
        /// simply be the caller's own initial value, not a reading.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineLoss(uint sessionId, int circuitId, ref double lineLoss)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingTransmissionLineLoss(this, SessionList[sessionId], sessionId, circuitId, ref lineLoss);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// lineLossFrequency is forwarded as a double with no conversion or range check in this
        /// wrapper.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineLossFrequency(uint sessionId, double lineLossFrequency)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingTransmissionLineLossFrequency(this, SessionList[sessionId], sessionId, lineLossFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Same getter shape as the loss read: circuitId picks the circuit and lineLossFrequency
        /// comes back by ref, with rc as the only status.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineLossFrequency(uint sessionId, int circuitId, ref double lineLossFrequency)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingTransmissionLineLossFrequency(this, SessionList[sessionId], sessionId, circuitId, ref lineLossFrequency);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The dielectric choice is a short code and dielectricOtherValue a double. Both travel in
        /// one handler call, so a single SendCommit follows the pair rather than one per value.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(uint sessionId, short dielectric, double dielectricOtherValue)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(this, SessionList[sessionId], sessionId, dielectric, dielectricOtherValue);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Both outputs are ref, and this method writes neither itself. After a failure, each may
        /// still hold the caller's value or whatever the handler wrote before it stopped.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(uint sessionId, int circuitId, ref short dielectric, ref double dielectricOtherValue)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(this, SessionList[sessionId], sessionId, circuitId, ref dielectric, ref dielectricOtherValue);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The path is passed on exactly as given. Null, empty or unreadable paths are the
        /// handler's to judge, and any exception it raises while loading becomes a result code
        /// through HandleException.
        /// </summary>
        public uint LoadEmbeddingDeEmbeddingS2PFile(uint sessionId, string s2pFileNameWithPath)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().LoadEmbeddingDeEmbeddingS2PFile(this, SessionList[sessionId], sessionId, s2pFileNameWithPath);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return(rc);
        }

        /// <summary>
        /// swapPortAssignment is set by a call separate from loading the file. This wrapper does
        /// not enforce any order between LoadEmbeddingDeEmbeddingS2PFile and this setter.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(uint sessionId, bool swapPortAssignment)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(this, SessionList[sessionId], sessionId, swapPortAssignment);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The bool is read for one circuit through circuitId. A false after a non-OK rc may be the
        /// caller's initial value rather than the stored setting.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(uint sessionId, int circuitId, ref bool swapPortAssignment)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(this, SessionList[sessionId], sessionId, circuitId, ref swapPortAssignment);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Takes only the session, with no values. It acts on whatever the earlier set, load and
        /// recall calls left behind, each of which already sent its own commit for a valid session.
        /// </summary>
        public uint ApplyEmbeddingDeEmbedding(uint sessionId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().ApplyEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// fileNameWithPath is forwarded unchanged. Save and RecallEmbeddingDeEmbedding both act on
        /// the session object looked up by sessionId, so a save and a recall meet only if they use
        /// the same id.
        /// </summary>
        public uint SaveEmbeddingDeEmbedding(uint sessionId, string fileNameWithPath)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().SaveEmbeddingDeEmbedding(this,SessionList[sessionId], sessionId, fileNameWithPath);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Recall takes the same kind of path as Save. If the handler throws while reading, the
        /// exception is converted like any other and the session is still committed when it is
        /// valid.
        /// </summary>
        public uint RecallEmbeddingDeEmbedding(uint sessionId, string fileNameWithPath)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().RecallEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId, fileNameWithPath);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return(rc);
        }

        /// <summary>
        /// Switching the feature on and off goes through this one handler method, with enable
        /// forwarded directly.
        /// </summary>
        public uint EnableEmbeddingDeEmbedding(uint sessionId, bool enable)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().EnableEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId, enable);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// isEnabled is the only ref output. As with every getter here, success is reported only
        /// through rc, so a false isEnabled together with a non-OK rc does not mean the feature is
        /// off.
        /// </summary>
        public uint IsEmbeddingDeEmbeddingEnabled(uint sessionId, ref bool isEnabled)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = EmbeddingDeEmbedding.Instance().IsEmbeddingDeEmbeddingEnabled(this, SessionList[sessionId], sessionId, ref isEnabled);
            }
            catch(Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion

        #region CWFrequencyGainCompression Functions

        /// <summary>
        /// selfNormalization is a plain bool handed to the handler. Unlike the embedding setters,
        /// the methods in this region take no circuit or band argument.
        /// </summary>
        public uint SetCWFrequencyGainCompressionSelfNormalization(uint sessionId, bool selfNormalization)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().SetCWFrequencyGainCompressionSelfNormalization(this, SessionList[sessionId], sessionId, selfNormalization);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The gain compression getters pass only the session and the ref value to the handler.
        /// There is no circuitId to pick an entry, in contrast to the embedding getters.
        /// </summary>
        public uint GetCWFrequencyGainCompressionSelfNormalization(uint sessionId, ref bool selfNormalization)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().GetCWFrequencyGainCompressionSelfNormalization(this, SessionList[sessionId], sessionId, ref selfNormalization);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// compressionReference is a short code. The manual reference is a separate double set
        /// through SetCWFrequencyGainCompressionManualCompressionReference, so the two are stored
        /// by different handler calls with a commit after each.
        /// </summary>
        public uint SetCWFrequencyGainCompressionCompressionReference(uint sessionId, short compressionReference)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().SetCWFrequencyGainCompressionCompressionReference(this, SessionList[sessionId], sessionId, compressionReference);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);

        }

        /// <summary>
        /// The short code comes back by ref. On a non-OK rc it may still hold the caller's value,
        /// because this wrapper does not clear it.
        /// </summary>
        public uint GetCWFrequencyGainCompressionCompressionReference(uint sessionId, ref short compressionReference)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().GetCWFrequencyGainCompressionCompressionReference(this, SessionList[sessionId], sessionId, ref compressionReference);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// manualCompressionReference is forwarded with no range check here. Whether it is used
        /// alongside the short reference code is decided in the handler, not in this wrapper.
        /// </summary>
        public uint SetCWFrequencyGainCompressionManualCompressionReference(uint sessionId, double manualCompressionReference)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().SetCWFrequencyGainCompressionManualCompressionReference(this, SessionList[sessionId], sessionId, manualCompressionReference);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the manual reference as a double through ref, with the same status rules as the
        /// other getters.
        /// </summary>
        public uint GetCWFrequencyGainCompressionManualCompressionReference(uint sessionId, ref double manualCompressionReference)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().GetCWFrequencyGainCompressionManualCompressionReference(this, SessionList[sessionId], sessionId, ref manualCompressionReference);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The compression point is forwarded with no conversion here.
        /// </summary>
        public uint SetCWFrequencyGainCompressionCompressionPoint(uint sessionId, double compressionPoint)
        {
            // As with the other setters, no range check happens in this wrapper, so a compression
            // point of 0 or below reaches the handler unchanged.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().SetCWFrequencyGainCompressionCompressionPoint(this, SessionList[sessionId], sessionId, compressionPoint);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// This reads the compression point.
        /// </summary>
        public uint GetCWFrequencyGainCompressionCompressionPoint(uint sessionId, ref double compressionPoint)
        {
            // The handler writes compressionPoint by ref. A value present after a failure may be
            // left over from the caller.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = CWFrequencyGainCompression.Instance().GetCWFrequencyGainCompressionCompressionPoint(this, SessionList[sessionId], sessionId, ref compressionPoint);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion

        #region Triggering Functions

        /// <summary>
        /// The three disable wrappers take only the session. Which signals each one turns off is
        /// decided entirely by its matching handler method.
        /// </summary>
        public uint DisableAllTriggerSignals(uint sessionId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().DisableAllTriggerSignals(this, SessionList[sessionId], sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Same shape as DisableAllTriggerSignals, with one handler call and, for a valid session,
        /// one commit.
        /// </summary>
        public uint DisableAllInputSignals(uint sessionId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().DisableAllInputSignals(this, SessionList[sessionId], sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Disabling inputs and outputs through the two separate wrappers costs two handler calls
        /// and two commits.
        /// </summary>
        public uint DisableAllOutputSignals(uint sessionId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().DisableAllOutputSignals(this, SessionList[sessionId], sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// pxipfiLineIdentifier, signal and signalType are all shorts passed in this order.
        /// Swapping two of them would still compile, so callers must keep the order the signature
        /// shows.
        /// </summary>
        public uint AssignBackPlaneFrontPanelTriggerLineToSignal(uint sessionId, short pxipfiLineIdentifier, short signal, short signalType)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().AssignBackPlaneFrontPanelTriggerLineToSignal(this, SessionList[sessionId], sessionId, pxipfiLineIdentifier, signal, signalType);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Here signal is the input, and the line identifier and signal type come back by ref. This
        /// is the reverse of the assign wrapper above, where all three are inputs.
        /// </summary>
        public uint GetSignalLineAssigment(uint sessionId, short signal, ref short pxipfiLineIdentifier, ref short signalType)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().GetSignalLineAssigment(this, SessionList[sessionId], sessionId, signal, ref pxipfiLineIdentifier, ref signalType);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }                      

            return (rc);
        }

        /// <summary>
        /// triggerSource is a short code forwarded unchanged. This wrapper does not check it
        /// against the line assignments made by AssignBackPlaneFrontPanelTriggerLineToSignal.
        /// </summary>
        public uint SetKrakatoaTriggerSource(uint sessionId, short triggerSource)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().SetKrakatoaTriggerSource(this, SessionList[sessionId], sessionId, triggerSource);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// The trigger source comes back as a short by ref, with rc as the only status.
        /// </summary>
        public uint GetKrakatoaTriggerSource(uint sessionId, ref short triggerSource)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().GetKrakatoaTriggerSource(this, SessionList[sessionId], sessionId, ref triggerSource);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// rc and bSuccessful are separate outputs. An RC_OK rc says the call completed, not what
        /// bSuccessful holds, so callers must check both.
        /// </summary>
        public uint ValidateTriggerConfigurationbeforeHWCommit(uint sessionId, ref bool bSuccessful)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The finally block still sends a commit for a valid session whatever bSuccessful
                // holds, so a failed validation does not hold back SendCommit.
                rc = Triggering.Instance().ValidateTriggerConfigurationbeforeHWCommit(this, SessionList[sessionId], sessionId, ref bSuccessful);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// This wrapper does not run ValidateTriggerConfigurationbeforeHWCommit itself. Any link
        /// between the validation call and the trigger reported here lives in the handler.
        /// </summary>
        public uint GetTriggerthatFailedValidation(uint sessionId, ref short trigger)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = Triggering.Instance().GetTriggerthatFailedValidation(this, SessionList[sessionId], sessionId, ref trigger);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion

        #region MultipleSourceSetup Functions

        /// <summary>
        /// Appends a band with default settings; the middle tier places it after the last band.
        /// </summary>
        public uint AddMultipleSourceSetupDefaultBand(uint sessionId)
        {
            // Takes only the session, with no band number or values. This differs from
            // AddMultipleSourceSetupBand, which names the band and supplies every setting.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().AddMultipleSourceSetupDefaultBand(this, SessionList[sessionId], sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
                        
            return (rc);
        }

        /// <summary>
        /// multiplier is an int in this signature, while ConfigureMultipleSourceSrcReceiver and the
        /// parameter getter use a double. Only whole multipliers such as 2 can be passed to this
        /// wrapper; a value like 1.5 has to go through the configure call.
        /// </summary>
        public uint AddMultipleSourceSetupBand(uint sessionId, short bandNumber, short srcReceiver, double startFrequency, double stopFrequency, bool cwMode, int multiplier, int divisor, double offsetFrequency)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The eight caller values are forwarded in signature order: bandNumber,
                // srcReceiver, both frequencies, cwMode, multiplier, divisor and offsetFrequency.
                rc = MultipleSourceSetup.Instance().AddMultipleSourceSetupBand(this, SessionList[sessionId], sessionId, bandNumber, srcReceiver, startFrequency, stopFrequency, cwMode, multiplier, divisor, offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
           
            return (rc);
        }

        /// <summary>
        /// Configures one source/receiver of a band that already exists.
        /// </summary>
        public uint ConfigureMultipleSourceSrcReceiver(uint sessionId, short bandNumber, short srcReceiver, double startFrequency, double stopFrequency, bool cwMode, double multiplier, int divisor, double offsetFrequency)
        {
            // Unlike the add call, multiplier arrives as a double here, so a value such as 1.5 can
            // be forwarded. divisor stays an int in both.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().ConfigureMultipleSourceSrcReceiver(this, SessionList[sessionId], sessionId, bandNumber, srcReceiver, startFrequency, stopFrequency, cwMode, multiplier, divisor, offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
           
            return (rc);
        }

        /// <summary>
        /// No band number is passed, so the handler chooses which band is removed.
        /// ClearAllMultipleSourceSetupBands is the separate call that removes them all.
        /// </summary>
        public uint DeleteMultipleSourceSetupBand(uint sessionId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().DeleteMultipleSourceSetupBand(this, SessionList[sessionId], sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// This removes every band.
        /// </summary>
        public uint ClearAllMultipleSourceSetupBands(uint sessionId)
        {
            // Like every band change here, this is followed by SendCommit for a valid session.
            // That commit is separate from CommitChangestotheMultipleSourceSetup.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().ClearAllMultipleSourceSetupBands(this, SessionList[sessionId], sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// The handler's commit runs to completion first, and only afterwards does the finally
        /// block call SendCommit on the session. This gives two steps in a fixed order.
        /// </summary>
        public uint CommitChangestotheMultipleSourceSetup(uint sessionId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().CommitChangestotheMultipleSourceSetup(this, SessionList[sessionId],sessionId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
           
            return (rc);
        }

        /// <summary>
        /// activeInactive is a short state code.
        /// </summary>
        public uint SetMultipleSourceInternalSourceOneState(uint sessionId, short activeInactive)
        {
            // activeInactive is forwarded unchanged, with no check here on which short values are
            // allowed.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetMultipleSourceInternalSourceOneState(this, SessionList[sessionId], sessionId, activeInactive);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }
        
        /// <summary>
        /// The ref value is written by the handler.
        /// </summary>
        public uint GetMultipleSourceInternalSourceOneState(uint sessionId, ref short activeInactive)
        {
            // The state comes back by ref. This wrapper's own status is only rc.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultipleSourceInternalSourceOneState(this, SessionList[sessionId], sessionId, ref activeInactive);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        public uint SetMultipleSourceInternalSourceTwoState(uint sessionId, short activeInactive)
        {
            // The two internal sources are set through separate wrappers with the same short
            // parameter. Setting both takes two handler calls and, for a valid session, two
            // commits.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetMultipleSourceInternalSourceTwoState(this, SessionList[sessionId], sessionId, activeInactive);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }
        
        public uint GetMultipleSourceInternalSourceTwoState(uint sessionId, ref short activeInactive)
        {
            // Same shape as the source one getter, but it reads the second source's state through
            // its own handler method.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultipleSourceInternalSourceTwoState(this, SessionList[sessionId], sessionId, ref activeInactive);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// Sets phase inversion for the multiple-source setup; it is not part of any band.
        /// </summary>
        public uint SetMultipleSourcePhaseInversion(uint sessionId, bool phaseInvert)
        {
            // phaseInvert is a bool forwarded unchanged. No band number is involved, unlike the
            // band wrappers above.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetMultipleSourcePhaseInversion(this, SessionList[sessionId], sessionId, phaseInvert);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// phaseInvert keeps the caller's value when the handler fails.
        /// </summary>
        public uint GetMultipleSourcePhaseInversion(uint sessionId, ref bool phaseInvert)
        {
            // The bool comes back by ref, and rc is the only sign of whether the read succeeded.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultipleSourcePhaseInversion(this, SessionList[sessionId], sessionId, ref phaseInvert);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
           
            return (rc);
        }

        /// <summary>
        /// msmOn is forwarded unchanged.
        /// </summary>
        public uint SetMultipleSourceMeasurement(uint sessionId, bool msmOn)
        {
            // msmOn goes to the handler in one call, followed by SendCommit when the session is
            // valid.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().SetMultipleSourceMeasurement(this, SessionList[sessionId], sessionId, msmOn);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// msmOn is true only while multiple-source measurement is on.
        /// </summary>
        public uint GetMultipleSourceMeasurement(uint sessionId, ref bool msmOn)
        {
            // The value comes back by ref. When rc is not RC_OK, the bool says nothing about the
            // measurement state.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultipleSourceMeasurement(this, SessionList[sessionId], sessionId, ref msmOn);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// bandNumber and srcReceiver select the entry. The six ref outputs follow the order
        /// ConfigureMultipleSourceSrcReceiver takes, with multiplier typed as double in both.
        /// </summary>
        public uint GetMultipleSourceSetupBandParameters(uint sessionId, short bandNumber, short srcReceiver, ref double startFrequency, ref double stopFrequency, ref bool cwMode, ref double multiplier, ref int divisor, ref double offsetFrequency)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultipleSourceSetupBandParameters(this, SessionList[sessionId], sessionId, bandNumber, srcReceiver, ref startFrequency, ref stopFrequency, ref cwMode, ref multiplier, ref divisor, ref offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        /// <summary>
        /// The count includes bands not yet committed.
        /// </summary>
        public uint GetMultipleSourceSetupNumberOfBands(uint sessionId, ref int numBands)
        {
            // numBands is an int written by ref. Callers can use it to bound the band numbers they
            // pass to GetMultipleSourceSetupBandParameters.
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = MultipleSourceSetup.Instance().GetMultipleSourceSetupNumberOfBands(this, SessionList[sessionId], sessionId, ref numBands);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            
            return (rc);
        }

        #endregion

        #region FrequencySweepPowerCal Functions

        /// <summary>
        /// numPowerMeters is the count the handler writes. Device ids passed to the later power
        /// meter wrappers are ints as well.
        /// </summary>
        public uint EnumeratePowerMeters(uint sessionId, ref int numPowerMeters)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().EnumeratePowerMeters(this, SessionList[sessionId], sessionId, ref numPowerMeters);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// powerMeterIdentifierString is a ref string, so the handler can replace the caller's
        /// reference. Without a write from the handler, the caller's string, which may be null,
        /// stays as it was.
        /// </summary>
        public uint GetPowerMeterDisplayString(uint sessionId, int powerMeterDeviceId, ref string powerMeterIdentifierString)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().GetPowerMeterDisplayString(this, SessionList[sessionId], sessionId, powerMeterDeviceId, ref powerMeterIdentifierString);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        public uint GetPowerMeterCOMPort(uint sessionId, int powerMeterDeviceId, ref int comPortNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The public name spells COMPort, but the call goes to the handler's
                // GetPowerMeterComPort. The two names differ, so renaming either side must keep
                // this call in step.
                rc = FrequencySweepPowerCal.Instance().GetPowerMeterComPort(this, SessionList[sessionId], sessionId, powerMeterDeviceId, ref comPortNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Both the device id and the port come back by ref from one handler call. The id and port
        /// always arrive together or, after an early failure, neither is written here.
        /// </summary>
        public uint GetCurrentPowerMeterIdComPort(uint sessionId, ref int powerMeterDeviceId, ref int comPortNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;
            try
            {
                rc = FrequencySweepPowerCal.Instance().GetCurrentPowerMeterIdComPort(this, SessionList[sessionId],sessionId, ref powerMeterDeviceId, ref comPortNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Forwards to SetPowerMeterUsingMeterId. The meter can also be chosen by port through
        /// SetPowerMeterCOMPortForPowerCalibration, and each route is a single handler call.
        /// </summary>
        public uint SetPowerMeterIDForPowerCalibration(uint sessionId, int powerMeterDeviceId)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().SetPowerMeterUsingMeterId(this, SessionList[sessionId], sessionId, powerMeterDeviceId);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Forwards to SetPowerMeterUsingCOMPortNumber. comPortNumber is an int with no range check
        /// here, so 0 or negative values reach the handler unchanged.
        /// </summary>
        public uint SetPowerMeterCOMPortForPowerCalibration(uint sessionId, int comPortNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().SetPowerMeterUsingCOMPortNumber(this, SessionList[sessionId], sessionId, comPortNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// power is a float here rather than the double used by the other numeric settings in this
        /// file, and portNumber is a short. Both reach the handler unchanged.
        /// </summary>
        public uint SetFrequencySweepPortPower(uint sessionId, short portNumber, float power)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().SetFrequencySweepPortPower(this, SessionList[sessionId], sessionId, portNumber, power);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// portNumber is an input that picks the port, and power comes back as a float by ref for
        /// that port.
        /// </summary>
        public uint GetFrequencySweepPortPower(uint sessionId, short portNumber, ref float power)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().GetFrequencySweepPortPower(this, SessionList[sessionId], sessionId, portNumber, ref power);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// portNumber is forwarded as a short. This selection is stored by a separate handler call
        /// from the port power setter.
        /// </summary>
        public uint SetFrequencySweepPowerCalPortSelection(uint sessionId, short portNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().SetFrequencySweepPowerCalPortSelection(this, SessionList[sessionId], sessionId, portNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// portNumber is ref here and is filled by the handler, unlike the port power wrappers,
        /// where it is an input.
        /// </summary>
        public uint GetFrequencySweepPowerCalPortSelection(uint sessionId, ref short portNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                rc = FrequencySweepPowerCal.Instance().GetFrequencySweepPowerCalPortSelection(this, SessionList[sessionId], sessionId, ref portNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion

    }
}
