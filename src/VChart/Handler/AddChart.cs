/*
 * Heads the handler chain that Send enters. It refuses the "addchart" word itself with parseok
 * false and a "not support" message, and passes every other word on to AddSeries.
 */
using System;

namespace VChart.Handler
{
    class AddChart
    {
        static string CmdWord = "addchart";
        public static VChart.VChartInfo ParseCommand(VChart.FormChart formchart, VChart.VChartInfo info,
            VChart.OnVChartReceived vback, string cmdword, string cmdparas, DeviceDriver.bufdata output, params object[] input)
        {

            if (cmdword.Equals(AddChart.CmdWord))
            {
                info.parseok = false;
                info.message = string.Format("{0} {1} not support", cmdword, cmdparas);
                return info;
            }

            return AddSeries.ParseCommand(formchart, info, vback, cmdword, cmdparas, output, input);

        }

       
    }
}
