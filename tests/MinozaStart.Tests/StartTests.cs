using System;
using System.IO;
using System.Linq;
using Minoza.Foundation.Storage;
using Minoza.Model.File;
using Minoza.Start;
using Xunit;

namespace MinozaStart.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartGoesIntoAcquisitionOnASavedSetupRefusesAMissingOneAndReadsTheSettingsFileBesideIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "MinozaStart-" + Guid.NewGuid().ToString("N"));
            string setupFile = Path.Combine(folder, "Two" + FileExtensions.FreedomSetupExtension);
            var input = Console.In;
            var output = Console.Out;
            try
            {
                using (var instrument = new Instrument(Path.Combine(folder, "Saving"), null))
                {
                    var device = instrument.Controller.Devices.Items[0];
                    device.PhasedArrayTechnology.CreateGroup(Minoza.Model.UltrasoundTechnology.Technology.PhasedArrayUltrasound, device.Groups[0].SourceProbeAssembly.Value);
                    device.Groups[0].UserName.Value = "North-Weld";
                    device.Groups[1].UserName.Value = "South-Weld";
                    // Started with no setup file, the instrument runs on the default setup and its
                    // palettes (black to white): its saved setup loads again below.
                    var files = instrument.Controller.FileController;
                    var location = new StorageLocation(new StorageDevice(folder), "", AccessRights.ReadOnly, nameof(LocationTypes.File));
                    files.SaveSetup(location, Path.GetFileName(setupFile), true);
                    Assert.Equal(new[] { "000000", "ffffff" }, instrument.Controller.ExtractFullSetup().Model.GeneralDisplay.PalettesSetup.AmplitudePalettes.MainColors);
                    // The reset loads the default setup (one group) and forgets the last setup.
                    var reset = files.ResetToDefaultSetupNde();
                    Assert.Empty(reset.OpenError.Cast<object>().Concat(reset.Validation.Cast<object>()));
                    Assert.Equal("GR-1", Assert.Single(instrument.Controller.Devices.Items[0].Groups).UserName.Value);
                    Assert.False(File.Exists(Path.Combine(folder, "Saving", "Data", "LastSetup.xml")));
                    // The .odat reset loads the default setup and keeps the file access on .odat.
                    Assert.Empty(files.ResetToDefaultSetupOdat().OpenError);
                    Assert.False(instrument.FileAccess.UseNde);
                    files.LoadSetup(location, Path.GetFileName(setupFile), false);
                }
                // Started again with no setup file, it comes back on the last setup.
                using (var instrument = new Instrument(Path.Combine(folder, "Saving"), null))
                    Assert.Equal(new[] { "North-Weld", "South-Weld" }, instrument.Controller.Devices.Items[0].Groups.Select(group => group.UserName.Value));

                var printed = new StringWriter();
                Console.SetIn(new StringReader(Environment.NewLine));
                Console.SetOut(printed);
                Assert.Equal(0, Program.Main(new[] { setupFile }));
                Assert.StartsWith("Acquisition: DEVICE-1, groups North-Weld, South-Weld", printed.ToString());

                printed.GetStringBuilder().Clear();
                Assert.Equal(1, Program.Main(new[] { Path.Combine(folder, "Missing" + FileExtensions.FreedomSetupExtension) }));
                Assert.Contains(nameof(FileErrorType.FileDoesNotExist), printed.ToString());

                // The last setup replaced by a text file under its name: started again with no setup
                // file, it comes back on the default setup, as with the file deleted (was "Invalid setup.").
                File.WriteAllText(setupFile, "Not a setup");
                using (var instrument = new Instrument(Path.Combine(folder, "Saving"), null))
                    Assert.Equal("GR-1", Assert.Single(instrument.Controller.Devices.Items[0].Groups).UserName.Value);

                // Run as `mono MinozaStart.exe` runs it (its own domain, entered through the program's
                // file), the MinozaStart.ini beside MinozaStart.exe switches the live timings on.
                string exe = typeof(Program).Assembly.Location;
                File.WriteAllText(Path.ChangeExtension(exe, ".ini"), "[LiveTimings]\nEnabled=true\nShowDelayCalculator=true\n");
                var domain = AppDomain.CreateDomain("MinozaStart", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(exe) });
                Assert.Equal(1, domain.ExecuteAssembly(exe, new[] { Path.Combine(folder, "Missing" + FileExtensions.FreedomSetupExtension) }));
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("LiveTimings", Minoza.DataLayerToolbox.Tools.AppIni.GetBool("LiveTimings", "Enabled")));
                Assert.True((bool)domain.GetData("LiveTimings"));
                // The start has read its debug options from it: the live timings are on, and a law
                // change there (the last angle from 70° to 65°) is timed by the delay calculator.
                domain.DoCallBack(() =>
                {
                    AppDomain.CurrentDomain.SetData("Options", Minoza.Model.DebugOptions.LiveTimingsEnabled);
                    string again = Path.Combine(Path.GetTempPath(), "MinozaStart-" + Guid.NewGuid().ToString("N"));
                    using (var instrument = new Instrument(again, null))
                    {
                        Func<int> timings = () => Minoza.BusinessCore.Diagnostic.Statistics.Instance.GetBusinessStats().NewCalculate.GlobalCount + Minoza.BusinessCore.Diagnostic.Statistics.Instance.GetBusinessStats().OldCalculate.GlobalCount;
                        int before = timings();
                        instrument.Controller.Devices.Items[0].Groups[0].FormationSettings.Sectorial.Value.LastBeamAngle.Value = 65;
                        AppDomain.CurrentDomain.SetData("Timings", timings() - before);
                    }
                    Directory.Delete(again, true);
                });
                Assert.True((bool)domain.GetData("Options"));
                Assert.True((int)domain.GetData("Timings") > 0);
                AppDomain.Unload(domain);
            }
            finally
            {
                File.Delete(Path.ChangeExtension(typeof(Program).Assembly.Location, ".ini"));
                Console.SetIn(input);
                Console.SetOut(output);
                Directory.Delete(folder, true);
            }
        }
    }
}
