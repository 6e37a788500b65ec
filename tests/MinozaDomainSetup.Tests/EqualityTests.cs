/*
 * Tests that Cscan and UltrasoundAxis equality compares floating-point fields within a tolerance:
 * a difference of 1e-14 still counts as equal, while a 1e-8 change in a time resolution or a 0.001
 * change in a length does not.
 */
using System.Collections.Generic;
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Group;
using Xunit;

namespace MinozaDomainSetup.Tests
{
    public class EqualityTests
    {
        private static Cscan MakeCscan(double timeResolution) =>
            new Cscan
            {
                gateId = 1,
                dimensionOrders = new List<AxisType> { AxisType.UCoordinate, AxisType.VCoordinate },
                datasetPath = "/Data/Cscan",
                timeResolution = timeResolution
            };

        [Fact]
        public void CscanAndUltrasoundAxisCompareWithinTolerance()
        {
            // The object overload of Equals is checked as well as the typed one.
            Assert.True(MakeCscan(1e-8).Equals((object)MakeCscan(1e-8 + 1e-14)));
            Assert.False(MakeCscan(1e-8).Equals(MakeCscan(2e-8)));

            var axis = new UltrasoundAxis { ascanStart = 0.1, ascanLength = 50, ascanResolution = 0.01 };
            Assert.True(axis.Equals(new UltrasoundAxis { ascanStart = 0.1 + 1e-14, ascanLength = 50, ascanResolution = 0.01 }));
            Assert.False(axis.Equals(new UltrasoundAxis { ascanStart = 0.1, ascanLength = 50.001, ascanResolution = 0.01 }));
        }
    }
}
