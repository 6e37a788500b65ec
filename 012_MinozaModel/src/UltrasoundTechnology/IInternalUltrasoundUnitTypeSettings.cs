using BaseUtil.Net.Value;
using System;
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology
{
    using Minoza.BusinessCore.Setup;
    using Minoza.Model.Setup;

    /// <summary>
    /// Internal unit settings with extension hooks for unhandled correction and unit types.
    /// </summary>
    internal interface IInternalUltrasoundUnitTypeSettings : IUltrasoundUnitTypeSettings
    {
        /// <summary>
        /// This list contains all handlers for new type of corrections which were not implemented yet. 
        /// If the current correction type is the added one, the handler will be called on setup or current group change.
        /// </summary>
        IList<Action<UltrasoundCorrectionType>> AdditionalCorrectionTypeHandlers { get; }

        /// <summary>
        /// This list contains all handlers for new type of unite which were not implemented yet. 
        /// If the current unite type is the added one, the handler will be called on setup or current group change.
        /// </summary>
        IList<Action<UltrasoundUnitType>> AdditionalUnitTypeHandlers { get; }
        /// <summary>
        /// Observable correction type for internal listeners.
        /// </summary>
        IObservableValue<UltrasoundCorrectionType> UltrasoundCorrectionTypeValue { get; }
        /// <summary>
        /// Recomputes the distance unit from the current settings.
        /// </summary>
        void UpdateDistanceUnit();

        /// <summary>
        /// Applies group setup to the unit settings.
        /// </summary>
        void ApplySetup(GroupSetup groupSetup);
    }
}
