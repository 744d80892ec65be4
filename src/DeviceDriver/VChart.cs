using System;
using System.Collections.Generic;
using DeviceDriver;

namespace DeviceDriver
{
    /// <summary>
    /// Routes bus commands into one chart window. Each command gets a token, and its outcome is
    /// reported through OnReceived or, for rejections found while parsing, directly by Send.
    /// </summary>
    public class VChart : IModule
    {
        
        global::VChart.FormChart form;
        global::VChart.FormInfo forminfo;
        object locker;
        Dictionary<int, OnCommandFinished> callback_list;
        Dictionary<int, int> token_hash;
        int TokenIdx = 0;
        
        public VChart()
        {
            this.callback_list = new Dictionary<int, OnCommandFinished>();
            this.token_hash = new Dictionary<int, int>();
            locker = new Object(); 
        }

        string notifyName;
        OnDeviceNotify notifyFunction;
        string Port;

        public bool Connect(string port)
        {
            this.Port = port;
            if (this.forminfo == null)
                this.forminfo = new global::VChart.FormInfo();

            // A closed window clears isLiving, so the next Connect builds a new FormChart that
            // shares the same FormInfo. Connect never shows the window; only sethost does.
            if ((this.form == null) || (!this.forminfo.isLiving))
            {
                this.form = new global::VChart.FormChart(this.forminfo);
            }
            return true;
        }


        public  void Send(int hashID, string cmdword, string cmdparas, OnCommandFinished callback, bufdata output, params object[] input)
        {
            int tokenID = GetToken();
            // The maps are shared with OnReceived on the chart's thread, so each touch takes the
            // lock. ParseCommand runs outside it, as Invoke waits for OnReceived.
            lock (this.locker)
            {
                this.callback_list.Add(tokenID, callback);
                this.token_hash.Add(tokenID, hashID);
            }
            global::VChart.VChartInfo info = new global::VChart.VChartInfo(tokenID, hashID, callback);

            // Rebuilds the window if the user closed it, so commands sent after a close still have
            // a target.
            if (!this.forminfo.isLiving)
                this.Connect(this.Port);

            global::VChart.Handler.AddChart.ParseCommand(this.form, info, OnReceived, cmdword, cmdparas, output, input);
            if (!info.parseok)
            {
                // Rejections found while parsing (unknown word, bad parameters, addchart) never
                // reach OnReceived, so they are reported here with the accumulated message. A
                // failure that OnReceived already reported has had its token removed there.
                if (this.FreeToken(tokenID))
                    callback(hashID, OnCommandRet.ERROR, info.message);
            }
        }



        public  bool isConnected()
        {
            return true;
        }
        public  bool Reconnect()
        {
            return true;
        }
        public  bool Disconnect()
        {
            return false;
        }
        private int GetToken()
        {
            lock (this.locker)
            {
                this.TokenIdx++;
                // Tokens run 1..999999 and then wrap to 0. Each entry is removed once its outcome
                // is reported, so a token that comes round again finds its slot free.
                this.TokenIdx %= 1000000;
                return  TokenIdx;
            }
        }

        /// <summary>
        /// Removes the token from both maps under the lock, and tells whether it was still stored,
        /// that is, whether its outcome is not yet reported.
        /// </summary>
        private bool FreeToken(int tokenID)
        {
            lock (this.locker)
            {
                this.token_hash.Remove(tokenID);
                return this.callback_list.Remove(tokenID);
            }
        }
        

        /// <summary>
        /// Runs on the chart's UI thread when reached through Invoke, and on the sender's thread
        /// for the "form isn't living" path.
        /// </summary>
        public void OnReceived(global::VChart.VChartInfo info)
        {
            this.FreeToken(info.tokenID);
            if (info.parseok)
            {
                info.callback(info.hashID, OnCommandRet.SUCCESS, info.message);
            }
            else info.callback(info.hashID, OnCommandRet.ERROR, info.message);
        }

        public void SetNotify(string name, OnDeviceNotify notify)
        {
            this.notifyName = name;
            this.notifyFunction = notify;
        }
    }

    

}

namespace VChart
{
    public delegate void OnVChartReceived(VChartInfo info);


}

namespace VChart
{
    public class VChartInfo
    {
        public int hashID;
        public int tokenID;
        public string message;
        public OnCommandFinished callback;
        /// <summary>
        /// Stays false unless a handler sets it, so an unrecognised command is reported as an
        /// error.
        /// </summary>
        public bool parseok = false;
        public VChartInfo(int token, int hash, OnCommandFinished cback)
        {
            hashID = hash;
            tokenID = token;
            callback = cback;
        }


    }
}
