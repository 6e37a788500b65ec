namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Data;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Defines TFM computation zone parameters validation.
    /// </summary>
    public interface IComputationZoneStatus
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether the validated parameters are correct.
        /// </summary>
        ZoneStatusType Type
        {
            // The other members of this status are only meaningful for some values of this type,
            // so read it before reading them.
            get;
        }

        /// <summary>
        /// Gets an error message about TFM parameters validity.
        /// </summary>
        /// <remarks>Is empty when <see cref="Type"/> == <see cref="ZoneStatusType.Valid"/>.</remarks>
        string ErrorMessage
        {
            // Callers can test for an empty string to know whether there is a message to show.
            get;
        }

        /// <summary>
        /// Gets the minimum partial TFM computation zone index position.
        /// </summary>
        /// <remarks>Only valid when <see cref="Type"/> == <see cref="ZoneStatusType.PartiallyInvalid"/>.</remarks>
        NumericValueData<double> PartialZoneMinIndex
        {
            // Together with the maximum this forms the valid sub-range that can be passed to
            // IComputationZone.Adjust to recover a usable zone.
            get;
        }

        /// <summary>
        /// Gets the maximum partial TFM computation zone index position.
        /// </summary>
        /// <remarks>Only valid when <see cref="Type"/> == <see cref="ZoneStatusType.PartiallyInvalid"/>.</remarks>
        NumericValueData<double> PartialZoneMaxIndex
        {
            // Outside the partially invalid case this value carries no meaning and should not be
            // fed back into Adjust.
            get;
        }

        #endregion
    }
}
