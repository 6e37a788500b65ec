namespace BaseUtil.Net.Value
{
    /// <summary>
    /// LogService, simple logger. It can be used when LoggingBoundedValue is enabled.
    /// For using LoggingBoundedValue you must recompile the BaseUtil.
    /// </summary>
    internal class Logger : ILogger
    {
        // static, because all boundedvalues use wihout regard of their type the same Log structure
        private static bool _isEnabled;

        /// <summary>
        /// The flag is static, so activating one Logger enables logging for every instance, while
        /// Logs text stays per instance.
        /// </summary>
        public bool IsEnabled { get { return _isEnabled; } }
        public string Logs { get; private set; }

        public void ActivateLog()
        {
            _isEnabled = true;
        }
        public void DeactivateLog()
        {
            _isEnabled = false;
        }

        public void Log(string message)
        {
            // Messages are concatenated with no bound, so the text grows for as long as the logger
            // lives.
            Logs += message;
        }

    }
}
