using DelayCalculatorCLI;
using System;
using System.Collections.Generic;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Serialized configuration for TotalFocusingMethodSum processes.
    /// </summary>
    public class TotalFocusingMethodSumConfiguration :
        IConfiguration<TotalFocusingMethodSumConfiguration>
    {
        #region Data

        private readonly ThreadIdWatcher _watcher =
                                 new ThreadIdWatcher();
        #endregion

        #region Public API

        /// <summary>
        /// Gets or sets the Settings used by the TotalFocusingMethodSum process
        /// </summary>
        public TotalFocusingMethodSettings Settings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PairCoefficients used by the TotalFocusingMethodSum process
        /// </summary>
        public IPairCoefficients PairCoefficients
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the InspectionTechnique used by the TotalFocusingMethodSum process
        /// </summary>
        public InspectionTechnique InspectionTechnique
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize new instance with given values
        /// </summary>
        public TotalFocusingMethodSumConfiguration(InspectionTechnique inspectionTechnique, IPairCoefficients pairCoefficients)
        {
            Settings = new TotalFocusingMethodSettings();
            // PairCoefficients and InspectionTechnique are stored as given. Settings always starts
            // from the defaults in TotalFocusingMethodSettings.
            PairCoefficients = pairCoefficients;
            InspectionTechnique = inspectionTechnique;  
        }

        /// <summary>
        /// Perform a deep clone from caller thread
        /// </summary>
        /// <returns> Cloned TotalFocusingMethodSumConfiguration </returns>
        public TotalFocusingMethodSumConfiguration Clone()
        {
            ValidateThread();

            // Only Settings gets its own copy. PairCoefficients and InspectionTechnique stay the
            // same objects in both instances.
            TotalFocusingMethodSumConfiguration clone = this.MemberwiseClone() as TotalFocusingMethodSumConfiguration;
            clone.Settings = this.Settings.Clone();
            return clone;
        }

        /// <summary>
        /// Describe this instance as an ISerializableDescription.
        /// It supports serialization from the API GetProcessConfiguration.
        /// </summary>
        /// <returns>The description of this TotalFocusingMethodSumConfiguration.</returns>
        public ISerializableDescription GetDescription()
        {
            string description = "TotalFocusingMethodSumConfiguration";
            List<ISerializableDescription> subDescriptions = new List<ISerializableDescription>();
            // Only Settings appears in the description. PairCoefficients and InspectionTechnique
            // are left out.
            subDescriptions.Add(Settings.GetDescription());
            return new SerializableDescription(description, null, subDescriptions);
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        public void Validate()
        {
            // Settings is checked first so the later property reads cannot throw
            // NullReferenceException. Checks stop at the first failure.
            if( Settings == null )
            {
                throw new ArgumentNullException("Settings can't be null");
            }

            // Both counts must be at least 1. The defaults of 32 pulsers and 32 receivers pass.
            if (Settings.ElementsPulserQuantity < 1 || Settings.ElementsReceiverQuantity < 1)
            {
                throw new ArgumentException("Must have at least 1 pulser and 1 receiver in Settings");

            }
            // Zero counts as invalid. The default SampleLength of 8000 passes.
            if (Settings.SampleLength <= 0)
            {
                throw new ArgumentException("SampleLength cannot be 0 or negative.");
            }
        }

        /// <summary>
        /// Provides a string description of the instance.
        /// </summary>
        /// <returns> A string description of the instance.</returns>
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Validates that the caller thread is the thread that created the instance.
        /// </summary>
        private void ValidateThread()
        {
            // Shared by Clone only. Validate and GetDescription do not check the thread.
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException(
                    "Caller thread must be the owner thread");
            }
        }
        #endregion
    }
}
