/*
 * Settings for an A-scan from one source: the position correction level, whether the envelope is
 * on, and a SourceConfiguration created once and kept for the object's life.
 */
using System;

namespace Minoza.BusinessCore.Pipeline
{
    public class SingleContextAScanConfiguration
    {
        public event Action ClearEnvelopeDataRequested;

        public UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; set; }

        public bool IsEnvelopeEnabled { get; set; }

        public SourceConfiguration Source { get; }

        public int GroupDataID { get; set; }

        public SingleContextAScanConfiguration(UltrasoundPositionCorrectionLevel positionCorrectionLevel)
        {
            Source = new SourceConfiguration();
            PositionCorrectionLevel = positionCorrectionLevel;

            GroupDataID = int.MaxValue;
        }

        /// <summary>
        /// Only raises ClearEnvelopeDataRequested; subscribers do the clearing, and with none
        /// nothing happens.
        /// </summary>
        public void ClearEnvelope()
        {
            ClearEnvelopeDataRequested?.Invoke();
        }
    }
}
