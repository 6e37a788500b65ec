using System;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class AcquisitionControlTests
    {
        [Fact]
        public void AcquisitionPausesResumesRunsAtMaximalRateAndClearsItsData()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                var acquisition = (AcquisitionController)environment.Controller.AcquisitionController;
                IDataPipeline pipeline = environment.Core.DataPipeline;

                // In the program a shown layout configures and starts the pipeline; here one A-scan of
                // the first group feeds the controller's cycles.
                var configuration = new DataConfiguration { CycleFrequencyInHertz = 60, CycleHandler = acquisition.WriteData };
                configuration.SingleContextAScans.Add(new SingleContextAScanConfiguration(UltrasoundPositionCorrectionLevel.SoundPath) { GroupDataID = (int)environment.Core.Devices.Items[0].ContextGroups[0].ID });
                var collection = pipeline.CreateDataConfigurationCollection();
                collection.Add(configuration);
                pipeline.SetConfigurationCollection(collection);
                pipeline.Activate();
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);

                // Pausing stops the pipeline until the resume, which a second resume cannot repeat.
                acquisition.PauseAcquisition();
                Assert.Equal(PipelineStatus.Deactivated, pipeline.Status);
                acquisition.ResumeAcquisition();
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);
                Assert.Throws<NotSupportedException>(() => acquisition.ResumeAcquisition());

                acquisition.SetMaximalRate();
                Assert.Equal(AcquisitionRateType.Maximum, environment.Core.AcquisitionSettings.RateType);

                // The stand-in engine sends no cycle: a reading not yet received is the no-data sample.
                var sample = acquisition.GetCScanSample(new CScanDataIdentifier(ReadingType.APercent));
                Assert.Equal(ReadingStatus.NotApplicable, sample.Status);
                Assert.False(sample.IsPositionValid);

                int cleared = 0;
                environment.Core.DataPipeline.DataCleared += (sender, e) => cleared++;
                acquisition.ClearPipelineData();
                Assert.Equal(1, cleared);
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);
            }
        }
    }
}
