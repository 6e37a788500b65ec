using BaseUtil.Net.Collections;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Collection of <see cref="IContext"/> objects with id from 0 to <see cref="UltrasoundTechnology.IContextSelector.Contexts"/>.Maximum
    /// </summary>
    public interface IContextCollection : IObservableReadOnlyList<IContext>
    { 
        /// <summary>
        /// Gets the <see cref="IContextSelector"/>.
        /// </summary>
        IContextSelector ContextSelector { get; }
    }
}
