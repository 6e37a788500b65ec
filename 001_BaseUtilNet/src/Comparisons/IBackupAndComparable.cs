/*
 * Declares backing up state, comparing it later, and getting a disposable scope.
 */
using System;

namespace BaseUtil.Net.Comparisons
{
	public interface IBackupAndComparable
	{
		void Backup();

		void Compare();

		IDisposable GetScope();
	}
}
