// Replacement of the VPN SDK (io.topvpn.vpn_api) and of the legal texts package: keeps the user's
// selection and hands the user's choice to selection_listener; the policy link is a placeholder.
using System;

namespace io.topvpn.vpn_api
{
    public static class api
    {
        public enum DIALOG_TYPE { NATIVE }
        public enum BTN_PEER_TXT { GOTO_VIP_ALERT }
        public enum BTN_NOT_PEER_TXT { GOTO_VIP_ALERT }

        public static int user_selection = -1;
        public static DIALOG_TYPE dialog_type;
        public static BTN_PEER_TXT btn_peer_txt;
        public static BTN_NOT_PEER_TXT btn_not_peer_txt;
        public static string tos_link;
        public static Action<int> selection_listener;

        /// <summary>Would show the SDK's dialog; here it only says so.</summary>
        public static void init(bool showDialog)
        {
            Console.WriteLine("[vpn] init, dialog " + (showDialog ? "shown" : "not shown") + ", tos " + tos_link);
        }

        /// <summary>The user's answer in the SDK's dialog (1 accepts).</summary>
        public static void select(int choice)
        {
            user_selection = choice;
            selection_listener?.Invoke(choice);
        }
    }
}

namespace LegalTexts
{
    public static class PolicyLinks
    {
        public static class Struct
        {
            public static string policy = "YOUR_POLICY_LINK";
        }
    }
}
