/*
 * Last handler in the chain. "sethost" takes a form name and a panel name, as in "Main panelA".
 * Detaching still needs two tokens, as in "null x", where the second is ignored.
 */
using System;

namespace VChart.Handler
{
    class SetHost
    {
        static string CmdWord = "sethost";
        public static VChart.VChartInfo ParseCommand(VChart.FormChart formchart, VChart.VChartInfo info, 
            VChart.OnVChartReceived vback,string cmdword, string cmdparas, DeviceDriver.bufdata output, params object[] input)
        {

            if (cmdword.Equals(SetHost.CmdWord))
            {
                info.parseok = true;
                info.message = string.Format("{0} {1} ", cmdword, cmdparas);
                var tokens = cmdparas.Split(' ');
                if (tokens.Length < 2)
                {
                    info.message = string.Format("{0} {1} params error", cmdword, cmdparas);
                    info.parseok = false;
                    return info;
                }
                formchart.SetHost(tokens[0], tokens[1], info, vback);
                return info;
            }

            {
                // An unmatched word reaches here with parseok still false from VChartInfo's
                // construction, because earlier handlers set it only for their own word, so Send
                // reports this message as an error.
                info.message = string.Format("{0} {1} parse error", cmdword, cmdparas);
                return info;
            }

        }

       
    }
}
