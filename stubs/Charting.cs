// Stand-in for System.Windows.Forms.DataVisualization.Charting, whose Mono build throws
// NotImplementedException. A small working chart with only the members FormChart uses: series and
// points are really kept, and each series is drawn as a plain line through its points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class ChartArea
    {
        public string Name { get; set; }
    }

    public class Legend
    {
        public string Name { get; set; }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : IEnumerable<DataPoint>
    {
        private List<DataPoint> points = new List<DataPoint>();
        private Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        // The next index is the X value.
        public void AddY(double yValue)
        {
            this.AddXY(this.points.Count, yValue);
        }

        public void AddXY(double xValue, double yValue)
        {
            this.points.Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            this.series.Changed();
        }

        public IEnumerator<DataPoint> GetEnumerator()
        {
            return this.points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Series
    {
        internal Chart chart;

        public Series()
        {
            this.Points = new DataPointCollection(this);
        }

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public DataPointCollection Points { get; private set; }

        internal void Changed()
        {
            if (this.chart != null)
                this.chart.Invalidate();
        }
    }

    public class SeriesCollection : IEnumerable<Series>
    {
        private List<Series> items = new List<Series>();
        private Chart chart;

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        public void Add(Series series)
        {
            // Names are not checked here, so a series whose name is already in the collection is
            // simply added; the real SeriesCollection throws an ArgumentException for a duplicate
            // name.
            this.items.Add(series);
            series.chart = this.chart;
            this.chart.Invalidate();
        }

        public Series Add(string name)
        {
            Series series = new Series { Name = name };
            this.Add(series);
            return series;
        }

        // null where no series has that name.
        public Series FindByName(string name)
        {
            return this.items.FirstOrDefault(s => s.Name == name);
        }

        public void Remove(Series series)
        {
            if (this.items.Remove(series))
            {
                series.chart = null;
                this.chart.Invalidate();
            }
        }

        public IEnumerator<Series> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Chart : Control, ISupportInitialize
    {
        private static readonly Color[] palette = { Color.SteelBlue, Color.OrangeRed, Color.SeaGreen, Color.Purple, Color.Goldenrod };

        public Chart()
        {
            this.ChartAreas = new List<ChartArea>();
            this.Legends = new List<Legend>();
            this.Series = new SeriesCollection(this);
            this.BackColor = Color.White;
            this.ResizeRedraw = true;
        }

        public List<ChartArea> ChartAreas { get; private set; }
        public List<Legend> Legends { get; private set; }
        public SeriesCollection Series { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = new Rectangle(40, 10, Math.Max(1, this.Width - 160), Math.Max(1, this.Height - 40));
            g.DrawRectangle(Pens.Gray, area);

            // One scale for all series, so their lines can be compared.
            List<DataPoint> all = this.Series.SelectMany(s => s.Points).ToList();
            double minX = all.Count > 0 ? all.Min(p => p.XValue) : 0;
            double maxX = all.Count > 0 ? all.Max(p => p.XValue) : 1;
            double minY = all.Count > 0 ? Math.Min(0, all.Min(p => p.YValues[0])) : 0;
            double maxY = all.Count > 0 ? all.Max(p => p.YValues[0]) : 1;
            double spanX = maxX > minX ? maxX - minX : 1;
            double spanY = maxY > minY ? maxY - minY : 1;
            g.DrawString(maxY.ToString("G4"), this.Font, Brushes.Black, 2, area.Top);
            g.DrawString(minY.ToString("G4"), this.Font, Brushes.Black, 2, area.Bottom - 12);

            int i = 0;
            foreach (var s in this.Series)
            {
                using (Pen pen = new Pen(palette[i % palette.Length], 2))
                {
                    PointF[] pts = s.Points.Select(p => new PointF(
                        area.Left + (float)((p.XValue - minX) / spanX * area.Width),
                        area.Bottom - (float)((p.YValues[0] - minY) / spanY * area.Height))).ToArray();
                    if (pts.Length > 1)
                        g.DrawLines(pen, pts);
                    foreach (PointF p in pts)
                        g.DrawEllipse(pen, p.X - 2, p.Y - 2, 4, 4);
                    int y = area.Top + 20 * i;
                    g.DrawLine(pen, area.Right + 10, y + 7, area.Right + 30, y + 7);
                    g.DrawString(s.Name, this.Font, Brushes.Black, area.Right + 35, y);
                }
                i++;
            }
        }
    }
}
