using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.DigitalInput
{
    /// <summary>
    /// Digital input config
    /// </summary>
	public interface IDigitalInputConfig
	{
        /// <summary>
        /// The selected pin id
        /// </summary>
        uint ID { get; }

        /// <summary>
        /// The selected command
        /// </summary>
		IObservableValue<IDigitalInputCommand> Command { get;}
	}
}
