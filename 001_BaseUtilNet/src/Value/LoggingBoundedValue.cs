using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using System.Text;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Defines a value accessor that logs ignored value sets.
    /// To use this BoundedValue accessor you must recompile the code.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class LoggingBoundedValue<T> : BoundedValue<T> where T : System.IComparable
    {
        public LoggingBoundedValue(Boundary<T> boundaries, Resolution<T> resolution,
                                   IValueAccessor<T> valueAccessor,
                                   IValueAccessor<bool> isReadOnlyAccessor, UnitType unitType,
                                   DebugInformation debugInformation, INotificationLock notificationLock = null)
            : base(boundaries, resolution, valueAccessor, isReadOnlyAccessor, unitType, debugInformation, notificationLock)
        { }

        /// <summary>
        /// Notifies with LogHandler if value set is useless
        /// </summary>
        public override T Value
        {
            get { return base.Value; }
            set
            {
                // Read before the set so the comparison uses the value that is current at that
                // moment.
                T currentValue = Value;

                // using base.Value to get adjusted value from boundaries and resolution.
                if (!IsValueChangeNeeded(currentValue, value))
                {
                    // Only logs; the value is still assigned below, so setters run as they would
                    // without logging.
                    LogUselessSetValue(value.ToString());
                }

                base.Value = value;
            }
        }

        private void LogUselessSetValue(string value)
        {
            // Nothing is written when no LogHandler is attached.
            LogHandler?.Invoke(AppendLoggingBoundedValueInfos(this.DebugInformation.FullName, value));
        }

        private string AppendLoggingBoundedValueInfos(string debugInfos, string value)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(string.Format("[WARNING] Useless value set : \"{0}\"", value));
            builder.AppendLine(string.Format("   Additional Debug Information : \"{0}\"", debugInfos));
            return builder.ToString();
        }
    }
}
