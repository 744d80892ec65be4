/*
 * Handles "clearseries", whose whole parameter string names the series to remove from the chart.
 * The removal and its report happen in FormChart. Any other word goes on to SetHost.
 */
using System;

namespace VChart.Handler
{
    class ClearSeries
    {
        static string CmdWord = "clearseries";
        public static VChart.VChartInfo ParseCommand(VChart.FormChart formchart, VChart.VChartInfo info, 
            VChart.OnVChartReceived vback,string cmdword, string cmdparas, DeviceDriver.bufdata output, params object[] input)
        {

            if (cmdword.Equals(ClearSeries.CmdWord))
            {
                info.parseok = true;
                info.message = string.Format("{0} {1} ", cmdword, cmdparas);
                formchart.ClearSeries(cmdparas, info, vback);
                return info;
            }

            return SetHost.ParseCommand(formchart, info, vback, cmdword, cmdparas, output, input);

        }


    }
}
