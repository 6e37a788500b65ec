/*
 * Exposes a property-change notification lock and a scope that disables those notifications.
 */
using System;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Utilities
{
	public interface INotificationLockProvider
	{
		INotificationLock PropertyChangedLock { get; }
		IDisposable GetDisablePropertyChangedScope();
	}
}
