/*
 * Tests the trigger routing, gain-compression settings, and power-meter and frequency-sweep setup
 * through BridgeClass. Each test builds its own bridge, opens a session for a product id through
 * Open, writes settings and reads them back, then checks that unknown codes get a nonzero status
 * and leave earlier choices unchanged. Each test ends by closing its session. The power-meter test
 * sets the static simulated meter list before it opens its session.
 */
using System;
using AC_MiddleTierPublic;
using DorvaRio;
using Xunit;

namespace DorvaRio.Tests
{
    /// <summary>
    /// The Triggering, FrequencySweepPowerCal and CWFrequencyGainCompression
    /// handlers, through BridgeClass as a host calls it.
    /// </summary>
    public class HandlerTests
    {
        /// <summary>
        /// Product ids passed to GetSessionId; the trigger-source calls accept only a session
        /// opened with the second one.
        /// </summary>
        const uint Vesuvius = 0x74D5;
        const uint Krakatoa = 0x75EF;

        /// <summary>
        /// Opens a session for the given product and fails the test unless the status is 0.
        /// </summary>
        static uint Open(BridgeClass bridge, uint productId)
        {
            uint sessionId = 0;
            Assert.Equal(0u, bridge.GetSessionId(0, productId, "", 0, 0, true, ref sessionId));
            return sessionId;
        }

        [Fact]
        public void CWFrequencyGainCompression()
        {
            BridgeClass bridge = new BridgeClass();
            uint session = Open(bridge, Vesuvius);
            bool selfNormalization = false;
            short reference = -1;
            double manualReference = 0, compressionPoint = 0;

            // The codes 2, 0, 1 are set in that order, so 1 is the value left in place for the
            // refused-code checks below.
            foreach (short code in new short[] { 2, 0, 1 })
            {
                Assert.Equal(0u, bridge.SetCWFrequencyGainCompressionCompressionReference(session, code));
                Assert.Equal(0u, bridge.GetCWFrequencyGainCompressionCompressionReference(session, ref reference));
                Assert.Equal(code, reference);
            }
            Assert.Equal(0u, bridge.SetCWFrequencyGainCompressionSelfNormalization(session, true));
            Assert.Equal(0u, bridge.SetCWFrequencyGainCompressionManualCompressionReference(session, 12.5));
            Assert.Equal(0u, bridge.SetCWFrequencyGainCompressionCompressionPoint(session, 0.5));
            Assert.Equal(0u, bridge.GetCWFrequencyGainCompressionSelfNormalization(session, ref selfNormalization));
            Assert.Equal(0u, bridge.GetCWFrequencyGainCompressionManualCompressionReference(session, ref manualReference));
            Assert.Equal(0u, bridge.GetCWFrequencyGainCompressionCompressionPoint(session, ref compressionPoint));
            Assert.True(selfNormalization);
            Assert.Equal(12.5, manualReference);
            Assert.Equal(0.5, compressionPoint);

            // A reference code out of range is refused and leaves the setting as it was.
            Assert.NotEqual(0u, bridge.SetCWFrequencyGainCompressionCompressionReference(session, 3));
            Assert.NotEqual(0u, bridge.SetCWFrequencyGainCompressionCompressionReference(session, -1));
            Assert.Equal(0u, bridge.GetCWFrequencyGainCompressionCompressionReference(session, ref reference));
            // 1 is the last valid code from the loop, so the refused writes of 3 and -1 changed
            // nothing.
            Assert.Equal(1, reference);
            // session + 1 is not an open session on this bridge, so even a getter is refused.
            Assert.NotEqual(0u, bridge.GetCWFrequencyGainCompressionCompressionReference(session + 1, ref reference));
            Assert.Equal(0u, bridge.CloseSession(session));
        }

