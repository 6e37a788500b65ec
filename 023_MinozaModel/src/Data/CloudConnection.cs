namespace Minoza.Model.Data
{
    /// <summary>
    /// Cloud Connection types.
    /// </summary>
    public enum CloudConnection
    {
        /// <summary>
        /// Successfully registered to the cloud server using the (TestToken)
        /// </summary>
        Registered,

        /// <summary>
        /// Displayed after successful registration and successful handshake with the cloud server
        /// </summary>
        IOTReady,

        /// <summary>
        /// Connection Problem
        /// </summary>
        Error,

        /// <summary>
        /// No WiFi Connection
        /// </summary>
        NoWifi
    }
}
