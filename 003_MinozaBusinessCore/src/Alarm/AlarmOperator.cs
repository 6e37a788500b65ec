namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Logical operation to combine two alarm conditions.</summary>
    public enum AlarmOperator
    {
        /// <summary>Or, if either of them been met.</summary>
        Or,

        /// <summary>And, if both of then been met.</summary>
        And
    }
}
