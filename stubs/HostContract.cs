// Stand-in for the host's contract. The bus program that loads this module hands these types in;
// it is not part of this project, so this file only lets the module build and run without it.
namespace DeviceDriver
{
    public enum OnCommandRet
    {
        SUCCESS,
        ERROR
    }

    public delegate void OnCommandFinished(int hashID, OnCommandRet ret, string message);

    public delegate void OnDeviceNotify(string name, string message);

    /// <summary>
    /// Output buffer the host passes with each command; the module only hands it along.
    /// </summary>
    public class bufdata
    {
    }

    public interface IModule
    {
        bool Connect(string port);
        void Send(int hashID, string cmdword, string cmdparas, OnCommandFinished callback, bufdata output, params object[] input);
        bool isConnected();
        bool Reconnect();
        bool Disconnect();
        void SetNotify(string name, OnDeviceNotify notify);
    }
}
