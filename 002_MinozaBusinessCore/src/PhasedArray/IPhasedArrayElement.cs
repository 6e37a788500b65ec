/*
 * One transducer element with an enabled flag, a number, primary and secondary indices, a
 * transformable shape and a validity check.
 */
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayElement : IEquatable<IPhasedArrayElement>
    {
        bool Enabled { get; }
        Int32 Number { get; }
        Int32 PrimaryIndex { get; }
        Int32 SecondaryIndex { get; }
        ITransformableSolid Shape { get; }

        bool IsValid();
    }
}
