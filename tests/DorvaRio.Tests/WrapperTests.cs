/*
 * Tests that drive BridgeClass the way the host does: open a session, set values through the
 * wrapper calls, then read them back and check both the status codes and the values. Each test
 * gets its session through Open and closes it in a finally block, and any temporary files are
 * deleted there too. A status of 0 means success. Failures are expected as nonzero statuses, not
 * exceptions. Save and recall are checked by comparing the reloaded state with the same helper
 * (AssertCircuits or AssertSegments) used before saving, either in a second session or after
 * clearing the table.
 */
using System;
using System.IO;
using DorvaRio;
using Xunit;

namespace DorvaRio.Tests
{
    /// <summary>
    /// The handler methods reached through the wrappers in
    /// BridgeClass.cs, called as the host calls them.
    /// </summary>
    public class WrapperTests
    {
        /// <summary>
        /// Passed by Open as the second argument of every session request; the tests rely on it
        /// only to get a session back with status 0.
        /// </summary>
        const uint Krakatoa = 0x75EF;

        // Host codes: segment tables, span types, multiple-source receivers, embed types, dielectrics.
        const short ByFrequency = 0, ByIndex = 1;
        const short SpanRange = 1, SpanStep = 2;
        const short S11 = 1, S21 = 2;
        const short Embed = 0, Deembed = 1;
        const short Teflon = 1, Other = 4;

        /// <summary>
        /// Asserts a status of 0 before returning, so a test that cannot get a session stops there.
        /// The id comes back through the ref parameter, and every caller closes it in its finally
        /// block.
        /// </summary>
        static uint Open(BridgeClass bridge)
        {
            uint sessionId = 0;
            Assert.Equal(0u, bridge.GetSessionId(0, Krakatoa, "", 0, 0, true, ref sessionId));
            return sessionId;
        }

        /// <summary>
        /// Puts the name, an underscore and a 32-digit hex GUID (format "N" has no hyphens) into
        /// the temp directory with a .txt ending, so repeated or concurrent runs never share a
        /// file.
        /// </summary>
        static string TempFile(string name)
        {
            return Path.Combine(Path.GetTempPath(), name + "_" + Guid.NewGuid().ToString("N") + ".txt");
        }

