/*
 * Drives calibration flows through a BridgeClass instance against a session that the constructor
 * opens and Dispose closes. xUnit builds a new instance of this class for each test, so each test
 * gets its own bridge and session. Each test starts an operation, then polls status getters until
 * a done or complete flag turns true or a time limit passes, and finally asserts the outcome
 * flags. Every bridge call returns a uint status where 0 means accepted; the last test checks that
 * bad codes, paths and session ids give a nonzero status. The power tests install simulated meters
 * through PowerMeters before a meter is chosen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AC_MiddleTierPublic;
using DorvaRio;
using Xunit;

namespace DorvaRio.Tests
{
    /// <summary>
    /// Calibrations driven through BridgeClass as a host calls it, on a simulated
    /// Krakatoa session.
    /// </summary>
    public class CalibrationTests : IDisposable
    {
        /// <summary>
        /// Product id handed to GetSessionId when the constructor opens the session.
        /// </summary>
        private const uint Krakatoa = 0x75EF;

        // Host codes (see the calibration wrappers in BridgeClass.cs).
        private const short Port1 = 1;
        private const short Port2 = 2;
        /// <summary>
        /// Path code for the S12 path; the transmission and LRX calls take it where a path is
        /// expected, and the last test shows that a single port in its place is refused.
        /// </summary>
        private const short PathS12 = 12;
        private const uint StandardOpen = 4;      // CalStandardModel.Open
        private const uint StandardShort = 5;     // CalStandardModel.Short
        private const uint TrueThru = 0;          // GetAppropriateAutocalThruType
        private const uint PowerSweep = 0;        // PowerCalibrationType.PowerSweep
        private const uint FrequencySweep = 1;    // PowerCalibrationType.FrequencySweep
        private const uint ReferenceReceiver = 0; // MeasChannelEnum.Reference

        /// <summary>
        /// A fresh bridge for each test, since xUnit creates a new instance of this class per test.
        /// </summary>
        private readonly BridgeClass bridge = new BridgeClass();
        private readonly uint session;

        /// <summary>
        /// Opens the session that every test uses; the id comes back through the ref argument, and
        /// a nonzero status fails the test before its body runs.
        /// </summary>
        public CalibrationTests()
        {
            uint id = 0;
            Assert.Equal(0u, bridge.GetSessionId(0, Krakatoa, "", 0, 0, true, ref id));
            session = id;
        }

        /// <summary>
        /// xUnit calls this after each test, so the session from the constructor is closed even
        /// when the test's assertions have failed.
        /// </summary>
        public void Dispose()
        {
            bridge.CloseSession(session);
        }

        /// <summary>Polls a Get… flag until it is true or the time is up.</summary>
        private bool PollFlag(Func<uint, bool, (uint, bool)> get, int timeoutMs = 10000)
        {
            // The getter receives the session and false, and returns the status together with the
            // flag the bridge wrote, because the lambda's ref value can only leave it through the
            // tuple.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                (uint status, bool value) = get(session, false);
                // A nonzero status fails at once instead of being retried.
                Assert.Equal(0u, status);
                if (value)
                {
                    return true;
                }
                // With the 10 ms pause and the default 10000 ms limit, the loop makes up to
                // roughly a thousand polls before it returns false.
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>
        /// Each measurement in the first test is followed by this wait, so each true result is read
        /// after that measurement's start call.
        /// </summary>
        private bool StandardDone()
        {
            return PollFlag((s, v) => (bridge.GetIsLastRFStandardMeasurementDone(s, ref v), v));
        }

        [Fact]
        public void RFStandards_MeasuredThenReportedDone()
        {
            // A status of 0 only means the measurement was started; the finished state is checked
            // separately through StandardDone.
            Assert.Equal(0u, bridge.MeasureRFCalReflectionStandard(session, Port1, StandardOpen));
            Assert.True(StandardDone());

            Assert.Equal(0u, bridge.MeasureRFCalReflectionStandard(session, Port2, StandardShort));
            Assert.True(StandardDone());

            Assert.Equal(0u, bridge.MeasureRfCalTransmissionStandard(session, PathS12, TrueThru));
            Assert.True(StandardDone());

            Assert.Equal(0u, bridge.MeasureRFCalIsolationStandard(session, PathS12));
            Assert.True(StandardDone());

            // LRX: device 1 line on S12, then device 2 match on port 2.
            Assert.Equal(0u, bridge.MeasureLRXLineMatch(session, PathS12, 0, 0, 0));
            Assert.True(StandardDone());
            // Here the path argument is 0 and the port argument carries Port2, the reverse of the
            // LRX call above.
            Assert.Equal(0u, bridge.MeasureLRXLineMatch(session, 0, Port2, 1, 1));
            Assert.True(StandardDone());
        }

        [Fact]
        public void AutomaticCalibration_PromptsAnsweredUntilPassed()
        {
            // The same connector on both ports makes it an adapter-removal calibration.
            Assert.Equal(0u, bridge.SetConnectorType(session, Port1, 0));
            Assert.Equal(0u, bridge.SetConnectorType(session, Port2, 0));
            Assert.Equal(0u, bridge.BeginCalibration(session));

            // Each pass checks every prompt in turn (flip, port-2 connection, thru, isolation),
            // answers any that is raised, then reads completion; the 20000 ms limit ends the loop
            // if completion never arrives.
            bool complete = false, flipped = false, thruConnected = false;
            Stopwatch watch = Stopwatch.StartNew();
            while (!complete && watch.ElapsedMilliseconds < 20000)
            {
                // One flag serves every prompt getter, and each call overwrites it before it is
                // tested.
                bool flag = false;
                Assert.Equal(0u, bridge.GetFlipModule(session, ref flag));
                if (flag) { flipped = true; Assert.Equal(0u, bridge.ContinueAdapterRemovalCalAfterFlippingModule(session)); }
                Assert.Equal(0u, bridge.GetConnectACModuleToPort2(session, ref flag));
                if (flag) { Assert.Equal(0u, bridge.ContinueCalibrationAfterACModulePort2Connection(session)); }
                Assert.Equal(0u, bridge.GetConnectTrueThru(session, ref flag));
                if (flag) { thruConnected = true; Assert.Equal(0u, bridge.ContinueCalibrationWithTrueThru(session)); }
                Assert.Equal(0u, bridge.GetConnectIsolation(session, ref flag));
                if (flag) { Assert.Equal(0u, bridge.ContinueCalibrationWithIsolation(session)); }

                Assert.Equal(0u, bridge.GetAutoCalComplete(session, ref complete));
                Thread.Sleep(10);
            }

            // flipped and thruConnected prove that those two prompts were raised at least once;
            // the port-2 and isolation prompts are answered when seen but are not required.
            Assert.True(complete);
            Assert.True(flipped);
            Assert.True(thruConnected);
            bool passed = false;
            Assert.Equal(0u, bridge.GetAutoCalibrationPassed(session, ref passed));
            Assert.True(passed);
        }

        [Theory]
        [InlineData(PowerSweep)]
        [InlineData(FrequencySweep)]
        public void PowerCalibration_RunsToCompleteAndSuccessful(uint calType)
        {
            // One simulated meter with id 1 and COM port 3, so that choosing id 1 on the next line
            // finds it.
            PowerMeters.SetSimulatedPowerMeters((1, "Power meter A", 3));
            Assert.Equal(0u, bridge.SetPowerMeterIDForPowerCalibration(session, 1));
            Assert.Equal(0u, bridge.PerformPowerCalibration(session, Port1, calType));
            // A second run while this one goes is refused.
            Assert.Equal(1005u, bridge.PerformPowerCalibration(session, Port1, calType));

            bool complete = false;
            // inProgress starts true, so the loop ends only when the type's complete flag is set
            // and the in-progress flag has also cleared.
            bool inProgress = true;
            Stopwatch watch = Stopwatch.StartNew();
            while ((!complete || inProgress) && watch.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(10);
                // calType picks the getter: PowerSweep reads the linear flag and FrequencySweep
                // reads the flatness flag.
                Assert.Equal(0u, calType == PowerSweep
                    ? bridge.GetLinearPowerCalibrationComplete(session, ref complete)
                    : bridge.GetFlatnessPowerCalibrationComplete(session, ref complete));
                Assert.Equal(0u, bridge.GetPowerCalInProgress(session, ref inProgress));
            }
            Assert.True(complete);
            Assert.False(inProgress);

            bool successful = false, connectivityGood = false, inRange = false;
            // Starting at -1 means that a getter which wrote nothing would fail the check that the
            // percentage is 0 after completion.
            float percentage = -1;
            Assert.Equal(0u, calType == PowerSweep
                ? bridge.GetLinearPowerCalibrationSuccessful(session, ref successful)
                : bridge.GetFlatnessPowerCalibrationSuccessful(session, ref successful));
            Assert.Equal(0u, bridge.GetPowerMeterCheckConnectivityGood(session, ref connectivityGood));
            Assert.Equal(0u, bridge.GetCalibrationInPowerMeterFrequencyRange(session, ref inRange));
            Assert.Equal(0u, bridge.GetPowerCalibrationPercentageCompleted(session, ref percentage));
            Assert.True(successful);
            Assert.True(connectivityGood);
            Assert.True(inRange);
            Assert.Equal(0f, percentage);
        }

        [Fact]
        public void PowerCalibration_AbortEndsItUnsuccessful()
        {
            PowerMeters.SetSimulatedPowerMeters((1, "Power meter A", 3));
            Assert.Equal(0u, bridge.SetPowerMeterIDForPowerCalibration(session, 1));
            Assert.Equal(0u, bridge.PerformPowerCalibration(session, Port2, PowerSweep));
            // Abort takes the same port and type as the start; the run still reports complete, but
            // with successful and inProgress both false.
            Assert.Equal(0u, bridge.AbortPowerCalibration(session, Port2, PowerSweep));

            Assert.True(PollFlag((s, v) => (bridge.GetLinearPowerCalibrationComplete(s, ref v), v)));
            bool successful = true, inProgress = true;
            Assert.Equal(0u, bridge.GetLinearPowerCalibrationSuccessful(session, ref successful));
            Assert.Equal(0u, bridge.GetPowerCalInProgress(session, ref inProgress));
            Assert.False(successful);
            Assert.False(inProgress);
        }

        [Fact]
        public void ReceiverIFCalibrationAndTriggerSelftest_Pass()
        {
            // WaitForReceiverCalibrationCompletion takes a 5000 argument and reports completion
            // through complete, so no polling loop is used here.
            Assert.Equal(0u, bridge.PerformReceiverCalibration(session, ReferenceReceiver, Port1, Port2));
            bool complete = false;
            Assert.Equal(0u, bridge.WaitForReceiverCalibrationCompletion(session, 5000, ref complete));
            Assert.True(complete);
            bool successful = false;
            Assert.Equal(0u, bridge.IsReceiverCalibrationSuccessful(session, Port1, ReferenceReceiver, ref successful));
            Assert.True(successful);

            Assert.Equal(0u, bridge.PerformIFCalibration(session));
            // This test reads no separate complete flag for the IF calibration; polling the
            // successful flag serves as the wait.
            Assert.True(PollFlag((s, v) => (bridge.GetIFCalibrationSuccessful(s, ref v), v)));

            bool passed = false;
            Assert.Equal(0u, bridge.PerformTriggerSelftest(session, ref passed));
            Assert.True(passed);
        }

        [Fact]
        public void UnknownCodes_AreRejectedWithStatus()
        {
            // Reflection standard: a kit kind (Mechanical, 0) and a code past the enum; port 3.
            Assert.NotEqual(0u, bridge.MeasureRFCalReflectionStandard(session, Port1, 0));
            Assert.NotEqual(0u, bridge.MeasureRFCalReflectionStandard(session, Port1, 99));
            Assert.NotEqual(0u, bridge.MeasureRFCalReflectionStandard(session, 3, StandardOpen));
            // Transmission: a single port is no path; thru type 5 unknown.
            Assert.NotEqual(0u, bridge.MeasureRfCalTransmissionStandard(session, Port1, TrueThru));
            Assert.NotEqual(0u, bridge.MeasureRfCalTransmissionStandard(session, PathS12, 5));
            Assert.NotEqual(0u, bridge.MeasureLRXLineMatch(session, PathS12, Port1, 0, 9));

            // Power calibration: Unassigned (2) and an unknown type start nothing.
            Assert.NotEqual(0u, bridge.PerformPowerCalibration(session, Port1, 2));
            Assert.NotEqual(0u, bridge.PerformPowerCalibration(session, Port1, 7));
            // inProgress starts true, so this proves that the getter cleared it after the two
            // refused starts.
            bool inProgress = true;
            Assert.Equal(0u, bridge.GetPowerCalInProgress(session, ref inProgress));
            Assert.False(inProgress);
            // With no meter chosen, a run ends not successful and the connectivity check fails.
            Assert.Equal(0u, bridge.PerformPowerCalibration(session, Port1, PowerSweep));
            Assert.True(PollFlag((s, v) => (bridge.GetLinearPowerCalibrationComplete(s, ref v), v)));
            bool successful = true, connectivityGood = true;
            Assert.Equal(0u, bridge.GetLinearPowerCalibrationSuccessful(session, ref successful));
            Assert.Equal(0u, bridge.GetPowerMeterCheckConnectivityGood(session, ref connectivityGood));
            Assert.False(successful);
            Assert.False(connectivityGood);

            Assert.NotEqual(0u, bridge.PerformReceiverCalibration(session, 9, Port1, Port2));
            Assert.NotEqual(0u, bridge.PerformReceiverCalibration(session, ReferenceReceiver, Port1, 3));

            // Recall: empty path, and a file that does not exist.
            string missing = Path.Combine(Path.GetTempPath(), "dorvario-missing-" + Guid.NewGuid().ToString("N") + ".cal");
            Assert.NotEqual(0u, bridge.RecallSetupAndCal(session, ""));
            Assert.NotEqual(0u, bridge.RecallSetupAndCal(session, missing));
            Assert.NotEqual(0u, bridge.RecallFlatnessPowerCal(session, missing));

            // A session never opened.
            bool flag = false;
            // An id this test never opened; both a start call and a getter refuse it.
            Assert.NotEqual(0u, bridge.BeginCalibration(session + 1000));
            Assert.NotEqual(0u, bridge.GetAutoCalComplete(session + 1000, ref flag));
        }
    }
}
