namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Condition by thickness.</summary>
    public class ThicknessCondition
    {
        /// <summary>Gets the thickness source.</summary>
        public ThicknessSource Source { get; }

        /// <summary>Gets thickness limit.</summary>
        public double Limit { get; }

        /// <summary>Gets limit type.</summary>
        public LimitType LimitType { get; }

        /// <summary>Initializes a new instance of the <see cref="ThicknessCondition"/> class.</summary>
        /// <param name="source">Thickness source.</param>
        /// <param name="limit">Thickness limit.</param>
        /// <param name="type">Limit type.</param>
        internal ThicknessCondition(ThicknessSource source, double limit, LimitType type)
        {
            // A null source is not rejected. The AlarmCondition factories always pass a source.
            Source = source;
            Limit = limit;
            LimitType = type;
        }
    }
}
