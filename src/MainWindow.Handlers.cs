/*
 * Event handlers and helpers for the main window turn user choices into lens commands sent through
 * cookeLens, and show the results in grids, labels and two chart windows. Choosing a core or
 * extended command rebuilds a result table. A string field records which layout is in place, and
 * the next selection reads it to decide whether H must be sent first. Every command is sent
 * synchronously on the UI thread, and most replies are stored in lensDataSet. A formatter turns
 * raw distance strings into metric or imperial text. Two draw methods fill the distortion and
 * shading charts from metadata, one comparison curve per neighbouring entry.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using System.Globalization;
using BeltaTix.GUI;


namespace BeltaTix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Rebuilds the core result table for the newly chosen command. The H guard at the top
        /// reads the previous value of gsDataGridViewIsSetUp, so it must run before that field is
        /// cleared. The switch then sets the column count and continuous mode, adds the rows for
        /// that command and records the command string. Only C and Kc send their command here; the
        /// other cases only prepare the grid.
        /// </summary>
        private void CommandSelect_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // k is shared by every loop in the switch, and each loop resets it to 0, so no count
            // carries over between cases.
            int k = 0;

            if (CommandSelect.SelectedItem.ToString() != "H")  //H sets the overall configuration Kc on the Cooke lens, otherwise it stays on D and the K commands return no data
            {
                if (gsDataGridViewIsSetUp == "C" || gsDataGridViewIsSetUp == "Kc")    //only send H for commands set continuous
                {
                    cookeLens.SendCommand_H("H");
                }
            }

            // The marker is emptied before the switch. If the selected text matches no case, it
            // stays empty and the grid stays without rows instead of naming the old layout.
            gsDataGridViewIsSetUp = "";
            LensDataGridView.Rows.Clear();
            LabelCompleteCommand.Text = "";
            LensDataGridView.Refresh();

            // Each case passes 3 or 4 to SetUpTableGridView. Only C and Kc pass true, which locks
            // the continuous check box on for that layout.
            switch (CommandSelect.SelectedItem.ToString())
            {
                case "N":
                    SetUpTableGridView(3, false);   //returns status byte normally
                    // The loop starts at 0 with a strict upper bound, so it adds as many rows as
                    // the bound. Here that is 8 rows.
                    for (k = 0; k < 8; k++)
                    {
                        // new object[4] adds a row of four null cells, so every row starts blank.
                        // The number of rows added is what gives each command its table shape.
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "N";
                    break;

                case "D":
                    SetUpTableGridView(3, false);   //returns status byte normally
                    // This loop adds 11 rows.
                    for (k = 0; k < 11; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "D";
                    break;

                case "C":
                    SetUpTableGridView(3, true);    //only supports continuous mode
                    for (k = 0; k < 11; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "C";
                    // C sends its command at once and keeps the returned dataset in
                    // lensDataSet.CDataset. Because the marker is now "C", the next selection of
                    // anything but H sends H first.
                    lensDataSet.CDataset = cookeLens.SendCommand_C("C");
                    break;

                case "Kd":
                    SetUpTableGridView(4, false);
                    // This loop adds 29 rows, and the fourth column is shown for the K tables.
                    for (k = 0; k < 29; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "Kd";
                    break;

                case "Kc":
                    SetUpTableGridView(4, true);
                    for (k = 0; k < 29; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "Kc";
                    // Kc works like C: it sends straight away, and the returned dataset replaces
                    // lensDataSet.KcDataset. Leaving this layout later triggers the H send at the
                    // top of the method.
                    lensDataSet.KcDataset= cookeLens.SendCommand_Kc("Kc");
                    break;

                case "K4":
                    // From here on, the single-command cases share the same three-column,
                    // non-continuous, one-row setup. Only the string stored in
                    // gsDataGridViewIsSetUp differs between them.
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "K4";
                    break;

                case "K3":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "K3";
                    break;

                case "P":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "P";
                    break;

                case "B":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "B";
                    break;

                case "OS":
                    SetUpTableGridView(3, false);
                    // This loop adds 7 rows.
                    for (k = 0; k < 7; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "OS";
                    break;

                case "OT":
                    SetUpTableGridView(3, false);
                    // This loop adds 3 rows.
                    for (k = 0; k < 3; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "OT";
                    break;

                case "X":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "X";
                    break;

                case "Y":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "Y";
                    break;

                case "V":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "V";
                    break;

                case "W":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "W";
                    break;

                case "OX":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "OX";
                    break;

                case "OY":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "OY";
                    break;

                case "Ka":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "Ka";
                    break;

                case "Kb0":
                case "Kb1":
                case "Kb2":
                case "Kb3":
                case "Kb4":
                case "Kb5":
                case "Kb6":
                case "Kb7":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    // The selected text itself is stored, so each of Kb0 to Kb7 keeps its own
                    // marker; choosing Kb5, for example, stores "Kb5".
                    gsDataGridViewIsSetUp = CommandSelect.SelectedItem.ToString();
                    break;
                    
                case "W00":
                case "W01":
                case "W02":
                case "W03":
                case "W04":
                case "W05":
                case "W06":
                case "W07":
                case "W08":
                case "W09":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    // As with the Kb group, the marker is the exact item text, from "W00" to
                    // "W09", so later code can tell the ten entries apart.
                    gsDataGridViewIsSetUp = CommandSelect.SelectedItem.ToString();
                    break;

                case "G":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "G";
                    break;

                case "OC + OD":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    // The marker keeps the spaces of the item text, "OC + OD", so any comparison
                    // against it must use exactly that string.
                    gsDataGridViewIsSetUp = "OC + OD";
                    break;

                case "OH":
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "OH";
                    break;
                case "H":
                    // Choosing H skips the guard at the top of the method, so no extra H is sent
                    // even when leaving C or Kc. This case itself sends nothing.
                    SetUpTableGridView(3, false);
                    for (k = 0; k < 1; k++)
                    {
                        LensDataGridView.Rows.Add(new object[4]);
                    }
                    gsDataGridViewIsSetUp = "H";
                    break;
            }
            //wait a bit for the core commands to fill the lens data set
            System.Threading.Thread.Sleep(50);
            // By this point the rows and gsDataGridViewIsSetUp for the new command are in place.
            // The 50 ms pause above blocks the UI thread before the viewer runs.
            ProcessCoreCommandsViewer();
        }

        /// <summary>
        /// Rebuilds the extended result table in the same way as the core handler. Leaving Zc or
        /// Zc1 sends H first, based on the old marker. Only the continuous variants Zc and Zc1 send
        /// their command here and store the result, and every matching case shows buttonVisualize.
        /// A selection that matches no case leaves an empty grid and an empty marker.
        /// </summary>
        private void CommandSelectExtended_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int k = 0;

            //check if we come out of Zc
            if (gsDataGridViewExtendedIsSetUp == "Zc" || gsDataGridViewExtendedIsSetUp == "Zc1")
            {
                //send H to set Zc and Zc1 to false
                cookeLens.SendCommand_H("H");
            }

            //clear command result table
            gsDataGridViewExtendedIsSetUp = "";
            // The old marker has already been read by the H check above, so clearing the rows and
            // the marker here loses nothing that check needs.
            LensDataGridViewExtended.Rows.Clear();
            LabelCompleteCommand.Text = "";
            LensDataGridViewExtended.Refresh();

            //switch statement for command extended selection tabel
            switch (CommandSelectExtended.SelectedItem.ToString())
            {
                case "Zd":
                    // Passing 4 makes column index 2 of the extended grid visible for every Z
                    // layout. Passing false leaves the continuous box unchecked and editable.
                    SetUpTableGridViewExtended(4, false);
                    // This loop adds 34 rows for Zd. Zc uses the same count, so the two layouts
                    // match.
                    for (k = 0; k < 34; k++)
                    {
                        LensDataGridViewExtended.Rows.Add(new object[4]);
                    }
                    gsDataGridViewExtendedIsSetUp = "Zd";
                    // The Visualize button is shown for each of the four Z choices. No case in
                    // this switch hides it.
                    buttonVisualize.Show();
                    break;
                case "Zc":
                    SetUpTableGridViewExtended(4, true);
                    for (k = 0; k < 34; k++)
                    {
                        LensDataGridViewExtended.Rows.Add(new object[4]);
                    }
                    gsDataGridViewExtendedIsSetUp = "Zc";
                    // Zc sends its command immediately and stores the reply in
                    // lensDataSet.ZcDataset. The marker "Zc" makes the next extended selection
                    // send H.
                    lensDataSet.ZcDataset = cookeLens.SendCommand_Zc("Zc");
                    buttonVisualize.Show();
                    break;
                case "Zd1":
                    // Zd1 uses the same column and continuous setup as Zd, but gets the larger row
                    // count.
                    SetUpTableGridViewExtended(4, false);
                    // This loop adds 67 rows for Zd1 and Zc1, twice the Zd count.
                    for (k = 0; k < 67; k++)
                    {
                        LensDataGridViewExtended.Rows.Add(new object[4]);
                    }
                    gsDataGridViewExtendedIsSetUp = "Zd1";
                    buttonVisualize.Show();
                    break;
                case "Zc1":
                    SetUpTableGridViewExtended(4, true);
                    for (k = 0; k < 67; k++)
                    {
                        LensDataGridViewExtended.Rows.Add(new object[4]);
                    }
                    gsDataGridViewExtendedIsSetUp = "Zc1";
                    // Zc1 is handled like Zc. Its reply goes to lensDataSet.Zc1Dataset, and
                    // leaving the layout later triggers the H send.
                    lensDataSet.Zc1Dataset = cookeLens.SendCommand_Zc1("Zc1");
                    buttonVisualize.Show();
                    break;
            }

            //wait for extended to fill the lens data set
            System.Threading.Thread.Sleep(50);

            //proccess extended commands
            ProcessExtendedCommandsViewer();
        }

        //Changes the number of columns displayed.
        //Disables the continuous check box when in continuous mode as it doesn't make sense to query something once if it's always being sent.
        private void SetUpTableGridView(int iNumberOfColumns, bool bContinuousModeOnly)
        {
            // Both branches write Checked, so every layout change resets the box: continuous-only
            // commands lock it on, and all others leave it off and editable. Setting Checked
            // raises the box's CheckedChanged event only when the value actually changes.
            if (bContinuousModeOnly == true)
            {
                checkBoxContinuous.Checked = true;
                checkBoxContinuous.Enabled = false;
            }
            else
            {
                checkBoxContinuous.Checked = false;
                checkBoxContinuous.Enabled = true;
            }

            // Only column index 2 is toggled, and the other columns keep their visibility. Any
            // count other than 3 or 4 fails both tests and leaves column 2 as it was, though the
            // check box has already been set.
            if (iNumberOfColumns == 4)
            {
                LensDataGridView.Columns[2].Visible = true;
                return;
            }

            if (iNumberOfColumns == 3)
            {
                LensDataGridView.Columns[2].Visible = false;
                return;
            }
        }

        /// <summary>
        /// Mirrors SetUpTableGridView for the extended grid and its own continuous box, so the core
        /// and extended tables never change each other's check box or columns.
        /// </summary>
        private void SetUpTableGridViewExtended(int iNumberOfColumns, bool bContinuousModeOnly)
        {
            //Changes the number of columns displayed.
            //Disables the continuous check box when in continuous mode as it doesn't make sense to query something once if it's always being sent.
            //if checkBox is ticked or continuous-mode... continuous-checkBox gets ticked and disabled
            if (bContinuousModeOnly == true)
            {
                checkBoxContinuousExtended.Checked = true;
                checkBoxContinuousExtended.Enabled = false;
            }
            else
            {
                checkBoxContinuousExtended.Checked = false;
                checkBoxContinuousExtended.Enabled = true;
            }

            // As in the core version, 4 shows column index 2, 3 hides it, and any other value
            // leaves it unchanged.
            if (iNumberOfColumns == 4)
            {
                LensDataGridViewExtended.Columns[2].Visible = true;
                return;
            }

            if (iNumberOfColumns == 3)
            {
                LensDataGridViewExtended.Columns[2].Visible = false;
                return;
            }

        }

        ///This section will run through each of the commands in the command compatibility check and repeat the corresponding
        ///command in order to verify the command results with the current firmaware version
        private void buttonCompCheck_Click(object sender, EventArgs e)
        {
            //Clear out what was there before
            CompCheckDataGridView.Rows.Clear();

            //Add names
            CompCheckDataGridView.Rows.Add("N", "");
            // The order of the added rows fixes the indices used below: N is row 0, D row 1, and
            // so on up to OT at row 10. Adding, removing or reordering a row means renumbering
            // every Rows[...] index that follows.
            CompCheckDataGridView.Rows.Add("D", "");
            CompCheckDataGridView.Rows.Add("C", "");
            CompCheckDataGridView.Rows.Add("H", "");
            CompCheckDataGridView.Rows.Add("Kd", "");
            CompCheckDataGridView.Rows.Add("K4", "");
            CompCheckDataGridView.Rows.Add("K3", "");
            CompCheckDataGridView.Rows.Add("P", "");
            CompCheckDataGridView.Rows.Add("B", "");
            CompCheckDataGridView.Rows.Add("OS", "");
            CompCheckDataGridView.Rows.Add("OT", "");

            // Each check sends its command and then reads CompatibleWithCooke from
            // cookeLens.LensDataSet; the return value of the send is not used. Green marks a
            // compatible reply. Red is set only when a connection exists, so with no connection
            // the cell keeps its default colour.
            LabelCompleteCommand.Text = "Checking command N for compatibility...";
            cookeLens.SendCommand_N("N");
            if (cookeLens.LensDataSet.NDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[0].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[0].Cells[1].Style.BackColor = Color.Red;
            }
            // The check runs on the UI thread, so without Refresh the label text and cell colour
            // would not be painted until the whole handler returned.
            this.Refresh();

            //Check command D
            LabelCompleteCommand.Text = "Checking command D for compatibility...";
            cookeLens.SendCommand_D("D");
            if (cookeLens.LensDataSet.DDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[1].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[1].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command C
            LabelCompleteCommand.Text = "Checking command C for compatibility...";
            cookeLens.SendCommand_C("C");
            if (cookeLens.LensDataSet.CDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[2].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[2].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command H
            LabelCompleteCommand.Text = "Checking command H for compatibility...";
            // The H check follows the pattern of the others and fills row 3, matching the position
            // of "H" in the list above.
            cookeLens.SendCommand_H("H");
            if (cookeLens.LensDataSet.HDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[3].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[3].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command Kd
            LabelCompleteCommand.Text = "Checking command Kd for compatibility...";
            // Kd fills row 4. The remaining checks step one row down each, ending with OT at row
            // 10.
            cookeLens.SendCommand_Kd("Kd");
            if (cookeLens.LensDataSet.KdDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[4].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[4].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command K4
            LabelCompleteCommand.Text = "Checking command K4 for compatibility...";
            cookeLens.SendCommand_K4("K4");
            if (cookeLens.LensDataSet.K4Dataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[5].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[5].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command K3
            LabelCompleteCommand.Text = "Checking command K3 for compatibility...";
            cookeLens.SendCommand_K3("K3");
            if (cookeLens.LensDataSet.K3Dataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[6].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[6].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command P
            LabelCompleteCommand.Text = "Checking command P for compatibility...";
            cookeLens.SendCommand_P("P");
            if (cookeLens.LensDataSet.PDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[7].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[7].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command B
            LabelCompleteCommand.Text = "Checking command B for compatibility...";
            cookeLens.SendCommand_B("B");
            if (cookeLens.LensDataSet.BDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[8].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[8].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command OS
            LabelCompleteCommand.Text = "Checking command OS for compatibility...";
            cookeLens.SendCommand_OS("OS");
            if (cookeLens.LensDataSet.OSDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[9].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[9].Cells[1].Style.BackColor = Color.Red;
            }
            this.Refresh();

            //Check command OT
            LabelCompleteCommand.Text = "Checking command OT for compatibility...";
            cookeLens.SendCommand_OT("OT");
            if (cookeLens.LensDataSet.OTDataset.CompatibleWithCooke == true)
            {
                CompCheckDataGridView.Rows[10].Cells[1].Style.BackColor = Color.LawnGreen;
            }
            else if (cookeLens.bConnectionEstablished == true)
            {
                CompCheckDataGridView.Rows[10].Cells[1].Style.BackColor = Color.Red;
            }

            // No Refresh follows the OT check. The final label text and the last cell colour
            // appear when the handler returns and the form repaints.
            LabelCompleteCommand.Text = "Test completed!";
        }

        ///if button "Update"is clicked... new owner input from textBox gets writen into lensData.LensIdentity
        ///Cooke commands Uf,F and UX set "AcceptChanged=true"
        private void buttonUpdateOwner_Click(object sender, EventArgs e)
        {
            //Get policy first, as we are going to need to replace only very little datsset.OwnerData
            LensData.LensIdentity TempN = cookeLens.SendCommand_N("N");

            // PadRight fills short text with spaces up to 31 characters; for example, "ABC"
            // becomes "ABC" followed by 28 spaces. It never shortens, so text longer than 31
            // characters is passed on at full length.
            TempN.OwnerData = textBoxNewOwner.Text.PadRight(31, ' ');

            //if something changed this break to accept writing of Owner
            cookeLens.SendCommand_Uf("Uf");
            // F receives the whole identity read by the first N, with only OwnerData replaced, so
            // every other field is sent back as it was read. Uf is sent before F, and UX only
            // after the read-back below.
            cookeLens.SendCommand_F("F", TempN);

            //Take the data from the N command again, to verify it's changed
            LensData.LensIdentity CurrentN = cookeLens.SendCommand_N("N");

            //Display OwnerData from textBox around button
            textBoxCurrentOwner.Text = CurrentN.OwnerData;

            //Display OwnerData as body of text
            labelLensOD.Text = CurrentN.OwnerData;

            //confirms change and resets AcceptChanged==false
            cookeLens.SendCommand_UX("UX");

        }

        private void buttonShowShadingAndDistortionWindows_Click(object sender, EventArgs e)
        {
            // The two chart windows are fields of this form, so every click shows the same
            // instances. The draw methods further down fill their charts.
            shadingWindow.Show();
			distortionWindow.Show();
		}


        /// <summary>
        /// The Apply button is enabled on every index change, with no comparison against the
        /// current startup unit. Only the Apply handler acts on the choice.
        /// </summary>
        private void comboBoxNewStartupUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Allow applying if the value is new, and if it's changed from what it was before
            buttonStartupUnitApply.Enabled = true;
        }

        /*
        The Command OX and OY has influence on the command TX and TY.
        If Im or Meter are set to CookeCalibrationUnit, then TX or TY should report the distances in these values.
        Setting the OX or OY parameter requires another unlock password. The password is not known.
        */
        private void buttonStartupUnitApply_Click(object sender, EventArgs e)
        {
            // The switch matches the combo box text. Any text other than "Imperial" or "Metric"
            // does nothing, and the display is left as it was.
            switch (comboBoxNewStartupUnit.Text)
            {
                case "Imperial":
                    // OX is sent first and its dataset stored. If there is no connection, the
                    // handler stops before X is sent and before any display text changes.
                    lensDataSet.OXDataset = cookeLens.SendCommand_OX("OX");
                    if (cookeLens.bConnectionEstablished == false)
                    {
                        return;
                    }

                    // X is sent and stored even when OX turns out to be incompatible, because
                    // compatibility is only checked after X. The display is updated only when the
                    // connection holds and OX is compatible.
                    lensDataSet.XDataset = cookeLens.SendCommand_X("X");
                    if ((cookeLens.bConnectionEstablished == false) || (lensDataSet.OXDataset.CompatibleWithCooke == false))
                    {
                        return;
                    }
                    //if conditions are met Imperial gets choosen
                    //shows Imperial and feet as display in radio button and lower in "Label"and GUI is synchronous to lens data.
                    textBoxCurrentStartupUnit.Text = "Imperial";
                    labelLensCal.Text = "Feet";
                    // Setting Checked raises radioButtonImperial_CheckedChanged if the button was
                    // not already checked, and that handler sends X a second time.
                    radioButtonImperial.Checked = true;
                    
                    break;

                case "Metric":
                    // The metric branch repeats the imperial steps with OY and Y: a lost
                    // connection stops it after OY, and the display changes only if OY is
                    // compatible.
                    lensDataSet.OYDataset = cookeLens.SendCommand_OY("OY");
                    if (cookeLens.bConnectionEstablished == false)
                    {
                        return;
                    }

                    lensDataSet.YDataset = cookeLens.SendCommand_Y("Y");
                    if ((cookeLens.bConnectionEstablished == false) || (lensDataSet.OYDataset.CompatibleWithCooke == false))
                    {
                        return;
                    }
                    //if conditions are met Metric gets choosen
                    //shows Metric and Meter as display in radio button and lower in "Label"and GUI is synchronous to lens data.
                    textBoxCurrentStartupUnit.Text = "Metric";
                    labelLensCal.Text = "Meter";
                    // As in the imperial branch, this raises radioButtonMetric_CheckedChanged if
                    // the button was not already checked, which sends Y again.
                    radioButtonMetric.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// CheckedChanged also fires when the button is cleared. The test ensures that only the
        /// change to checked sends X and replaces lensDataSet.XDataset.
        /// </summary>
        private void radioButtonImperial_CheckedChanged(object sender, EventArgs e)
        {
            //when imperial button is ticked get info 'lens data X distances' and x-calibration for imperial
            if (radioButtonImperial.Checked == true)
            {
                lensDataSet.XDataset = cookeLens.SendCommand_X("X");
            }
        }

        /// <summary>
        /// Same guard as the imperial handler: only the change to checked sends Y and replaces
        /// lensDataSet.YDataset.
        /// </summary>
        private void radioButtonMetric_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonMetric.Checked == true)
            {
                lensDataSet.YDataset = cookeLens.SendCommand_Y("Y");
            }
        }


        private void MainWindow_Move(object sender, EventArgs e)
        {
            // Each move overwrites the field with the local time, so only the most recent move is
            // kept.
            this.dateOfLastWindowMove = DateTime.Now;
        }

        /// <summary>
        /// Turns a raw distance string into display text. The value "9999999" becomes "Infinity".
        /// Any other value is parsed, divided by 1000 in metric or by 10 otherwise, rounded to
        /// nfi.NumberDecimalDigits and given a unit. Metric example with two decimal digits: "2500"
        /// gives 2.5, which is shown as "2.50 m".
        /// </summary>
        private string formatStringForFocusOrHyperfocalSetting(string rawString,
                                                               bool isCurrentUnitMetric,
                                                               System.Globalization.NumberFormatInfo nfi)
        {
            string formattedString;

            if (rawString == "9999999") {
                formattedString = "Infinity";
            } else {
                try {
                    float Calibration = isCurrentUnitMetric ? 1000f : 10f;
                    string Unit = isCurrentUnitMetric ? " m" : "\"";

                    // float.Parse uses the current culture, not nfi, and throws on null or
                    // non-numeric text. The catch below turns any such failure into "N/A".
                    float RawDistance = float.Parse(rawString);
                    float Distance    = RawDistance / Calibration;
                    // Rounding to nfi's digit count before formatting keeps the "N" output and the
                    // feet split below working on the same value.
                    Distance = (float)Math.Round(Distance, nfi.NumberDecimalDigits);

                    // Metric values, and imperial values under 24, are shown as one number with
                    // its unit. For example, imperial "200" gives 20, which prints as 20.00
                    // followed by a double quote when nfi has two decimal digits.
                    if (isCurrentUnitMetric || (Distance < 24f)) {
                        formattedString = Distance.ToString("N", nfi) + Unit;
                    } else {
                        // From 24 upward in imperial, the value is split into whole twelves and a
                        // remainder. For example, "3000" gives 300, so Feet is 25 and Rem is 0,
                        // printed as 25' followed by 0.00 and the inch mark.
                        int Feet   = (int)(Distance / 12f);
                        float Rem  = (Distance % 12f);
                        formattedString = (Feet>0) ? Feet.ToString()+"'" : "";
                        formattedString += Rem.ToString("N", nfi) + Unit;
                    }
                } catch {
                    // The bare catch turns any exception from parsing, rounding or formatting into
                    // "N/A", so the caller always gets a string back.
                    formattedString = "N/A";
                }
            }
            
            return formattedString;
        }

        /// <summary>
        /// Fills the two comparison series of the distortion chart for the current distance. The
        /// main series only gets new legend text here, and its points are left alone.
        /// float.MaxValue is labelled "INF"; any other distance uses the invariant culture, so 1200
        /// becomes "1200 mm".
        /// </summary>
        private void drawDistortionPolynomialsForPrevAndNextDistance(float currentDistance)
        {
            CultureInfo ic = CultureInfo.InvariantCulture;

			distortionWindow.chartDistortion.Series["Distortion"].LegendText = (currentDistance == float.MaxValue) ? "INF" : currentDistance.ToString(ic) + " mm";

            // Each entry of distortionPair holds a distance, x values and y values. Entry 0 fills
            // the previous-distance series and entry 1 the next-distance series, matched by index
            // into seriesIdents, so the array must hold at most two entries.
            var distortionPair = metadata?.distortionData(currentDistance);

            string[] seriesIdents = new string[2];
            seriesIdents[0] = "DistortionOfPrevDistance"; seriesIdents[1] = "DistortionOfNextDistance";

            //Hide series and delete data points, to be able to show only series for which we have data.
            distortionWindow.chartDistortion.Series[seriesIdents[0]].Points.Clear();
            // Clearing points and hiding both legends first means a series that gets no entry this
            // time shows neither stale points nor a stale legend line.
            distortionWindow.chartDistortion.Series[seriesIdents[0]].IsVisibleInLegend = false;
            distortionWindow.chartDistortion.Series[seriesIdents[1]].Points.Clear();
            distortionWindow.chartDistortion.Series[seriesIdents[1]].IsVisibleInLegend = false;

            for (int i=0; i<distortionPair.Length; i++) {
                string                seriesName = seriesIdents[i];
				Series                series     = distortionWindow.chartDistortion.Series[seriesName];
                float                 distance   = distortionPair[i].Item1;
                float[]               xArray     = distortionPair[i].Item2;
                float[]               yArray     = distortionPair[i].Item3;

                series.LegendText = ((distance == float.MaxValue) ? "INF" : distance.ToString(ic) + " mm");
                series.IsVisibleInLegend = true;

                // Each point pairs x[j] with y[j], so yArray must have at least as many entries as
                // xArray.
                for (int j=0; j<xArray.Length; j++) {
                    series.Points.AddXY(xArray[j], yArray[j]);
                }
            }
        }

        /// <summary>
        /// Applies the same scheme to the shading chart, keyed by aperture. The main legend reads,
        /// for example, "T2.8 (1500 mm)" for aperture 2.8 at 1500 mm. The invariant culture keeps
        /// the decimal mark a point whatever the system locale.
        /// </summary>
        private void drawShadingPolynomialsForPrevAndNextAperture(float currentDistance, float currentAperture)
        {
            CultureInfo ic = CultureInfo.InvariantCulture;

            shadingWindow.chartShading.Series["Shading"].LegendText = "T" + currentAperture.ToString(ic);
            shadingWindow.chartShading.Series["Shading"].LegendText += " (" + ((currentDistance == float.MaxValue) ? "INF" : currentDistance.ToString(ic) + " mm") + ")";


            // shadingData returns a distance in Item1 and up to two aperture entries in Item2. The
            // loop runs over Item2, so both comparison legends show the same Item1 distance.
            var shadingPairs = metadata?.shadingData(currentDistance, currentAperture);

            string[] seriesIdents = new string[2];
            seriesIdents[0] = "ShadingOfPrevAperture"; seriesIdents[1] = "ShadingOfNextAperture";

            // As with distortion, both comparison series are emptied and hidden from the legend
            // before refilling, so only apertures returned this time are drawn.
            shadingWindow.chartShading.Series[seriesIdents[0]].Points.Clear();
            shadingWindow.chartShading.Series[seriesIdents[0]].IsVisibleInLegend = false;
            shadingWindow.chartShading.Series[seriesIdents[1]].Points.Clear();
            shadingWindow.chartShading.Series[seriesIdents[1]].IsVisibleInLegend = false;

            for (int i=0; i<shadingPairs.Item2.Length; i++) {
                string          seriesName = seriesIdents[i];
                Series          series     = shadingWindow.chartShading.Series[seriesName];
                float           aperture   = shadingPairs.Item2[i].Item1;
                float[]         xArray     = shadingPairs.Item2[i].Item2;
                float[]         yArray     = shadingPairs.Item2[i].Item3;

                series.LegendText = "T" + aperture.ToString(ic);
                series.LegendText += " (" + ((shadingPairs.Item1 == float.MaxValue) ? "INF" : shadingPairs.Item1.ToString(ic) + " mm") + ")";
                series.IsVisibleInLegend = true;

                // Each x value is paired with the y value at the same index, so yArray must be at
                // least as long as xArray.
                for (int j=0; j<xArray.Length; j++) {
                    series.Points.AddXY(xArray[j], yArray[j]);
                }
            }       
        }

        /// <summary>
        /// Disposes the designer-created components only when disposing is true, that is, on a
        /// Dispose call rather than from a finalizer. base.Dispose runs in both cases, so the
        /// Form's own cleanup always happens.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
