namespace Tutela
{
    using System;
    using UnityEngine;

    public abstract class BaseTutelaSDK
    {
        public event EventHandler Initialized;
        public event EventHandler<FailedToInitializeEventArgs> FailedToInitialize;

        /// <summary>The SDK for this platform: the Android one on Android, the null one elsewhere.</summary>
        public static BaseTutelaSDK Create()
        {
            if (Application.platform == RuntimePlatform.Android)
                return new Android.AndroidTutelaSDK();
            return new Null.NullSDK();
        }

        public abstract void InitializeWithApiKey(string apiKey);

        internal void OnInitialized()
        {
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        internal void OnFailedToInitialize(string message)
        {
            FailedToInitialize?.Invoke(this, new FailedToInitializeEventArgs { ErrorMessage = message });
        }
    }
}
