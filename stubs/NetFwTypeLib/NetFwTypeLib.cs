// Stand-in for NetFwTypeLib, the Windows Firewall COM type library (FirewallAPI.dll), which is not a
// NuGet package. Declares only the members FirewallUtil calls. The objects themselves come from the COM
// ProgIDs HNetCfg.FwMgr / HNetCfg.FwPolicy2 / HNetCfg.FWRule; where COM is absent (Linux) the ProgID
// lookup finds nothing and FirewallUtil ends the way its code handles that.
namespace NetFwTypeLib
{
    public enum NET_FW_PROFILE_TYPE_
    {
        NET_FW_PROFILE_DOMAIN = 0,
        NET_FW_PROFILE_STANDARD = 1,
        NET_FW_PROFILE_CURRENT = 2
    }

    public enum NET_FW_ACTION_
    {
        NET_FW_ACTION_BLOCK = 0,
        NET_FW_ACTION_ALLOW = 1
    }

    /// <summary>Values are the IP protocol numbers.</summary>
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17
    }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile GetProfileByType(NET_FW_PROFILE_TYPE_ profileType);
    }

    public interface INetFwProfile
    {
        bool FirewallEnabled { get; set; }
    }

    public interface INetFwPolicy2
    {
        int CurrentProfileTypes { get; }
        INetFwRules Rules { get; }
    }

    public interface INetFwRules
    {
        void Add(INetFwRule rule);
        void Remove(string name);
    }

    public interface INetFwRule
    {
        string Name { get; set; }
        int Protocol { get; set; }
        string LocalPorts { get; set; }
        bool Enabled { get; set; }
        NET_FW_ACTION_ Action { get; set; }
        int Profiles { get; set; }
    }

    public interface INetFwRule2 : INetFwRule
    {
    }
}
