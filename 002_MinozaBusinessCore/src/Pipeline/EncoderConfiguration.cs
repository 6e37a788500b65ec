/*
 * Tracks which encoders the pipeline needs. Identifiers added directly are kept in one list; a
 * merged list holds those plus the encoders named in the axis mapping of Encoding, and
 * EncoderIdentifiers exposes only the merged list. AddInspectionEncoders rebuilds the merged list,
 * so it has to run after Encoding is set and again after the mapping changes. The time, tick and
 * raster checks read the mapping directly.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Encoder.Preset;
using EncoderPresetId = Minoza.Model.Setup.Enums.EncoderPresetId;
using EncoderIdentifier = Minoza.BusinessCore.Mechanical.EncoderIdentifier;

namespace Minoza.BusinessCore.Pipeline
{
    public class EncoderConfiguration
    {
        /// <summary>
        /// Holds only identifiers added through AddIdentifier, so the merged list can be rebuilt
        /// from them.
        /// </summary>
        private readonly List<EncoderIdentifier> _encoderIdentifiers;
        private readonly List<EncoderIdentifier> _mergedEncoderIdentifiers;

        #region
        public IReadOnlyList<EncoderIdentifier> EncoderIdentifiers => _mergedEncoderIdentifiers;
        public IDataAreaWithPlayback DataArea { get; set; }
        public IEncoding Encoding { get; set; }
        public bool IsCalibrationEncoder { get; set; }
        public EncoderPresetId EncoderPresetId { get; set; }
        #endregion

        public EncoderConfiguration()
        {
            _encoderIdentifiers = new List<EncoderIdentifier>();
            _mergedEncoderIdentifiers = new List<EncoderIdentifier>();
        }

        /// <summary>
        /// Copies only the two identifier lists; DataArea, Encoding, IsCalibrationEncoder and
        /// EncoderPresetId keep their default values.
        /// </summary>
        public EncoderConfiguration(EncoderConfiguration encoderConfiguration)
        {
            _encoderIdentifiers = new List<EncoderIdentifier>(encoderConfiguration._encoderIdentifiers);
            _mergedEncoderIdentifiers = new List<EncoderIdentifier>(encoderConfiguration._mergedEncoderIdentifiers);
        }

        #region Methods  

        public void AddIdentifier(EncoderIdentifier identifier)
        {
            AddUnique(_encoderIdentifiers, identifier);
            // Added to both lists, so the new identifier appears in EncoderIdentifiers at once,
            // before any AddInspectionEncoders call.
            AddUnique(_mergedEncoderIdentifiers, identifier);
        }

        public void AddInspectionEncoders()
        {
            // Starting over removes encoders that an earlier mapping added but the current one no
            // longer names. Encoding must not be null here, because the loop reads its mapping.
            _mergedEncoderIdentifiers.Clear();
            _mergedEncoderIdentifiers.AddRange(_encoderIdentifiers);

            foreach (var axisToEncoder in Encoding.AxisToEncoderMapping)
            {
                var encoderIdentifier = axisToEncoder.Value.Value;
                AddUnique(_mergedEncoderIdentifiers, encoderIdentifier);
            }
        }

        public bool IsTimeBased()
        {
            // True if any axis maps to the time encoder. IsTickBased checks for any other encoder,
            // so a mapping with both kinds makes both checks true, and an empty mapping makes both
            // false.
            return Encoding.AxisToEncoderMapping.Values.Any(choiceValue => choiceValue.Value == EncoderIdentifier.TimeEncoderIdentifier);
        }

        public bool IsTickBased()
        {
            return Encoding.AxisToEncoderMapping.Values.Any(choiceValue => choiceValue.Value != EncoderIdentifier.TimeEncoderIdentifier);
        }

        public bool IsRaster()
        {
            // Exactly two mapped axes count as raster. A null Encoding or mapping gives false here
            // instead of throwing, unlike the time and tick checks.
            return Encoding?.AxisToEncoderMapping?.Count == 2;
        }

        private static void AddUnique(ICollection<EncoderIdentifier> destination, EncoderIdentifier identifier)
        {
            // The Contains check keeps each identifier at most once, in the order it was first
            // added.
            if (destination.Contains(identifier))
                return;
            destination.Add(identifier);
        }

        #endregion
    }
}
