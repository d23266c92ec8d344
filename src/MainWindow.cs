/*
 * Shows and polls a lens that is connected over a serial link with the Cooke/i protocol. The
 * constructor takes the connected lens object and its first N record, fills the owner and start-up
 * unit controls, and loads an optional overlay metadata file named after the lens type. While a
 * continuous box is ticked, a timer calls the core or extended viewer on each tick. The core
 * viewer sends the command chosen by the key in gsDataGridViewIsSetUp, stores the reply in
 * lensDataSet, and writes its fields into fixed grid rows and a label. The shared
 * bConnectionEstablished flag ties these parts together: the lost-connection handler clears it,
 * and while it is false the viewer writes nothing.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using BeltaTix.GUI;
using BeltaTix.Logic;


namespace BeltaTix
{
	public partial class MainWindow : Form
	{
		/// <summary>
		/// The lens link shared with the connect window; its bConnectionEstablished flag is read
		/// after every send to decide whether a reply may be shown.
		/// </summary>
		private CookeILens cookeLens;
		/// <summary>
		/// Holds the latest reply record for each command, such as NDataset and DDataset; each
		/// viewer case overwrites only the record for its own command.
		/// </summary>
		private LensData lensDataSet;
		/// <summary>
		/// Stays null unless a metadata file for the lens type exists beside the program, so code
		/// that reads it must allow for null.
		/// </summary>
		private Metadata? metadata;
		/// <summary>
		/// The shading and distortion windows are created once, in the constructor, and live as
		/// long as this window.
		/// </summary>
		private ShadingWindow shadingWindow;
		private DistortionWindow distortionWindow;
		/// <summary>
		/// Command key that picks the case in ProcessCoreCommandsViewer, such as "N", "Kd" or
		/// "W05". It starts empty, which matches no case, so the viewer does nothing until a key is
		/// stored here.
		/// </summary>
		private string gsDataGridViewIsSetUp = "";
		/// <summary>
		/// Key for the extended viewer, which also starts empty.
		/// </summary>
		private string gsDataGridViewExtendedIsSetUp = "";
		private DateTime dateOfLastWindowMove;

		/// <summary>
		/// Takes over the connected lens and the N record that the connect window read, and shows
		/// the owner data and the start-up unit of that record.
		/// </summary>
		public MainWindow(CookeILens cookeLens, LensData lensDataSet)
		{
			// Must run before the lines below, because it creates the labels, text boxes and radio
			// buttons they write to.
			InitializeComponent();

			this.cookeLens = cookeLens;
			this.lensDataSet = lensDataSet;
			this.shadingWindow = new ShadingWindow();
			this.distortionWindow = new DistortionWindow();
			// Subscribed before the K4 send further down, so a failure in that first send already
			// clears the connection flag and shows the message.
			this.cookeLens.serialConnectionLost += cookeLens_serialConnectionLost;

			// The owner string from the N record goes into both the label and the editable text
			// box, so the two show the same value at start-up.
			labelLensOD.Text = lensDataSet.NDataset.OwnerData;
			textBoxCurrentOwner.Text = lensDataSet.NDataset.OwnerData;

			switch (lensDataSet.NDataset.StartUpUnits)
			{
				case "I":
				case "B":
					textBoxCurrentStartupUnit.Text = "Imperial";
					labelLensCal.Text = "Feet";
					radioButtonImperial.Checked = true;
					break;
				case "M":
				case "b":
					textBoxCurrentStartupUnit.Text = "Metric";
					labelLensCal.Text = "Meter";
					radioButtonMetric.Checked = true;
					break;
			}

			// The shading and distortion overlays come from the metadata file named after the
			// lens type, where one ships beside the program.
			string lensTypeName = cookeLens.SendCommand_K4("K4").NameOfLensType?.Trim();
			// For a lens type named "Prime50", this looks for Prime50.csv in the program's base
			// directory. The name is trimmed first, so padding in the reply does not end up in the
			// file name.
			string metadataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lensTypeName + ".csv");
			if (File.Exists(metadataFile))
			{
				// Reads the whole file as one string and hands it to the parser together with the
				// type name; when no file exists, metadata stays null.
				metadata = MetadataParser.parse(lensTypeName, File.ReadAllText(metadataFile));
			}
		}

		/// <summary>
		/// While a continuous box is ticked, its viewer reads the lens again on every tick, so
		/// streamed frames keep the tables and charts current. The timer stands still while the
		/// lens is read, so the window gets a full interval between two reads.
		/// </summary>
		private void timerContinuous_Tick(object sender, EventArgs e)
		{
			timerContinuous.Stop();
			if (checkBoxContinuous.Checked)
			{
				ProcessCoreCommandsViewer();
			}
			// Both boxes can be ticked at once; the core viewer then runs first, and the extended
			// viewer runs in the same tick.
			if (checkBoxContinuousExtended.Checked)
			{
				ProcessExtendedCommandsViewer();
			}
			timerContinuous.Start();
		}

		/// <summary>
		/// A failed send or reply marks the link as down, which stops the viewers from writing
		/// into the tables; the user is told once, when the link goes down.
		/// </summary>
		private void cookeLens_serialConnectionLost(object sender, EventArgs e)
		{
			// Only the first failure while the flag is true clears it and shows the message; later
			// failures find the flag already false and do nothing.
			if (cookeLens.bConnectionEstablished)
			{
				cookeLens.bConnectionEstablished = false;
				MessageBox.Show("No serial connection via Cooke/i protocol.");
			}
		}

		/// <summary>
		/// Sends the command selected by gsDataGridViewIsSetUp and shows the reply. Each case
		/// stores the returned record in lensDataSet and checks the connection flag again, because
		/// the send can clear it. Only if the link is still up does the case write fields into
		/// LensDataGridView rows and the raw reply into LabelCompleteCommand. Each grid row takes
		/// four values: key letters, decoded value, bit pattern and description. The rows are
		/// addressed by fixed index, so the grid must already hold enough rows for the chosen
		/// command (29 for Kd and Kc).
		/// </summary>
		public void ProcessCoreCommandsViewer()
        {
			
			//===================================================================
           
			int iDataRowIndex = 0;
                     
                  
            // Needs both a selected entry in CommandSelect and a live link; if either is missing,
            // nothing is sent and the grid is neither written nor refreshed.
            if ((CommandSelect.SelectedItem != null) && (cookeLens.bConnectionEstablished == true)) 
            {
                //1. ===============================================================
                switch (gsDataGridViewIsSetUp)
                {
                    case "N":
                        // The reply is stored in this window's lensDataSet, while the grid rows
                        // below read the same record through cookeLens.LensDataSet.
                        lensDataSet.NDataset = cookeLens.SendCommand_N("N");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            // The third column stays empty for ASCII replies; only the Kd and Kc
                            // layout fills it with bit patterns.
                            LensDataGridView.Rows[0].SetValues("S", cookeLens.LensDataSet.NDataset.SerialNumber, "", "Serial Number - 9 characters");
                            LensDataGridView.Rows[1].SetValues("O", cookeLens.LensDataSet.NDataset.OwnerData, "", "Owner Data - 31 characters");
                            LensDataGridView.Rows[2].SetValues("L", cookeLens.LensDataSet.NDataset.LensType, "", "Lens Type: P for Prime, Z for Zoom");
                            LensDataGridView.Rows[3].SetValues("N", cookeLens.LensDataSet.NDataset.FocalLengthMin, "", "Focal length (Primes) or minimum focal length (Zooms)");
                            LensDataGridView.Rows[4].SetValues("M", cookeLens.LensDataSet.NDataset.FocalLengthMax, "", "Unspecified (Primes) or maximum focal length (Zooms)");
                            // The row shows the start-up unit letter as received; the mapping to
                            // Imperial or Metric is done only in the constructor.
                            LensDataGridView.Rows[5].SetValues("U", cookeLens.LensDataSet.NDataset.StartUpUnits, "", "Start-up units: I=imperial, M=metric, (b=metric or B=imperial when both available)");
                            LensDataGridView.Rows[6].SetValues("T", cookeLens.LensDataSet.NDataset.TransmissionFactor, "", "Transmission factor");
                            LensDataGridView.Rows[7].SetValues("B", cookeLens.LensDataSet.NDataset.FirmwareVersion, "", "Firmware version number");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.NDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "D":
                        // Fills eleven rows, 0 to 10, one for each field of the D record. The C
                        // case below uses the same layout.
                        lensDataSet.DDataset = cookeLens.SendCommand_D("D");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("D", cookeLens.LensDataSet.DDataset.ActualFocusDistance, "", "Actual focus distance");
                            LensDataGridView.Rows[1].SetValues("T", cookeLens.LensDataSet.DDataset.ActualApertureSetting, "", "Actual aperture setting");
                            LensDataGridView.Rows[2].SetValues("t", cookeLens.LensDataSet.DDataset.ActualApertureSettingConventional, "", "Actual aperture setting - conventional notation");
                            LensDataGridView.Rows[3].SetValues("Z", cookeLens.LensDataSet.DDataset.Zoom, "", "Zoom - EFL(mm) [0000 for Prime lenses]");
                            LensDataGridView.Rows[4].SetValues("H", cookeLens.LensDataSet.DDataset.HyperfocalSetting, "", "Hyperfocal setting");
                            LensDataGridView.Rows[5].SetValues("N", cookeLens.LensDataSet.DDataset.NearFocusDistance, "", "Near focus distance");
                            LensDataGridView.Rows[6].SetValues("F", cookeLens.LensDataSet.DDataset.FarFocusDistance, "", "Far focus distance");
                            LensDataGridView.Rows[7].SetValues("V", cookeLens.LensDataSet.DDataset.HorizontalFieldOfView, "", "Horizontal field of view");
                            LensDataGridView.Rows[8].SetValues("E", cookeLens.LensDataSet.DDataset.EntrancePupilPosition, "", "Entrance pupil position");
                            LensDataGridView.Rows[9].SetValues("Z", cookeLens.LensDataSet.DDataset.NormalizedZoomSetting, "", "Normalized zoom setting");
                            LensDataGridView.Rows[10].SetValues("S", cookeLens.LensDataSet.DDataset.LensSerialNumber, "", "Lens serial number");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.DDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "C":
                        // Unlike the other cases, C is fetched with ReadCommand_C, which takes no
                        // command string, instead of a SendCommand_ call.
                        lensDataSet.CDataset = cookeLens.ReadCommand_C();
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("D", cookeLens.LensDataSet.CDataset.ActualFocusDistance, "", "Actual focus distance");
                            LensDataGridView.Rows[1].SetValues("T", cookeLens.LensDataSet.CDataset.ActualApertureSetting, "", "Actual aperture setting");
                            LensDataGridView.Rows[2].SetValues("t", cookeLens.LensDataSet.CDataset.ActualApertureSettingConventional, "", "Actual aperture setting - conventional notation");
                            LensDataGridView.Rows[3].SetValues("Z", cookeLens.LensDataSet.CDataset.Zoom, "", "Zoom - EFL(mm) [0000 for Prime lenses]");
                            LensDataGridView.Rows[4].SetValues("H", cookeLens.LensDataSet.CDataset.HyperfocalSetting, "", "Hyperfocal setting");
                            LensDataGridView.Rows[5].SetValues("N", cookeLens.LensDataSet.CDataset.NearFocusDistance, "", "Near focus distance");
                            LensDataGridView.Rows[6].SetValues("F", cookeLens.LensDataSet.CDataset.FarFocusDistance, "", "Far focus distance");
                            LensDataGridView.Rows[7].SetValues("V", cookeLens.LensDataSet.CDataset.HorizontalFieldOfView, "", "Horizontal field of view");
                            LensDataGridView.Rows[8].SetValues("E", cookeLens.LensDataSet.CDataset.EntrancePupilPosition, "", "Entrance pupil position");
                            LensDataGridView.Rows[9].SetValues("Z", cookeLens.LensDataSet.CDataset.NormalizedZoomSetting, "", "Normalized zoom setting");
                            LensDataGridView.Rows[10].SetValues("S", cookeLens.LensDataSet.CDataset.LensSerialNumber, "", "Lens serial number");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.CDataset.CompleteCommand;
                        }
                        break;

                    //================================================================		
                    case "Kd":
                    case "Kc":
                        // Kd and Kc share one grid layout, so KdLoc points at whichever record was
                        // just fetched, and the code below fills both commands in the same way.
                        LensData.RawLensStatus KdLoc;
                        // The key decides the source: Kd is sent as a command, and Kc is read
                        // through ReadCommand_Kc. Both results are kept in their own fields of
                        // lensDataSet.
                        if (gsDataGridViewIsSetUp == "Kd")
                        {
                            lensDataSet.KdDataset = cookeLens.SendCommand_Kd("Kd");
                            KdLoc = lensDataSet.KdDataset;
                        }
                        else {
                            lensDataSet.KcDataset = cookeLens.ReadCommand_Kc();
                            KdLoc = lensDataSet.KcDataset;
                        }
                        

                        if (cookeLens.bConnectionEstablished == true)
                        {
                            // Each multi-byte field uses one row per byte. The first row carries
                            // the key letters and the decoded value, and the following rows carry
                            // only the bits. Convert.ToString(b, 2) gives binary without leading
                            // zeros, so PadLeft fills it to eight digits: a byte of 5 becomes
                            // "101" and then "00000101".
                            LensDataGridView.Rows[0].SetValues("ssss",
                                KdLoc.iFocusDistance,
                                Convert.ToString(KdLoc.bFocusDistance[0], 2).PadLeft(8, '0'),
                                "Focus Distance - Byte 1");
                            // With iDataRowIndex starting at 1 and iByteCnt running from 1 to 3,
                            // bytes 2 to 4 of the focus distance land in rows 1 to 3, labelled
                            // "Byte 2" to "Byte 4".
                            iDataRowIndex = 1;
                            for (int iByteCnt = 1; iByteCnt <= 3; iByteCnt++)
                            {
                                LensDataGridView.Rows[iDataRowIndex].SetValues("", "",
                                    Convert.ToString(KdLoc.bFocusDistance[iByteCnt], 2).PadLeft(8, '0'),
                                    "Focus Distance - Byte " + (iByteCnt + 1));
                                iDataRowIndex = iDataRowIndex + 1;
                            }

                            // Two-byte fields take two rows. After the focus distance in rows 0 to
                            // 3, the aperture takes rows 4 and 5.
                            LensDataGridView.Rows[4].SetValues("TT",
                                KdLoc.iApertureValue,
                                Convert.ToString(KdLoc.bApertureValue[0], 2).PadLeft(8, '0'),
                                "Aperture Value - Actual Aperture Setting - Byte 1");
                            LensDataGridView.Rows[5].SetValues("", "",
                                Convert.ToString(KdLoc.bApertureValue[1], 2).PadLeft(8, '0'),
                                "Aperture Value - Actual Aperture Setting - Byte 2");
                            // The value column joins the integer and fraction parts as text, so
                            // parts of 2 and 8 show as "2 + 8"; the bit rows show the two raw
                            // bytes.
                            LensDataGridView.Rows[6].SetValues("tt",
                                KdLoc.iApertureTStopInteger + " + " + KdLoc.iApertureTStopIntegerFraction,
                                Convert.ToString(KdLoc.bApertureTStopInteger[0], 2).PadLeft(8, '0'),
                                "Aperture Ring T Stop Integer x 10 & the 1/10th fraction - Byte 1");
                            LensDataGridView.Rows[7].SetValues("", "",
                                Convert.ToString(KdLoc.bApertureTStopInteger[1], 2).PadLeft(8, '0'),
                                "Aperture Ring T Stop Integer x 10 & the 1/10th fraction - Byte 2");

                            // The zoom bytes take rows 8 and 9, so the four-byte hyperfocal field
                            // can start at row 10.
                            LensDataGridView.Rows[8].SetValues("zz",
                                KdLoc.iZoom,
                                Convert.ToString(KdLoc.bZoom[0], 2).PadLeft(8, '0'),
                                "Zoom - EFL (mm) [0000 for Prime lenses] - Byte 1");
                            LensDataGridView.Rows[9].SetValues("", "",
                                Convert.ToString(KdLoc.bZoom[1], 2).PadLeft(8, '0'),
                                "Zoom - EFL (mm) [0000 for Prime lenses] - Byte 2");

                            LensDataGridView.Rows[10].SetValues("hhhh",
                                KdLoc.iHyperfocalDistance,
                                Convert.ToString(KdLoc.bHyperfocalDistance[0], 2).PadLeft(8, '0'),
                                "Hyperfocal Distance - Byte 1");
                            // The index is reset to 1 and offset by 10, so bytes 2 to 4 of the
                            // hyperfocal distance go to rows 11 to 13.
                            iDataRowIndex = 1;
                            for (int iByteCnt = 1; iByteCnt <= 3; iByteCnt++)
                            {
                                LensDataGridView.Rows[iDataRowIndex + 10].SetValues("", "",
                                    Convert.ToString(KdLoc.bHyperfocalDistance[iByteCnt], 2).PadLeft(8, '0'),
                                    "Hyperfocal Distance - Byte " + (iByteCnt + 1));
                                iDataRowIndex = iDataRowIndex + 1;
                            }
                            // The near focus distance starts at row 14, right after the hyperfocal
                            // rows 10 to 13.
                            LensDataGridView.Rows[14].SetValues("nnnn",
                                KdLoc.iNearFocusDistance,
                                Convert.ToString(KdLoc.bNearFocusDistance[0], 2).PadLeft(8, '0'),
                                "Near Focus Distance - Byte 1");
                            // Same pattern with an offset of 14: bytes 2 to 4 go to rows 15 to 17.
                            iDataRowIndex = 1;
                            for (int iByteCnt = 1; iByteCnt <= 3; iByteCnt++)
                            {
                                LensDataGridView.Rows[iDataRowIndex + 14].SetValues("", "",
                                    Convert.ToString(KdLoc.bNearFocusDistance[iByteCnt], 2).PadLeft(8, '0'),
                                    "Near Focus Distance - Byte " + (iByteCnt + 1));
                                iDataRowIndex = iDataRowIndex + 1;
                            }
                            // The far focus distance starts at row 18, right after the near focus
                            // rows 14 to 17.
                            LensDataGridView.Rows[18].SetValues("ffff",
                                KdLoc.iFarFocusDistance,
                                Convert.ToString(KdLoc.bFarFocusDistance[0], 2).PadLeft(8, '0'),
                                "Far Focus Distance - Byte 1");
                            // Same pattern with an offset of 18: bytes 2 to 4 go to rows 19 to 21,
                            // which leaves row 22 for the field of view.
                            iDataRowIndex = 1;
                            for (int iByteCnt = 1; iByteCnt <= 3; iByteCnt++)
                            {
                                LensDataGridView.Rows[iDataRowIndex + 18].SetValues("", "",
                                    Convert.ToString(KdLoc.bFarFocusDistance[iByteCnt], 2).PadLeft(8, '0'),
                                    "Far Focus Distance - Byte " + (iByteCnt + 1));
                                iDataRowIndex = iDataRowIndex + 1;
                            }
                            // The horizontal field of view takes rows 22 and 23, and the entrance
                            // pupil takes rows 24 and 25.
                            LensDataGridView.Rows[22].SetValues("vv",
                                KdLoc.iHorizontalFieldOfView,
                                Convert.ToString(KdLoc.bHorizontalFieldOfView[0], 2).PadLeft(8, '0'),
                                "Horizontal Field of View - Byte 1");
                            LensDataGridView.Rows[23].SetValues("", "",
                                Convert.ToString(KdLoc.bHorizontalFieldOfView[1], 2).PadLeft(8, '0'),
                                "Horizontal Field of View - Byte 2");

                            LensDataGridView.Rows[24].SetValues("ee",
                                KdLoc.iEntrancePupilPosition,
                                Convert.ToString(KdLoc.bEntrancePupilPosition[0], 2).PadLeft(8, '0'),
                                "Entrance Pupil Position - Byte 1");
                            LensDataGridView.Rows[25].SetValues("", "",
                                Convert.ToString(KdLoc.bEntrancePupilPosition[1], 2).PadLeft(8, '0'),
                                "Entrance Pupil Position - Byte 2");
                            // The flag picks how the normalized zoom is shown. When it is true,
                            // the decoded value and both byte patterns are shown. Otherwise the
                            // value column holds the text "00000000", and both bit columns show
                            // sNormalizedZoomValue as text.
                            if (KdLoc.CompatibleWithCooke == true)
                            {
                                LensDataGridView.Rows[26].SetValues("ZZ",
                                   KdLoc.iNormalizedZoomValue,
                                   Convert.ToString(KdLoc.bNormalizedZoomValue[0], 2).PadLeft(8, '0'),
                                   "Normalized Zoom Value - Byte 1");
                                LensDataGridView.Rows[27].SetValues("", "",
                                    Convert.ToString(KdLoc.bNormalizedZoomValue[1], 2).PadLeft(8, '0'),
                                    "Normalized Zoom Value - Byte 2");
                            }
                            else
                            {
                                LensDataGridView.Rows[26].SetValues("ZZ",
                                    "00000000",
                                    KdLoc.sNormalizedZoomValue,
                                    "Normalized Zoom Value - Byte 1");
                                LensDataGridView.Rows[27].SetValues("", "", KdLoc.sNormalizedZoomValue, "Normalized Zoom Value - Byte 2");
                            }

                            // The serial number is the last row, index 28. It is shown as ASCII
                            // text only, with no bit column, so this layout needs 29 rows.
                            LensDataGridView.Rows[28].SetValues("xxxxxxxxx", KdLoc.sLensSerialNumberASCII, "", "Lens Serial Number [ASCII format]");

                            // For both Kd and Kc, the label shows the complete reply of the record
                            // that KdLoc points at.
                            LabelCompleteCommand.Text = KdLoc.CompleteCommand;
                        }

                        
                        break;

                    //================================================================
                    case "K4":
                        // This case shows the lens type name in the grid and in the label; it does
                        // not use a CompleteCommand field.
                        lensDataSet.K4Dataset = cookeLens.SendCommand_K4("K4");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("K4", cookeLens.LensDataSet.K4Dataset.NameOfLensType, "", "Name of Lens Type");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.K4Dataset.NameOfLensType;
                        }
                        break;
                    //================================================================
                    case "K3":
                        lensDataSet.K3Dataset = cookeLens.SendCommand_K3("K3");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("K3", cookeLens.LensDataSet.K3Dataset.sNameOfManufacturer, "", "Name of Manufacturer");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.K3Dataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "P":
                        // Reply fields are shown as the strings the record holds; no unit
                        // conversion happens here.
                        lensDataSet.PDataset = cookeLens.SendCommand_P("P");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("P", cookeLens.LensDataSet.PDataset.sCurrentTemperature, "", "Current Temperature in Degrees Celsius");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.PDataset.CompleteCommand;
                        }
                        break;

                    //================================================================		
                    case "B":
                        lensDataSet.BDataset = cookeLens.SendCommand_B("B");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("B", cookeLens.LensDataSet.BDataset.sFirmwareVersionNumber, "", "Firmware Version Number");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.BDataset.CompleteCommand;
                        }
                        break;

                    //================================================================
                    case "OS":
                        // Fills seven rows, 0 to 6; rows beyond these keep whatever they held
                        // before.
                        lensDataSet.OSDataset = cookeLens.SendCommand_OS("OS");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("r", cookeLens.LensDataSet.OSDataset.sFocusScaleRingType, "", "Focus Scale Ring Type Currently Fitted on Lens: I = Imperial, M = Metric");
                            LensDataGridView.Rows[1].SetValues("d", cookeLens.LensDataSet.OSDataset.sDisplayUnits, "", "Display Units Currently Selected: I = Imperial, M = Metric");
                            LensDataGridView.Rows[2].SetValues("C", cookeLens.LensDataSet.OSDataset.sFilmSizeCircleOfConfusion, "", "Film Size / Circle of Confusion (CoC) Value (mm)");
                            LensDataGridView.Rows[3].SetValues("W", cookeLens.LensDataSet.OSDataset.sNumberAssociatedWithFilmSize, "", "Number Associated with Film Size (CoC) Value");
                            LensDataGridView.Rows[4].SetValues("i", cookeLens.LensDataSet.OSDataset.sIlluminationLevel, "", "Illumination Level [nl] [n=1 for 1 LED, n=2 for 2 LEDs, I = 0(min) – 9(max)]");
                            LensDataGridView.Rows[5].SetValues("S", cookeLens.LensDataSet.OSDataset.sLensSerialNumber, "", "Lens Serial Number");
                            LensDataGridView.Rows[6].SetValues("B", cookeLens.LensDataSet.OSDataset.sFirmwareVersionNumber, "", "Firmware Version Number");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.OSDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "OT":
                        // Fills three rows: the opposite channel's baud code, its data format and
                        // its display units.
                        lensDataSet.OTDataset = cookeLens.SendCommand_OT("OT");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("B", cookeLens.LensDataSet.OTDataset.sBaudRate, "", "Baud Rate of Opposite Channel: b=0-7 [See Kbn Command]");
                            LensDataGridView.Rows[1].SetValues("F", cookeLens.LensDataSet.OTDataset.sDataType, "", "f = A (ASCII), f = B (Binary)");
                            LensDataGridView.Rows[2].SetValues("U", cookeLens.LensDataSet.OTDataset.sDisplayUnits, "", "Display Units Currently Selected: u=I (Imperial), u=M (Metric)");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.OTDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "X":
                        // X, and likewise Y, Ka, G, OH and H below, write no grid row; only the
                        // label shows the reply.
                        lensDataSet.XDataset = cookeLens.SendCommand_X("X");
                        if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.XDataset.CompleteCommand; }
                        break;
                    //================================================================
                    case "Y":
                        lensDataSet.YDataset = cookeLens.SendCommand_Y("Y");
                       if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.YDataset.CompleteCommand; }
                        break;
                    //================================================================
                    case "V":
                        lensDataSet.VDataset = cookeLens.SendCommand_V("V");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("V", cookeLens.LensDataSet.VDataset.sCircleOfConfusion, "", "Circle of Confusion Value in mm for a 35mm");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.VDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "W":
                        lensDataSet.WDataset = cookeLens.SendCommand_W("W");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("W", cookeLens.LensDataSet.WDataset.sCircleOfConfusion, "", "Circle of Confusion Value in mm for a 16mm");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.WDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "OX":
                        // After the OX reply, the calibration label switches from Meter to Feet,
                        // but only if the reply's CompatibleWithCooke flag is set and the label
                        // currently reads Meter.
                        lensDataSet.OXDataset = cookeLens.SendCommand_OX("OX");
                        if (this.cookeLens.bConnectionEstablished == true)
                        {
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.OXDataset.CompleteCommand;
                            // This check reads the record from this window's lensDataSet, while
                            // the label text above reads it through cookeLens.LensDataSet.
                            if ((lensDataSet.OXDataset.CompatibleWithCooke == true) && (this.labelLensCal.Text == "Meter"))
                            {
                                labelLensCal.Text = "Feet";
                            }
                        }
                        break;
                    //================================================================
                    case "OY":
                        // The mirror of OX: a compatible OY reply switches the label from Feet to
                        // Meter.
                        lensDataSet.OYDataset = cookeLens.SendCommand_OY("OY");
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.OYDataset.CompleteCommand;
                            // The label changes only when it currently reads Feet, so a second OY
                            // leaves it as it is.
                            if ((lensDataSet.OYDataset.CompatibleWithCooke == true) && (this.labelLensCal.Text == "Feet"))
                            {
                                labelLensCal.Text = "Meter";
                            }
                        }
                        break;
                    //================================================================
                    case "Ka":
                        lensDataSet.KaDataset = cookeLens.SendCommand_Ka("Ka");
                        if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.KaDataset.CompleteCommand; }
                        break;
                    //================================================================
                    case "Kb0":
                    // All eight baud keys run the same code. The key itself is the command string,
                    // so selecting "Kb3" sends "Kb3".
                    case "Kb1":
                    case "Kb2":
                    case "Kb3":
                    case "Kb4":
                    case "Kb5":
                    case "Kb6":
                    case "Kb7":
                        lensDataSet.KbnDataset = cookeLens.SendCommand_Kbn(gsDataGridViewIsSetUp);
                        if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.KbnDataset.CompleteCommand; }
                        break;
                    //================================================================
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
                        // As with Kbn, the key is sent as it stands: "W05" sends "W05", and the
                        // one returned circle-of-confusion value goes into row 0.
                        lensDataSet.WnnDataset = cookeLens.SendCommand_Wnn(gsDataGridViewIsSetUp);
                        if (cookeLens.bConnectionEstablished == true)
                        {
                            LensDataGridView.Rows[0].SetValues("W", cookeLens.LensDataSet.WnnDataset.sCircleOfConfusion, "", "Circle of Confusion Value in mm");
                            LabelCompleteCommand.Text = cookeLens.LensDataSet.WnnDataset.CompleteCommand;
                        }
                        break;
                    //================================================================
                    case "G":
                        lensDataSet.GDataset = cookeLens.SendCommand_G("G");
                        if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.GDataset.CompleteCommand; }
                        break;
                    //================================================================
                    case "OC + OD":
                    // Asks the user for the text to append. Nothing is sent unless the dialog
                    // closes with OK.
                    BeltaTix.GUI.AppendString frm = new BeltaTix.GUI.AppendString();
                    
                       
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                        
                            // OC is sent first, and OD is sent only if the link is still up after
                            // OC.
                            lensDataSet.OCDataset = cookeLens.SendCommand_OC("OC");
                            if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.OCDataset.CompleteCommand; }

                            if (cookeLens.bConnectionEstablished == true)
                            {
                                // The user's text is appended to the command unchanged: "ABC" is
                                // sent as "ODABC".
                                lensDataSet.ODDataset = cookeLens.SendCommand_OD("OD" + frm.textBox.Text);
                                // When both sends succeed, the label ends up showing OD's reply,
                                // which replaces OC's.
                                if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.ODDataset.CompleteCommand; }
                            }
                        }
                        // A form shown with ShowDialog is not disposed when it closes. It is
                        // disposed here on both the OK and the cancel path, after its text has
                        // been read.
                        frm.Dispose();
                        break;
                    //================================================================
                    case "OH":
                        lensDataSet.OHDataset = cookeLens.SendCommand_OH("OH");
                        if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.OHDataset.CompleteCommand; }
                        break;
                    //================================================================
                    case "H":
                        lensDataSet.HDataset = cookeLens.SendCommand_H("H");
                        if (cookeLens.bConnectionEstablished == true) { LabelCompleteCommand.Text = cookeLens.LensDataSet.HDataset.CompleteCommand; }
                        break;
                    //================================================================
                    default:
                        // Covers the empty starting key and any key not listed above: nothing is
                        // sent and no row is written, but the grid is still refreshed.
                        break;
                }

                //2. ===============================================================
                LensDataGridView.Refresh();

            }
		}
	

		
	}
	

}
