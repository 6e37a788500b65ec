/*
 * Tracks which encoders a pipeline uses: a list of identifiers added explicitly, and a merged list
 * that also holds the encoders the current Encoding maps to axes. EncoderIdentifiers exposes only
 * the merged list. Both lists reject duplicates. AddInspectionEncoders rebuilds the merged list
 * from the explicit one on each call, so it must run again after Encoding changes.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Inspection.Encoder.Preset;

namespace Minoza.BusinessCore.Pipeline
{
    public class EncoderConfiguration
    {
        private readonly List<EncoderIdentifier> _encoderIdentifiers;
        private readonly List<EncoderIdentifier> _mergedEncoderIdentifiers;
        public IReadOnlyList<EncoderIdentifier> EncoderIdentifiers => _mergedEncoderIdentifiers;
        public IDataAreaWithPlayback DataArea { get; set; }
        public IEncoding Encoding { get; set; }

        public bool IsCalibrationEncoder { get; set; }
        public EncoderPresetId EncoderPresetId { get; set; }

        public EncoderConfiguration()
        {
            _encoderIdentifiers = new List<EncoderIdentifier>();
            _mergedEncoderIdentifiers = new List<EncoderIdentifier>();
        }

        /// <summary>
        /// Copies both lists into new lists. DataArea, Encoding, IsCalibrationEncoder and
        /// EncoderPresetId are not copied and keep their defaults.
        /// </summary>
        public EncoderConfiguration(EncoderConfiguration encoderConfiguration)
        {
            _encoderIdentifiers = new List<EncoderIdentifier>(encoderConfiguration._encoderIdentifiers);
            _mergedEncoderIdentifiers = new List<EncoderIdentifier>(encoderConfiguration._mergedEncoderIdentifiers);
        }

        public void AddIdentifier(EncoderIdentifier identifier)
        {
            AddUnique(_encoderIdentifiers, identifier);
            AddUnique(_mergedEncoderIdentifiers, identifier);
        }

        public void AddInspectionEncoders()
        {
            // Clearing first drops axis encoders left from an earlier Encoding. The explicit
            // identifiers are then added back, followed by the current mappings.
            _mergedEncoderIdentifiers.Clear();
            _mergedEncoderIdentifiers.AddRange(_encoderIdentifiers);

            foreach (var mapping in Encoding.AxisToEncoderMapping) 
            {
                var encIdent = mapping.Value.Value;
                AddUnique(_mergedEncoderIdentifiers, encIdent);
            }
        }

        /// <summary>
        /// Time-based and tick-based are not exclusive: a mapping with one time axis and one
        /// encoder axis makes both return true.
        /// </summary>
        public bool IsTimeBased()
        {
            return Encoding.AxisToEncoderMapping.Values.Any(choiceValue => choiceValue.Value == EncoderIdentifier.TimeEncoderIdentifier);
        }

        public bool IsTickBased()
        {
            return Encoding.AxisToEncoderMapping.Values.Any(choiceValue => choiceValue.Value != EncoderIdentifier.TimeEncoderIdentifier);
        }

        public bool IsRaster()
        {
            // Exactly two axis mappings count as raster. A null Encoding or a null mapping gives
            // false instead of throwing.
            return Encoding?.AxisToEncoderMapping?.Count == 2;
        }

        private static void AddUnique(ICollection<EncoderIdentifier> destination, EncoderIdentifier identifier)
        {
            if (destination.Contains(identifier))
            {
                return;
            }

            destination.Add(identifier);
        }
    }
}
