using System.Linq;
using Minoza.BusinessCore;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Xunit;
using VelocityCalibrationInputs = Minoza.BusinessCore.Calibration.VelocityCalibrationInputs;

namespace MinozaModelImplementation.Tests
{
    public class CalibrationTests
    {
        [Fact]
        public void VelocityCalibrationOnEchoesAt25And50MillimetresGives5900MetresPerSecond()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibration = (VelocityCalibration)environment.Controller.CalibrationModel.StartVelocity();
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                var result = calibration.CalibrateVelocity(new VelocityCalibrationInputs
                {
                    TargetContextGroup = group,
                    FirstMeasuredEchoTime = 0.05 / 5900,
                    SecondMeasuredEchoTime = 0.1 / 5900,
                    FirstTargetEchoFullpathDistance = 0.05,
                    SecondTargetEchoFullpathDistance = 0.1,
                });
                Assert.Equal(VelocityCalibrationResult.ResultType.Valid, result.Type);
                Assert.Equal(5900, calibration.CalibratedVelocity.Value, 0);
            }
        }
    }
}
