/*
 * Subscribes to events of a total-focusing-method business group and unsubscribes on request or
 * disposal, with subclasses choosing which events to hook. Registration applies only to full
 * matrix capture groups whose business group is not the one already tracked; it records that
 * business group and the group's readings. The private UnregisterFromEvents detaches and clears
 * both. BoxGateEventsObserver reacts to gate A or B activation changes by updating readings and
 * then clearing that gate's acquired data. TfmModeObserver reacts to TFM mode changes by adjusting
 * the readings and passing every selection's reading types to a readings setter.
 */
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.UltrasoundTechnology;
using System;
using Gate = Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal abstract class TfmEventsObserver : IDisposable
    {
        protected abstract void RegisterToEvents(ITotalFocusingMethodContextGroup tfmGroup);
        protected abstract void UnregisterFromEvents(ITotalFocusingMethodContextGroup tfmGroup);

        /// <summary>
        /// Set only by RegisterToEventsIfNeeded and reset to null by the private
        /// UnregisterFromEvents, together with CurrentGroupReadings.
        /// </summary>
        protected ITotalFocusingMethodContextGroup CurrentBusinessGroup
        {
            get;
            private set;
        }

        protected IReadingSelector CurrentGroupReadings { get; private set; }

        public void RegisterToEventsIfNeeded(IInternalGroup group)
        {
            if (group == null)
            {
                return;
            }

            // Other technologies are ignored, and the tracked business group is never subscribed
            // twice.
            if (group.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound
                || CurrentBusinessGroup == group.BusinessGroup)
            {
                return;
            }

            CurrentGroupReadings = group.Readings;
            // The cast throws InvalidCastException if the business group is not an
            // ITotalFocusingMethodContextGroup.
            CurrentBusinessGroup = (ITotalFocusingMethodContextGroup)group.BusinessGroup;
            RegisterToEvents(CurrentBusinessGroup);
        }

        public void UnregisterFromEventsIfNeeded(IInternalGroup group)
        {
            if (group == null)
            {
                return;
            }

            // Returns while the given group's business group is the tracked one; any other group
            // detaches the tracked one.
            if (CurrentBusinessGroup == group.BusinessGroup)
            {
                return;
            }

                UnregisterFromEvents();
            }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted, so both paths detach.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            UnregisterFromEvents();
        }

        #endregion IDisposable

        private void UnregisterFromEvents()
        {
            // The null check makes repeated calls, for example from Dispose after an earlier
            // unregister, do nothing.
            if (CurrentBusinessGroup != null)
            {
                UnregisterFromEvents(CurrentBusinessGroup);
                CurrentBusinessGroup = null;
                CurrentGroupReadings = null;
            }
        }
    }

    internal sealed class BoxGateEventsObserver : TfmEventsObserver
    {
        private readonly IReadingsConfigurator _readingConfigurator;
        private readonly IInternalAcquisitionController _acquisitionController;

        public BoxGateEventsObserver(IReadingsConfigurator readingConfigurator, IInternalAcquisitionController acquisitionController)
        {
            _readingConfigurator = readingConfigurator;
            _acquisitionController = acquisitionController;
        }

        protected override void RegisterToEvents(ITotalFocusingMethodContextGroup tfmGroup)
        {
            // A missing gate is skipped, and UnregisterFromEvents applies the same checks, so
            // subscribe and unsubscribe stay paired.
            if (tfmGroup.GateA != null)
            {
                tfmGroup.GateA.ActivationChanged += OnGateAActivationChanged;
            }

            if (tfmGroup.GateB != null)
            {
                tfmGroup.GateB.ActivationChanged += OnGateBActivationChanged;
            }
        }

        protected override void UnregisterFromEvents(ITotalFocusingMethodContextGroup tfmGroup)
        {
            if (tfmGroup.GateA != null)
            {
                tfmGroup.GateA.ActivationChanged -= OnGateAActivationChanged;
            }

            if (tfmGroup.GateB != null)
            {
                tfmGroup.GateB.ActivationChanged -= OnGateBActivationChanged;
            }
        }

        private void OnGateAActivationChanged()
        {
            OnGateActivationChanged(Gate.GateID.A);
        }

        private void OnGateBActivationChanged()
        {
            OnGateActivationChanged(Gate.GateID.B);
        }

        private void OnGateActivationChanged(Gate.GateID gateId)
        {
            // Readings are updated before the gate's acquired readings data is cleared.
            _readingConfigurator.UpdateReadings();
            _acquisitionController.ClearGateReadingsData(gateId);
        }
    }

    internal sealed class TfmModeObserver : TfmEventsObserver
    {
        private readonly IReadingsSetter _readingsSetter;

        public TfmModeObserver(IReadingsSetter readingsSetter)
        {
            _readingsSetter = readingsSetter;
        }

        protected override void RegisterToEvents(ITotalFocusingMethodContextGroup tfmGroup)
        {
            tfmGroup.TfmModeChanged += OnTfmModeChanged;
        }

        protected override void UnregisterFromEvents(ITotalFocusingMethodContextGroup tfmGroup)
        {
            tfmGroup.TfmModeChanged -= OnTfmModeChanged;
        }

        private void OnTfmModeChanged()
        {
            // The readings are adjusted to the new mode before the selection lists are copied from
            // them.
            CurrentGroupReadings.AdjustReadingsForTfmMode(CurrentBusinessGroup.TfmMode);
            var listOfReadingsList = GetReadingsLists();
            _readingsSetter.SetCurrentReadingsWithoutSynchronization(listOfReadingsList);
        }

        /// <summary>
        /// Builds fresh lists, one per available selection, holding each option's Value in order.
        /// For example, selections with three and one readings give [[a, b, c], [d]].
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<System.Collections.Generic.IReadOnlyList<ReadingType>> GetReadingsLists()
        {
            var listOfReadingsListOfAllReadingsSelection = new System.Collections.Generic.List<System.Collections.Generic.List<ReadingType>>();
            
            foreach(var readingsSelecttor in CurrentGroupReadings.ReadingSelection.AvailableValues)
            {
                var readingsListInOneReadingsSelection = new System.Collections.Generic.List<ReadingType>();
                foreach(var r in readingsSelecttor)
                {
                    readingsListInOneReadingsSelection.Add(r.Value);
                }
                listOfReadingsListOfAllReadingsSelection.Add(readingsListInOneReadingsSelection);
            }

            return listOfReadingsListOfAllReadingsSelection;
        }
    }
}
