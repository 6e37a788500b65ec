/*
 * Normal or Inverse. Normal, being 0, is the default value.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum Polarity
    {
        Normal,
        Inverse
    }
}
