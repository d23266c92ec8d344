namespace BeltaTix
{
    partial class MainWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CommandSelect = new System.Windows.Forms.ComboBox();
            this.checkBoxContinuous = new System.Windows.Forms.CheckBox();
            this.LensDataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommandSelectExtended = new System.Windows.Forms.ComboBox();
            this.checkBoxContinuousExtended = new System.Windows.Forms.CheckBox();
            this.buttonVisualize = new System.Windows.Forms.Button();
            this.LensDataGridViewExtended = new System.Windows.Forms.DataGridView();
            this.ColumnKeyExtended = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnValueExtended = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBitsExtended = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDescriptionExtended = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LabelCompleteCommand = new System.Windows.Forms.Label();
            this.buttonCompCheck = new System.Windows.Forms.Button();
            this.CompCheckDataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnCommand = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCompatible = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelCurrentOwner = new System.Windows.Forms.Label();
            this.textBoxCurrentOwner = new System.Windows.Forms.TextBox();
            this.labelNewOwner = new System.Windows.Forms.Label();
            this.textBoxNewOwner = new System.Windows.Forms.TextBox();
            this.buttonUpdateOwner = new System.Windows.Forms.Button();
            this.labelLensOD = new System.Windows.Forms.Label();
            this.labelStartupUnit = new System.Windows.Forms.Label();
            this.textBoxCurrentStartupUnit = new System.Windows.Forms.TextBox();
            this.comboBoxNewStartupUnit = new System.Windows.Forms.ComboBox();
            this.buttonStartupUnitApply = new System.Windows.Forms.Button();
            this.labelLensCal = new System.Windows.Forms.Label();
            this.radioButtonImperial = new System.Windows.Forms.RadioButton();
            this.radioButtonMetric = new System.Windows.Forms.RadioButton();
            this.timerContinuous = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.LensDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LensDataGridViewExtended)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompCheckDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // CommandSelect
            // 
            this.CommandSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CommandSelect.Items.AddRange(new object[] {
            "N",
            "D",
            "C",
            "Kd",
            "Kc",
            "K4",
            "K3",
            "P",
            "B",
            "OS",
            "OT",
            "X",
            "Y",
            "V",
            "W",
            "OX",
            "OY",
            "Ka",
            "Kb0",
            "Kb1",
            "Kb2",
            "Kb3",
            "Kb4",
            "Kb5",
            "Kb6",
            "Kb7",
            "W00",
            "W01",
            "W02",
            "W03",
            "W04",
            "W05",
            "W06",
            "W07",
            "W08",
            "W09",
            "G",
            "OC + OD",
            "OH",
            "H"});
            this.CommandSelect.Location = new System.Drawing.Point(12, 12);
            this.CommandSelect.MaxDropDownItems = 20;
            this.CommandSelect.Name = "CommandSelect";
            this.CommandSelect.Size = new System.Drawing.Size(120, 21);
            this.CommandSelect.TabIndex = 0;
            this.CommandSelect.SelectionChangeCommitted += new System.EventHandler(this.CommandSelect_SelectionChangeCommitted);
            // 
            // checkBoxContinuous
            // 
            this.checkBoxContinuous.AutoSize = true;
            this.checkBoxContinuous.Location = new System.Drawing.Point(144, 14);
            this.checkBoxContinuous.Name = "checkBoxContinuous";
            this.checkBoxContinuous.Size = new System.Drawing.Size(79, 17);
            this.checkBoxContinuous.TabIndex = 1;
            this.checkBoxContinuous.Text = "Continuous";
            // 
            // LensDataGridView
            // 
            this.LensDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LensDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnKey,
            this.ColumnValue,
            this.ColumnBits,
            this.ColumnDescription});
            this.LensDataGridView.Location = new System.Drawing.Point(12, 40);
            this.LensDataGridView.Name = "LensDataGridView";
            this.LensDataGridView.RowHeadersVisible = false;
            this.LensDataGridView.Size = new System.Drawing.Size(440, 480);
            this.LensDataGridView.TabIndex = 2;
            // 
            // ColumnKey
            // 
            this.ColumnKey.HeaderText = "Key";
            this.ColumnKey.Name = "ColumnKey";
            this.ColumnKey.Width = 70;
            // 
            // ColumnValue
            // 
            this.ColumnValue.HeaderText = "Value";
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.Width = 100;
            // 
            // ColumnBits
            // 
            this.ColumnBits.HeaderText = "Bits";
            this.ColumnBits.Name = "ColumnBits";
            this.ColumnBits.Width = 70;
            // 
            // ColumnDescription
            // 
            this.ColumnDescription.HeaderText = "Description";
            this.ColumnDescription.Name = "ColumnDescription";
            this.ColumnDescription.Width = 400;
            // 
            // CommandSelectExtended
            // 
            this.CommandSelectExtended.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CommandSelectExtended.Items.AddRange(new object[] {
            "Zd",
            "Zc",
            "Zd1",
            "Zc1"});
            this.CommandSelectExtended.Location = new System.Drawing.Point(464, 12);
            this.CommandSelectExtended.Name = "CommandSelectExtended";
            this.CommandSelectExtended.Size = new System.Drawing.Size(120, 21);
            this.CommandSelectExtended.TabIndex = 3;
            this.CommandSelectExtended.SelectionChangeCommitted += new System.EventHandler(this.CommandSelectExtended_SelectionChangeCommitted);
            // 
            // checkBoxContinuousExtended
            // 
            this.checkBoxContinuousExtended.AutoSize = true;
            this.checkBoxContinuousExtended.Location = new System.Drawing.Point(596, 14);
            this.checkBoxContinuousExtended.Name = "checkBoxContinuousExtended";
            this.checkBoxContinuousExtended.Size = new System.Drawing.Size(79, 17);
            this.checkBoxContinuousExtended.TabIndex = 4;
            this.checkBoxContinuousExtended.Text = "Continuous";
            // 
            // buttonVisualize
            // 
            this.buttonVisualize.Location = new System.Drawing.Point(700, 10);
            this.buttonVisualize.Name = "buttonVisualize";
            this.buttonVisualize.Size = new System.Drawing.Size(100, 23);
            this.buttonVisualize.TabIndex = 5;
            this.buttonVisualize.Text = "Visualize";
            this.buttonVisualize.Visible = false;
            this.buttonVisualize.Click += new System.EventHandler(this.buttonShowShadingAndDistortionWindows_Click);
            // 
            // LensDataGridViewExtended
            // 
            this.LensDataGridViewExtended.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LensDataGridViewExtended.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnKeyExtended,
            this.ColumnValueExtended,
            this.ColumnBitsExtended,
            this.ColumnDescriptionExtended});
            this.LensDataGridViewExtended.Location = new System.Drawing.Point(464, 40);
            this.LensDataGridViewExtended.Name = "LensDataGridViewExtended";
            this.LensDataGridViewExtended.RowHeadersVisible = false;
            this.LensDataGridViewExtended.Size = new System.Drawing.Size(440, 480);
            this.LensDataGridViewExtended.TabIndex = 6;
            // 
            // ColumnKeyExtended
            // 
            this.ColumnKeyExtended.HeaderText = "Key";
            this.ColumnKeyExtended.Name = "ColumnKeyExtended";
            this.ColumnKeyExtended.Width = 70;
            // 
            // ColumnValueExtended
            // 
            this.ColumnValueExtended.HeaderText = "Value";
            this.ColumnValueExtended.Name = "ColumnValueExtended";
            this.ColumnValueExtended.Width = 80;
            // 
            // ColumnBitsExtended
            // 
            this.ColumnBitsExtended.HeaderText = "Bits";
            this.ColumnBitsExtended.Name = "ColumnBitsExtended";
            this.ColumnBitsExtended.Width = 70;
            // 
            // ColumnDescriptionExtended
            // 
            this.ColumnDescriptionExtended.HeaderText = "Description";
            this.ColumnDescriptionExtended.Name = "ColumnDescriptionExtended";
            this.ColumnDescriptionExtended.Width = 400;
            // 
            // LabelCompleteCommand
            // 
            this.LabelCompleteCommand.Location = new System.Drawing.Point(12, 528);
            this.LabelCompleteCommand.Name = "LabelCompleteCommand";
            this.LabelCompleteCommand.Size = new System.Drawing.Size(892, 20);
            this.LabelCompleteCommand.TabIndex = 7;
            // 
            // buttonCompCheck
            // 
            this.buttonCompCheck.Location = new System.Drawing.Point(916, 10);
            this.buttonCompCheck.Name = "buttonCompCheck";
            this.buttonCompCheck.Size = new System.Drawing.Size(150, 23);
            this.buttonCompCheck.TabIndex = 8;
            this.buttonCompCheck.Text = "Compatibility Check";
            this.buttonCompCheck.Click += new System.EventHandler(this.buttonCompCheck_Click);
            // 
            // CompCheckDataGridView
            // 
            this.CompCheckDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CompCheckDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnCommand,
            this.ColumnCompatible});
            this.CompCheckDataGridView.Location = new System.Drawing.Point(916, 40);
            this.CompCheckDataGridView.Name = "CompCheckDataGridView";
            this.CompCheckDataGridView.RowHeadersVisible = false;
            this.CompCheckDataGridView.Size = new System.Drawing.Size(240, 290);
            this.CompCheckDataGridView.TabIndex = 9;
            // 
            // ColumnCommand
            // 
            this.ColumnCommand.HeaderText = "Command";
            this.ColumnCommand.Name = "ColumnCommand";
            this.ColumnCommand.Width = 110;
            // 
            // ColumnCompatible
            // 
            this.ColumnCompatible.HeaderText = "Compatible";
            this.ColumnCompatible.Name = "ColumnCompatible";
            this.ColumnCompatible.Width = 110;
            // 
            // labelCurrentOwner
            // 
            this.labelCurrentOwner.AutoSize = true;
            this.labelCurrentOwner.Location = new System.Drawing.Point(916, 340);
            this.labelCurrentOwner.Name = "labelCurrentOwner";
            this.labelCurrentOwner.Text = "Current owner";
            // 
            // textBoxCurrentOwner
            // 
            this.textBoxCurrentOwner.Location = new System.Drawing.Point(916, 356);
            this.textBoxCurrentOwner.Name = "textBoxCurrentOwner";
            this.textBoxCurrentOwner.ReadOnly = true;
            this.textBoxCurrentOwner.Size = new System.Drawing.Size(240, 20);
            this.textBoxCurrentOwner.TabIndex = 10;
            // 
            // labelNewOwner
            // 
            this.labelNewOwner.AutoSize = true;
            this.labelNewOwner.Location = new System.Drawing.Point(916, 384);
            this.labelNewOwner.Name = "labelNewOwner";
            this.labelNewOwner.Text = "New owner";
            // 
            // textBoxNewOwner
            // 
            this.textBoxNewOwner.Location = new System.Drawing.Point(916, 400);
            this.textBoxNewOwner.Name = "textBoxNewOwner";
            this.textBoxNewOwner.Size = new System.Drawing.Size(170, 20);
            this.textBoxNewOwner.TabIndex = 11;
            // 
            // buttonUpdateOwner
            // 
            this.buttonUpdateOwner.Location = new System.Drawing.Point(1092, 398);
            this.buttonUpdateOwner.Name = "buttonUpdateOwner";
            this.buttonUpdateOwner.Size = new System.Drawing.Size(64, 23);
            this.buttonUpdateOwner.TabIndex = 12;
            this.buttonUpdateOwner.Text = "Update";
            this.buttonUpdateOwner.Click += new System.EventHandler(this.buttonUpdateOwner_Click);
            // 
            // labelLensOD
            // 
            this.labelLensOD.Location = new System.Drawing.Point(916, 428);
            this.labelLensOD.Name = "labelLensOD";
            this.labelLensOD.Size = new System.Drawing.Size(240, 20);
            // 
            // labelStartupUnit
            // 
            this.labelStartupUnit.AutoSize = true;
            this.labelStartupUnit.Location = new System.Drawing.Point(916, 460);
            this.labelStartupUnit.Name = "labelStartupUnit";
            this.labelStartupUnit.Text = "Start-up unit";
            // 
            // textBoxCurrentStartupUnit
            // 
            this.textBoxCurrentStartupUnit.Location = new System.Drawing.Point(916, 476);
            this.textBoxCurrentStartupUnit.Name = "textBoxCurrentStartupUnit";
            this.textBoxCurrentStartupUnit.ReadOnly = true;
            this.textBoxCurrentStartupUnit.Size = new System.Drawing.Size(80, 20);
            this.textBoxCurrentStartupUnit.TabIndex = 13;
            // 
            // comboBoxNewStartupUnit
            // 
            this.comboBoxNewStartupUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNewStartupUnit.Items.AddRange(new object[] {
            "Imperial",
            "Metric"});
            this.comboBoxNewStartupUnit.Location = new System.Drawing.Point(1002, 476);
            this.comboBoxNewStartupUnit.Name = "comboBoxNewStartupUnit";
            this.comboBoxNewStartupUnit.Size = new System.Drawing.Size(84, 21);
            this.comboBoxNewStartupUnit.TabIndex = 14;
            this.comboBoxNewStartupUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxNewStartupUnit_SelectedIndexChanged);
            // 
            // buttonStartupUnitApply
            // 
            this.buttonStartupUnitApply.Enabled = false;
            this.buttonStartupUnitApply.Location = new System.Drawing.Point(1092, 474);
            this.buttonStartupUnitApply.Name = "buttonStartupUnitApply";
            this.buttonStartupUnitApply.Size = new System.Drawing.Size(64, 23);
            this.buttonStartupUnitApply.TabIndex = 15;
            this.buttonStartupUnitApply.Text = "Apply";
            this.buttonStartupUnitApply.Click += new System.EventHandler(this.buttonStartupUnitApply_Click);
            // 
            // labelLensCal
            // 
            this.labelLensCal.Location = new System.Drawing.Point(916, 504);
            this.labelLensCal.Name = "labelLensCal";
            this.labelLensCal.Size = new System.Drawing.Size(100, 20);
            // 
            // radioButtonImperial
            // 
            this.radioButtonImperial.AutoSize = true;
            this.radioButtonImperial.Location = new System.Drawing.Point(916, 530);
            this.radioButtonImperial.Name = "radioButtonImperial";
            this.radioButtonImperial.TabIndex = 16;
            this.radioButtonImperial.Text = "Imperial";
            this.radioButtonImperial.CheckedChanged += new System.EventHandler(this.radioButtonImperial_CheckedChanged);
            // 
            // radioButtonMetric
            // 
            this.radioButtonMetric.AutoSize = true;
            this.radioButtonMetric.Location = new System.Drawing.Point(1030, 530);
            this.radioButtonMetric.Name = "radioButtonMetric";
            this.radioButtonMetric.TabIndex = 17;
            this.radioButtonMetric.Text = "Metric";
            this.radioButtonMetric.CheckedChanged += new System.EventHandler(this.radioButtonMetric_CheckedChanged);
            // 
            // timerContinuous
            // 
            this.timerContinuous.Enabled = true;
            this.timerContinuous.Interval = 200;
            this.timerContinuous.Tick += new System.EventHandler(this.timerContinuous_Tick);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1168, 560);
            this.Controls.Add(this.CommandSelect);
            this.Controls.Add(this.checkBoxContinuous);
            this.Controls.Add(this.LensDataGridView);
            this.Controls.Add(this.CommandSelectExtended);
            this.Controls.Add(this.checkBoxContinuousExtended);
            this.Controls.Add(this.buttonVisualize);
            this.Controls.Add(this.LensDataGridViewExtended);
            this.Controls.Add(this.LabelCompleteCommand);
            this.Controls.Add(this.buttonCompCheck);
            this.Controls.Add(this.CompCheckDataGridView);
            this.Controls.Add(this.labelCurrentOwner);
            this.Controls.Add(this.textBoxCurrentOwner);
            this.Controls.Add(this.labelNewOwner);
            this.Controls.Add(this.textBoxNewOwner);
            this.Controls.Add(this.buttonUpdateOwner);
            this.Controls.Add(this.labelLensOD);
            this.Controls.Add(this.labelStartupUnit);
            this.Controls.Add(this.textBoxCurrentStartupUnit);
            this.Controls.Add(this.comboBoxNewStartupUnit);
            this.Controls.Add(this.buttonStartupUnitApply);
            this.Controls.Add(this.labelLensCal);
            this.Controls.Add(this.radioButtonImperial);
            this.Controls.Add(this.radioButtonMetric);
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZENLELIO Lens Data Viewer";
            this.Move += new System.EventHandler(this.MainWindow_Move);
            ((System.ComponentModel.ISupportInitialize)(this.LensDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LensDataGridViewExtended)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompCheckDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox CommandSelect;
        private System.Windows.Forms.CheckBox checkBoxContinuous;
        private System.Windows.Forms.DataGridView LensDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBits;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDescription;
        private System.Windows.Forms.ComboBox CommandSelectExtended;
        private System.Windows.Forms.CheckBox checkBoxContinuousExtended;
        private System.Windows.Forms.Button buttonVisualize;
        private System.Windows.Forms.DataGridView LensDataGridViewExtended;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnKeyExtended;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnValueExtended;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBitsExtended;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDescriptionExtended;
        private System.Windows.Forms.Label LabelCompleteCommand;
        private System.Windows.Forms.Button buttonCompCheck;
        private System.Windows.Forms.DataGridView CompCheckDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCommand;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCompatible;
        private System.Windows.Forms.Label labelCurrentOwner;
        private System.Windows.Forms.TextBox textBoxCurrentOwner;
        private System.Windows.Forms.Label labelNewOwner;
        private System.Windows.Forms.TextBox textBoxNewOwner;
        private System.Windows.Forms.Button buttonUpdateOwner;
        private System.Windows.Forms.Label labelLensOD;
        private System.Windows.Forms.Label labelStartupUnit;
        private System.Windows.Forms.TextBox textBoxCurrentStartupUnit;
        private System.Windows.Forms.ComboBox comboBoxNewStartupUnit;
        private System.Windows.Forms.Button buttonStartupUnitApply;
        private System.Windows.Forms.Label labelLensCal;
        private System.Windows.Forms.RadioButton radioButtonImperial;
        private System.Windows.Forms.RadioButton radioButtonMetric;
        private System.Windows.Forms.Timer timerContinuous;
    }
}
