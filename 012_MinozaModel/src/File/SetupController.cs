using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.Model;
using Minoza.Model.Setup;
using Minoza.Model.Validation;

namespace Minoza.Model.File
{
    using Version = Minoza.Model.Setup.Version;

    /// <summary>
    /// Provides methods for accessing data managed by the setup file.
    /// </summary>
    public partial class SetupController
    {
        #region Member Variables

        private readonly Device _device;

        private Version _setupCreationVersion;

        /// <summary>
        /// Set once in the constructor and used by every validation in this class.
        /// </summary>
        private ValidationInformation FreedomValidationInformation { get; set; }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="device">The <see cref="Device"/>.</param>
        internal SetupController(Device device)
        {
            _device = device;
            InitializeFreedomValidationInformation();
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Validates the specified setup.
        /// </summary>
        /// <param name="setup">A setup.</param>
        /// <param name="isLoadingData">True when loading data.</param>
        internal HashSet<ValidationType> ValidatePresenterSetup(ModelSetup setup, bool isLoadingData)
        {
            setup.ThrowIfNull();
            return Validation.Validation.ValidateSetup(setup, FreedomValidationInformation, isLoadingData);
        }

        /// <summary>
        /// Applies <see cref="ModelSetup"/> to the system.
        /// </summary>
        internal void ApplyPresenterSetup(ModelSetup setup)
        {
            // Any validation result at all rejects the setup before it changes anything, so a
            // rejected setup leaves the device untouched.
            var validationResults = Validation.Validation.ValidateSetup(setup, FreedomValidationInformation, isLoadingData: false);
            if (validationResults.Any())
            {
                throw new ArgumentException("Invalid setup.");
            }

            _setupCreationVersion = setup.CreationVersion != null
                ? new Version(setup.CreationVersion) // Retain the original creation version from the setup as this is the physical source of the data
                : new Version(setup.Version);        // If not otherwise specified assume "standard" behaviour that creation version = inbuilt version

            // Cursors and groups are applied before the technology setups.
            _device.CursorPositions.ApplySetup(setup.Cursors);
            _device.InternalGroups.ApplySetup(setup.GroupSetups);
            _device.AlarmSelection.ApplySetup(setup.Alarms);
            _device.DigitalInputSelection.ApplySetup(setup.DigitalInputs);
            _device.InternalPhasedArrayTechnology.ApplySetup(setup.PhasedArrayTechnologySetup);
            _device.InternalConventionalTechnology.ApplySetup(setup.ConventionalTechnologySetup);
            // Hardware information is stored as data file information rather than extracted back
            // from the device.
            _device.UpdateDataFileHardwareInformation(new Minoza.Model.Version.HardwareInformationSettings(setup.HardwareInformation));

            //
            // Reset the Zoom settings of the scan model axes, since the zoom picture
            // position of the new setup may not fit to the scan model axes.
            //
            _device.ScanModelAxis.Zoom.Reset();
        }

        /// <summary>
        /// Gets <see cref="ModelSetup"/> from the system.
        /// </summary>
        internal ModelSetup ExtractPresenterSetup()
        {
            var setup = new ModelSetup();
            // Once this is set, every later extraction keeps the same creation version until
            // another setup is applied.
            if (_setupCreationVersion == null)
            {
                // Should only actually be null for new (previously unsaved) setups -> Creation version is explicitly required for other operations (e.g. UpdateExistingFile).
                _setupCreationVersion = new Version(setup.Version);
            }
            setup.CreationVersion = new Version(_setupCreationVersion);  // Ensure independent copy: Avoid direct _setupCreationVersion exposure to API users to prevent any potential threading issues.
            setup.Cursors = _device.CursorPositions.ExtractSetup();
            setup.GroupSetups = _device.InternalGroups.ExtractSetup();
            setup.Alarms = _device.AlarmSelection.ExtractSetup();
            setup.DigitalInputs = _device.DigitalInputSelection.ExtractSetup();
            setup.ConventionalTechnologySetup = _device.InternalConventionalTechnology.ExtractSetup();
            setup.PhasedArrayTechnologySetup = _device.InternalPhasedArrayTechnology.ExtractSetup();
            // The order in which parts are extracted does not follow the order in which they are
            // applied.
            setup.HardwareInformation = _device.ExtractHardwareInformationSetup();

            return setup;
        }
        #endregion
    }
}
