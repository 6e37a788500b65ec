/*
 * Three wedge offset components, Primary, Secondary and Tertiary, with equality through
 * IEquatable.
 */
using System;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalWedgeOffset : IEquatable<IConventionalWedgeOffset>
    {
        double Primary { get; }
        double Secondary { get; }
        double Tertiary { get; }
    }
}
