namespace TopVpnBridge
{
    public interface IVpnService
    {
        void Init(string name);
    }

    public enum SDKStatus
    {
        NONE,
        WAITING,
        INITED
    }

    public struct VpnInfo
    {
        public string name;
        public SDKStatus status;
        public string message;

        public VpnInfo(string name, SDKStatus status, string message)
        {
            this.name = name;
            this.status = status;
            this.message = message;
        }
    }
}
