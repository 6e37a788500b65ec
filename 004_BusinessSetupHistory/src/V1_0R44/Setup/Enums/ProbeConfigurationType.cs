/*
 * Six probe configurations numbered zero to five; an unset field means SingleLinearArray.
 */
using System;

namespace BusinessSetupHistory.V1_0R44.Setup.Enums
{
    public enum ProbeConfigurationType
    {
        SingleLinearArray,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,
        SingleElement,
        DualElement
    }
}
