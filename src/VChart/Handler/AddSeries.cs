/*
 * Handles "addseries" by passing the whole parameter string, spaces included, as the new series
 * name, and FormChart appends the result to the message. Other words go on to AddY.
 */
using System;

namespace VChart.Handler
{
    class AddSeries
    {
        static string CmdWord = "addseries";
        public static VChart.VChartInfo ParseCommand(VChart.FormChart formchart, VChart.VChartInfo info, 
            VChart.OnVChartReceived vback, string cmdword, string cmdparas, DeviceDriver.bufdata output, params object[] input)
        {

            if (cmdword.Equals(AddSeries.CmdWord))
            {
                info.parseok = true;
                info.message = string.Format("{0} {1} ", cmdword, cmdparas);
                formchart.AddSeries(cmdparas, info, vback);
                return info;
            }

            return AddY.ParseCommand(formchart, info, vback, cmdword, cmdparas, output, input);

        }

       
    }
}
