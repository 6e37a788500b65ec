using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Inspection;

namespace Minoza.Model.Tool
{
    /// <summary>
    /// Keeps which encoder drives each inspection axis at construction and maps them again on
    /// Restore.
    /// </summary>
    internal sealed class InspectionEncodersIdentifierRestorer : IStateRestorer
    {
        private readonly List<KeyValuePair<IChoiceValue<EncoderIdentifier>, EncoderIdentifier>> _encoderIdentifiers;

        public InspectionEncodersIdentifierRestorer(IObservableReadOnlyDictionary<EncoderAxis, IChoiceValue<EncoderIdentifier>> axisToEncoderMapping)
        {
            if (axisToEncoderMapping == null) throw new ArgumentNullException(nameof(axisToEncoderMapping));
            _encoderIdentifiers = axisToEncoderMapping
                .Select(mapping => new KeyValuePair<IChoiceValue<EncoderIdentifier>, EncoderIdentifier>(mapping.Value, mapping.Value.Value))
                .ToList();
        }

        public void Restore()
        {
            // A read-only choice (a raster's index on the one encoder the scan leaves) follows
            // the scan's and is not written back.
            foreach (var encoderIdentifier in _encoderIdentifiers.Where(pair => !pair.Key.IsReadOnly))
                encoderIdentifier.Key.Value = encoderIdentifier.Value;
        }
    }
}
