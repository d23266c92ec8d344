/*
 * Checks the extra curves that the shading and distortion charts gain from a metadata file for the
 * lens type. After Zd on the shared line, the charts hold series for the apertures and distances
 * around the lens's own, with legends and points taken from the file. A lens whose type name has
 * no file keeps those series empty.
 */
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using BeltaTix.GUI;
using Xunit;

namespace BeltaTix.Tests
{
    /// <summary>The neighbouring metadata curves drawn beside the lens's own shading and distortion.</summary>
    public class MetadataOverlayTests
    {
        /// <summary>
        /// Both charts sit in child windows that MainWindow keeps in private fields.
        /// </summary>
        private static Chart Shading(Viewer viewer) => viewer.Get<ShadingWindow>("shadingWindow").chartShading;

        private static Chart Distortion(Viewer viewer) => viewer.Get<DistortionWindow>("distortionWindow").chartDistortion;

        [Fact]
        public void TheShippedFileOfTheLensTypeGivesTheNeighbouringCurves()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                viewer.Choose("CommandSelectExtended", "Zd");

                // The lens's own curve is labelled with its aperture and distance. The
                // neighbouring apertures below and above, T2.83 and T4, are labelled with 2000 mm.
                Assert.Equal("T3.36 (3000 mm)", Shading(viewer).Series["Shading"].LegendText);
                Series previous = Shading(viewer).Series["ShadingOfPrevAperture"];
                Series next = Shading(viewer).Series["ShadingOfNextAperture"];
                Assert.Equal("T2.83 (2000 mm)", previous.LegendText);
                Assert.Equal("T4 (2000 mm)", next.LegendText);
                // The neighbour's points use the six image heights, and its percentages come from
                // the file; both are compared through FloatTolerance.
                Assert.Equal(new[] { 0, 5, 10, 15, 18, 21.4 }, previous.Points.Select(p => p.XValue), new FloatTolerance());
                Assert.Equal(new[] { 100, 97.7, 90.8, 79.4, 70.3, 58.0 }, previous.Points.Select(p => p.YValues[0]), new FloatTolerance());
                Assert.True(previous.IsVisibleInLegend && next.IsVisibleInLegend);

                Assert.Equal("3000 mm", Distortion(viewer).Series["Distortion"].LegendText);
                Assert.Equal("2000 mm", Distortion(viewer).Series["DistortionOfPrevDistance"].LegendText);
                Assert.Equal("5000 mm", Distortion(viewer).Series["DistortionOfNextDistance"].LegendText);
                Assert.Equal(new[] { 0, -0.93, -3.71, -8.35, -12.03, -17.0 },
                    Distortion(viewer).Series["DistortionOfNextDistance"].Points.Select(p => p.YValues[0]), new FloatTolerance());
            }
        }

        [Fact]
        public void ALensTypeWithoutAFileShowsItsOwnCurvesAlone()
        {
            // A separate line reporting the type name OtherLens50 keeps the shared lens's type
            // unchanged for the other tests.
            using (var line = new Line("/dev/ttyUSB93", "--type-name", "OtherLens50"))
            using (var viewer = new Viewer(line.Port))
            {
                viewer.Choose("CommandSelectExtended", "Zd");

                Assert.Equal(6, Shading(viewer).Series["Shading"].Points.Count);
                Assert.Empty(Shading(viewer).Series["ShadingOfPrevAperture"].Points);
                Assert.Empty(Shading(viewer).Series["ShadingOfNextAperture"].Points);
                Assert.Empty(Distortion(viewer).Series["DistortionOfPrevDistance"].Points);
                Assert.Empty(Distortion(viewer).Series["DistortionOfNextDistance"].Points);
            }
        }

        // The file's numbers pass through float on their way to the chart.
        private class FloatTolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Values within 1e-4 count as equal, so a float such as 21.4 (stored as about
            /// 21.3999996) matches the double literal.
            /// </summary>
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-4;

            /// <summary>
            /// A constant hash keeps the comparer consistent with Equals, since two values within
            /// the tolerance can differ in every bit.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }
    }
}
