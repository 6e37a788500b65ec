/*
 * Two values, And as 0 and Or as 1; unset fields read And.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.Enums
{
    public enum AlarmOperator
    {
        And,
        Or
    }
}
