/*
 * Tests MetadataParser and the lookups of Metadata and MetadataHelper on a small text file held in
 * a constant. The parser groups blocks by aperture and then by distance, and it stores INF as
 * float.MaxValue. shadingData and distortionData pick the keys near a requested distance or
 * aperture. The helper lookups nearestKey and nearestKeys are also checked on their own against a
 * short sorted array.
 */
using System;
using System.Linq;
using BeltaTix.Logic;
using Xunit;

namespace BeltaTix.Tests
{
    public class MetadataTests
    {
        // Two apertures, each with INF first and then 1000 mm and 3000 mm; a finite distance
        // before any INF block and a malformed line are passed over.
        private const string File =
            "[OO'];2000\n" +
            "9.9;50.0;-80.0;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "[OO'];INF\n" +
            "2.83;50.1;-80.2;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "10.0;-1.1;-1.0;-0.9;90.0;10.0\n" +
            "[OO'];1000\n" +
            "2.83;50.3;-80.1;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "10.0;-2.1;-2.0;-1.9;88.0;10.0\n" +
            "[OO'];3000\n" +
            "2.83;50.2;-80.1;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "10.0;-3.1;-3.0;-2.9;89.0;10.0\n" +
            "unexpected line\n" +
            "[OO'];INF\n" +
            "4;50.1;-80.2;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "10.0;-1.1;-1.0;-0.9;95.0;10.0\n" +
            "[OO'];1000\n" +
            "4;50.3;-80.1;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "10.0;-2.1;-2.0;-1.9;93.0;10.0\n" +
            "[OO'];3000\n" +
            "4;50.2;-80.1;40.0\n" +
            "0.0;0.0;0.0;0.0;100.0;0.0\n" +
            "10.0;-3.1;-3.0;-2.9;94.0;10.0\n";

        [Fact]
        public void ParseFilesEachDistanceUnderTheApertureOfItsInfBlock()
        {
            // The 2000 block that comes before any INF block is dropped, so 2.83 holds exactly
            // 1000, 3000 and INF (float.MaxValue) in ascending order. In the 4/3000 block, the row
            // 10.0;-3.1;-3.0;-2.9;94.0;10.0 gives image height 10, green distortion -3.0 and
            // shading 94.
            Metadata metadata = MetadataParser.parse("DemoPrime50", File);

            Assert.Equal("DemoPrime50", metadata.lensTypeName);
            Assert.Equal(new[] { 2.83f, 4f }, metadata.data.Keys);
            Assert.Equal(new[] { 1000f, 3000f, float.MaxValue }, metadata.data[2.83f].Keys);
            MetadataBlock block = metadata.data[4f][3000f];
            Assert.Equal(4f, block.aperture);
            Assert.Equal(50.2f, block.actualFocalLength);
            Assert.Equal(new[] { 0f, 10f }, block.imageHeight);
            Assert.Equal(-3.0f, block.distortion[1].Green);
            Assert.Equal(94f, block.shading[1]);
        }

        [Fact]
        public void ParseRejectsAMalformedNumber()
        {
            // A distance that is neither INF nor a number, here "far", ends the parse with
            // FormatException.
            Assert.Throws<FormatException>(() => MetadataParser.parse("x", "[OO'];far\n"));
        }

        [Fact]
        public void ShadingDataTakesTheNearestDistanceAndTheAperturesAroundTheCurrentOne()
        {
            Metadata metadata = MetadataParser.parse("DemoPrime50", File);

            // 2500 lies between 1000 and 3000 and is closer to 3000, so 3000 is picked. 3.36 lies
            // between apertures 2.83 and 4, so both are returned, and 2.83 carries its shading of
            // 100 and 89 at 3000 mm.
            var inside = metadata.shadingData(2500f, 3.36f);
            Assert.Equal(3000f, inside.Item1);
            Assert.Equal(new[] { 2.83f, 4f }, inside.Item2.Select(t => t.Item1));
            Assert.Equal(new[] { 100f, 89f }, inside.Item2[0].Item3);

            // At INF with aperture 8, which lies beyond the last key, only aperture 4 is returned.
            var beyond = metadata.shadingData(float.MaxValue, 8f);
            Assert.Equal(float.MaxValue, beyond.Item1);
            Assert.Equal(new[] { 4f }, beyond.Item2.Select(t => t.Item1));
        }

        [Fact]
        public void DistortionDataGivesTheGreenChannelOfTheDistancesAround()
        {
            Metadata metadata = MetadataParser.parse("DemoPrime50", File);

            // 2000 lies between 1000 and 3000, so both distances are returned; the 1000 block's
            // green values are 0 and -2 at image heights 0 and 10. 500 lies below every distance
            // and yields just 1000.
            var inside = metadata.distortionData(2000f);
            Assert.Equal(new[] { 1000f, 3000f }, inside.Select(t => t.Item1));
            Assert.Equal(new[] { 0f, -2f }, inside[0].Item3);
            Assert.Equal(new[] { 0f, 10f }, inside[1].Item2);

            Assert.Equal(new[] { 1000f }, metadata.distortionData(500f).Select(t => t.Item1));
        }

        [Fact]
        public void NearestKeysFindThePairAroundOrTheEndKey()
        {
            float[] keys = { 1f, 2f, 4f };

            // For 3, the pair around it is 2 and 4. A value equal to a key other than the first
            // gives that key with the one below it. Values outside the range give the end key
            // alone, and an empty array throws.
            Assert.Equal(new[] { 2f, 4f }, MetadataHelper.nearestKeys(ref keys, 3f));
            Assert.Equal(new[] { 2f, 4f }, MetadataHelper.nearestKeys(ref keys, 4f));
            Assert.Equal(new[] { 1f }, MetadataHelper.nearestKeys(ref keys, 0.5f));
            Assert.Equal(new[] { 4f }, MetadataHelper.nearestKeys(ref keys, 5f));

            float[] none = new float[0];
            Assert.Throws<ArgumentException>(() => MetadataHelper.nearestKeys(ref none, 1f));
        }

        [Fact]
        public void NearestKeyPicksTheCloserNeighbourAndTheUpperOnATie()
        {
            float[] keys = { 1f, 2f, 4f };

            // 3 is equally far from 2 and 4 and gets the upper key, 4. 2.4 is closer to 2, and -7
            // lies below all keys and gets 1.
            Assert.Equal(4f, MetadataHelper.nearestKey(ref keys, 3f));
            Assert.Equal(2f, MetadataHelper.nearestKey(ref keys, 2.4f));
            Assert.Equal(1f, MetadataHelper.nearestKey(ref keys, -7f));
        }
    }
}
