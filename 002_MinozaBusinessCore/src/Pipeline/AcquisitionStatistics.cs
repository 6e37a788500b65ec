/*
 * Keeps a count of processed items in an observable value, alongside a DataLostChecker. Every
 * PropertyChanged on the count is forwarded as the parameterless Changed event. Reset sets the
 * count to zero and clears the checker's state.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using System.ComponentModel;

namespace Minoza.BusinessCore.Pipeline
{
    public class AcquisitionStatistics
    {
        private readonly IObservableValue<uint> _processedQuantity;
        public event ChangedHandler Changed;

        public uint ProcessedQuantity
        {
            get { return _processedQuantity.Value; }
            // The setter writes through the observable value, so each assignment is reported
            // through OnPropertyChanged and then Changed.
            set { _processedQuantity.Value = value; }
        }

        public DataLostChecker DataLostChecker { get; }

        public AcquisitionStatistics()
        {
            _processedQuantity = new ObservableValueBuilder<uint>().SetValue(0).BuildResult("AcquisitionStatistics.ProcessedQuantity");
            // This subscription ties the observable value to Changed. Without it, listeners would
            // never hear about count updates.
            _processedQuantity.PropertyChanged += OnPropertyChanged;

            DataLostChecker = new DataLostChecker();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Notify();
        }

        public void Reset()
        {
            // Assigning 0 through the property, rather than through a field, sends the reset
            // through the same notification path as every other update.
            ProcessedQuantity = 0;
            DataLostChecker.Reset();
        }

        private void Notify()
        {
            Changed?.Invoke();
        }

        public delegate void ChangedHandler();
    }
}
