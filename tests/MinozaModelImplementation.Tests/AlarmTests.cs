/*
 * Two alarm tests. The first starts acquisition, shows the selected layout and reads the
 * pipeline's alarm configurations, then sets one alarm's digital output and checks that it reaches
 * those configurations and the extracted setup. The second builds alarm outputs straight onto a
 * configurator and checks the delay and hold time it passes on.
 */
using System;
using System.Linq;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent.IoDevice;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput;
using Minoza.Model.Alarm;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Setup;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class AlarmTests
    {
        [Fact]
        public void TheDefaultAlarmsWatchGateAWithNoOutputAndLetTheLayoutShow_ARefusedOutputLeavesTheAlarmOnItsOwn()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                // The display shows the selected layout, with the three alarms of the default
                // setup: disabled, on gate A, driving no output.
                environment.Controller.DisplaySettings.Layout.Selected.Value.Show();
                Assert.Equal(PipelineStatus.Activated, environment.Core.DataPipeline.Status);
                // business[0] is read again after the output changes, from this one list, so that
                // check needs the change to reach the configuration objects already built here.
                var business = environment.Core.DataPipeline.DataConfigurationCollection.SelectMany(configuration => configuration.AlarmConfigurations).ToList();
                Assert.Equal(3, business.Count);
                Assert.All(business, configuration =>
                {
                    Assert.False(configuration.IsEnabled);
                    Assert.Equal((ConditionType.ReadingAmplitudeAbove, AlarmOperator.No, (ConditionType?)null, OutputType.None),
                        (configuration.Condition1, configuration.Operator, configuration.Condition2, configuration.Output));
                });

                // Setting Dout2 is accepted, but the cast value 9 throws NotSupportedException and
                // leaves Dout2 in place, both on the alarm and in the pipeline configuration.
                var alarm = ((IInternalAlarmSelection)environment.Controller.Devices.Items[0].Alarms).EditableAlarms[0];
                alarm.DigitalOutput = AlarmDigitalOutputType.Dout2;
                Assert.Throws<NotSupportedException>(() => alarm.DigitalOutput = (AlarmDigitalOutputType)9);
                Assert.Equal(AlarmDigitalOutputType.Dout2, alarm.DigitalOutput);
                Assert.Equal(OutputType.Dout2, business[0].Output);
                Assert.Equal(Minoza.Model.Setup.Enums.AlarmDigitalOutputType.Dout2, environment.Controller.ExtractFullSetup().Model.DeviceSetups[0].Alarms[0].DigitalOutput);
            }
        }

        [Fact]
        public void AnAlarmsOutputsHandTheirHoldTimeToThePipelineAsTheHoldTimeAndKeepTheDelay()
        {
            // The apply callback does nothing; the test reads only the configurator's
            // BusinessConfigurations.
            var configurator = new AlarmsConfigurator(forceApply => { });
            var outputs = new AlarmOutputs(new AlarmSetup { Delay = 200, HoldTime = 300 }, configurator, new SetupChangeSink());
            // The hold time is changed from the setup's 300 ms to 800 ms after construction, so
            // the pipeline must get 800 ms while keeping the setup's 200 ms delay.
            outputs.HoldTime = 800;
            Assert.Equal((TimeSpan.FromMilliseconds(200), TimeSpan.FromMilliseconds(800)),
                (configurator.BusinessConfigurations[0].Delay, configurator.BusinessConfigurations[0].HoldTime));
        }

        /// <summary>
        /// Takes setup-changed notifications and does nothing with them, so AlarmOutputs can be
        /// built on its own.
        /// </summary>
        private sealed class SetupChangeSink : ISetupChangedEventRaiser
        {
            public void RaiseSetupChangedEvent()
            {
            }
        }
    }
}
