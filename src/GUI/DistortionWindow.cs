/*
 * Form that shows the chart built in its designer part; a user close is cancelled and the window
 * only hidden, so the same instance can be shown again.
 */
using System.Windows.Forms;

using System.Windows.Forms.DataVisualization.Charting;



namespace BeltaTix.GUI
{
    public partial class DistortionWindow : Form
    {
        public DistortionWindow()
        {
            InitializeComponent();
        }


        private void DistortionWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
