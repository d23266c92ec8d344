/*
 * Feeds hand-built replies straight to CookeILens's decoding methods, with no serial line
 * involved: the D text record, the z and Z shading frames and the d frame. Each test checks the
 * decoded fields of a well-formed reply, then checks that a wrong first character or a truncated
 * reply is rejected. The byte helpers encode values the same way the lens program does: 6-bit
 * groups in printable bytes, big-endian 16-bit words, the two-byte T-stop and the signed entrance
 * pupil.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BeltaTix;
using Xunit;

namespace BeltaTix.Tests
{
    public class DecoderTests
    {
        // A value in 6-bit groups, most significant first, each group in the low bits of a byte.
        private static IEnumerable<byte> Six(int value, int groups) =>
            Enumerable.Range(0, groups).Select(i => (byte)(0x40 | ((value >> (6 * (groups - 1 - i))) & 0x3f)));

        /// <summary>
        /// High byte first. The casts keep two's complement, so -2 becomes 0xFF 0xFE, which is how
        /// the negative distortion values below are carried.
        /// </summary>
        private static IEnumerable<byte> Word(int value) => new[] { (byte)(value >> 8), (byte)value };

        // T-stop as full stop x 10 and tenths: the integer in byte one, its bit 7 and the tenths in byte two.
        private static IEnumerable<byte> TStop(int full, int tenths) =>
            new[] { (byte)(full & 0x7f), (byte)(0x30 | ((full & 0x80) >> 1) | tenths) };

        /// <summary>
        /// The sign sits in bit 0x20 of the first byte, magnitude bits 6 to 9 in its low four bits
        /// and bits 0 to 5 in the second byte, so magnitudes up to 1023 fit; -208 is 3 x 64 + 16,
        /// which gives 0x63 and 0x50.
        /// </summary>
        private static IEnumerable<byte> Signed(int value) =>
            new[] { (byte)(0x40 | (value < 0 ? 0x20 : 0) | ((System.Math.Abs(value) >> 6) & 0x0f)), (byte)(0x40 | (System.Math.Abs(value) & 0x3f)) };

        /// <summary>
        /// Frames end with line feed then carriage return, the same \n\r the text replies end with.
        /// </summary>
        private static readonly byte[] End = { 10, 13 };

        /// <summary>
        /// 74 characters: the marker, seven focus digits, then the T, t, Z, H, N, F, V, E and z
        /// fields and the S-prefixed serial. The parameter lets a test swap the marker.
        /// </summary>
        internal static string DRecord(char first = 'D') =>
            first + "0002500" + "T0336" + "t2.8+5" + "Z0000" + "H0027100" + "N0001800" + "F0004200" + "V040.5" + "E0120" + "z0000" + "SBT0012345";

        [Fact]
        public void DRecordIsSplitAtItsMarkers()
        {
            var dataset = new LensData.LensStatus();

            Assert.True(CookeILens.DatasetForResponse_D(DRecord(), ref dataset));

            Assert.True(dataset.CompatibleWithCooke);
            Assert.Equal("0002500", dataset.ActualFocusDistance);
            Assert.Equal("0336", dataset.ActualApertureSetting);
            Assert.Equal("2.8+5", dataset.ActualApertureSettingConventional);
            Assert.Equal("0027100", dataset.HyperfocalSetting);
            Assert.Equal("040.5", dataset.HorizontalFieldOfView);
            Assert.Equal("BT0012345", dataset.LensSerialNumber);
        }

        [Fact]
        public void DRecordWithAWrongMarkerOrTooShortIsRejectedAndKeepsTheFields()
        {
            var dataset = new LensData.LensStatus();
            // A first, valid decode fills the fields, so the rejection below can be shown to leave
            // them in place.
            CookeILens.DatasetForResponse_D(DRecord(), ref dataset);

            Assert.False(CookeILens.DatasetForResponse_D(DRecord('X'), ref dataset));
            Assert.False(dataset.CompatibleWithCooke);
            Assert.Equal(DRecord('X'), dataset.CompleteCommand);
            Assert.Equal("0002500", dataset.ActualFocusDistance);

            // 73 characters is one short of the full record.
            Assert.False(CookeILens.DatasetForResponse_D(DRecord().Substring(0, 73), ref dataset));
            Assert.False(dataset.CompatibleWithCooke);
        }

        /// <summary>
        /// 37 bytes in the z layout: marker, focus in four groups, T-stop pair, field of view in
        /// two groups, signed pupil, six shading words and six distortion words, then the end
        /// bytes.
        /// </summary>
        private static byte[] ZFrame(char first, int focus, int ep, int[] shading, int[] distortion) =>
            new[] { (byte)first }.Concat(Six(focus, 4)).Concat(TStop(28, 5)).Concat(Six(405, 2)).Concat(Signed(ep))
                .Concat(shading.SelectMany(Word)).Concat(distortion.SelectMany(Word)).Concat(End).ToArray();

        [Fact]
        public void ZdFrameIsDecoded()
        {
            var dataset = new LensData.ShadingDistortionData();
            // The negative pupil and negative distortion words check that the sign survives both
            // encodings.
            byte[] frame = ZFrame('z', 3000, -208, new[] { 1000, 980, 930, 850, 790, 700 }, new[] { 0, -2, -8, -15, -21, -30 });

            Assert.True(CookeILens.DatasetForResponse_Zd(frame, ref dataset));

            Assert.True(dataset.CompatibleWithCooke);
            Assert.Equal(3000, dataset.iFocusDistance);
            Assert.Equal(28, dataset.iApertureTStopInteger);
            Assert.Equal(5, dataset.iApertureTStopIntegerFraction);
            Assert.Equal(405, dataset.iHorizontalFieldOfView);
            Assert.Equal(-208, dataset.iEntrancePupilPosition);
            Assert.Equal(new[] { 1000, 980, 930, 850, 790, 700 }, dataset.iShadingData);
            Assert.Equal(new[] { 0, -2, -8, -15, -21, -30 }, dataset.iDistortionData);
        }

        [Fact]
        public void ZdFrameWithAnotherFirstByteOrTooShortIsRejected()
        {
            var dataset = new LensData.ShadingDistortionData();
            // 'Z' opens the Zd1 frame, so a frame in the Zd layout that starts with it must be
            // refused.
            byte[] frame = ZFrame('Z', 3000, 120, new int[6], new int[6]);

            Assert.False(CookeILens.DatasetForResponse_Zd(frame, ref dataset));
            Assert.False(dataset.CompatibleWithCooke);
            Assert.Null(dataset.iShadingData);

            Assert.False(CookeILens.DatasetForResponse_Zd(frame.Take(20).ToArray(), ref dataset));
        }

        [Fact]
        public void Zd1FrameIsDecoded()
        {
            var dataset = new LensData.FocalShadingDistortionData();
            int[] heights = { 0, 50, 100, 150, 180, 214, 250 };
            // 70 bytes in the Zd1 layout. The lone byte 25 after the two-group focal length is
            // read as hundredths, giving 50.25. A T-stop of 140 needs bit 7, so it lands as 0x0C
            // in byte one and 0x70 in byte two. Heights are tenths of a millimetre, so 214 reads
            // as 21.4.
            byte[] frame = new[] { (byte)'Z' }.Concat(Six(50, 2)).Concat(new[] { (byte)25 }).Concat(Six(9999999, 4)).Concat(TStop(140, 0))
                .Concat(Six(27100, 4)).Concat(Six(1800, 4)).Concat(Six(4200, 4)).Concat(Six(405, 2)).Concat(Signed(120))
                .Concat(heights.SelectMany(h => Six(h, 2))).Concat(new[] { 1000, 990, 960, 900, 850, 780, 700 }.SelectMany(Word))
                .Concat(new[] { 0, -1, -4, -9, -13, -18, -25 }.SelectMany(Word)).Concat(End).ToArray();

            Assert.True(CookeILens.DatasetForResponse_Zd1(frame, ref dataset));

            Assert.Equal(50.25f, dataset.fFocalLength);
            Assert.Equal(9999999, dataset.iFocusDistance);
            Assert.Equal(140, dataset.iApertureTStopInteger);
            Assert.Equal(27100, dataset.iHyperfocalSetting);
            Assert.Equal(120, dataset.iEntrancePupilPosition);
            Assert.Equal(new[] { 0f, 5f, 10f, 15f, 18f, 21.4f, 25f }, dataset.fImageHeights);
            Assert.Equal(-25, dataset.iDistortionData[6]);
            Assert.Equal(700, dataset.iShadingData[6]);

            // 60 of the 70 bytes.
            Assert.False(CookeILens.DatasetForResponse_Zd1(frame.Take(60).ToArray(), ref dataset));
            Assert.False(dataset.CompatibleWithCooke);
        }

        /// <summary>
        /// 41 bytes in the d layout. Six(336, 2) is the T-stop x 100 and Six(517, 2) the normalised
        /// zoom; the character before the serial is a parameter, so a V can replace the S.
        /// </summary>
        private static byte[] KdFrame(char axisSource) =>
            new[] { (byte)'d' }.Concat(Six(2500, 4)).Concat(Six(336, 2)).Concat(TStop(28, 5)).Concat(Six(0, 2))
                .Concat(Six(27100, 4)).Concat(Six(1800, 4)).Concat(Six(4200, 4)).Concat(Six(405, 2)).Concat(Signed(-120))
                .Concat(Six(517, 2)).Concat(Encoding.ASCII.GetBytes(axisSource + "BT0012345")).Concat(End).ToArray();

        [Fact]
        public void KdFrameIsDecodedAndAShortOneReportsALostLink()
        {
            // No data passes over this port; the frames go straight to the decoder, which here is
            // an instance method because it raises serialConnectionLost.
            var lens = new CookeILens("/dev/nonexistent-port");
            int lost = 0;
            lens.serialConnectionLost += (s, e) => lost++;
            var dataset = new LensData.RawLensStatus();

            lens.DatasetForResponse_Kd(KdFrame('S'), ref dataset);

            Assert.Equal(0, lost);
            Assert.True(dataset.CompatibleWithCooke);
            Assert.Equal(2500, dataset.iFocusDistance);
            Assert.Equal(336, dataset.iApertureValue);
            Assert.Equal(28, dataset.iApertureTStopInteger);
            Assert.Equal(-120, dataset.iEntrancePupilPosition);
            Assert.Equal(517, dataset.iNormalizedZoomValue);
            Assert.Equal("BT0012345", dataset.sLensSerialNumberASCII);

            // 30 of the 41 bytes: the short frame raises serialConnectionLost once and leaves the
            // fields from the last good frame.
            lens.DatasetForResponse_Kd(KdFrame('S').Take(30).ToArray(), ref dataset);

            Assert.Equal(1, lost);
            Assert.Equal(2500, dataset.iFocusDistance);
        }

        [Fact]
        public void KdFrameInVoltageFormHasNoNormalizedZoom()
        {
            var lens = new CookeILens("/dev/nonexistent-port");
            var dataset = new LensData.RawLensStatus();

            // With V before the serial, the frame is not taken as Cooke-compatible and the zoom
            // field reports no support.
            lens.DatasetForResponse_Kd(KdFrame('V'), ref dataset);

            Assert.False(dataset.CompatibleWithCooke);
            Assert.Equal(0, dataset.iNormalizedZoomValue);
            Assert.Equal("Not supported by lens firmware", dataset.sNormalizedZoomValue);
        }
    }
}
