/*
 * Relays digital output state changes from a data pipeline to its own subscribers until
 * StopObserving unhooks it.
 */
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.DataComponent.IoDevice;

namespace Minoza.Model.DigitalOutput
{
	public class DigitalOutputObserver : IDigitalOutputObserver
	{
		private IDataPipeline _dataPipeline;

		public event DigitalOutputEventHandler DigitalOutputStateChanged;

		public void Observe(IDataPipeline dataPipeline)
		{
			_dataPipeline = dataPipeline;
			// A null pipeline is stored but not subscribed, which leaves nothing for StopObserving
			// to detach.
			if (dataPipeline != null)
			{
				dataPipeline.DigitalOutputStateChanged += OnDigitalOutputChanged;
			}
		}

		public void StopObserving()
		{
			if (_dataPipeline != null)
			{
				_dataPipeline.DigitalOutputStateChanged -= OnDigitalOutputChanged;
				_dataPipeline = null;
			}
		}

		private void OnDigitalOutputChanged(OutputType type, IoState state)
		{
			// The null-conditional invoke skips the call when nobody has subscribed.
			this.DigitalOutputStateChanged?.Invoke(type, state);
		}
	}
}
