/*
 * Before an acquisition starts, sends the scan-on-play and index-on-play positions to the business
 * encoders mapped on the scan and index axes. Nothing is sent when the scan encoder is Time. Each
 * configured axis adds one entry keyed by its converted business identifier, an unconfigured axis
 * is left out, and every entry goes to SetEncoderPositions in a single call.
 */
using System.Collections.Generic;
using System.Linq;

using Minoza.BusinessCore.Mechanical;

using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore.Pipeline;

using EncoderIdentifier = Minoza.Model.Inspection.Encoder.EncoderIdentifier;
using EncoderIdentifierConverter = Minoza.Model.Inspection.Encoder.EncoderIdentifierConverter;

namespace Minoza.Model.Inspection
{
    partial
        class Inspection
    {
        private void SetAcquisitionStartPositions( )
        {
            if ( IsScanEncoderTime( ) )
            {
                return;
            }

            EncoderIdentifierConverter converter = new EncoderIdentifierConverter( );

            Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, double> presetData = new Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, double>( );

            if ( _configuredEncoders.TryGetValue( EncoderAxis.Scan, out IChoiceProperty<EncoderIdentifier> encoder ) )
            {
                presetData.Add( converter.Convert( encoder.Value ), _businessEncoding.ScanOnPlay );
            }

            if ( _configuredEncoders.TryGetValue( EncoderAxis.Index, out encoder ) )
            {
                presetData.Add( converter.Convert( encoder.Value ), _businessEncoding.IndexOnPlay );
            }

            _businessEncoding.SetEncoderPositions( presetData );
        }
    }
}
