using System.IO;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Specimen;
using Xunit;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using ModelSpecimen = Minoza.Model.Specimen.Specimen;
using ModelWeld = Minoza.Model.Specimen.Weld;
using PartType = Minoza.Model.Specimen.PartType;
using ScanOrientation = Minoza.Model.Specimen.ScanOrientation;

namespace MinozaModelImplementation.Tests
{
    public class SpecimenTests
    {
        [Fact]
        public void APlateWithAVWeldGivesItsLeftAndRightSideSegments()
        {
            var factory = new SpecimenFactory();
            var business = new ObservableValueBuilder<ISpecimen>().SetValue(factory.CreateDefaultPlate()).BuildResult("Specimen");
            var specimen = new ModelSpecimen(factory, business);
            try
            {
                specimen.SetSpecimenType(PartType.Plate, ScanOrientation.Axial, true, true);
                specimen.Plate.Thickness.Value = 25;

                var left = specimen.WeldGeometry.LeftSideSegments;
                var right = specimen.WeldGeometry.RightSideSegments;
                Assert.Equal(2, left.Count);
                Assert.Equal(2, right.Count);
                Assert.True(left[0].FirstPoint.Y < 0);
                Assert.Equal(-left[0].FirstPoint.Y, right[0].FirstPoint.Y, 6);
                Assert.Equal(25.0, ModelWeld.FindEndSegmentPoint(left).Z, 6);
                Assert.Equal(25.0, ModelWeld.FindEndSegmentPoint(right).Z, 6);
            }
            finally
            {
                specimen.Dispose();
            }
        }

        [Fact]
        public void ADxfProfileOfOneLineGivesOneSegment()
        {
            var factory = new SpecimenFactory();
            var business = new ObservableValueBuilder<ISpecimen>().SetValue(factory.CreateDefaultPlate()).BuildResult("Specimen");
            var specimen = new ModelSpecimen(factory, business);
            var path = Path.Combine(Path.GetTempPath(), "Profile-" + System.Guid.NewGuid().ToString("N") + ".dxf");
            try
            {
                File.WriteAllLines(path, new[] { "0", "SECTION", "2", "ENTITIES", "0", "LINE", "10", "0", "20", "0", "30", "0", "11", "10", "21", "5", "31", "0", "0", "ENDSEC", "0", "EOF" });

                var result = specimen.CustomWeldOverlay.TryBuildFromDxfFile(path);

                Assert.Equal(DxfResult.ResultType.Ok, result.Result);
                Assert.Single(specimen.CustomWeldOverlay.Segments);
                Assert.True(specimen.CustomWeldOverlay.IsValid.Value);
            }
            finally
            {
                File.Delete(path);
                specimen.Dispose();
            }
        }
    }
}
