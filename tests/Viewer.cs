using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BeltaTix.Tests
{
    /// <summary>
    /// The main window as Program builds it: the port picked in the connect window, then
    /// MainWindow with the lens and N record that it hands on. Its controls are used the way the
    /// user uses them.
    /// </summary>
    internal sealed class Viewer : IDisposable
    {
        public readonly MainWindow Window;
        public readonly CookeILens Lens;

        public Viewer(string port)
        {
            ConnectWindow connect = ConnectWindowTests.Pick(port);
            Assert.True(connect.CookeLensConnected);
            Lens = connect.cookeLensInstance;
            Window = new MainWindow(connect.cookeLensInstance, connect.LensDataSet);
            Window.Show();
        }

        public T Get<T>(string name) =>
            (T)typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window);

        public DataGridView Grid => Get<DataGridView>("LensDataGridView");

        public DataGridView ExtendedGrid => Get<DataGridView>("LensDataGridViewExtended");

        public string Label => Get<Label>("LabelCompleteCommand").Text;

        public static string Cell(DataGridView grid, int row, int column) => grid.Rows[row].Cells[column].Value?.ToString();

        // Picks an item and commits it, as a click in the drop-down list does.
        public void Choose(string comboBox, string item)
        {
            var combo = Get<ComboBox>(comboBox);
            combo.SelectedItem = item;
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(combo, new object[] { EventArgs.Empty });
        }

        public void Click(string button) => Get<Button>(button).PerformClick();

        // Lets the window's timer and painting run for a while.
        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            Window.Dispose();
            if (Lens.bConnectionEstablished)
            {
                Lens.SendCommand_H("H");
            }
            Lens.comCooke.Close();
        }
    }

    /// <summary>
    /// Answers each modal dialog (a message box, the OD text dialog) that opens while it lives,
    /// from a timer of the test's own thread, so that no test waits on a dialog.
    /// </summary>
    internal sealed class DialogAnswer : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        public int Count;

        public DialogAnswer(Action<Form> answer)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    Count++;
                    answer(dialog);
                }
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();
    }
}
