/*
 * Drives the main window through Viewer the way a user would: it chooses commands in the two combo
 * boxes, clicks buttons and edits text boxes. It then checks the grids, the complete-command
 * label, the chart series and what the lens reports when asked directly. Most tests share one line
 * and run one at a time, so lens settings such as owner data or startup unit that one test writes
 * are what the next test finds. DialogAnswer answers modal dialogs so that no step blocks.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using BeltaTix.GUI;
using Xunit;

namespace BeltaTix.Tests
{
    /// <summary>The main window's jobs on the lens stand-in of the shared line.</summary>
    public class MainWindowTests
    {
        [Fact]
        public void CoreCommandsFillTheTableInTheirLayouts()
        {
            // Viewer connects through the connect window and opens MainWindow. Disposing it closes
            // the window, sends H while the link is up and closes the port.
            using (var viewer = new Viewer(Line.SharedPort))
            {
                viewer.Choose("CommandSelect", "N");
                // In N's layout, row 0 shows the serial number in column 1 and its description in
                // column 3, and column 2 stays hidden.
                Assert.Equal("BT0012345", Viewer.Cell(viewer.Grid, 0, 1));
                Assert.Equal("Serial Number - 9 characters", Viewer.Cell(viewer.Grid, 0, 3));
                Assert.Equal("050", Viewer.Cell(viewer.Grid, 3, 1));
                Assert.Equal("1.05", Viewer.Cell(viewer.Grid, 7, 1));
                Assert.False(viewer.Grid.Columns[2].Visible);
                // The label shows the complete reply string, and the serial number from row 0
                // appears near its start.
                Assert.StartsWith("NSBT0012345O", viewer.Label);

                // Choosing another command rebuilds the table in that command's own layout; for D
                // the serial number moves to row 10.
                viewer.Choose("CommandSelect", "D");
                Assert.Equal("0120", Viewer.Cell(viewer.Grid, 8, 1));
                Assert.Equal("BT0012345", Viewer.Cell(viewer.Grid, 10, 1));
                Assert.StartsWith("D", viewer.Label);

                // Kd's layout turns column 2 on and fills it for row 6, beside the value in column
                // 1.
                viewer.Choose("CommandSelect", "Kd");
                Assert.True(viewer.Grid.Columns[2].Visible);
                Assert.Equal("28 + 5", Viewer.Cell(viewer.Grid, 6, 1));
                Assert.Equal("00011100", Viewer.Cell(viewer.Grid, 6, 2));

                viewer.Choose("CommandSelect", "K4");
                // K4's reply carries padding around the type name, hence the trims on both the
                // label and row 0.
                Assert.Equal("DemoPrime50", viewer.Label.Trim());
                Assert.Equal("DemoPrime50", Viewer.Cell(viewer.Grid, 0, 1)?.Trim());

                // G's label holds only the "!" reply, while Kb3's label repeats the command before
                // it.
                viewer.Choose("CommandSelect", "G");
                Assert.Equal("!", viewer.Label);

                viewer.Choose("CommandSelect", "Kb3");
                Assert.Equal("Kb3!", viewer.Label);

                viewer.Choose("CommandSelect", "W05");
                Assert.Equal("W0.0300", viewer.Label);
                viewer.Choose("CommandSelect", "W02");
            }
        }

        [Fact]
        public void OcAndOdReplaceTheOwnerDataWhenTheDialogIsConfirmed()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // The answer fills the OD text dialog and confirms it, so OC + OD goes on to write
                // "Unit 4". N then reads it back padded with spaces to 31 characters.
                using (new DialogAnswer(dialog => { ((AppendString)dialog).textBox.Text = "Unit 4"; dialog.DialogResult = DialogResult.OK; }))
                {
                    viewer.Choose("CommandSelect", "OC + OD");
                }
                Assert.Equal("!", viewer.Label);
                Assert.Equal("Unit 4".PadRight(31), viewer.Lens.SendCommand_N("N").OwnerData);

                // On Cancel exactly one dialog is answered, the label is emptied and the owner
                // data written above stays on the lens.
                using (var cancel = new DialogAnswer(dialog => dialog.DialogResult = DialogResult.Cancel))
                {
                    viewer.Choose("CommandSelect", "OC + OD");
                    Assert.Equal(1, cancel.Count);
                }
                Assert.Equal("", viewer.Label);
                Assert.Equal("Unit 4".PadRight(31), viewer.Lens.SendCommand_N("N").OwnerData);
            }
        }

        [Fact]
        public void ContinuousCommandsKeepTheTableAndChartsCurrent()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // Choosing C ticks the continuous box and locks it. Clearing row 0 and pumping
                // events for 1.5 s shows that the timer asks again and refills the cell. Choosing
                // N afterwards unticks the box.
                viewer.Choose("CommandSelect", "C");
                CheckBox continuous = viewer.Get<CheckBox>("checkBoxContinuous");
                Assert.True(continuous.Checked);
                Assert.False(continuous.Enabled);
                viewer.Grid.Rows[0].Cells[1].Value = null;
                Viewer.Pump(1500);
                Assert.Equal("0003000", Viewer.Cell(viewer.Grid, 0, 1));
                viewer.Choose("CommandSelect", "N");
                Assert.False(continuous.Checked);

                // Zc does the same for the extended table. The chart points and the first cell are
                // cleared, so only a fresh reply within 1.5 s can give six points and the value
                // back. Switching to Zd afterwards must leave the link up.
                viewer.Choose("CommandSelectExtended", "Zc");
                Assert.True(viewer.Get<CheckBox>("checkBoxContinuousExtended").Checked);
                Series shading = viewer.Get<ShadingWindow>("shadingWindow").chartShading.Series["Shading"];
                shading.Points.Clear();
                viewer.ExtendedGrid.Rows[0].Cells[1].Value = null;
                Viewer.Pump(1500);
                Assert.Equal(6, shading.Points.Count);
                Assert.Equal("3000", Viewer.Cell(viewer.ExtendedGrid, 0, 1));
                viewer.Choose("CommandSelectExtended", "Zd");
                Assert.True(viewer.Lens.bConnectionEstablished);
            }
        }

        [Fact]
        public void ShadingCommandsFillTheExtendedTableAndTheCharts()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // The visualize button is hidden before any extended command has run.
                Assert.False(viewer.Get<Button>("buttonVisualize").Visible);
                // Zd fills the extended table and draws six points in each chart. Zd1 lengthens
                // the table and adds a seventh point to each chart.
                viewer.Choose("CommandSelectExtended", "Zd");
                Assert.Equal("28 + 5", Viewer.Cell(viewer.ExtendedGrid, 4, 1));
                Assert.Equal("1000", Viewer.Cell(viewer.ExtendedGrid, 10, 1));
                Assert.Equal("Distortion data for image height 21.4 mm - Byte 2", Viewer.Cell(viewer.ExtendedGrid, 33, 3));
                Chart shading = viewer.Get<ShadingWindow>("shadingWindow").chartShading;
                Chart distortion = viewer.Get<DistortionWindow>("distortionWindow").chartDistortion;
                Assert.Equal(6, shading.Series["Shading"].Points.Count);
                Assert.Equal(6, distortion.Series["Distortion"].Points.Count);

                viewer.Choose("CommandSelectExtended", "Zd1");
                Assert.Equal("50", Viewer.Cell(viewer.ExtendedGrid, 0, 1));
                Assert.Equal("Shading data for image height 21.4 mm - Byte 1", Viewer.Cell(viewer.ExtendedGrid, 49, 3));
                Assert.Equal("Distortion data for image height 25 mm - Byte 2", Viewer.Cell(viewer.ExtendedGrid, 66, 3));
                Assert.Equal(7, shading.Series["Shading"].Points.Count);
                Assert.Equal(7, distortion.Series["Distortion"].Points.Count);

                // The button shows both chart windows. Closing the shading window hides it, and a
                // second click shows it again.
                viewer.Click("buttonVisualize");
                Assert.True(shading.Parent.Visible && distortion.Parent.Visible);
                ((Form)shading.Parent).Close();
                Assert.False(shading.Parent.Visible);
                viewer.Click("buttonVisualize");
                Assert.True(shading.Parent.Visible);
            }
        }

        [Fact]
        public void MovingTheWindowRecordsWhen()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // Moving the window sets the private dateOfLastWindowMove to a time no earlier
                // than the move.
                System.DateTime before = System.DateTime.Now;
                viewer.Window.Location = new Point(viewer.Window.Left + 10, viewer.Window.Top);
                Assert.True(viewer.Get<System.DateTime>("dateOfLastWindowMove") >= before);
            }
        }

        [Fact]
        public void CompatibilityCheckMarksEveryCommandGreen()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // The check lists its eleven commands in this order in column 0 of its own grid,
                // colours each status cell LawnGreen and reports completion in the label.
                viewer.Click("buttonCompCheck");

                DataGridView check = viewer.Get<DataGridView>("CompCheckDataGridView");
                Assert.Equal(new[] { "N", "D", "C", "H", "Kd", "K4", "K3", "P", "B", "OS", "OT" },
                    Enumerable.Range(0, 11).Select(i => Viewer.Cell(check, i, 0)));
                Assert.All(Enumerable.Range(0, 11), i => Assert.Equal(Color.LawnGreen, check.Rows[i].Cells[1].Style.BackColor));
                Assert.Equal("Test completed!", viewer.Label);
            }
        }

        [Fact]
        public void OwnerUpdateIsReadBackFromTheLens()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // The new owner is written and then read back, so both the current-owner box and
                // the OD label show it padded to 31 characters. An empty new owner leaves 31
                // spaces on the lens.
                viewer.Get<TextBox>("textBoxNewOwner").Text = "Stage 9";
                viewer.Click("buttonUpdateOwner");
                Assert.Equal("Stage 9".PadRight(31), viewer.Get<TextBox>("textBoxCurrentOwner").Text);
                Assert.Equal("Stage 9".PadRight(31), viewer.Get<Label>("labelLensOD").Text);

                viewer.Get<TextBox>("textBoxNewOwner").Text = "";
                viewer.Click("buttonUpdateOwner");
                Assert.Equal(new string(' ', 31), viewer.Lens.SendCommand_N("N").OwnerData);
                Assert.Equal("", viewer.Get<TextBox>("textBoxCurrentOwner").Text.Trim());
            }
        }

        [Fact]
        public void StartupUnitIsAppliedToTheLensAndShown()
        {
            using (var viewer = new Viewer(Line.SharedPort))
            {
                // Apply starts disabled while no unit is picked. Applying Imperial updates the
                // text box, the calibration label ("Feet") and the radio button, and both N's
                // startup unit and OS's display units read "I". Metric sets everything back with
                // "Meter" and "M".
                ComboBox unit = viewer.Get<ComboBox>("comboBoxNewStartupUnit");
                Assert.False(viewer.Get<Button>("buttonStartupUnitApply").Enabled);

                unit.SelectedItem = "Imperial";
                viewer.Click("buttonStartupUnitApply");
                Assert.Equal("Imperial", viewer.Get<TextBox>("textBoxCurrentStartupUnit").Text);
                Assert.Equal("Feet", viewer.Get<Label>("labelLensCal").Text);
                Assert.True(viewer.Get<RadioButton>("radioButtonImperial").Checked);
                Assert.Equal("I", viewer.Lens.SendCommand_N("N").StartUpUnits);
                Assert.Equal("I", viewer.Lens.SendCommand_OS("OS").sDisplayUnits);

                unit.SelectedItem = "Metric";
                viewer.Click("buttonStartupUnitApply");
                Assert.Equal("Metric", viewer.Get<TextBox>("textBoxCurrentStartupUnit").Text);
                Assert.Equal("Meter", viewer.Get<Label>("labelLensCal").Text);
                Assert.True(viewer.Get<RadioButton>("radioButtonMetric").Checked);
                Assert.Equal("M", viewer.Lens.SendCommand_N("N").StartUpUnits);
                Assert.Equal("M", viewer.Lens.SendCommand_OS("OS").sDisplayUnits);
            }
        }

        [Fact]
        public void LostLinkIsToldOnceAndLeavesTheTablesAsTheyWere()
        {
            // This test owns a line whose lens reports serial LOST00001, so killing that lens
            // leaves the shared line untouched.
            using (var line = new Line("/dev/ttyUSB92", "--serial", "LOST00001"))
            using (var viewer = new Viewer(line.Port))
            {
                viewer.Choose("CommandSelect", "N");
                Assert.Equal("LOST00001", Viewer.Cell(viewer.Grid, 0, 1));

                // After the lens is killed, 2.5 s of continuous polling followed by a
                // compatibility check must together raise only one message. The connection flag
                // then drops, and the grid keeps the last good serial.
                line.StopLens();
                using (var message = new DialogAnswer(dialog => dialog.Close()))
                {
                    viewer.Get<CheckBox>("checkBoxContinuous").Checked = true;
                    Viewer.Pump(2500);
                    viewer.Click("buttonCompCheck");
                    Assert.Equal(1, message.Count);
                }

                Assert.False(viewer.Lens.bConnectionEstablished);
                Assert.Equal("LOST00001", Viewer.Cell(viewer.Grid, 0, 1));
            }
        }
    }
}
