namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Type of limitations.</summary>
    public enum LimitType
    {
        /// <summary>Minimum hold.</summary>
        Minimum,

        /// <summary>Maximum hold.</summary>
        Maximum
    }
}
