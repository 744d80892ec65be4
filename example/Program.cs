using System;
using System.Threading;
using System.Windows.Forms;
using DeviceDriver;

namespace Example
{
    /// <summary>
    /// Does the bus program's part: a host form with a panel, the module connected, and each line
    /// of standard input sent to it as "word params".
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form host = new Form { Name = "HostForm", Text = "HostForm", ClientSize = new System.Drawing.Size(840, 500) };
            host.Controls.Add(new Panel { Name = "panel1", Dock = DockStyle.Fill });
            DeviceDriver.VChart module = new DeviceDriver.VChart();
            module.Connect("chart");
            OnCommandFinished callback = (hashID, ret, message) => Console.WriteLine("{0} {1} {2}", hashID, ret, message);

            host.Shown += (sender, e) => new Thread(() =>
            {
                string line;
                int n = 0;
                while ((line = Console.ReadLine()) != null)
                {
                    n++;
                    int space = line.IndexOf(' ');
                    string word = space < 0 ? line : line.Substring(0, space);
                    string paras = space < 0 ? "" : line.Substring(space + 1);
                    // The chart window lives on the form's UI thread.
                    host.Invoke((Action)(() => module.Send(n, word, paras, callback, null)));
                }
                host.Invoke((Action)host.Close);
            }) { IsBackground = true }.Start();

            Application.Run(host);
        }
    }
}
