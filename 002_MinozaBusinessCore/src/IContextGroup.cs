using System;

using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;

using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represent the container of context of a acquisition system.
    /// </summary>
    public interface IContextGroup : IUltrasoundSettings, IFormationPositionsProvider
    {
        /// <summary>
        /// Gets the unique identifier of this group on the business core side.
        /// </summary>
        /// <remarks>
        /// This is used to uniquely identify this group among other groups in the business core.
        /// WARNING: This information is unique across the business core, as a result, the application
        /// API MUST NOT share such ID between business SETUP.
        /// </remarks>
        uint ID { get; }

        /// <summary>
        /// Gets the id containing the device index and the id of this context group.
        /// </summary>
        GroupIdentifier GroupIdentifier { get; }

        /// <summary>
        /// Gets the identification of the conventional or phased array connector.
        /// </summary>
        ConnectorIdentifier RootConnectorIdentifier { get; }

        /// <summary>
        /// Gets the identification of the conventional or phased array connector.
        /// </summary>
        ProbeAssemblyIdentifier ProbeAssemblyIdentifier { get; }

        /// <summary>
        /// Check if the <see cref="FormationType"/> (i.e. <paramref name="to"/>) can be set.
        /// </summary>
        /// <param name="to">The <see cref="FormationType"/> to change to.</param>
        /// <returns>True when changeable to the <paramref name="to"/> <see cref="FormationType"/>.</returns>
        /// <remarks>
        /// If multiple states are valid for the <paramref name="to"/> <see cref="FormationType"/>, no further
        /// parameters will be applied to the <see cref="IDevice"/>.
        /// </remarks>
        bool CanChangeFormationTypeTo(FormationType to);

        /// <summary>
        /// Gets the <see cref="Technology" /> of the group (i.e. Conventional or Phased Array)
        /// </summary>
        Technology GroupTechnology { get; }

        /// <summary>
        /// Gets the <see cref="Technology" /> of the connector (i.e. Conventional or Phased Array)
        /// </summary>
        Technology ConnectorTechnology { get; }

        /// <summary>
        /// Gets the data area the context group works with.
        /// </summary>
        IDataArea DataArea { get; }

        /// <summary>
        /// Gets the velocities of the wave types.
        /// It is a sorted dictionary by <see cref="WaveType"/>.
        /// </summary>
        IObservableReadOnlyDictionary<WaveType, IVelocity> Velocities { get; }

        /// <summary>
        /// Gets the reference gain of the selected reference context.
        /// </summary>
        IBoundedValue<double> ReferenceAmplitude { get; }

        /// <summary>
        /// Gets which reference context is being used based on ID.
        /// </summary>
        IBoundedValue<int> ReferenceContextId { get; }

        /// <summary>
        /// Gets group gain.
        /// </summary>
        IGroupGain GroupGain { get; }

        /// <summary>
        /// Gets sizing of group gain.
        /// </summary>
        ISizing Sizing { get; }

        /// <summary>
        /// Gets the <see cref="FormationType" />
        /// </summary>
        FormationType FormationType { get; }

        /// <summary>
        /// Gets the <see cref="Minoza.BusinessCore.Calibration.ICalibrationState"/> of this context group.
        /// </summary>
        Minoza.BusinessCore.Calibration.ICalibrationState CalibrationState { get; }

        /// <summary>
        /// Method called when state is changed for context group and this will update analysis if needed.
        /// </summary>
        /// <param name="state">State to be verified for context group.</param>
        void OnStateChanged(State state);

        /// <summary>
        /// Gets the distances between the context.
        /// </summary>
        /// <returns>Distance beteween the context.</returns>
        double GetDistanceBetweenTwoContextsInMillimeter();

        /// <summary>
        /// Check if the sector is compatible with linear at zero.
        /// </summary>
        /// <returns>True if the sector context group is linear at zero compatible.</returns>
        bool IsLinearAtZeroCompatible();

        /// <summary>
        /// Check if group allow to edit scan offset.
        /// </summary>
        /// <returns>True if group allow modifications.</returns>
        bool CanEditBeamPositioningScanOffset();

        /// <summary>
        /// gets the scan offset precision.
        /// </summary>
        /// <returns>Precision of the scan offset.</returns>
        double GetScanOffsetPrecision();

        /// <summary>
        /// Check if the context is a multi UT.
        /// </summary>
        /// <returns>True if it is a multi UT.</returns>
        bool IsMultiUt();
    }
}
