/*
 * Hosts the chart that the command handlers draw into, and carries each command's outcome back
 * through an OnVChartReceived callback. Every public operation first checks the shared FormInfo
 * flag. When the window is closed, the operation fails at once on the calling thread. Otherwise it
 * hands a lambda to chart1.Invoke, which makes the change on the chart's thread, appends "ok" or a
 * failure to the message and calls the callback there before Invoke returns. FormInfo is created
 * outside the form and outlives it, so a new FormChart can be built over the same flag after the
 * old one closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;





namespace VChart
{
    public class FormChart : Form
    {
        private FormInfo forminfo;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.ComponentModel.IContainer components = null;

        public FormChart(FormInfo info)
        {
            this.forminfo = info;
            // This is set before InitializeComponent, so the form counts as living from
            // construction until FormClosed clears it.
            this.forminfo.isLiving = true;
            InitializeComponent();
            // chart1.Invoke needs chart1's window handle, so it is made here, on the thread that
            // builds the form, together with the form's. The window stays hidden until sethost.
            IntPtr handle = this.chart1.Handle;
        }

        private void FormChart_FormClosed(object sender, FormClosedEventArgs e)
        {
            // After closing, every later operation fails with "form isn't living.", and the owner
            // checks this flag to build a replacement form.
            this.forminfo.isLiving = false;
        }

        public  void AddSeries(string name, VChartInfo info, OnVChartReceived callback)
        {
            // This runs on the chart's thread. A name already in Series is refused, and the
            // designer adds "Series1", so "addseries Series1" fails on a fresh form.
            Action<string, VChartInfo, OnVChartReceived> addseriesact = (string seriesname, VChartInfo inf,  OnVChartReceived cback) => {

                if (chart1.Series.FindByName(seriesname) == null)
                {
                    chart1.Series.Add(seriesname);
                    inf.message = inf.message + "ok";
                }
                else
                {
                    inf.parseok = false;
                    inf.message = inf.message + string.Format("Failed. Series {0} was occupied", seriesname);
                }

                // The callback runs inside Invoke, so the outcome is reported before AddSeries
                // returns to the parser.
                cback(inf);
            };

            // When the form is closed, the failure is reported synchronously on the calling thread
            // and no Invoke is attempted.
            if (!this.forminfo.isLiving)
            {
                info.parseok = false;
                info.message += "form isn't living.";
                callback(info);

            }
            else
            chart1.Invoke(addseriesact, name, info, callback);
            
        }

        public void AddY(string name, double value, VChartInfo info, OnVChartReceived callback)
        {
            Action<string, double, VChartInfo, OnVChartReceived> addy = (string seriesname, double val,  VChartInfo inf, OnVChartReceived cback) =>
            {
                // Appending needs an existing series; a missing name sets parseok false and the
                // value is dropped.
                Series s = chart1.Series.FindByName(seriesname);
                if (s == null)
                {
                    inf.parseok = false;
                    inf.message = inf.message + string.Format("Failed. Series {0} was occupied", seriesname);
                }
                else
                {
                    inf.message = inf.message + "ok";
                    s.Points.AddY(val);
                }
                cback(inf);
            };

            if (!this.forminfo.isLiving)
            {
                info.parseok = false;
                info.message += "form isn't living.";
                callback(info);

            }
            else
                chart1.Invoke(addy, name, value, info, callback);

        }

        public void AddXY(string name, double xval, double yval, VChartInfo info, OnVChartReceived callback)
        {
            Action<string, double, double, VChartInfo, OnVChartReceived> addxy = (string seriesname, double x, double y, VChartInfo inf, OnVChartReceived cback) =>
            {
                Series s = chart1.Series.FindByName(seriesname);
                if (s == null)
                {
                    inf.parseok = false;
                    inf.message = inf.message + string.Format("Failed. Series {0} was occupied", seriesname);
                }
                else
                {
                    inf.message = inf.message + "ok";
                    s.Points.AddXY(x, y);
                }
                cback(inf);
            };

            if (!this.forminfo.isLiving)
            {
                info.parseok = false;
                info.message += "form isn't living.";
                callback(info);

            }
            else
            chart1.Invoke(addxy, name,xval, yval, info, callback);

        }

        public void ClearSeries(string name, VChartInfo info, OnVChartReceived callback)
        {
            Action<string, VChartInfo, OnVChartReceived> clearseries = (string seriesname, VChartInfo inf, OnVChartReceived cback) =>
            {
                Series s = chart1.Series.FindByName(seriesname);
                if (s == null)
                {
                    inf.parseok = false;
                    inf.message = inf.message + string.Format("Failed. Series {0} was occupied", seriesname);
                }
                else
                {
                    inf.message = inf.message + "ok";
                    // This removes the whole series rather than only its points, so a later addy
                    // or addpoint on that name fails until addseries creates it again.
                    chart1.Series.Remove(s);
                }
                cback(inf);
            };

            if (!this.forminfo.isLiving)
            {
                info.parseok = false;
                info.message += "form isn't living.";
                callback(info);

            }
            else
            chart1.Invoke(clearseries, name, info, callback);

        }

        public void SetHost(string form, string panel, VChartInfo info, OnVChartReceived callback)
        {
            if (!this.forminfo.isLiving)
            {
                info.parseok = false;
                info.message += "form isn't living.";
                callback(info);
                return;
            }

            // Docking and the result report both run on the chart's thread through Invoke.
            Action<VChartInfo, OnVChartReceived> sethost = (VChartInfo inf,  OnVChartReceived cback) =>
            {
                // A false return from AttachToPanel covers an unknown form name and a missing or
                // non-Panel control alike.
                if (!AttachToPanel(form, panel))
                {
                    inf.parseok = false;
                    inf.message = inf.message + "Failed. SetHost Error.";
                }
                else
                {
                    inf.message = inf.message + "ok";
                }
                cback(inf);
            };

            this.chart1.Invoke(sethost, info, callback);

        }
        /// <summary>
        /// Docks this form into a Panel on another open form, or, for the name "null", floats it as
        /// its own top-level window, and tells whether that succeeded. The first open form whose
        /// Name matches decides the result, so a panel missing there returns false without other
        /// forms being tried.
        /// </summary>
        private bool AttachToPanel(string formname, string panelname)
        {
            Form form = null;
            Panel panel = null;
            // When the form is docked, its parent must be a Panel, or this cast throws
            // InvalidCastException.
            if (this.Parent != null)
            {
                panel = (Panel)(this.Parent);
                form = (Form)(panel.Parent);

            }
            // The literal text "null" selects detaching, and the panel argument is then ignored.
            if (formname.Equals("null"))
            {
                // Removing the form from the panel first is needed because a form that still has a
                // parent cannot become top-level.
                if (panel != null)
                    panel.Controls.Remove(this);
                TopLevel = true;
                this.Show();
                return true;
            }
            else
            {
                foreach (Form x in Application.OpenForms)
                {
                    if (x.Name == formname)
                    {

                        // Passing false limits the search to the form's direct children, so a
                        // panel nested inside another container is not found.
                        var found = x.Controls.Find(panelname, false);

                        if (found.Count() != 0 && found[0] is Panel)
                        {

                            // A top-level form can't be added to another control's Controls, so
                            // TopLevel must be cleared before the Add. A found control that is
                            // not a Panel fails as a missing one does.
                            TopLevel = false;
                            ((Panel)found[0]).Controls.Add(this);
                            this.Show();
                            return true;
                        }
                        else
                            return false;
                    }
                }
                return false;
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // chart1
            // 
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(48, 43);
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(573, 357);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            // 
            // FormChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.chart1);
            this.Name = "FormChart";
            this.Text = "FormChart";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormChart_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);

        }


    }
}


namespace VChart
{
    public class FormInfo
    {
        public bool isLiving = false;
        public FormInfo()
        {

        }
    }
}
