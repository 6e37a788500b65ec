/*
 * Tests the raw cycle builder, which fabricates acquisition cycles from a group layout and a seed
 * number so that the same seed gives the same content. One group of two A-scans, four points each
 * and three C-scans per A-scan drives all the expected values; content starts at the seed and
 * counts up per A-scan, C-scan and encoder. The tests also copy a cycle through a cloned
 * descriptor, and they check the layout rules enforced by the builder and by the per-context
 * C-scan view.
 */
using System;
using System.Linq;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.DataLayerToolbox.RawCycleData;
using Xunit;

namespace Minoza.DataLayerToolbox.Tests
{
    public class RawCycleTests
    {
        /// <summary>
        /// Shared layout: 2 A-scans × 4 points = 8 amplitude samples, and 2 × 3 = 6 C-scans, as
        /// CountEverything reports.
        /// </summary>
        private static readonly Group[] Groups =
        {
            new Group { AscanCount = 2, AscanPointCount = 4, CscanCountPerAscan = 3 },
        };

        [Fact]
        public void BuilderMakesARepeatableCycleThatReadsBackAsBuilt()
        {
            Assert.Equal("[Ascans: 2, Ascan points: 8, Cscans: 6, Tfm: 0, Tfm points: 0]",
                RawCycleDataBuilder.CountEverything(Groups).ToString());

            // Encoder ids start at firstEncoderId, so the two encoders get ids 5 and 6.
            var builder = new RawCycleDataBuilder(Groups, encoderCount: 2, firstEncoderId: 5);
            var cycle = builder.CreateRawCycle(5);

            var ascans = cycle.Descriptor.AscanDescriptors.DiscreteMemoryZones;
            Assert.Equal(new uint[] { 0, 1 }, ascans.Select(zone => zone[0].ContextId));
            Assert.All(ascans, zone => Assert.Equal(4u, zone[0].SampleQuantity));
            Assert.Equal(new uint[] { 5, 6 }, cycle.Descriptor.EncodersDescriptor.DiscreteMemoryZones.Select(zone => zone[0].EncoderId));

            // Each A-scan is filled with the seed plus its index: A-scan 0 holds four 5s and
            // A-scan 1 holds four 6s.
            Assert.Equal(new short[] { 5, 5, 5, 5, 6, 6, 6, 6 }, Read(cycle.AscanAmplitude16));
            Assert.Equal(5e-7f, cycle.AscanData.DiscreteMemoryZones[0][0].AbsoluteStart);
            // C-scan peaks count up from the seed across all six C-scans, 5 through 10.
            Assert.Equal(new[] { 5, 6, 7, 8, 9, 10 }, cycle.CscanData.DiscreteMemoryZones.Select(zone => zone[0].Peak));
            // For seed 5 the encoder positions are 10 and 11, one apart per encoder.
            Assert.Equal(new[] { 10, 11 }, cycle.Encoders.DiscreteMemoryZones.Select(zone => zone[0].Position));
            Assert.Equal(1ul, cycle.DigitalInput.InputsMask);

            // RawCscanPerContext regroups the six C-scans by context, three per A-scan, so zone 1
            // holds the second A-scan's peaks 8, 9 and 10.
            var perContext = cycle.RawCscanPerContext();
            Assert.Equal(2, perContext.DiscreteMemoryZones.Count);
            Assert.Equal(new[] { 8, 9, 10 }, Enumerable.Range(0, 3).Select(i => perContext.DiscreteMemoryZones[1][i].Peak));

            // The same seed reproduces the same content and a different seed changes the
            // amplitudes; the copy test relies on this.
            var again = builder.CreateRawCycle(5);
            Assert.True(again.AscanAmplitude16.ContentEquals(cycle.AscanAmplitude16));
            Assert.True(again.CscanData.ContentEquals(cycle.CscanData));
            Assert.False(builder.CreateRawCycle(6).AscanAmplitude16.ContentEquals(cycle.AscanAmplitude16));
        }

        [Fact]
        public void CycleCopiesIntoAnotherCycle()
        {
            var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(7, changeConfigId: true);

            // The copy gets a cloned descriptor and is filled separately with the same seed, so
            // equal content shows the fill depends only on the descriptor and the seed.
            var copy = new RawCycleDataImpl(RawCycleDescriptorImpl.Factory.CloneFrom(cycle.Descriptor));
            RawCycleDataBuilder.FillRawCycleData(copy, 7);

            // With changeConfigId set, the config id follows the seed, and Information carries the
            // same id as the descriptor.
            Assert.Equal(7u, copy.Descriptor.ConfigId.NotStoppingAcquisition);
            Assert.Equal(copy.Descriptor.ConfigId, copy.Information.ConfigId);
            Assert.True(copy.Descriptor.CscanDescriptors.ContentEquals(cycle.Descriptor.CscanDescriptors));
            Assert.True(copy.AscanAmplitude16.ContentEquals(cycle.AscanAmplitude16));
            Assert.True(copy.AscanData.ContentEquals(cycle.AscanData));
            Assert.True(copy.CscanData.ContentEquals(cycle.CscanData));
            Assert.True(copy.Encoders.ContentEquals(cycle.Encoders));
        }

        [Fact]
        public void CscansMustComeThreeGatesPerContext()
        {
            var builder = new RawCycleDataBuilder(new[] { new Group { AscanCount = 1, AscanPointCount = 2, CscanCountPerAscan = 2 } });
            // Two C-scans per A-scan is not the three the per-context view needs, so that view
            // throws even though the builder accepted the layout.
            Assert.Throws<Exception>(() => builder.CreateRawCycle(1).RawCscanPerContext());
            // The builder refuses an encoder count of four when it is constructed.
            Assert.Throws<ArgumentException>(() => new RawCycleDataBuilder(Groups, encoderCount: 4));
        }

        /// <summary>
        /// Flattens a zone collection into one array in zone order, sized by TotalCount.
        /// </summary>
        private static short[] Read(BaseUtil.Net.MemoryZone.IMemoryZoneCollection<short> zones)
        {
            var values = new short[zones.TotalCount];
            zones.CopyTo(values);
            return values;
        }
    }
}
