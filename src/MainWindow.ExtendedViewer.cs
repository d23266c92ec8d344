/*
 * Reads one of four extended lens data sets and shows it in the extended grid and in two chart
 * windows. ProcessExtendedCommandsViewer picks the data set from the layout string
 * gsDataGridViewExtendedIsSetUp. Zd and Zd1 are fetched with a SendCommand call and Zc and Zc1
 * with a ReadCommand call, and the result is stored on lensDataSet before it is displayed. The
 * grid rows must already exist in the matching layout, because the code only overwrites rows by
 * index. After filling the grid, it sets the complete-command label, replots the shading and
 * distortion series and, when metadata is present, passes focus distance and aperture to the two
 * polynomial-drawing methods.
 */
namespace BeltaTix
{
    using global::BeltaTix.GUI;
    using global::BeltaTix.Logic;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;

    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs one fetch-and-display cycle for the extended viewer. Nothing happens unless a
        /// command is selected in CommandSelectExtended and the connection flag is set. Once both
        /// hold, the grid is refreshed at the end even if the layout string matches no case, or if
        /// the connection flag drops during the exchange; in those cases the earlier cell values
        /// stay on screen.
        /// </summary>
        public void ProcessExtendedCommandsViewer()
        {
            // Loop counter, used only for the focus-distance byte rows of the Zd/Zc layout.
            int i;

            // Both conditions are checked before any lens traffic, so with no selection or no
            // connection the lens is not contacted and the grid is not repainted.
            if ((CommandSelectExtended.SelectedItem != null) && (cookeLens.bConnectionEstablished))
            {

                // The layout string, not the selected command, decides which data set is fetched
                // and which row indices are written. It has to agree with how the grid rows were
                // created, or an index runs past the last row and Rows throws
                // ArgumentOutOfRangeException. Any other string skips every case, so nothing is
                // fetched.
                switch (gsDataGridViewExtendedIsSetUp)
                {
                    // Zd and Zc share one display path because both deliver ShadingDistortionData.
                    // This layout writes rows 0 to 33, so the grid needs at least 34 rows.
                    case "Zd":
                    case "Zc":
                        // Holds whichever data set was just fetched, so the rest of the case reads
                        // fields without checking which command ran.
                        LensData.ShadingDistortionData TempZdNew;

                        if (gsDataGridViewExtendedIsSetUp == "Zd")
                        {
                            // Zd goes out as a command string, and the result replaces
                            // lensDataSet.ZdDataset before it is displayed.
                            lensDataSet.ZdDataset = cookeLens.SendCommand_Zd("Zd");
                            TempZdNew = lensDataSet.ZdDataset;
                        }
                        else
                        {
                            // Zc comes through the read path, which takes no command text, and the
                            // result replaces lensDataSet.ZcDataset.
                            lensDataSet.ZcDataset = cookeLens.ReadCommand_Zc();
                            TempZdNew = lensDataSet.ZcDataset;
                        }

                        // The connection flag is tested again after the exchange. If it is false
                        // now, the grid, label and charts keep their previous contents and only
                        // the final Refresh runs.
                        if (cookeLens.bConnectionEstablished)
                        {
                            // Focus Distance (4 bytes)
                            LensDataGridViewExtended.Rows[0].SetValues(new object[] { "ssss", TempZdNew.iFocusDistance, Convert.ToString(TempZdNew.bFocusDistance[0], 2).PadLeft(8, '0'), "Focus Distance - Byte 1" });
                            // Each grid row has four cells: format letters, decoded value, one raw
                            // byte as binary text, and a description. Only the first row of a
                            // field carries letters and value; the following byte rows leave both
                            // blank. Convert.ToString(value, 2) drops leading zeros and PadLeft(8,
                            // '0') puts them back, so 5 becomes 101 and then 00000101. Here i runs
                            // from 1 to 3, filling rows 1 to 3 with bytes 1 to 3 of the focus
                            // distance and labelling them Byte 2 to Byte 4.
                            for (i = 1; i <= 3; i++)
                            {
                                // The label adds one to the array index because the descriptions
                                // count bytes from 1 while the array counts from 0.
                                LensDataGridViewExtended.Rows[i].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bFocusDistance[i], 2).PadLeft(8, '0'), "Focus Distance - Byte " + (i + 1) });
                            }
                            // Aperture Ring T Stop Integer x 10 & the 1/10th fraction (2 bytes)
                            LensDataGridViewExtended.Rows[4].SetValues(new object[] { "tt", TempZdNew.iApertureTStopInteger + " + " + TempZdNew.iApertureTStopIntegerFraction, Convert.ToString(TempZdNew.bApertureTStopInteger[0], 2).PadLeft(8, '0'), "Aperture Ring T Stop Integer x 10 & the 1/10th fraction - Byte 1" });
                            // The row above shows the two aperture parts joined by a plus sign, so
                            // an integer of 28 with a fraction of 5 appears as 28 + 5. This row
                            // holds only the second raw byte.
                            LensDataGridViewExtended.Rows[5].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bApertureTStopInteger[1], 2).PadLeft(8, '0'), "Aperture Ring T Stop Integer x 10 & the 1/10th fraction - Byte 2" });
                            // Horizontal Field of View (2 bytes)
                            LensDataGridViewExtended.Rows[6].SetValues(new object[] { "vv", TempZdNew.iHorizontalFieldOfView, Convert.ToString(TempZdNew.bHorizontalFieldOfView[0], 2).PadLeft(8, '0'), "Horizontal Field of View - Byte 1" });
                            // Two-byte fields follow one pattern: the decoded value and letters
                            // sit on the first row, and this row adds only the second raw byte.
                            LensDataGridViewExtended.Rows[7].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bHorizontalFieldOfView[1], 2).PadLeft(8, '0'), "Horizontal Field of View - Byte 2" });
                            // Entrance Pupil Position (2 bytes)
                            LensDataGridViewExtended.Rows[8].SetValues(new object[] { "ee", TempZdNew.iEntrancePupilPosition, Convert.ToString(TempZdNew.bEntrancePupilPosition[0], 2).PadLeft(8, '0'), "Entrance Pupil Position - Byte 1" });
                            // Entrance pupil position ends the scalar fields at row 9; the
                            // per-height tables start at row 10.
                            LensDataGridViewExtended.Rows[9].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bEntrancePupilPosition[1], 2).PadLeft(8, '0'), "Entrance Pupil Position - Byte 2" });
                            // Shading data (12 bytes)
                            LensDataGridViewExtended.Rows[10].SetValues(new object[] { "iiiiiiiiiiii", TempZdNew.iShadingData[0], Convert.ToString(TempZdNew.bShadingData[0], 2).PadLeft(8, '0'), "Shading data for image height 0 mm - Byte 1" });
                            // The 12 shading bytes form six two-byte values, one for each fixed
                            // image height of 0, 5, 10, 15, 18 and 21.4 mm. Value k is shown on
                            // row 10 + 2k, and its bytes 2k and 2k + 1 go on rows 10 + 2k and 11 +
                            // 2k. For example, value 2 (10 mm) uses bytes 4 and 5 on rows 14 and
                            // 15.
                            LensDataGridViewExtended.Rows[11].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bShadingData[1], 2).PadLeft(8, '0'), "Shading data for image height 0 mm - Byte 2" });
                            // The decoded value moves to the second column of every even row in
                            // this block, while the format letters appear only once, on row 10.
                            LensDataGridViewExtended.Rows[12].SetValues(new object[] { "", TempZdNew.iShadingData[1], Convert.ToString(TempZdNew.bShadingData[2], 2).PadLeft(8, '0'), "Shading data for image height 5 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[13].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bShadingData[3], 2).PadLeft(8, '0'), "Shading data for image height 5 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[14].SetValues(new object[] { "", TempZdNew.iShadingData[2], Convert.ToString(TempZdNew.bShadingData[4], 2).PadLeft(8, '0'), "Shading data for image height 10 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[15].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bShadingData[5], 2).PadLeft(8, '0'), "Shading data for image height 10 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[16].SetValues(new object[] { "", TempZdNew.iShadingData[3], Convert.ToString(TempZdNew.bShadingData[6], 2).PadLeft(8, '0'), "Shading data for image height 15 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[17].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bShadingData[7], 2).PadLeft(8, '0'), "Shading data for image height 15 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[18].SetValues(new object[] { "", TempZdNew.iShadingData[4], Convert.ToString(TempZdNew.bShadingData[8], 2).PadLeft(8, '0'), "Shading data for image height 18 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[19].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bShadingData[9], 2).PadLeft(8, '0'), "Shading data for image height 18 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[20].SetValues(new object[] { "", TempZdNew.iShadingData[5], Convert.ToString(TempZdNew.bShadingData[10], 2).PadLeft(8, '0'), "Shading data for image height 21.4 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[21].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bShadingData[11], 2).PadLeft(8, '0'), "Shading data for image height 21.4 mm - Byte 2" });
                            // Distortion data (12 bytes)
                            LensDataGridViewExtended.Rows[22].SetValues(new object[] { "kkkkkkkkkkkk", TempZdNew.iDistortionData[0], Convert.ToString(TempZdNew.bDistortionData[0], 2).PadLeft(8, '0'), "Distortion data for image height 0 mm - Byte 1" });
                            // Distortion uses the same pairing, offset by 12 rows: value k on row
                            // 22 + 2k, with bytes 2k and 2k + 1 on rows 22 + 2k and 23 + 2k, and
                            // the same fixed heights. The last row written is 33.
                            LensDataGridViewExtended.Rows[23].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bDistortionData[1], 2).PadLeft(8, '0'), "Distortion data for image height 0 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[24].SetValues(new object[] { "", TempZdNew.iDistortionData[1], Convert.ToString(TempZdNew.bDistortionData[2], 2).PadLeft(8, '0'), "Distortion data for image height 5 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[25].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bDistortionData[3], 2).PadLeft(8, '0'), "Distortion data for image height 5 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[26].SetValues(new object[] { "", TempZdNew.iDistortionData[2], Convert.ToString(TempZdNew.bDistortionData[4], 2).PadLeft(8, '0'), "Distortion data for image height 10 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[27].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bDistortionData[5], 2).PadLeft(8, '0'), "Distortion data for image height 10 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[28].SetValues(new object[] { "", TempZdNew.iDistortionData[3], Convert.ToString(TempZdNew.bDistortionData[6], 2).PadLeft(8, '0'), "Distortion data for image height 15 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[29].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bDistortionData[7], 2).PadLeft(8, '0'), "Distortion data for image height 15 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[30].SetValues(new object[] { "", TempZdNew.iDistortionData[4], Convert.ToString(TempZdNew.bDistortionData[8], 2).PadLeft(8, '0'), "Distortion data for image height 18 mm - Byte 1" });
                            LensDataGridViewExtended.Rows[31].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bDistortionData[9], 2).PadLeft(8, '0'), "Distortion data for image height 18 mm - Byte 2" });
                            LensDataGridViewExtended.Rows[32].SetValues(new object[] { "", TempZdNew.iDistortionData[5], Convert.ToString(TempZdNew.bDistortionData[10], 2).PadLeft(8, '0'), "Distortion data for image height 21.4 mm - Byte 1" });
                            // Row 33 is the highest index this layout touches, which is why the
                            // grid must already hold 34 rows.
                            LensDataGridViewExtended.Rows[33].SetValues(new object[] { "", "", Convert.ToString(TempZdNew.bDistortionData[11], 2).PadLeft(8, '0'), "Distortion data for image height 21.4 mm - Byte 2" });
                            // Complete Command
                            LabelCompleteCommand.Text = TempZdNew.CompleteCommand;

                            // The shading series is cleared before the six new points are added,
                            // so each cycle replaces the curve instead of appending to it. A
                            // series named Shading must exist in the chart.
                            this.shadingWindow.chartShading.Series["Shading"].Points.Clear();
                            // Scaling down by factor 10: 1/10th = 0.1 
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(0, TempZdNew.iShadingData[0] / 10d);
                            // The X values are the same fixed heights used in the grid labels. The
                            // Y value is divided by 10d, which forces floating-point division: 253
                            // becomes 25.3 instead of the integer result 25.
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(5, TempZdNew.iShadingData[1] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(10, TempZdNew.iShadingData[2] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(15, TempZdNew.iShadingData[3] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(18, TempZdNew.iShadingData[4] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(21.4, TempZdNew.iShadingData[5] / 10d);

                            // Distortion is replotted the same way: cleared first, then one point
                            // per fixed height, in ascending height order.
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.Clear();
                            // Scaling down by factor 10: 1/10th = 0.1 
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(0, TempZdNew.iDistortionData[0] / 10d);
                            // Each point pairs a fixed height with its distortion value divided by
                            // 10d; a stored value of -15, for example, plots as -1.5 at 5 mm.
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(5, TempZdNew.iDistortionData[1] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(10, TempZdNew.iDistortionData[2] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(15, TempZdNew.iDistortionData[3] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(18, TempZdNew.iDistortionData[4] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(21.4, TempZdNew.iDistortionData[5] / 10d);
                            // The polynomial curves are drawn only when metadata holds a value,
                            // and only after the measured points above are in place.
                            if (metadata.HasValue)
                            {
                                float distance;
                                float aperture;
                                // A focus distance of 9999999 is replaced by float.MaxValue, and
                                // any other integer converts to float unchanged. For example, 1200
                                // becomes 1200f, while 9999999 passes float.MaxValue on.
                                distance = TempZdNew.iFocusDistance == 9999999 ? float.MaxValue : TempZdNew.iFocusDistance;
                                // The lookup key is the integer part divided by 10 as a float,
                                // paired with the raw fraction, so 28 and 5 give the key (2.8f,
                                // 5). Tuple equality compares the float exactly, so an entry is
                                // found only when its stored float equals the result of this
                                // division.
                                aperture = MetadataHelper.apertureLookup[Tuple.Create(TempZdNew.iApertureTStopInteger / 10f, TempZdNew.iApertureTStopIntegerFraction)];
                                // Shading receives both distance and aperture.
                                drawShadingPolynomialsForPrevAndNextAperture(distance, aperture);
                                // Distortion receives only the distance, so a change of aperture
                                // alone leaves its inputs unchanged.
                                drawDistortionPolynomialsForPrevAndNextDistance(distance);
                            }
                        }

                        // Ends the six-height layout. Zd/Zc data never reaches the Zd1/Zc1 row
                        // indices below.
                        break;

                    // Zd1 and Zc1 share one display path because both deliver
                    // FocalShadingDistortionData. This layout writes rows 0 to 66, so the grid
                    // needs at least 67 rows.
                    case "Zd1":
                    case "Zc1":

                        // Holds whichever of the two data sets was just fetched, so that one block
                        // of SetValues calls serves both commands.
                        LensData.FocalShadingDistortionData TempZd1New;
                        if (gsDataGridViewExtendedIsSetUp == "Zd1")
                        {
                            // Zd1 goes out as a command string, and the result replaces
                            // lensDataSet.Zd1Dataset.
                            lensDataSet.Zd1Dataset = cookeLens.SendCommand_Zd1("Zd1");
                            TempZd1New = lensDataSet.Zd1Dataset;
                        }
                        else
                        {
                            // Zc1 comes through the read path with no command text, and the result
                            // replaces lensDataSet.Zc1Dataset.
                            lensDataSet.Zc1Dataset = cookeLens.ReadCommand_Zc1();
                            TempZd1New = lensDataSet.Zc1Dataset;
                        }

                        // Same re-check as in the six-height layout: if the flag dropped during
                        // the exchange, nothing in this block runs.
                        if (cookeLens.bConnectionEstablished)
                        {
                            // This format, with "." as the decimal separator, is used for every
                            // float shown in this case. Focal length and image heights therefore
                            // read the same under any current culture, for example 21.4 and not
                            // 21,4.
                            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
                            numberFormatInfo.NumberDecimalSeparator = ".";
                            // Focal Length & the 1/100th fraction (3 bytes) 
                            LensDataGridViewExtended.Rows[0].SetValues(new object[] { "FFF", TempZd1New.fFocalLength.ToString(numberFormatInfo), Convert.ToString(TempZd1New.bFocalLength[0], 2).PadLeft(8, '0'), "Focal Length & the 1/100th fraction - Byte 1" });
                            // Focal length spans three raw bytes on rows 0 to 2. Only row 0
                            // carries the float value, formatted with the dot separator.
                            LensDataGridViewExtended.Rows[1].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFocalLength[1], 2).PadLeft(8, '0'), "Focal Length & the 1/100th fraction - Byte 2" });
                            // The third focal-length byte closes the first field. Every later
                            // field starts three rows lower than a layout without focal length
                            // would place it.
                            LensDataGridViewExtended.Rows[2].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFocalLength[2], 2).PadLeft(8, '0'), "Focal Length & the 1/100th fraction - Byte 3" });
                            // Focus Distance (4 bytes) 
                            LensDataGridViewExtended.Rows[3].SetValues(new object[] { "ssss", TempZd1New.iFocusDistance, Convert.ToString(TempZd1New.bFocusDistance[0], 2).PadLeft(8, '0'), "Focus Distance - Byte 1" });
                            // Focus distance sits on rows 3 to 6 here, because focal length
                            // occupies the first three rows.
                            LensDataGridViewExtended.Rows[4].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFocusDistance[1], 2).PadLeft(8, '0'), "Focus Distance - Byte 2" });
                            LensDataGridViewExtended.Rows[5].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFocusDistance[2], 2).PadLeft(8, '0'), "Focus Distance - Byte 3" });
                            LensDataGridViewExtended.Rows[6].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFocusDistance[3], 2).PadLeft(8, '0'), "Focus Distance - Byte 4" });
                            // Aperture Ring T Stop Integer x 10 & the 1/10th fraction (2 bytes) 
                            LensDataGridViewExtended.Rows[7].SetValues(new object[] { "tt", TempZd1New.iApertureTStopInteger + " + " + TempZd1New.iApertureTStopIntegerFraction, Convert.ToString(TempZd1New.bApertureTStopInteger[0], 2).PadLeft(8, '0'), "Aperture Ring T Stop Integer x 10 & the 1/10th fraction - Byte 1" });
                            // Aperture takes rows 7 and 8. The value cell on row 7 joins integer
                            // and fraction with a plus sign, as in the other layout.
                            LensDataGridViewExtended.Rows[8].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bApertureTStopInteger[1], 2).PadLeft(8, '0'), "Aperture Ring T Stop Integer x 10 & the 1/10th fraction - Byte 2" });
                            // Hyperfocal Setting (4 bytes) 
                            LensDataGridViewExtended.Rows[9].SetValues(new object[] { "hhhh", TempZd1New.iHyperfocalSetting, Convert.ToString(TempZd1New.bHyperfocalSetting[0], 2).PadLeft(8, '0'), "Hyperfocal Setting - Byte 1" });
                            // Hyperfocal setting takes rows 9 to 12, with the decoded value only
                            // on row 9.
                            LensDataGridViewExtended.Rows[10].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bHyperfocalSetting[1], 2).PadLeft(8, '0'), "Hyperfocal Setting - Byte 2" });
                            LensDataGridViewExtended.Rows[11].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bHyperfocalSetting[2], 2).PadLeft(8, '0'), "Hyperfocal Setting - Byte 3" });
                            LensDataGridViewExtended.Rows[12].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bHyperfocalSetting[3], 2).PadLeft(8, '0'), "Hyperfocal Setting - Byte 4" });
                            // Near Focus Distance (4 bytes) 
                            LensDataGridViewExtended.Rows[13].SetValues(new object[] { "nnnn", TempZd1New.iNearFocusDistance, Convert.ToString(TempZd1New.bNearFocusDistance[0], 2).PadLeft(8, '0'), "Near Focus Distance - Byte 1" });
                            // Near focus distance takes rows 13 to 16, with the decoded value only
                            // on row 13.
                            LensDataGridViewExtended.Rows[14].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bNearFocusDistance[1], 2).PadLeft(8, '0'), "Near Focus Distance - Byte 2" });
                            LensDataGridViewExtended.Rows[15].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bNearFocusDistance[2], 2).PadLeft(8, '0'), "Near Focus Distance - Byte 3" });
                            LensDataGridViewExtended.Rows[16].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bNearFocusDistance[3], 2).PadLeft(8, '0'), "Near Focus Distance - Byte 4" });
                            // Far Focus Distance (4 bytes) 
                            LensDataGridViewExtended.Rows[17].SetValues(new object[] { "ffff", TempZd1New.iFarFocusDistance, Convert.ToString(TempZd1New.bFarFocusDistance[0], 2).PadLeft(8, '0'), "Far Focus Distance - Byte 1" });
                            // Far focus distance takes rows 17 to 20, with the decoded value only
                            // on row 17.
                            LensDataGridViewExtended.Rows[18].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFarFocusDistance[1], 2).PadLeft(8, '0'), "Far Focus Distance - Byte 2" });
                            LensDataGridViewExtended.Rows[19].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFarFocusDistance[2], 2).PadLeft(8, '0'), "Far Focus Distance - Byte 3" });
                            LensDataGridViewExtended.Rows[20].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bFarFocusDistance[3], 2).PadLeft(8, '0'), "Far Focus Distance - Byte 4" });
                            // Horizontal Field of View (2 bytes) 
                            LensDataGridViewExtended.Rows[21].SetValues(new object[] { "vv", TempZd1New.iHorizontalFieldOfView, Convert.ToString(TempZd1New.bHorizontalFieldOfView[0], 2).PadLeft(8, '0'), "Horizontal Field of View - Byte 1" });
                            // Horizontal field of view takes rows 21 and 22.
                            LensDataGridViewExtended.Rows[22].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bHorizontalFieldOfView[1], 2).PadLeft(8, '0'), "Horizontal Field of View - Byte 2" });
                            // Entrance Pupil Position (2 bytes) 
                            LensDataGridViewExtended.Rows[23].SetValues(new object[] { "ee", TempZd1New.iEntrancePupilPosition, Convert.ToString(TempZd1New.bEntrancePupilPosition[0], 2).PadLeft(8, '0'), "Entrance Pupil Position - Byte 1" });
                            // Entrance pupil position takes rows 23 and 24, ending the scalar
                            // fields.
                            LensDataGridViewExtended.Rows[24].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bEntrancePupilPosition[1], 2).PadLeft(8, '0'), "Entrance Pupil Position - Byte 2" });
                            // Image height 1 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[25].SetValues(new object[] { "HHHHHHHHHHHHHH", TempZd1New.iImageHeights[0], Convert.ToString(TempZd1New.bImageHeights[0], 2).PadLeft(8, '0'), "Image height 1 for shading and distortion values - Byte 1" });
                            // The 14 image-height bytes form seven two-byte values. Height k is
                            // shown on row 25 + 2k, with bytes 2k and 2k + 1 on rows 25 + 2k and
                            // 26 + 2k. The grid shows the raw integers iImageHeights, while the
                            // shading and distortion labels and the chart X values below use the
                            // float form fImageHeights.
                            LensDataGridViewExtended.Rows[26].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[1], 2).PadLeft(8, '0'), "Image height 1 for shading and distortion values - Byte 2" });
                            // Image height 2 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[27].SetValues(new object[] { "", TempZd1New.iImageHeights[1], Convert.ToString(TempZd1New.bImageHeights[2], 2).PadLeft(8, '0'), "Image height 2 for shading and distortion values - Byte 1" });
                            LensDataGridViewExtended.Rows[28].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[3], 2).PadLeft(8, '0'), "Image height 2 for shading and distortion values - Byte 2" });
                            // Image height 3 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[29].SetValues(new object[] { "", TempZd1New.iImageHeights[2], Convert.ToString(TempZd1New.bImageHeights[4], 2).PadLeft(8, '0'), "Image height 3 for shading and distortion values - Byte 1" });
                            // Height 3 (index 2) uses bytes 4 and 5 on rows 29 and 30, following
                            // the 25 + 2k rule.
                            LensDataGridViewExtended.Rows[30].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[5], 2).PadLeft(8, '0'), "Image height 3 for shading and distortion values - Byte 2" });
                            // Image height 4 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[31].SetValues(new object[] { "", TempZd1New.iImageHeights[3], Convert.ToString(TempZd1New.bImageHeights[6], 2).PadLeft(8, '0'), "Image height 4 for shading and distortion values - Byte 1" });
                            LensDataGridViewExtended.Rows[32].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[7], 2).PadLeft(8, '0'), "Image height 4 for shading and distortion values - Byte 2" });
                            // Image height 5 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[33].SetValues(new object[] { "", TempZd1New.iImageHeights[4], Convert.ToString(TempZd1New.bImageHeights[8], 2).PadLeft(8, '0'), "Image height 5 for shading and distortion values - Byte 1" });
                            LensDataGridViewExtended.Rows[34].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[9], 2).PadLeft(8, '0'), "Image height 5 for shading and distortion values - Byte 2" });
                            // Image height 6 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[35].SetValues(new object[] { "", TempZd1New.iImageHeights[5], Convert.ToString(TempZd1New.bImageHeights[10], 2).PadLeft(8, '0'), "Image height 6 for shading and distortion values - Byte 1" });
                            LensDataGridViewExtended.Rows[36].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[11], 2).PadLeft(8, '0'), "Image height 6 for shading and distortion values - Byte 2" });
                            // Image height 7 for shading and distortion values (14 bytes) 
                            LensDataGridViewExtended.Rows[37].SetValues(new object[] { "", TempZd1New.iImageHeights[6], Convert.ToString(TempZd1New.bImageHeights[12], 2).PadLeft(8, '0'), "Image height 7 for shading and distortion values - Byte 1" });
                            // Row 38 ends the image heights; index 6 is the seventh and last
                            // height.
                            LensDataGridViewExtended.Rows[38].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bImageHeights[13], 2).PadLeft(8, '0'), "Image height 7 for shading and distortion values - Byte 2" });
                            // Shading data (14 bytes) 
                            LensDataGridViewExtended.Rows[39].SetValues(new object[] { "iiiiiiiiiiiiii", TempZd1New.iShadingData[0], Convert.ToString(TempZd1New.bShadingData[0], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[0].ToString(numberFormatInfo) + " mm - Byte 1" });
                            // Shading rows repeat the two-rows-per-value pairing from row 39:
                            // value k on row 39 + 2k, using bytes 2k and 2k + 1. Unlike the Zd
                            // layout, the heights in the labels come from the lens data and are
                            // formatted with the dot separator, so the label text changes with the
                            // lens.
                            LensDataGridViewExtended.Rows[40].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[1], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[0].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[41].SetValues(new object[] { "", TempZd1New.iShadingData[1], Convert.ToString(TempZd1New.bShadingData[2], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[1].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[42].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[3], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[1].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[43].SetValues(new object[] { "", TempZd1New.iShadingData[2], Convert.ToString(TempZd1New.bShadingData[4], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[2].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[44].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[5], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[2].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[45].SetValues(new object[] { "", TempZd1New.iShadingData[3], Convert.ToString(TempZd1New.bShadingData[6], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[3].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[46].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[7], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[3].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[47].SetValues(new object[] { "", TempZd1New.iShadingData[4], Convert.ToString(TempZd1New.bShadingData[8], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[4].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[48].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[9], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[4].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[49].SetValues(new object[] { "", TempZd1New.iShadingData[5], Convert.ToString(TempZd1New.bShadingData[10], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[5].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[50].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[11], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[5].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[51].SetValues(new object[] { "", TempZd1New.iShadingData[6], Convert.ToString(TempZd1New.bShadingData[12], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[6].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[52].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bShadingData[13], 2).PadLeft(8, '0'), "Shading data for image height " + TempZd1New.fImageHeights[6].ToString(numberFormatInfo) + " mm - Byte 2" });
                            // Distortion data (14 bytes) 
                            LensDataGridViewExtended.Rows[53].SetValues(new object[] { "kkkkkkkkkkkkkk", TempZd1New.iDistortionData[0], Convert.ToString(TempZd1New.bDistortionData[0], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[0].ToString(numberFormatInfo) + " mm - Byte 1" });
                            // Distortion starts at row 53: value k on row 53 + 2k, using bytes 2k
                            // and 2k + 1 and the same height labels as shading.
                            LensDataGridViewExtended.Rows[54].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[1], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[0].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[55].SetValues(new object[] { "", TempZd1New.iDistortionData[1], Convert.ToString(TempZd1New.bDistortionData[2], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[1].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[56].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[3], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[1].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[57].SetValues(new object[] { "", TempZd1New.iDistortionData[2], Convert.ToString(TempZd1New.bDistortionData[4], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[2].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[58].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[5], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[2].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[59].SetValues(new object[] { "", TempZd1New.iDistortionData[3], Convert.ToString(TempZd1New.bDistortionData[6], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[3].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[60].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[7], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[3].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[61].SetValues(new object[] { "", TempZd1New.iDistortionData[4], Convert.ToString(TempZd1New.bDistortionData[8], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[4].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[62].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[9], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[4].ToString(numberFormatInfo) + " mm - Byte 2" });
                            // Index 5 uses bytes 10 and 11 on rows 63 and 64.
                            LensDataGridViewExtended.Rows[63].SetValues(new object[] { "", TempZd1New.iDistortionData[5], Convert.ToString(TempZd1New.bDistortionData[10], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[5].ToString(numberFormatInfo) + " mm - Byte 1" });
                            LensDataGridViewExtended.Rows[64].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[11], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[5].ToString(numberFormatInfo) + " mm - Byte 2" });
                            LensDataGridViewExtended.Rows[65].SetValues(new object[] { "", TempZd1New.iDistortionData[6], Convert.ToString(TempZd1New.bDistortionData[12], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[6].ToString(numberFormatInfo) + " mm - Byte 1" });
                            // Row 66 is the highest index this layout touches, which is why the
                            // grid must hold 67 rows.
                            LensDataGridViewExtended.Rows[66].SetValues(new object[] { "", "", Convert.ToString(TempZd1New.bDistortionData[13], 2).PadLeft(8, '0'), "Distortion data for image height " + TempZd1New.fImageHeights[6].ToString(numberFormatInfo) + " mm - Byte 2" });
                            // Complete Command
                            LabelCompleteCommand.Text = TempZd1New.CompleteCommand;

                            // The shading series is cleared, then seven points are added instead
                            // of six. Their X values come from fImageHeights instead of fixed
                            // heights.
                            this.shadingWindow.chartShading.Series["Shading"].Points.Clear();
                            // Scaling down by factor 10: 1/10th = 0.1 
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[0], TempZd1New.iShadingData[0] / 10d);
                            // Each point pairs the lens-reported height with its shading value
                            // divided by 10d, so that a value of 253 at a height of 5.5 plots as
                            // (5.5, 25.3).
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[1], TempZd1New.iShadingData[1] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[2], TempZd1New.iShadingData[2] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[3], TempZd1New.iShadingData[3] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[4], TempZd1New.iShadingData[4] / 10d);
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[5], TempZd1New.iShadingData[5] / 10d);
                            // The seventh point uses index 6, the last entry of both arrays.
                            this.shadingWindow.chartShading.Series["Shading"].Points.AddXY(TempZd1New.fImageHeights[6], TempZd1New.iShadingData[6] / 10d);

                            // Distortion is replotted the same way, cleared first so that points
                            // from an earlier cycle or from the six-height layout do not remain.
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.Clear();
                            // Scaling down by factor 10: 1/10th = 0.1 
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[0], TempZd1New.iDistortionData[0] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[1], TempZd1New.iDistortionData[1] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[2], TempZd1New.iDistortionData[2] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[3], TempZd1New.iDistortionData[3] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[4], TempZd1New.iDistortionData[4] / 10d);
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[5], TempZd1New.iDistortionData[5] / 10d);
                            // Index 6 is the seventh distortion point; the series now holds
                            // exactly seven points.
                            this.distortionWindow.chartDistortion.Series["Distortion"].Points.AddXY(TempZd1New.fImageHeights[6], TempZd1New.iDistortionData[6] / 10d);

                            // As in the other layout, the polynomial curves are drawn only when
                            // metadata holds a value.
                            if (metadata.HasValue)
                            {
                                float distance;
                                float aperture;
                                // The same mapping applies: 9999999 becomes float.MaxValue, and
                                // other values convert directly.
                                distance = TempZd1New.iFocusDistance == 9999999 ? float.MaxValue : TempZd1New.iFocusDistance;
                                // The key is built exactly as before: the integer part divided by
                                // 10f, paired with the raw fraction.
                                aperture = MetadataHelper.apertureLookup[Tuple.Create(TempZd1New.iApertureTStopInteger / 10f, TempZd1New.iApertureTStopIntegerFraction)];
                                // Shading again receives distance and aperture.
                                drawShadingPolynomialsForPrevAndNextAperture(distance, aperture);
                                // Distortion again receives only the distance.
                                drawDistortionPolynomialsForPrevAndNextDistance(distance);
                            }
                        }

                        // Ends the seven-height layout.
                        break;
                }

                // Refresh runs for any layout string once the guard at the top has passed,
                // repainting the grid after all SetValues calls.
                LensDataGridViewExtended.Refresh();
            }
        }
    }
}
