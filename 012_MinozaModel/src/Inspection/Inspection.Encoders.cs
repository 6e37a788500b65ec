/*
 * Resolves the model encoders chosen for the scan and index axes, and answers questions about the
 * clicker encoder. GetEncoder takes two lookups: it finds the axis in the model configured-encoder
 * map, then finds the chosen identifier in the model encoder dictionary, and it returns null if
 * either lookup misses. The clicker helpers read the business-side encoding instead.
 * IsClickerConfiguredOnAxis checks the encoder mapped to one axis, GetClickerEncoder finds the
 * first encoder whose type is clicker, and GetClickerAxis maps that encoder back to its axis. The
 * last two throw InvalidOperationException when nothing matches, and DoEncoderSoftwareClick calls
 * them in that order.
 */
using System.Collections.Generic;
using System.Linq;

using Minoza.BusinessCore.Mechanical;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Increments;

using EncoderIdentifier = Minoza.Model.Inspection.Encoder.EncoderIdentifier;
using IEncoder = Minoza.Model.Inspection.Encoder.IEncoder;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.Model.Inspection
{
    partial
        class Inspection
    {
        private IEncoder GetScanEncoder( )
        {
            return GetEncoder( EncoderAxis.Scan );
        }

        private IEncoder GetIndexEncoder( )
        {
            return GetEncoder( EncoderAxis.Index );
        }

        /// <summary>
        /// Returns null when the axis has no configured entry or when the chosen identifier has no
        /// encoder, which is why UpdateEncodersDefaultResolution uses ?. on the result.
        /// </summary>
        private IEncoder GetEncoder( EncoderAxis encoderAxis )
        {
            if
            (
                _configuredEncoders.TryGetValue( encoderAxis, out IChoiceProperty<EncoderIdentifier> chosenEncoderId )
            &&
                _encoders.TryGetValue( chosenEncoderId.Value, out IEncoder encoder )
            )
            {
                return encoder;
            }

            return null;
        }

        public bool IsClickerConfiguredOnAxis( EncoderAxis axis )
        {
            // An axis that is absent from the mapping counts as not a clicker, and this check
            // keeps the two lookups below from running on it.
            if ( !_businessEncoding.AxisToEncoderMapping.ContainsKey( axis ) )
            {
                return false;
            }

            Minoza.BusinessCore.Mechanical.EncoderIdentifier identifier = _businessEncoding.AxisToEncoderMapping[ axis ].Value;

            return _businessEncoding.Encoders[ identifier ].EncoderType.Value ==  Minoza.Model.Inspection.Encoder.EncoderType.Clicker;
        }

        private EncoderAxis GetClickerAxis( Minoza.BusinessCore.Mechanical.IEncoder clickerEncoder )
        {
            EncoderAxis? axis = null;

            // Walks the mapping and stops at the first axis whose chosen business identifier
            // equals the clicker's.
            foreach ( KeyValuePair<EncoderAxis, IChoiceValue<Minoza.BusinessCore.Mechanical.EncoderIdentifier>> encoderAssociation in _businessEncoding.AxisToEncoderMapping )
            {
                if ( encoderAssociation.Value.Value == clickerEncoder.Identifier )
                {
                    axis = encoderAssociation.Key;
                    break;
                }
            }

            if ( !axis.HasValue )
            {
                throw new System.InvalidOperationException( "The clicker encoder has not been configured for the current inspection." );
            }

            return axis.Value;
        }

        private Minoza.BusinessCore.Mechanical.IEncoder GetClickerEncoder( )
        {
            // If several encoders have clicker type, only the first in the Encoders values
            // enumeration is used.
            Minoza.BusinessCore.Mechanical.IEncoder clickerEncoder = _businessEncoding.Encoders.Values.FirstOrDefault( e => e.EncoderType.Value ==  Minoza.Model.Inspection.Encoder.EncoderType.Clicker );

            if ( clickerEncoder == null )
            {
                throw new System.InvalidOperationException( "No encoder has been configured as a clicker." );
            }

            return clickerEncoder;
        }
    }
}
