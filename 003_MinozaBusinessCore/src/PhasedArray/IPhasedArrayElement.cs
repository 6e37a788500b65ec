 /*
  * Describes one array element by its enabled flag, number, primary and secondary indices and
  * shape, and offers a validity check.
  */
 using System;

 namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayElement : IEquatable<IPhasedArrayElement>
    {
        bool Enabled { get; }

        int Number { get; }

        int PrimaryIndex { get; }

        int SecondaryIndex { get; }

        ITransformableSolid Shape { get; }

        bool IsValid();
    }
}