        [Fact]
        public void TriggerLinesSignalsAndSource()
        {
            BridgeClass bridge = new BridgeClass();
            uint session = Open(bridge, Krakatoa);
            short line = 0, type = 0, source = -1;

            // Signal 0 in on line 3, signal 5 out on line 7; moving signal 0 frees line 3.
            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 3, 0, 0));
            // The arguments are line, signal, then type (0 for input, 1 for output), as the
            // read-back pairs show.
            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 7, 5, 1));
            Assert.Equal(0u, bridge.GetSignalLineAssigment(session, 5, ref line, ref type));
            Assert.Equal((7, 1), (line, type));
            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 4, 0, 0));
            Assert.Equal(0u, bridge.GetSignalLineAssigment(session, 0, ref line, ref type));
            Assert.Equal((4, 0), (line, type));

            // Disabling the inputs unroutes signal 0 only; disabling all unroutes signal 5 too.
            Assert.Equal(0u, bridge.DisableAllInputSignals(session));
            Assert.Equal(0u, bridge.GetSignalLineAssigment(session, 0, ref line, ref type));
            // An unrouted signal reads back as the pair (-1, -1).
            Assert.Equal((-1, -1), (line, type));
            Assert.Equal(0u, bridge.GetSignalLineAssigment(session, 5, ref line, ref type));
            Assert.Equal((7, 1), (line, type));
            Assert.Equal(0u, bridge.DisableAllOutputSignals(session));
            Assert.Equal(0u, bridge.GetSignalLineAssigment(session, 5, ref line, ref type));
            Assert.Equal((-1, -1), (line, type));
            // Signal 1 is routed again as an input so that DisableAllTriggerSignals has something
            // to clear.
            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 2, 1, 0));
            Assert.Equal(0u, bridge.DisableAllTriggerSignals(session));
            Assert.Equal(0u, bridge.GetSignalLineAssigment(session, 1, ref line, ref type));
            Assert.Equal((-1, -1), (line, type));

            // Each of 2, 1, 0 is accepted and read back; 3 is refused below.
            foreach (short code in new short[] { 2, 1, 0 })
            {
                Assert.Equal(0u, bridge.SetKrakatoaTriggerSource(session, code));
                Assert.Equal(0u, bridge.GetKrakatoaTriggerSource(session, ref source));
                Assert.Equal(code, source);
            }

            // Unknown line, signal, type or source codes are refused.
            Assert.NotEqual(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 8, 0, 0));
            Assert.NotEqual(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, -1, 0, 0));
            Assert.NotEqual(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 0, 99, 0));
            Assert.NotEqual(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 0, 0, 2));
            Assert.NotEqual(0u, bridge.GetSignalLineAssigment(session, -1, ref line, ref type));
            Assert.NotEqual(0u, bridge.SetKrakatoaTriggerSource(session, 3));
            Assert.NotEqual(0u, bridge.DisableAllTriggerSignals(session + 1));
            Assert.Equal(0u, bridge.CloseSession(session));

            // The trigger source is Krakatoa's only.
            uint vesuvius = Open(bridge, Vesuvius);
            // Both set and get return status 1007 on a session for the other product.
            Assert.Equal(1007u, bridge.SetKrakatoaTriggerSource(vesuvius, 1));
            Assert.Equal(1007u, bridge.GetKrakatoaTriggerSource(vesuvius, ref source));
            Assert.Equal(0u, bridge.CloseSession(vesuvius));
        }

        [Fact]
        public void TwoSignalsOnOneLineFailValidation()
        {
            BridgeClass bridge = new BridgeClass();
            uint session = Open(bridge, Krakatoa);
            bool passed = false;
            short failed = 0;

            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 1, 2, 0));
            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 6, 3, 1));
            Assert.Equal(0u, bridge.ValidateTriggerConfigurationbeforeHWCommit(session, ref passed));
            Assert.True(passed);
            Assert.Equal(0u, bridge.GetTriggerthatFailedValidation(session, ref failed));
            Assert.Equal(-1, failed);

            // Signal 4 joins signal 2 on line 1: it is the one that fails.
            Assert.Equal(0u, bridge.AssignBackPlaneFrontPanelTriggerLineToSignal(session, 1, 4, 1));
            Assert.Equal(0u, bridge.ValidateTriggerConfigurationbeforeHWCommit(session, ref passed));
            Assert.False(passed);
            Assert.Equal(0u, bridge.GetTriggerthatFailedValidation(session, ref failed));
            Assert.Equal(4, failed);
            Assert.Equal(0u, bridge.CloseSession(session));
        }

        [Fact]
        public void PowerMetersAndFrequencySweepPowerCalSetup()
        {
            // Two simulated meters given as (id, display string, COM port): id 1 on port 3 and id
            // 2 on port 7, as the reads below confirm.
            PowerMeters.SetSimulatedPowerMeters((1, "Power meter A", 3), (2, "Power meter B", 7));
            BridgeClass bridge = new BridgeClass();
            uint session = Open(bridge, Krakatoa);
            int count = 0, comPort = 0, meterId = 0;
            string display = null;
            float power = 0;
            short port = -1;

            Assert.Equal(0u, bridge.EnumeratePowerMeters(session, ref count));
            Assert.Equal(2, count);
            Assert.Equal(0u, bridge.GetPowerMeterDisplayString(session, 2, ref display));
            Assert.Equal("Power meter B", display);
            Assert.Equal(0u, bridge.GetPowerMeterCOMPort(session, 1, ref comPort));
            Assert.Equal(3, comPort);
            // Choosing meter 2 by id also yields COM port 7, and choosing COM port 3 next switches
            // to meter 1, so the id and port stay paired either way.
            Assert.Equal(0u, bridge.SetPowerMeterIDForPowerCalibration(session, 2));
            Assert.Equal(0u, bridge.GetCurrentPowerMeterIdComPort(session, ref meterId, ref comPort));
            Assert.Equal((2, 7), (meterId, comPort));
            Assert.Equal(0u, bridge.SetPowerMeterCOMPortForPowerCalibration(session, 3));
            Assert.Equal(0u, bridge.GetCurrentPowerMeterIdComPort(session, ref meterId, ref comPort));
            Assert.Equal((1, 3), (meterId, comPort));

            // Port powers are kept per port; -5.5 and 3.25 are exact in float, so the equality
            // checks can compare them directly.
            Assert.Equal(0u, bridge.SetFrequencySweepPortPower(session, 1, -5.5f));
            Assert.Equal(0u, bridge.SetFrequencySweepPortPower(session, 2, 3.25f));
            Assert.Equal(0u, bridge.GetFrequencySweepPortPower(session, 1, ref power));
            Assert.Equal(-5.5f, power);
            Assert.Equal(0u, bridge.GetFrequencySweepPortPower(session, 2, ref power));
            Assert.Equal(3.25f, power);
            // Setting 2 and then 1 leaves selection 1, which the refused port-3 selection below
            // must not change.
            foreach (short selected in new short[] { 2, 1 })
            {
                Assert.Equal(0u, bridge.SetFrequencySweepPowerCalPortSelection(session, selected));
                Assert.Equal(0u, bridge.GetFrequencySweepPowerCalPortSelection(session, ref port));
                Assert.Equal(selected, port);
            }

            // Unknown meter id or COM port, and port 3, are refused; the choices made stay.
            Assert.NotEqual(0u, bridge.SetPowerMeterIDForPowerCalibration(session, 9));
            Assert.NotEqual(0u, bridge.SetPowerMeterCOMPortForPowerCalibration(session, 9));
            Assert.NotEqual(0u, bridge.GetPowerMeterDisplayString(session, 9, ref display));
            Assert.Equal(0u, bridge.GetCurrentPowerMeterIdComPort(session, ref meterId, ref comPort));
            Assert.Equal((1, 3), (meterId, comPort));
            Assert.NotEqual(0u, bridge.SetFrequencySweepPortPower(session, 3, 0f));
            Assert.NotEqual(0u, bridge.GetFrequencySweepPortPower(session, 3, ref power));
            Assert.NotEqual(0u, bridge.SetFrequencySweepPowerCalPortSelection(session, 3));
            Assert.Equal(0u, bridge.GetFrequencySweepPowerCalPortSelection(session, ref port));
            Assert.Equal(1, port);
            // An id that was never opened is refused even for enumeration.
            Assert.NotEqual(0u, bridge.EnumeratePowerMeters(session + 1, ref count));
            Assert.Equal(0u, bridge.CloseSession(session));
        }
    }
}
