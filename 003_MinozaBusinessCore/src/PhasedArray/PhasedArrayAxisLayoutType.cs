/*
 * Serializable choice between two axis layouts, primary or secondary.
 */
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    [Serializable]
    public enum PhasedArrayAxisLayoutType
    {
        Primary,

        Secondary
    }
}
