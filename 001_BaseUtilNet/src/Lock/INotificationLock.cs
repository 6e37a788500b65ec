/*
 * Declares a lock reporting whether notifications are enabled, its subscriber count, and its state
 * changes.
 */
namespace BaseUtil.Net.Lock
{
	public delegate void LockStateChangedDelegate(bool newState);

	public interface INotificationLock
	{
		event LockStateChangedDelegate LockStateChanged;
		bool AreNotificationsEnabled { get; }
		int SubscribersCount { get; }
	}
}
