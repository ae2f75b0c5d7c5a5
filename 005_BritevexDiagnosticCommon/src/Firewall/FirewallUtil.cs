/*
 * Reads and changes Windows Firewall settings through COM objects created from ProgIDs, and checks
 * whether a rule exists by reading the text that netsh prints. GetFirewallStatus uses the
 * HNetCfg.FwMgr local policy. AddRuleAllow and DeleteRule work on the rule collection of
 * HNetCfg.FwPolicy2. The methods share no state: each call creates its own COM objects. RuleExist
 * matches by substring in netsh's listing, so it is a loose test of whether a name is already
 * present.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using NetFwTypeLib;

namespace Britevex.Diagnostic.Common.Firewall
{
    public class FirewallUtil
    {
        /// <summary>
        /// Returns Active only when the chosen profile is non-null and its FirewallEnabled flag is
        /// set. A null profile or a disabled one falls through to Inactive. Any COM failure is
        /// rethrown unchanged.
        /// </summary>
        public FirewallStatus GetFirewallStatus(FirewallProfile profile)
        {
            try
            {
                NetFwTypeLib.INetFwMgr manager = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(System.Type.GetTypeFromProgID("HNetCfg.FwMgr"));

                NetFwTypeLib.INetFwProfile fwProfile;

                // Public maps to the current profile type, and every other FirewallProfile value
                // maps to the standard profile.
                if (profile == FirewallProfile.Public)
                {
                    fwProfile = manager.LocalPolicy.GetProfileByType(NetFwTypeLib.NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_CURRENT);
                }
                else
                {
                    fwProfile = manager.LocalPolicy.GetProfileByType(NetFwTypeLib.NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_STANDARD);
                }

                if (fwProfile != null)
                {
                    if (fwProfile.FirewallEnabled)
                    {
                        return FirewallStatus.Active;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return FirewallStatus.Inactive;
        }

        /// <summary>
        /// Builds an enabled allow rule for TCP on a single local port, named RuleName and scoped
        /// to the profiles active at call time, then adds it. Any exception yields false instead of
        /// propagating.
        /// </summary>
        public bool AddRuleAllow(int port, string RuleName)
        {
            try
            {
                Type _Type_Policy = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                INetFwPolicy2 Obj_FwPolicy = (INetFwPolicy2)Activator.CreateInstance(_Type_Policy);
                var CurrentProfiles = Obj_FwPolicy.CurrentProfileTypes;

                Type _Type_Rule = Type.GetTypeFromProgID("HNetCfg.FWRule");
                INetFwRule2 Rule = (INetFwRule2)Activator.CreateInstance(_Type_Rule);
                Rule.Enabled = true;
                Rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                Rule.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                // For example, port 8080 is written as the local port string "8080".
                Rule.LocalPorts = port.ToString();
                Rule.Name = RuleName;
                Rule.Profiles = CurrentProfiles;

                // The rule is added through a second FwPolicy2 instance; the first one was only
                // read for CurrentProfileTypes.
                Type _Type_Policy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                INetFwPolicy2 Obj_FwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(_Type_Policy2);
                Obj_FwPolicy2.Rules.Add(Rule);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true whenever Remove completes without an exception and false on any exception,
        /// so the result only reports that the call did not fail.
        /// </summary>
        public bool DeleteRule(string RuleName)
        {
            try
            {
                Type _Type_Policy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                INetFwPolicy2 Obj_FwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(_Type_Policy2);
                Obj_FwPolicy2.Rules.Remove(RuleName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lists every rule through netsh and returns true if RuleName appears anywhere in that
        /// text. A name that is a substring of another rule's name, or of any other printed field,
        /// also counts as a match.
        /// </summary>
        public bool RuleExist(string RuleName)
        {
            bool result = false;
            using (var p = new Process())
            {
                try
                {
                    p.StartInfo.FileName = "netsh";
                    p.StartInfo.Arguments = $"advfirewall firewall show rule name=all";
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();

                    // All of standard output is read before WaitForExit runs in finally, so netsh
                    // cannot stall on a full output pipe while this process waits for it to exit.
                    var output = p.StandardOutput.ReadToEnd();

                    if(output.Contains(RuleName))
                    {
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    p.WaitForExit();
                    p.Close();
                }
            }

            return result;
        }
    }
}
