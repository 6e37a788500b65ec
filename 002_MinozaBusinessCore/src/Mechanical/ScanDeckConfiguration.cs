/*
 * Stores the scan deck index step and step window and clamps each write to a fixed range. It
 * raises the setup-changed event after every write that differs from the stored value. ApplySetup
 * and ExtractSetup copy both values to and from a ScanDeckSetup.
 */
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Inspection;
using Minoza.Model.Tool;

namespace Minoza.BusinessCore.Mechanical
{
    internal sealed class ScanDeckConfiguration : IEditableScanDeckConfiguration
    {
        private float _indexStep;
        private float _stepWindow;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

        public ScanDeckConfiguration(ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            _setupChangedEventRaiser = setupChangedEventRaiser;
        }

        public float IndexStep
        {
            get { return _indexStep; }
            set { SetIndexStep(value); }
        }

        public float MinimumIndexStep
        {
            get { return 0; }
        }

        public float MaximumIndexStep
        {
            get { return 100; }
        }

        public float StepWindow
        {
            get { return _stepWindow; }
            set { SetStepWindow(value); }
        }

        public float MinimumStepWindow
        {
            get { return 0; }
        }

        public float MaximumStepWindow
        {
            get { return 16; }
        }

        /// <summary>
        /// A null setup is ignored. Otherwise each property setter may raise its own setup-changed
        /// event, so one call can raise two.
        /// </summary>
        public void ApplySetup(ScanDeckSetup setup)
        {
            if (setup == null)
            {
                return;
            }

            IndexStep = (float)setup.IndexStep;
            StepWindow = (float)setup.StepWindow;
        }

        public ScanDeckSetup ExtractSetup()
        {
            return new ScanDeckSetup()
            {
                IndexStep = IndexStep,
                StepWindow = StepWindow
            };
        }

        /// <summary>
        /// Values are clipped to 0..100, so 150 is stored as 100. The equality check uses the
        /// unclipped value, so writing 150 again still clips and raises the event.
        /// </summary>
        private void SetIndexStep(double value)
        {
            if (value == _indexStep) { return; }
            _indexStep = (float)Clipping.Clip(value, MinimumIndexStep, MaximumIndexStep);
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Same rule as the index step, with the range 0..16; for example, 20 is stored as 16.
        /// </summary>
        private void SetStepWindow(double value)
        {
            if (value == _stepWindow) { return; }
            _stepWindow = (float)Clipping.Clip(value, MinimumStepWindow, MaximumStepWindow);
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }
    }
}
