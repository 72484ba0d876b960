namespace Tutela.Null
{
    using UnityEngine;

    internal class NullSDK : BaseTutelaSDK
    {
        public NullSDK()
        {
        }

        /// <summary>
        /// Initializes the Tutela SDK with the provided API key.
        /// </summary>
        /// <param name="apiKey">API key.</param>
        public override void InitializeWithApiKey(string apiKey)
        {
            // Only logs; no SDK is started.
            Debug.Log("Initializing null sdk.");
        }
    }
}
