/*
 * Ultrasound unit: either time or distance.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Should be moved to specific components")]
    public enum UltrasoundUnitType
    {
        Time,
        Distance
    }
}
