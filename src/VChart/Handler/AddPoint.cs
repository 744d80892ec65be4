/*
 * Handles "addpoint" commands whose parameters are a series name and an x,y pair. For example, "s1
 * 2,4.5" plots x 2 and y 4.5 on series s1. Any other word goes on to ClearSeries.
 */
using System;

namespace VChart.Handler
{
    class AddPoint
    {
        static string CmdWord = "addpoint";
        public static VChart.VChartInfo ParseCommand(VChart.FormChart formchart, VChart.VChartInfo info, 
            VChart.OnVChartReceived vback,string cmdword, string cmdparas, DeviceDriver.bufdata output, params object[] input)
        {
            if (cmdword.Equals(AddPoint.CmdWord))
            {
                info.parseok = true;
                info.message = string.Format("{0} {1} ", cmdword, cmdparas);

                // The split is on single spaces, so "s1  2,4.5" yields an empty tokens[1] and
                // fails as a params error. Tokens past the second are ignored.
                var tokens = cmdparas.Split(' ');
                if (tokens.Length < 2)
                {
                    info.message = string.Format("{0} {1} params error", cmdword, cmdparas);
                    info.parseok = false;
                    return info;
                }
                var xy = tokens[1].Split(',');
                double dx, dy;
                // An unparsable number is a params error too, and parsing follows the current
                // culture.
                if (xy.Length < 2 || !double.TryParse(xy[0], out dx) || !double.TryParse(xy[1], out dy))
                {
                    info.message = string.Format("{0} {1} params error", cmdword, cmdparas);
                    info.parseok = false;
                }
                else { 
                formchart.AddXY(tokens[0], dx, dy, info, vback);
                }
                return info;


            }

            return ClearSeries.ParseCommand(formchart, info, vback, cmdword, cmdparas, output, input);

        }
    }
}
