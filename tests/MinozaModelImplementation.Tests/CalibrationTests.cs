using System.Linq;
using Minoza.BusinessCore;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Encoder.Calibration;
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

        [Fact]
        public void EncoderCalibrationOn5000CountsOver200MillimetresGives25StepsPerMillimetre()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibrationModel = environment.Controller.CalibrationModel;
                var calibrations = (EncodersCalibration)calibrationModel.StartEncodersCalibration();
                var calibration = (EncoderCalibration)calibrations.EncoderCalibrations.First();
                calibration.SetBusinessEncoderData(200, 5000);
                calibration.TargetPosition.Value = 200;
                Assert.True(calibration.CanCalibrate.Value);
                Assert.Equal(EncoderCalibrateResultType.Success, calibration.Calibrate().Type);
                Assert.Equal(25, calibration.Encoder.Resolution.Value, 6);
                var businessIdentifier = new EncoderIdentifierConverter().Convert(calibration.Encoder.Identifier);
                calibrations.Leave();
                Assert.False(calibrationModel.IsCalibrating.Value);
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(Minoza.Model.State.Acquisition, environment.StateMachine.CurrentState);
                Assert.Equal(25, environment.Core.Encoding.Encoders[businessIdentifier].Resolution.Value, 6);
            }
        }
    }
}
