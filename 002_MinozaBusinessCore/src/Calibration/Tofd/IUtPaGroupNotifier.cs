/*
 * Internal contract with three parameterless notifications: start, beam delay and pipeline.
 */
namespace Minoza.BusinessCore.Calibration.Tofd
{
	internal interface IUtPaGroupNotifier
	{
		void NotifyStart();
		void NotifyBeamDelay();
		void NotifyPipeline();
	}
}
