using BaseUtil.Net.Value;
using System;

namespace UltrasoundFoundation.Value
{
    /// <summary>
    /// Bounded value that also exposes the path and angle correction its value is expressed in.
    /// </summary>
    [Obsolete("A standard BoundedValue should be used with a UltrasoundUnitConverter", false)]
    public interface IUltrasoundBoundedValue<T> : IBoundedValue<T>, IUltrasoundValue<T> where T : IComparable
    {
    }
}
