// Stand-in for the .NET Framework chart control (System.Windows.Forms.DataVisualization).
// Mono ships only an empty shell of that assembly, whose Chart.BeginInit() throws, and no
// package serves the control. This stand-in holds only the types and members that the
// viewer's chart windows use, keeps the data they set, and paints each series' points as
// plain lines in the series' colour within the axis range, with the axis titles.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line, Spline }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross, Star4, Star5, Star6, Star10 }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            Series = new SeriesCollection(this);
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();
        public List<Legend> Legends { get; } = new List<Legend>();
        public List<Title> Titles { get; } = new List<Title>();
        public SeriesCollection Series { get; }

        public void BeginInit() { }

        public void EndInit() { Invalidate(); }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        /// <summary>
        /// Only the first chart area's axes are read, and legends, titles, axis intervals and each
        /// series' ChartArea are ignored, whereas the real control draws all of them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Axis axisX = ChartAreas.Count > 0 ? ChartAreas[0].AxisX : new Axis();
            Axis axisY = ChartAreas.Count > 0 ? ChartAreas[0].AxisY : new Axis();
            List<DataPoint> all = Series.SelectMany(s => s.Points).ToList();
            // Unset limits take the raw data extremes, with the minimum never above zero, and are
            // not rounded to the tidy interval values the real control picks.
            double xMin = Limit(axisX.Minimum, all.Select(p => p.XValue).Concat(new[] { 0d }), Enumerable.Min);
            double xMax = Limit(axisX.Maximum, all.Select(p => p.XValue), Enumerable.Max);
            double yMin = Limit(axisY.Minimum, all.Select(p => p.YValues[0]).Concat(new[] { 0d }), Enumerable.Min);
            double yMax = Limit(axisY.Maximum, all.Select(p => p.YValues[0]), Enumerable.Max);
            if (xMax <= xMin) xMax = xMin + 1;
            if (yMax <= yMin) yMax = yMin + 1;

            Graphics g = e.Graphics;
            Rectangle plot = new Rectangle(50, 10, Math.Max(Width - 60, 10), Math.Max(Height - 50, 10));
            g.DrawRectangle(Pens.Black, plot);
            g.DrawString(axisX.Title ?? "", Font, Brushes.Black, plot.Left + plot.Width / 2 - 40, plot.Bottom + 20);
            g.DrawString(axisY.Title ?? "", Font, Brushes.Black, 2, plot.Top);
            g.DrawString(yMax.ToString("0.#"), Font, Brushes.Black, 2, plot.Top + 14);
            g.DrawString(yMin.ToString("0.#"), Font, Brushes.Black, 2, plot.Bottom - 14);
            g.DrawString(xMin.ToString("0.#"), Font, Brushes.Black, plot.Left, plot.Bottom + 2);
            g.DrawString(xMax.ToString("0.#"), Font, Brushes.Black, plot.Right - 30, plot.Bottom + 2);

            g.SetClip(plot);
            foreach (Series series in Series)
            {
                // Every chart type is drawn as straight segments, so Spline is not smoothed as it
                // is in the real control.
                PointF[] points = series.Points
                    .Select(p => new PointF(
                        plot.Left + (float)((p.XValue - xMin) / (xMax - xMin) * plot.Width),
                        plot.Bottom - (float)((p.YValues[0] - yMin) / (yMax - yMin) * plot.Height)))
                    .ToArray();
                using (Pen pen = new Pen(series.Color, 2))
                {
                    if (points.Length > 1)
                    {
                        g.DrawLines(pen, points);
                    }
                    // A small square marks each point whatever MarkerStyle says, even None, which
                    // draws no markers in the real control.
                    foreach (PointF p in points)
                    {
                        g.DrawRectangle(pen, p.X - 2, p.Y - 2, 4, 4);
                    }
                }
            }
            g.ResetClip();
        }

        // A set axis limit wins; an unset one (NaN) follows the data, with the minimum at zero or below.
        private static double Limit(double set, IEnumerable<double> values, Func<IEnumerable<double>, double> pick)
        {
            if (!double.IsNaN(set)) return set;
            return values.Any() ? pick(values) : 0;
        }
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class Axis
    {
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public string Title { get; set; }
    }

    public class Legend
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public StringAlignment Alignment { get; set; }
    }

    public class Title
    {
        public string Name { get; set; }
    }

    public class SeriesCollection : List<Series>
    {
        private readonly Chart chart;

        internal SeriesCollection(Chart chart) { this.chart = chart; }

        public Series this[string name] => this.First(s => s.Name == name);

        public new void Add(Series series)
        {
            series.Points.Chart = chart;
            base.Add(series);
        }
    }

    public class Series
    {
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public string LegendText { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public SeriesChartType ChartType { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        /// <summary>
        /// A series with no set colour draws black here, whereas the real control gives it a
        /// palette colour.
        /// </summary>
        public Color Color { get; set; } = Color.Black;
        public string CustomProperties { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class DataPointCollection : List<DataPoint>
    {
        internal Chart Chart;

        public new void Add(DataPoint point)
        {
            base.Add(point);
            Chart?.Invalidate();
        }

        public void AddXY(double x, double y) { Add(new DataPoint(x, y)); }

        public new void Clear()
        {
            base.Clear();
            Chart?.Invalidate();
        }
    }

    public class DataPoint
    {
        public DataPoint(double x, double y)
        {
            XValue = x;
            YValues = new[] { y };
        }

        public double XValue { get; }
        public double[] YValues { get; }
    }
}
