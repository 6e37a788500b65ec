/*
 * Declares a switchable logger that can be queried, enabled, disabled and written to.
 */
namespace BaseUtil.Net.Value
{
	public interface ILogger
	{
		bool IsEnabled { get; }
		void Log(string message);
		void ActivateLog();
		void DeactivateLog();
	}
}
