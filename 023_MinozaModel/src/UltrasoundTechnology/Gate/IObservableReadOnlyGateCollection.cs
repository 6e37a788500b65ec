namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using System.ComponentModel;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// Interface for accessing a group of gates.
    /// </summary>
    /// <typeparam name="TKey">The key type used to access gate in collection.</typeparam>
    public interface IObservableReadOnlyGateCollection<TKey> : IReadOnlyGateCollection<TKey>, IObservableReadOnlyDictionary<TKey, IGate>
    {
        /// <summary>
        /// This member is mandatory for WPF but not used anymore.
        /// </summary>
        INotifyPropertyChanged ChildEventTypeChanged
        {
            // Implementers must still supply a value, because WPF binding requires the member.
            get;
        }

        /// <summary>
        /// This member is mandatory for WPF but not used anymore.
        /// </summary>
        INotifyPropertyChanged ChildPeakTypeChanged
        {
            // This member is kept only for WPF binding, like ChildEventTypeChanged.
            get;
        }

        /// <summary>
        /// This member is mandatory for WPF but not used anymore.
        /// </summary>
        INotifyPropertyChanged ChildIsEnabledChanged
        {
            // This member is kept only for WPF binding, like ChildEventTypeChanged.
            get;
        }
    }
}
