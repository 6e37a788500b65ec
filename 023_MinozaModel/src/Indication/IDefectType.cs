using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Indication
{
    /// <summary>
    /// A kind of defect an indication can be classed as, from the defect type catalog.
    /// </summary>
    public interface IDefectType : IEquatable<IDefectType>, IDisposable
    {
        string Key { get; }

        IValueProperty<string> Name { get; }
    }
}
