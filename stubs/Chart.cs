// Stand-in for the Windows Forms charting control (System.Windows.Forms.DataVisualization).
// Mono's own DataVisualization throws NotImplementedException as soon as a Series is added, so
// ClassLibraryWave and its callers draw on this one instead. It holds only the members they use:
// a Chart with its Series, and each Series' Points. OnPaint draws every series as a line in its
// own colour, scaled to fit the control; there are no axes, legends or chart types.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control
    {
        private static readonly Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal, Color.Magenta };

        public Collection<Series> Series { get; } = new Collection<Series>();

        public Chart()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var points = Series.SelectMany(s => s.Points).ToList();
            if (points.Count == 0) return;

            double xMin = points.Min(p => p.XValue), xMax = points.Max(p => p.XValue);
            double yMin = points.Min(p => p.YValues[0]), yMax = points.Max(p => p.YValues[0]);
            float width = ClientSize.Width - 1, height = ClientSize.Height - 1;

            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i].Points.Count < 2) continue;
                PointF[] line = Series[i].Points.Select(p => new PointF(
                    (float)(xMax > xMin ? (p.XValue - xMin) / (xMax - xMin) * width : width / 2),
                    (float)(yMax > yMin ? (yMax - p.YValues[0]) / (yMax - yMin) * height : height / 2))).ToArray();
                using (var pen = new Pen(colors[i % colors.Length]))
                {
                    e.Graphics.DrawLines(pen, line);
                }
            }
        }
    }

    public class Series
    {
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            return Count - 1;
        }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }
}