        [Fact]
        public void EmbeddingCircuitsAddReadSaveRecall()
        {
            string path = TempFile("ede_circuits");
            // ChangeExtension swaps the .txt ending for .s2p and keeps the unique name.
            string s2p = Path.ChangeExtension(TempFile("ede"), ".s2p");
            // A minimal Touchstone two-port file: a comment line, an option line (GHz,
            // S-parameters, real/imaginary pairs, 50 ohm reference), and one point at 1 GHz giving
            // S11, S21, S12 and S22 in that order.
            File.WriteAllLines(s2p, new[] { "! two-port", "# GHZ S RI R 50", "1 0.1 0 0.9 0 0.9 0 0.1 0" });
            BridgeClass bridge = new BridgeClass();
            uint first = Open(bridge);
            // Stays 0 until the second Open runs, so the finally block closes it only if that call
            // happened.
            uint second = 0;
            try
            {
                // The handler keeps one pending circuit for the whole process: the first add takes
                // whatever another caller left, the second has nothing set and is refused.
                bridge.AddEmbeddingDeEmbeddingTwoPortNetwork(first, -1);
                Assert.Equal(EmbeddingResultCode.EmbeddingDeEmbeddingNotInitializedInBridge, bridge.AddEmbeddingDeEmbeddingTwoPortNetwork(first, -1));

                // Circuit 7: port 2, embed, L and C, Teflon line, S2P file, swapped. Port 3 and a missing file are refused.
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingPortConfig(first, 2));
                // The refused port 3 does not replace the 2 set just before, because
                // AssertCircuits later reads port 2 for circuit 7.
                Assert.NotEqual(0u, bridge.SetEmbeddingDeEmbeddingPortConfig(first, 3));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbedding(first, Embed));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingLCircuitInductance(first, 1.5e-9));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingCCircuitCapacitance(first, 2.2e-12));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(first, Teflon, 0));
                Assert.Equal(0u, bridge.LoadEmbeddingDeEmbeddingS2PFile(first, s2p));
                // The failed load comes after a good one, and circuit 7 is still added with status
                // 0 below.
                Assert.NotEqual(0u, bridge.LoadEmbeddingDeEmbeddingS2PFile(first, s2p + ".missing"));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(first, true));
                // The id passed to Add is the key that every later getter uses for this circuit's
                // settings.
                Assert.Equal(0u, bridge.AddEmbeddingDeEmbeddingTwoPortNetwork(first, 7));
                bool swap = false;
                Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(first, 7, ref swap));
                Assert.True(swap);

                // Circuit 8: port 1, an unknown embed code (stored as de-embed), R, other dielectric.
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingPortConfig(first, 1));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbedding(first, 5));
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingRCircuitResistance(first, 50.0));
                // The second argument is a custom value that pairs with the Other code; with
                // Teflon above, 0 was passed and is not reported back.
                Assert.Equal(0u, bridge.SetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(first, Other, 3.3));
                Assert.Equal(0u, bridge.AddEmbeddingDeEmbeddingTwoPortNetwork(first, 8));

                AssertCircuits(bridge, first);
                short port = 1;
                // Circuit 99 was never added, so both getters return InvalidCircuitId rather than
                // a value.
                Assert.Equal(EmbeddingResultCode.InvalidCircuitId, bridge.GetEmbeddingDeEmbeddingPortConfig(first, 99, ref port));
                short type = Embed;
                Assert.Equal(EmbeddingResultCode.InvalidCircuitId, bridge.GetEmbeddingDeEmbedding(first, 99, ref type));
                // A session never opened gives a status, from the file's wrappers and the wired ones.
                Assert.NotEqual(0u, bridge.SetEmbeddingDeEmbeddingLCircuitInductance(first + 100, 1e-9));
                Assert.NotEqual(0u, bridge.SetEmbeddingDeEmbeddingPortConfig(first + 100, 1));

                // The saved file holds circuits 7 and 8 from the first session.
                Assert.Equal(0u, bridge.SaveEmbeddingDeEmbedding(first, path));
                second = Open(bridge);
                // A new session does not see circuit 7. Circuits are held per session, unlike the
                // single pending circuit, so only the recall below brings them back.
                Assert.Equal(EmbeddingResultCode.InvalidCircuitId, bridge.GetEmbeddingDeEmbeddingPortConfig(second, 7, ref port));
                Assert.Equal(0u, bridge.RecallEmbeddingDeEmbedding(second, path));
                AssertCircuits(bridge, second);
            }
            finally
            {
                bridge.CloseSession(first);
                if (second != 0)
                {
                    bridge.CloseSession(second);
                }
                // File.Delete does not throw when the file is missing, so cleanup still runs if
                // the test failed before writing.
                File.Delete(path);
                File.Delete(s2p);
            }
        }

        /// <summary>
        /// Each out variable starts at a value that differs from the expected one, so a getter that
        /// writes nothing fails the check. Called once per session to show that recall restores the
        /// same values.
        /// </summary>
        static void AssertCircuits(BridgeClass bridge, uint sessionId)
        {
            short port = 0, type = -1, dielectric = -1;
            double value = 0, otherValue = -1;

            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingPortConfig(sessionId, 7, ref port));
            Assert.Equal(2, port);
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbedding(sessionId, 7, ref type));
            Assert.Equal(Embed, type);
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingLCircuitInductance(sessionId, 7, ref value));
            Assert.Equal(1.5e-9, value);
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingCCircuitCapacitance(sessionId, 7, ref value));
            Assert.Equal(2.2e-12, value);
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(sessionId, 7, ref dielectric, ref otherValue));
            Assert.Equal(Teflon, dielectric);
            // The -1 preset survives because, for Teflon, the getter leaves the custom value
            // untouched.
            Assert.Equal(-1, otherValue);

            // Reset so that the check for circuit 8 depends on the getter writing the port.
            port = 0;
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingPortConfig(sessionId, 8, ref port));
            Assert.Equal(1, port);
            // type still holds Embed from circuit 7, so reading Deembed shows the getter wrote it.
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbedding(sessionId, 8, ref type));
            Assert.Equal(Deembed, type);
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingRCircuitResistance(sessionId, 8, ref value));
            Assert.Equal(50.0, value);
            // dielectric still holds Teflon and otherValue holds -1, so Other and 3.3 show that
            // both were written.
            Assert.Equal(0u, bridge.GetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(sessionId, 8, ref dielectric, ref otherValue));
            Assert.Equal(Other, dielectric);
            Assert.Equal(3.3, otherValue);
        }

        [Fact]
        public void MultipleSourceBandsAndSources()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            try
            {
                // Clearing first keeps bands left by earlier calls out of the count checked below.
                Assert.Equal(0u, bridge.ClearAllMultipleSourceSetupBands(sessionId));
                Assert.Equal(0u, bridge.AddMultipleSourceSetupDefaultBand(sessionId));
                // Band 1 is added and its receiver S21 configured in one call.
                Assert.Equal(0u, bridge.AddMultipleSourceSetupBand(sessionId, 1, S21, 1e9, 2e9, true, 2, 3, 1e6));
                Assert.Equal(0u, bridge.CommitChangestotheMultipleSourceSetup(sessionId));
                int numBands = 0;
                Assert.Equal(0u, bridge.GetMultipleSourceSetupNumberOfBands(sessionId, ref numBands));
                // The default band plus band 1 give two bands once the changes are committed.
                Assert.Equal(2, numBands);
                double start = 0, stop = 0, multiplier = 0, offset = 0;
                bool cwMode = false;
                int divisor = 0;
                Assert.Equal(0u, bridge.GetMultipleSourceSetupBandParameters(sessionId, 1, S21, ref start, ref stop, ref cwMode, ref multiplier, ref divisor, ref offset));
                // The boxed values must match by type: 2.0 is a double for the multiplier and 3 an
                // int for the divisor, because an int 2 would not equal a boxed double.
                Assert.Equal(new object[] { 1e9, 2e9, true, 2.0, 3, 1e6 }, new object[] { start, stop, cwMode, multiplier, divisor, offset });
                // Band numbers are zero-based: band 2 of two is out of range.
                Assert.Equal(1022u, bridge.GetMultipleSourceSetupBandParameters(sessionId, 2, S21, ref start, ref stop, ref cwMode, ref multiplier, ref divisor, ref offset));
                // An id not returned by Open here gives a nonzero status instead of a count.
                Assert.NotEqual(0u, bridge.GetMultipleSourceSetupNumberOfBands(sessionId + 1, ref numBands));

                // S11 of band 1 gets its own equation; a divisor of 0 is refused and 5 stays.
                int factor = 0;
                Assert.Equal(0u, bridge.SetMultiplier(sessionId, 1, S11, 4));
                Assert.Equal(0u, bridge.SetDivisor(sessionId, 1, S11, 5));
                Assert.Equal(0u, bridge.SetOffsetFrequency(sessionId, 1, S11, 5e6));
                // The refused 0 leaves the divisor unchanged, so GetDivisor below still reads 5.
                Assert.Equal(1101u, bridge.SetDivisor(sessionId, 1, S11, 0));
                Assert.Equal(0u, bridge.GetMultiplier(sessionId, 1, S11, ref factor));
                Assert.Equal(4, factor);
                Assert.Equal(0u, bridge.GetDivisor(sessionId, 1, S11, ref factor));
                Assert.Equal(5, factor);
                Assert.Equal(0u, bridge.GetOffsetFrequency(sessionId, 1, S11, ref offset));
                Assert.Equal(5e6, offset);

                // The start frequency goes to the last band, band 1, whose S21 keeps its equation.
                Assert.Equal(0u, bridge.SetStartFrequency(sessionId, 1.5e9));
                Assert.Equal(0u, bridge.GetMultipleSourceSetupBandParameters(sessionId, 1, S21, ref start, ref stop, ref cwMode, ref multiplier, ref divisor, ref offset));
                // Only the start changes from 1e9 to 1.5e9. Multiplier 2, divisor 3 and offset 1e6
                // show that the S11 settings (4, 5, 5e6) did not reach S21.
                Assert.Equal(new object[] { 1.5e9, 2e9, true, 2.0, 3, 1e6 }, new object[] { start, stop, cwMode, multiplier, divisor, offset });
            }
            finally
            {
                bridge.CloseSession(sessionId);
            }
        }

        [Fact]
        public void SegmentTablesByFrequencyAndIndexSaveRecall()
        {
            string path = TempFile("segment_table");
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            try
            {
                // Both tables are cleared so that the counts below are exactly the segments added
                // here: two by frequency and one by index.
                Assert.Equal(0u, bridge.ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(sessionId, ByFrequency));
                Assert.Equal(0u, bridge.ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(sessionId, ByIndex));
                Assert.Equal(0u, bridge.AddFrequencyOrIndexBasedSegmentedSweepSegment(sessionId, ByFrequency));
                Assert.Equal(0u, bridge.AddFrequencyOrIndexBasedSegmentedSweepSegment(sessionId, ByFrequency));
                Assert.Equal(0u, bridge.AddFrequencyOrIndexBasedSegmentedSweepSegment(sessionId, ByIndex));

                // Segment 0 sweeps a range: F2 is its stop frequency.
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(sessionId, 0, ByFrequency, SpanRange));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(sessionId, 0, ByFrequency, 1e9));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(sessionId, 0, ByFrequency, 2e9));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(sessionId, 0, ByFrequency, 101));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepIFBW(sessionId, 0, ByFrequency, 1000.0));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepAveraging(sessionId, 0, ByFrequency, 4));
                // Sets the source power of port 2 on segment 0; AssertSegments reads the same port
                // back.
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(sessionId, 0, ByFrequency, 2, -5.5f));
                // Segment 1 steps: F2 is its step size; then CW mode sends F1 to the CW frequency.
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(sessionId, 1, ByFrequency, SpanStep));
                // F2 is set before CW mode is switched on, because reading F2 of a CW segment is
                // refused further down.
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(sessionId, 1, ByFrequency, 1e6));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepCWMode(sessionId, 1, ByFrequency, true));
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(sessionId, 1, ByFrequency, 3e9));
                // The index table is a separate table.
                Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(sessionId, 0, ByIndex, 11));

                // AssertSegments turns CW mode off for segment 1 and then back on, so the table is
                // in CW mode again when it is saved below.
                AssertSegments(bridge, sessionId);
                short count = 0;
                int points = 0;
                Assert.Equal(0u, bridge.QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(sessionId, ByIndex, ref count));
                Assert.Equal(1, count);
                Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(sessionId, 0, ByIndex, ref points));
                Assert.Equal(11, points);

                // Save, clear, recall: the frequency table comes back from the file.
                Assert.Equal(0u, bridge.SaveFrequencyOrIndexBasedSegmentedSweepConfiguration(sessionId, ByFrequency, path));
                Assert.Equal(0u, bridge.ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(sessionId, ByFrequency));
                Assert.Equal(0u, bridge.QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(sessionId, ByFrequency, ref count));
                Assert.Equal(0, count);
                Assert.Equal(0u, bridge.RecallFrequencyOrIndexBasedSegmentedSweepConfiguration(sessionId, ByFrequency, path));
                // Because CW mode was on when the table was saved, the recalled segment 1 passes
                // the CW checks, and leaving CW mode brings back the step settings from the file.
                AssertSegments(bridge, sessionId);

                // Mistakes: a segment past the end, and F2 of a CW segment, give a status, not a throw.
                Assert.NotEqual(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(sessionId, 5, ByFrequency, ref points));
                Assert.NotEqual(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepIFBW(sessionId, 2, ByFrequency, 10.0));
                Assert.NotEqual(0u, bridge.DeleteFrequencyOrIndexBasedSegmentedSweepSegment(sessionId, ByFrequency, 9));
                double f2 = 0;
                Assert.NotEqual(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(sessionId, 1, ByFrequency, ref f2));
                // An id not returned by Open here gives a nonzero status.
                Assert.NotEqual(0u, bridge.QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(sessionId + 1, ByFrequency, ref count));

                // Deleting segment 0 leaves one segment in the frequency table.
                Assert.Equal(0u, bridge.DeleteFrequencyOrIndexBasedSegmentedSweepSegment(sessionId, ByFrequency, 0));
                Assert.Equal(0u, bridge.QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(sessionId, ByFrequency, ref count));
                Assert.Equal(1, count);
            }
            finally
            {
                bridge.CloseSession(sessionId);
                File.Delete(path);
            }
        }

        /// <summary>
        /// cwMode starts true, so segment 0's false result shows that the getter wrote it. The
        /// other outputs start at 0, which is never an expected value.
        /// </summary>
        static void AssertSegments(BridgeClass bridge, uint sessionId)
        {
            short count = 0, span = 0, averages = 0;
            double f1 = 0, f2 = 0, ifbw = 0;
            int points = 0;
            float power = 0;
            bool cwMode = true;

            Assert.Equal(0u, bridge.QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(sessionId, ByFrequency, ref count));
            // Two segments: the range segment 0 and the CW segment 1.
            Assert.Equal(2, count);

            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepCWMode(sessionId, 0, ByFrequency, ref cwMode));
            Assert.False(cwMode);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(sessionId, 0, ByFrequency, ref span));
            Assert.Equal(SpanRange, span);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(sessionId, 0, ByFrequency, ref f1));
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(sessionId, 0, ByFrequency, ref f2));
            // Arrays compare element by element, so F1 and F2 are checked in a single assertion.
            Assert.Equal(new[] { 1e9, 2e9 }, new[] { f1, f2 });
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(sessionId, 0, ByFrequency, ref points));
            Assert.Equal(101, points);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepIFBW(sessionId, 0, ByFrequency, ref ifbw));
            Assert.Equal(1000.0, ifbw);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepAveraging(sessionId, 0, ByFrequency, ref averages));
            Assert.Equal(4, averages);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(sessionId, 0, ByFrequency, 2, ref power));
            Assert.Equal(-5.5f, power);

            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepCWMode(sessionId, 1, ByFrequency, ref cwMode));
            // cwMode was false after segment 0, so true here comes from the getter.
            Assert.True(cwMode);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(sessionId, 1, ByFrequency, ref f1));
            // In CW mode F1 reads back as the CW frequency set after CW mode was switched on.
            Assert.Equal(3e9, f1);
            // Leaving CW mode brings back the step type and the step size stored before it.
            Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepCWMode(sessionId, 1, ByFrequency, false));
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(sessionId, 1, ByFrequency, ref span));
            Assert.Equal(SpanStep, span);
            Assert.Equal(0u, bridge.GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(sessionId, 1, ByFrequency, ref f2));
            Assert.Equal(1e6, f2);
            // Restores CW mode so the table ends as it started, which the save and the second call
            // rely on.
            Assert.Equal(0u, bridge.SetFrequencyOrIndexBasedSegmentedSweepCWMode(sessionId, 1, ByFrequency, true));
        }
    }
}
