/*
 * Tracks and initializes a native VPN API from a Unity component and relays the user's choice to
 * subscribers. Init runs once, while info status is NONE. It records a waiting status, then
 * InitSDK registers this instance, sets the dialog options and terms link, and installs a listener
 * that turns the API's integer choice into a bool for subscribers. It then starts the API
 * according to the stored selection, marks the status INITED and fires OnInitSDK.
 */
using UnityEngine;
using System;
using io.topvpn.vpn_api;

namespace TopVpnBridge
{
    public class VpnManager : MonoBehaviour, IVpnService
    {
        #region SDKCALL
        /// <summary>
        /// Reads api.user_selection only on Android; every other platform reports 0, so isEnabled
        /// is false there.
        /// </summary>
        public static int currentState
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return api.user_selection;
                }
                return 0;
            }
        }

        public static bool isEnabled
        {
            get
            {
                return currentState == 1;
            }
        }

        /// <summary>
        /// Holds zero or more handlers; it becomes null once every handler is unsubscribed, which
        /// the null check in selectionListener covers.
        /// </summary>
        private static Action<bool> onSelectionListener;
        public static void SubscribeSelectionListener(Action<bool> action) { onSelectionListener += action; }
        public static void UnsubscribeSelectionListener(Action<bool> action) { onSelectionListener -= action; }

        public void CallSwitchState()
        {
            api.init(true);
        }
        #region INITIALIZATION

        /// <summary>
        /// Init given API.
        /// </summary>
        public void Init(string name)
        {
            // Any later call after status has left NONE does nothing, so the API is configured
            // once.
            if (info.status == SDKStatus.NONE)
            {
                info = new VpnInfo(name, SDKStatus.WAITING, "Start initializing.");
                InitSDK();
            }
        }

        private VpnInfo _info;
        public VpnInfo info
        {
            get
            {
                return _info;
            }
            private set
            {
                _info = value;
            }
        }

        public static VpnManager instance = null;
        /// <summary>
        /// Starts as an empty delegate, so OnInitSDK is non-null unless a caller assigns null to
        /// the public field.
        /// </summary>
        private static Action _OnInitSDK = delegate { };
        public static Action OnInitSDK = _OnInitSDK;
        #endregion
        private void InitSDK()
        {
            instance = this;
            api.dialog_type = api.DIALOG_TYPE.NATIVE;
            api.btn_peer_txt = api.BTN_PEER_TXT.GOTO_VIP_ALERT;
            api.btn_not_peer_txt = api.BTN_NOT_PEER_TXT.GOTO_VIP_ALERT;
            api.tos_link = LegalTexts.PolicyLinks.Struct.policy;

            // Maps the API's integer choice to a bool: 1 gives true, and any other value, such as
            // 0 or 2, gives false.
            void selectionListener(int choice)
            {
                if (null != onSelectionListener)
                {
                    onSelectionListener(choice == 1);
                }
            }
            api.selection_listener = selectionListener;

            // A selection of 1 calls init(false) and 0 calls init(true); any other value starts
            // nothing, yet the status below still becomes INITED.
            if (currentState == 1)
                api.init(false);
            else if (currentState == 0)
                api.init(true);


            _info.status = SDKStatus.INITED;
            _info.message = "Success";
            if (OnInitSDK != null)
            {
                OnInitSDK();
            }
        }
        #endregion
    }
}
