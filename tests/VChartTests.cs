/*
 * Exercises the VChart module through the same calls the bus program makes, checking both the
 * callback text and the window state that follows. Each test gets a fresh shown host form, panel
 * and connected module from the constructor. Dispose disposes every open form, including the chart
 * window the module creates, so the next test starts with none. Commands go through the Send
 * helper, which numbers them 1, 2, 3 in order, so the expected strings carry the hash ID each
 * command gets within its test. Window checks find the chart form by its name in
 * Application.OpenForms and read series straight from its Chart control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DeviceDriver;
using Xunit;

// The tests share Application.OpenForms, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the module as the bus program does: a shown host form with a named Panel, Connect,
    /// then Send per command with a callback that records each outcome as "hashID ret message".
    /// </summary>
    public class VChartTests : IDisposable
    {
        private Form host;
        private Panel panel;
        private DeviceDriver.VChart module;
        /// <summary>
        /// Every callback line from every command in the test, in arrival order; Send filters it by
        /// hash ID rather than clearing it, so a repeated callback for one command still appears in
        /// that command's result.
        /// </summary>
        private List<string> lines = new List<string>();
        /// <summary>
        /// Last hash ID used; Send pre-increments it, so the first command of each test gets 1.
        /// </summary>
        private int count = 0;

        public VChartTests()
        {
            this.host = new Form { Name = "TestHost" };
            this.panel = new Panel { Name = "panel1", Dock = DockStyle.Fill };
            this.host.Controls.Add(this.panel);
            // Not a Panel, so a failure case can aim sethost at a control that exists but is not a
            // panel.
            this.host.Controls.Add(new Button { Name = "button1" });
            this.host.Show();
            this.module = new DeviceDriver.VChart();
            Assert.True(this.module.Connect("chart"));
        }

        public void Dispose()
        {
            // ToList copies the forms first, because disposing a form changes
            // Application.OpenForms while the loop is still going through it.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
        }

        private string Send(string word, string paras)
        {
            int hashID = ++this.count;
            this.module.Send(hashID, word, paras, (h, ret, message) => this.lines.Add(string.Format("{0} {1} {2}", h, ret, message)), null);
            // The result is read as soon as Send returns, so it holds only callbacks made before
            // then. The "N " prefix keeps ID 1 from matching a line that starts "11 ". Two
            // callbacks for one ID come back as two lines joined by a newline, which the exact
            // string asserts would reject.
            return string.Join("\n", this.lines.Where(l => l.StartsWith(hashID + " ")));
        }

        private Form ChartForm()
        {
            // Single also fails the test when the module has opened no chart window, or more than
            // one.
            return Application.OpenForms.Cast<Form>().Single(f => f.Name == "FormChart");
        }

        private Series FindSeries(string name)
        {
            // Gives null for a name that is not in the chart, which is what the clearseries test
            // relies on.
            return this.ChartForm().Controls.OfType<Chart>().Single().Series.FindByName(name);
        }

        [Fact]
        public void SetHostDocksTheChartIntoThePanel()
        {
            Assert.Equal("1 SUCCESS sethost TestHost panel1 ok", this.Send("sethost", "TestHost panel1"));
            Assert.Same(this.ChartForm(), this.panel.Controls.Cast<Control>().Single());
            // Once it is docked inside the panel, the chart form must no longer be a top-level
            // window.
            Assert.False(this.ChartForm().TopLevel);
        }

        [Fact]
        public void SetHostFromTheBusThreadDocksOnTheChartsOwnThread()
        {
            // The bus sends from a worker thread while this thread pumps the windows' messages.
            Task<string> sent = Task.Run(() => this.Send("sethost", "TestHost panel1"));
            // Keeps this thread processing window messages while the worker waits, so work that
            // the module marshals onto the chart's thread can run before the worker's Send
            // returns.
            while (!sent.IsCompleted)
                Application.DoEvents();
            Assert.Equal("1 SUCCESS sethost TestHost panel1 ok", sent.Result);
            Assert.Same(this.ChartForm(), this.panel.Controls.Cast<Control>().Single());
            // The chart form belongs to this test thread, not to the worker that sent the command.
            Assert.False(this.ChartForm().InvokeRequired);
        }

        [Fact]
        public void SetHostNullUndocksAndTheChartCanDockAgain()
        {
            this.Send("sethost", "TestHost panel1");
            // A form name of null undocks the chart, and the panel must then be empty; the hash
            // IDs 1, 2 and 3 follow the three commands.
            Assert.Equal("2 SUCCESS sethost null x ok", this.Send("sethost", "null x"));
            Assert.Empty(this.panel.Controls);
            Assert.True(this.ChartForm().TopLevel);
            Assert.Equal("3 SUCCESS sethost TestHost panel1 ok", this.Send("sethost", "TestHost panel1"));
            Assert.Same(this.ChartForm(), this.panel.Controls.Cast<Control>().Single());
        }

        [Fact]
        public void SendRebuildsTheWindowAfterTheUserClosedIt()
        {
            this.Send("sethost", "null x");
            Form closed = this.ChartForm();
            // Closing it the way a user would; the next command must open a new, visible FormChart
            // that still takes commands.
            closed.Close();
            Assert.Equal("2 SUCCESS sethost null x ok", this.Send("sethost", "null x"));
            Assert.NotSame(closed, this.ChartForm());
            Assert.True(this.ChartForm().Visible);
            Assert.Equal("3 SUCCESS addseries s1 ok", this.Send("addseries", "s1"));
            Assert.NotNull(this.FindSeries("s1"));
        }

        [Fact]
        public void AddSeriesAddsANamedSeries()
        {
            // Before sethost the window is hidden, but it already takes commands.
            Assert.Equal("1 SUCCESS addseries s0 ok", this.Send("addseries", "s0"));
            this.Send("sethost", "TestHost panel1");
            // This gets hash ID 3 because sethost used 2; both series must exist afterwards, so
            // the one added while the window was hidden survives docking.
            Assert.Equal("3 SUCCESS addseries s1 ok", this.Send("addseries", "s1"));
            Assert.Empty(this.FindSeries("s1").Points);
            Assert.NotNull(this.FindSeries("s0"));
        }

        [Fact]
        public void AddYAppendsAtTheNextIndex()
        {
            this.Send("sethost", "TestHost panel1");
            this.Send("addseries", "s1");
            Assert.Equal("3 SUCCESS addy s1 3.5 ok", this.Send("addy", "s1 3.5"));
            Assert.Equal("4 SUCCESS addy s1 -1 ok", this.Send("addy", "s1 -1"));
            var points = this.FindSeries("s1").Points.ToList();
            // AddY takes X from the point's position: 0 for the first point, 1 for the second.
            Assert.Equal(new[] { 0.0, 1.0 }, points.Select(p => p.XValue));
            Assert.Equal(new[] { 3.5, -1.0 }, points.Select(p => p.YValues[0]));
        }

        [Fact]
        public void AddPointAddsXAndY()
        {
            this.Send("sethost", "TestHost panel1");
            this.Send("addseries", "s1");
            // The parameters are the series name, then X and Y joined by a comma.
            Assert.Equal("3 SUCCESS addpoint s1 4,2 ok", this.Send("addpoint", "s1 4,2"));
            var point = this.FindSeries("s1").Points.Single();
            Assert.Equal(4.0, point.XValue);
            Assert.Equal(2.0, point.YValues[0]);
        }

        [Fact]
        public void ClearSeriesRemovesTheSeriesAndFreesItsName()
        {
            this.Send("sethost", "TestHost panel1");
            this.Send("addseries", "s1");
            this.Send("addy", "s1 1");
            Assert.Equal("4 SUCCESS clearseries s1 ok", this.Send("clearseries", "s1"));
            Assert.Null(this.FindSeries("s1"));
            // Adding the name again succeeds and starts with no points, so the old point went away
            // with the removed series.
            Assert.Equal("5 SUCCESS addseries s1 ok", this.Send("addseries", "s1"));
            Assert.Empty(this.FindSeries("s1").Points);
        }

        [Theory]
        [InlineData("addchart", "c1", "1 ERROR addchart c1 not support")]
        [InlineData("AddSeries", "s1", "1 ERROR AddSeries s1 parse error")]
        [InlineData("addy", "s1", "1 ERROR addy s1 params error")]
        [InlineData("addy", "Series1 x", "1 ERROR addy Series1 x params error")]
        [InlineData("addpoint", "s1", "1 ERROR addpoint s1 params error")]
        [InlineData("addpoint", "s1 4", "1 ERROR addpoint s1 4 params error")]
        [InlineData("addpoint", "Series1 4,y", "1 ERROR addpoint Series1 4,y params error")]
        [InlineData("sethost", "TestHost", "1 ERROR sethost TestHost params error")]
        public void RejectionsFoundWhileParsingAreReportedOnce(string word, string paras, string expected)
        {
            // Each case is the first command of its test, hence hash ID 1. The exact match also
            // means exactly one callback line arrived, and the empty panel means nothing was
            // docked. Lower-case addseries succeeds in the other tests, so the AddSeries case
            // expects command words to be matched by case.
            Assert.Equal(expected, this.Send(word, paras));
            Assert.Empty(this.panel.Controls);
        }

        [Theory]
        [InlineData("addseries", "Series1", "2 ERROR addseries Series1 Failed. Series Series1 was occupied")]
        [InlineData("addy", "s9 1", "2 ERROR addy s9 1 Failed. Series s9 was occupied")]
        [InlineData("addpoint", "s9 1,2", "2 ERROR addpoint s9 1,2 Failed. Series s9 was occupied")]
        [InlineData("clearseries", "s9", "2 ERROR clearseries s9 Failed. Series s9 was occupied")]
        [InlineData("sethost", "NoForm panel1", "2 ERROR sethost NoForm panel1 Failed. SetHost Error.")]
        [InlineData("sethost", "TestHost panel9", "2 ERROR sethost TestHost panel9 Failed. SetHost Error.")]
        [InlineData("sethost", "TestHost button1", "2 ERROR sethost TestHost button1 Failed. SetHost Error.")]
        public void FailuresFoundByTheWindowAreReportedOnce(string word, string paras, string expected)
        {
            this.Send("sethost", "TestHost panel1");
            // sethost runs first, so the command under test gets hash ID 2, and each failure
            // message is compared word for word.
            Assert.Equal(expected, this.Send(word, paras));
        }
    }
}
