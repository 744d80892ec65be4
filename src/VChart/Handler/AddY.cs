/*
 * Handles "addy" with a series name and one value. For example, "s1 3.5" appends y 3.5 to series
 * s1. Any other word goes on to AddPoint.
 */
using System;

namespace VChart.Handler
{
    class AddY
    {
        static string CmdWord = "addy";
        public static VChart.VChartInfo ParseCommand(VChart.FormChart formchart, VChart.VChartInfo info, 
            VChart.OnVChartReceived vback, string cmdword, string cmdparas, DeviceDriver.bufdata output, params object[] input)
        {
            if (cmdword.Equals(AddY.CmdWord))
            {
                info.parseok = true;
                info.message = string.Format("{0} {1} ", cmdword, cmdparas);

                // Only tokens[0] and tokens[1] are read, so "s1 3.5 9" still appends 3.5. A params
                // error replaces the echoed message instead of adding to it.
                var tokens = cmdparas.Split(' ');
                double dy;
                // A value that fails to parse is a params error too, and nothing is appended.
                if (tokens.Length < 2 || !double.TryParse(tokens[1], out dy))
                {
                    info.message = string.Format("{0} {1} params error", cmdword, cmdparas);
                    info.parseok = false;
                }
                else
                {
                    formchart.AddY(tokens[0], dy, info, vback);
                }
                return info;
            }

            return AddPoint.ParseCommand(formchart, info, vback, cmdword, cmdparas, output, input);
        }
    }
}
