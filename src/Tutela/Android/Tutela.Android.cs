/*
 * Connects the SDK to a Java wrapper on Android. AndroidTutelaSDK builds the Java wrapper and
 * hands it a listener proxy bound to itself, and InitializeWithApiKey forwards the key by Java
 * method name. The Java side reports back through the proxy, which passes success or failure on to
 * the base SDK.
 */
namespace Tutela.Android
{
    using UnityEngine;

    internal class AndroidTutelaListener : AndroidJavaProxy
    {
        private const string INITIALIZATION_LISTENER_PATH = "com.tutelatechnologies.unitywrapper.InitializationListener";

        private BaseTutelaSDK sdk;

        internal AndroidTutelaListener(BaseTutelaSDK sdk) : base(INITIALIZATION_LISTENER_PATH)
        {
            this.sdk = sdk;
        }

        /// <summary>
        /// The Java side invokes these by name through the proxy, so they must match the Java
        /// interface's method names and parameters exactly.
        /// </summary>
        public void initialized()
        {
            this.sdk.OnInitialized();
        }

        public void failedToInitialize(string message)
        {
            this.sdk.OnFailedToInitialize(message);
        }
    }

    internal class AndroidTutelaSDK : BaseTutelaSDK
    {
        private const string TUTELA_SDK_WRAPPER_PATH = "com.tutelatechnologies.unitywrapper.TutelaSDKWrapper";

        private AndroidJavaObject sdk;

        public AndroidTutelaSDK()
        {
            this.sdk = new AndroidJavaObject(TUTELA_SDK_WRAPPER_PATH, new AndroidTutelaListener(this));
        }

        public override void InitializeWithApiKey(string apiKey)
        {
            this.sdk.Call("initializeWithApiKey", apiKey);
        }
    }
}
