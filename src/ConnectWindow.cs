/*
 * Startup window that lists the machine's serial ports and, when the user picks one, opens a
 * CookeILens on it and reads the lens's N dataset. If the lens reports Cooke compatibility, the
 * window closes and exposes the result through CookeLensConnected, LensDataSet and
 * cookeLensInstance. Otherwise the port is closed so another can be picked.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;

namespace BeltaTix
{
    public class ConnectWindow : Form
    {
        private CookeILens cookeLens;
        private LensData lensDataset;
        private IContainer components;
        private ComboBox ComSelectCombo;
        private PictureBox ZenlelioLogo;
        private Label ApplicationTitle;
        private Label labelVersion;
        /// <summary>
        /// Shown when the lens raises serialConnectionLost while this window still has the combo
        /// box focused.
        /// </summary>
        private string sSerialPortErrorMessage = "No serial connection via Cooke/i protocol.";
        
        //Constructor------------------------------------------------------------------
        public ConnectWindow()
        {
            int iCount = 0;

            InitializeComponent();

            //populate the select COMBO-Box with available COM ports
            string[] allPortnames = SerialPort.GetPortNames();
            // With no serial ports the combo stays empty and only shows its prompt text.
            for (iCount = 0; iCount < allPortnames.GetLength(0); iCount++)
            {
                this.ComSelectCombo.Items.Add(allPortnames[iCount]);
            }

            // Shows the file version of the running executable, replacing the "Version x.x.x"
            // placeholder.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            labelVersion.Text = "Version " + fvi.FileVersion;
        }

        //Properties-------------------------------------------------------------------
        public Boolean CookeLensConnected
        {
            get;
            set;
        }

        public LensData LensDataSet
        {
            get;
            set;
        }

        public CookeILens cookeLensInstance
        {
            get;
            set;
        }

        private void cl_serialConnectionLost(object sender, EventArgs e)
        {
            // Only reacts while the combo box is the active control, so a lost connection is
            // reported here only while this window is in use.
            if (ComSelectCombo == this.ActiveControl)
            { 
               cookeLens.bConnectionEstablished = false;
               MessageBox.Show(sSerialPortErrorMessage);
            }
        }

        private void ComSelectCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            // Each selection creates a new lens object for that port, and cookeLensInstance is
            // replaced to match it.
            cookeLens = new CookeILens(ComSelectCombo.SelectedItem.ToString());
            this.cookeLensInstance = cookeLens;
            cookeLens.serialConnectionLost += cl_serialConnectionLost;

            if (cookeLens.bConnectionEstablished)
            {

                //Retrieve N dataset
                lensDataset.NDataset = cookeLens.SendCommand_N("N");

                //Return created NDataset into the shared object
                LensDataSet = lensDataset;
                
                //If Lens is compatible with protocol, close connect windows, otherwise return to manual selection
                if (lensDataset.NDataset.CompatibleWithCooke)
                {
                    
                    // The caller reads CookeLensConnected, LensDataSet and cookeLensInstance once
                    // this window has closed.
                    this.Close();
                    CookeLensConnected = true;
                }
                else
                {
                    // An incompatible lens frees its port so the user can pick another from the
                    // combo.
                    cookeLens.comCooke.Close();
                    cookeLens.comCooke.Dispose();
                    
                }
            }
            else {
               // A lens that could not establish its connection is reported to the user as a port
               // already in use.
               MessageBox.Show("Error: Port " + ComSelectCombo.SelectedItem.ToString() + " is already in use.");
            }
                   
         }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectWindow));
            this.ComSelectCombo = new ComboBox();
            this.ZenlelioLogo = new PictureBox();
            this.ApplicationTitle = new Label();
            this.labelVersion = new Label();
            ((ISupportInitialize)(this.ZenlelioLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // ComSelectCombo
            // 
            this.ComSelectCombo.Font = new Font("ZENLELIO Frutiger Next W1G", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ComSelectCombo.FormattingEnabled = true;
            this.ComSelectCombo.ItemHeight = 18;
            this.ComSelectCombo.Location = new Point(358, 232);
            this.ComSelectCombo.Margin = new Padding(2);
            this.ComSelectCombo.Name = "ComSelectCombo";
            this.ComSelectCombo.Size = new Size(169, 26);
            this.ComSelectCombo.TabIndex = 1;
            this.ComSelectCombo.Tag = "";
            this.ComSelectCombo.Text = "Select COM Port";
            this.ComSelectCombo.SelectedValueChanged += new EventHandler(this.ComSelectCombo_SelectedValueChanged);
            // 
            // ZenlelioLogo
            // 
            this.ZenlelioLogo.Image = BeltaTix.Properties.Resources.ZENLELIO_Brand_RGB;
            this.ZenlelioLogo.Location = new Point(99, 119);
            this.ZenlelioLogo.Margin = new Padding(2);
            this.ZenlelioLogo.Name = "ZenlelioLogo";
            this.ZenlelioLogo.Size = new Size(139, 138);
            this.ZenlelioLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.ZenlelioLogo.TabIndex = 2;
            this.ZenlelioLogo.TabStop = false;
            // 
            // ApplicationTitle
            // 
            this.ApplicationTitle.Font = new Font("ZENLELIO Frutiger Next W1G", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ApplicationTitle.Location = new Point(286, 119);
            this.ApplicationTitle.Margin = new Padding(2, 0, 2, 0);
            this.ApplicationTitle.Name = "ApplicationTitle";
            this.ApplicationTitle.Size = new Size(313, 111);
            this.ApplicationTitle.TabIndex = 3;
            this.ApplicationTitle.Text = "ZENLELIO Lens Data Viewer \r\nfor CP.3 and Supreme Prime Lenses";
            this.ApplicationTitle.TextAlign = ContentAlignment.TopCenter;
            // 
            // labelVersion
            // 
            this.labelVersion.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new Font("ZENLELIO Frutiger Next W1G", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.Location = new Point(515, 341);
            this.labelVersion.Margin = new Padding(2, 0, 2, 0);
            this.labelVersion.MinimumSize = new Size(100, 17);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(100, 17);
            this.labelVersion.TabIndex = 4;
            this.labelVersion.Text = "Version x.x.x";
            this.labelVersion.TextAlign = ContentAlignment.TopRight;
            // 
            // ConnectWindow
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(626, 364);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.ApplicationTitle);
            this.Controls.Add(this.ZenlelioLogo);
            this.Controls.Add(this.ComSelectCombo);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2);
            this.Name = "ConnectWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ZENLELIO Lens Data Viewer";
            ((ISupportInitialize)(this.ZenlelioLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
