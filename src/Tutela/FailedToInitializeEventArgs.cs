namespace Tutela
{
    using System;

    /// <summary>
    /// Event arguments that contain the error message about why the SDK failed to initialize.
    /// </summary>
    public class FailedToInitializeEventArgs : EventArgs
    {
        /// <summary>
        /// The error message about why the SDK failed to initialize.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
