/*
 * A resizable window with one chart of shading in percent against image height, drawn as three
 * spline series named for the previous, current and next aperture, with only the current one
 * preloaded with six points at 100%.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace BeltaTix.GUI
{
    public class ShadingWindow : Form
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.DataVisualization.Charting.Chart chartShading;

        public ShadingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only closes started by the user are cancelled and turned into a hide, so the form and
        /// its chart stay alive for a later Show; closes for other reasons go ahead.
        /// </summary>
        private void ShadingWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series ShadingNext = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series ShadingCurr = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint1 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 100D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint2 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(5D, 100D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint3 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(10D, 100D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint4 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(15D, 100D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint5 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(18D, 100D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint6 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(21.4D, 100D);
            System.Windows.Forms.DataVisualization.Charting.Series ShadingPrev = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.chartShading = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.chartShading)).BeginInit();
            this.SuspendLayout();
            // 
            // chartShading
            // 
            this.chartShading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.Title = "Image Height [mm]";
            chartArea1.AxisY.Maximum = 100D;
            chartArea1.AxisY.Title = "Shading [%]";
            chartArea1.Name = "ChartArea1";
            this.chartShading.ChartAreas.Add(chartArea1);
            legend1.Alignment = System.Drawing.StringAlignment.Center;
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chartShading.Legends.Add(legend1);
            this.chartShading.Location = new System.Drawing.Point(0, 0);
            this.chartShading.Name = "chartShading";
            ShadingNext.ChartArea = "ChartArea1";
            ShadingNext.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            ShadingNext.Color = System.Drawing.Color.Red;
            ShadingNext.Legend = "Legend1";
            ShadingNext.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Triangle;
            ShadingNext.Name = "ShadingOfNextAperture";
            ShadingCurr.ChartArea = "ChartArea1";
            ShadingCurr.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            ShadingCurr.Color = System.Drawing.Color.Green;
            ShadingCurr.CustomProperties = "LineTension=0.4";
            ShadingCurr.Legend = "Legend1";
            ShadingCurr.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            ShadingCurr.Name = "Shading";
            ShadingCurr.Points.Add(dataPoint1);
            ShadingCurr.Points.Add(dataPoint2);
            ShadingCurr.Points.Add(dataPoint3);
            ShadingCurr.Points.Add(dataPoint4);
            ShadingCurr.Points.Add(dataPoint5);
            ShadingCurr.Points.Add(dataPoint6);
            ShadingPrev.ChartArea = "ChartArea1";
            ShadingPrev.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            ShadingPrev.Color = System.Drawing.Color.Blue;
            ShadingPrev.Legend = "Legend1";
            ShadingPrev.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Triangle;
            ShadingPrev.Name = "ShadingOfPrevAperture";
            this.chartShading.Series.Add(ShadingNext);
            this.chartShading.Series.Add(ShadingCurr);
            this.chartShading.Series.Add(ShadingPrev);
            this.chartShading.Size = new System.Drawing.Size(404, 300);
            this.chartShading.TabIndex = 31;
            this.chartShading.Text = "chart2";
            title1.Name = "Title1";
            this.chartShading.Titles.Add(title1);
            // 
            // ShadingWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 300);
            this.Controls.Add(this.chartShading);
            this.Name = "ShadingWindow";
            this.Text = "Shading";
            this.FormClosing += new FormClosingEventHandler(ShadingWindow_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.chartShading)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
