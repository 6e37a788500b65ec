using System;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// This class represents the data used to configure the pipelines used to generate the AScan datas (From a single context)
    /// </summary>
    public class SingleContextAScanConfiguration
    {
        /// <summary>
        /// Raised only by ClearEnvelope. This class holds no envelope data itself.
        /// </summary>
        public event Action ClearEnvelopeDataRequested;


        /// <summary>
        /// Gets or sets the level of the positionCorrection provided
        /// </summary>
        public UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; set; }

        /// <summary>
        /// Gets or sets if the envelope is activated
        /// </summary>
        public bool IsEnvelopeEnabled { get; set; }


        /// <summary>
        /// Gets the Cscan source configuration
        /// </summary>
        public SourceConfiguration Source { get; }

        public Int32 GroupDataID { get; set; }

        /// <summary>
        /// The correction level is required at construction. GroupDataID starts at Int32.MaxValue.
        /// </summary>
        public SingleContextAScanConfiguration(UltrasoundPositionCorrectionLevel positionCorrectionLevel)
        {
            Source = new SourceConfiguration();
            PositionCorrectionLevel = positionCorrectionLevel;
            GroupDataID = Int32.MaxValue;
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        public void ClearEnvelope()
        {
            ClearEnvelopeDataRequested?.Invoke();
        }
    }
}
