using System.Linq;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.Foundation.Storage;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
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
                // A conventional group whose probe stands 25 mm further along the scan.
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                device.Groups.Single(g => g.GroupTechnology.Value == Technology.ConventionalUltrasound).SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value = 25;
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.PauseOrResume();

                // The playback at 20 mm; the group's data cursor and the data cursor moved to it are at 20 mm.
                inspection.ScanPosition.Value = 20;
                var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
                Assert.Equal(20, group.ScanDataCursor.Position.Value, 6);
                ((PlaybackCommandManager)environment.Controller.Devices.Items[0].DebugMenuPlaybackCommand).MoveDataCursorToCurrentGroupPosition();
                Assert.Equal(20, inspection.ScanPosition.Value, 6);

                // The scan saved and opened again: at 41 mm, which the conventional group plays on
                // its own axis shifted by the 25 mm, its data cursor and its B-scan's are at 41 mm,
                // not 41 + 25 = 66.
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                for (int position = 0; position < 50; position++)
                    file.WriteAt(new Minoza.DataComponent.Position(position), cycle);
                var files = environment.Controller.FileController;
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                files.SaveData(data, "Offsets.odat");
                var opened = files.LoadData(data, "Offsets.odat", false);
                Assert.Empty(opened.OpenError.Cast<object>().Concat(opened.Validation.Cast<object>()));
                device = environment.Controller.Devices.Items[0];
                var conventional = (IInternalGroup)device.Groups.Single(g => g.GroupTechnology.Value == Technology.ConventionalUltrasound);
                device.Groups.CurrentSelection.Value = conventional;
                ModelEnvironment.RunDispatcherQueue();
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.ABC;
                display.Layout.Selected.Value.Show();
                inspection.ScanPosition.Value = 41;
                Assert.Equal(41, conventional.ScanDataCursor.Position.Value, 6);
                var bscan = display.Layout.Selected.Value.GetScansOfType<IBScan>().Single();
                Assert.Equal(conventional.ID, bscan.GroupId);
                Assert.Equal(41, bscan.DataCursor.Segments[0].Start.X, 6);
            }
        }
    }
}
