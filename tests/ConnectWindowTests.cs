/*
 * Drives the connect window as a user would, by selecting a port in its private list through
 * reflection. It checks both outcomes: a lens on the shared line leaves the window connected and
 * holding the lens's N record, while a port with nothing behind it leaves the window unconnected
 * with its serial port closed.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BeltaTix.Tests
{
    public class ConnectWindowTests
    {
        // Picks the port in the connect window's list, as the user does.
        internal static ConnectWindow Pick(string port)
        {
            var window = new ConnectWindow();
            var combo = (ComboBox)typeof(ConnectWindow).GetField("ComSelectCombo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            Assert.Contains(port, combo.Items.Cast<object>());
            // Neither test calls anything after this, so setting the selection alone must start
            // the connection attempt.
            combo.SelectedItem = port;
            return window;
        }

        [Fact]
        public void PickingTheLensPortConnectsAndHandsOnTheNRecord()
        {
            ConnectWindow window = Pick(Line.SharedPort);

            Assert.True(window.CookeLensConnected);
            Assert.True(window.cookeLensInstance.bConnectionEstablished);
            Assert.True(window.LensDataSet.NDataset.CompatibleWithCooke);
            // BT0012345 is the lens program's default serial.
            Assert.Equal("BT0012345", window.LensDataSet.NDataset.SerialNumber);
            var version = (Label)typeof(ConnectWindow).GetField("labelVersion", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            Assert.Equal("Version 1.0.0.0", version.Text);
            // Closing frees the shared port for the other tests that open it.
            window.cookeLensInstance.comCooke.Close();
        }

        [Fact]
        public void APortWithNothingBehindItIsClosedAgain()
        {
            using (var line = new Line("/dev/ttyUSB91"))
            {
                ConnectWindow window = Pick(line.Port);

                Assert.False(window.CookeLensConnected);
                Assert.False(window.cookeLensInstance.comCooke.IsOpen);
            }
        }
    }
}
