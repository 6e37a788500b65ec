using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;

using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;

using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// A group of contexts that share a connector, a technology and settings.
    /// </summary>
    public interface IContextGroup : IUltrasoundSettings
    {
        /// <summary>
        /// Numeric ID, which is also the key in IContextGroupCollection.
        /// </summary>
        uint ID { get; }

        GroupIdentifier GroupIdentifier { get; }

        /// <summary>
        /// Connector this group belongs to. Several groups may share one connector.
        /// </summary>
        ConnectorIdentifier ConnectorIdentifier { get; }

        /// <summary>
        /// Ask this before changing FormationType, since not every transition is allowed.
        /// </summary>
        bool CanChangeFormationTypeTo(FormationType to);

        /// <summary>
        /// May differ from ConnectorTechnology, for example a conventional group on a phased array
        /// connector.
        /// </summary>
        Technology GroupTechnology { get; }

        /// <summary>
        /// The technology of the connector with which this group is contained.
        /// </summary>
        Technology ConnectorTechnology { get; }

        // Placeholder property for DataArea
        IDataArea DataArea { get; }

        // Placeholder property for Velocities
        IObservableReadOnlyDictionary<WaveType, IVelocity> Velocities { get; }

        /// <summary>
        /// Bounded, so it must stay within the group's context range.
        /// </summary>
        IBoundedValue<int> ReferenceContextId { get; }

        IGroupGain GroupGain { get; }

        /// <summary>
        /// Gets the sizing used in this group.
        /// </summary>
        ISizing Sizing { get; }

        /// <summary>
        /// Gets the formation type of this group (linear, sectorial, ...).
        /// </summary>
        FormationType FormationType { get; }

        // Returns the calibration state.
        ICalibrationState CalibrationState { get; }

        /// <summary>
        /// Count of contexts in the group. Use it to size per-context data.
        /// </summary>
        int ContextsCount { get; }

        /// <summary>
        /// Reference Amplitude in percentage
        /// </summary>
        IBoundedValue<double> ReferenceAmplitude { get; }

        /// <summary>
        /// Propagate state changes so bounded values refresh their limits.
        /// </summary>
        void OnStateChanged(State state);

        /// <summary>
        /// Gets the distance between two contexts.
        /// </summary>
        /// <returns>The distance between two contexts in millimeter.</returns>
        double GetDistanceBetweenTwoContextsInMillimeter();

        // Gets a boolean that indicates if this context group can have a linear scan at zero.
        bool IsLinearAtZeroCompatible();

        // Gets a boolean that indicates if this context group can have its beam position scan offset edited.
        bool CanEditBeamPositioningScanOffset();

        // Gets the precision when editing the scanning offset in mm.
        double GetScanOffsetPrecision();
    }
}
