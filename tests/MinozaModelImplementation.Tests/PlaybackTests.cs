using System.Linq;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class PlaybackTests
    {
        [Fact]
        public void TheDataCursorMovesToTheGroupsPlaybackPositionInMillimetres()
        {
            using (var environment = new ModelEnvironment())
            {
                var inspection = environment.Controller.Inspection;
                // A distance encoder on the scan axis, positions in millimetres.
                var scanEncoder = inspection.ConfiguredEncoders[EncoderAxis.Scan];
                scanEncoder.Value = scanEncoder.AvailableValues.First(encoder => encoder != EncoderIdentifier.Time);
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.PauseOrResume();

                // The playback at 20 mm; the group's data cursor and the data cursor moved to it are at 20 mm.
                inspection.ScanPosition.Value = 20;
                var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
                Assert.Equal(20, group.ScanDataCursor.Position.Value, 6);
                ((PlaybackCommandManager)environment.Controller.Devices.Items[0].DebugMenuPlaybackCommand).MoveDataCursorToCurrentGroupPosition();
                Assert.Equal(20, inspection.ScanPosition.Value, 6);
            }
        }
    }
}
