/*
 * Base for chain nodes that count write calls and signal when enough have arrived. Missed data
 * reported through IMissedDataCounter raises the number of calls to wait for.
 */
using System.Threading;

namespace Minoza.BusinessCore.Data.Process
{
    abstract class ModelOutputContainerProcessBase : DataProcessChainableNode, IMissedDataCounter
    {
        public int ExpectedWriteCallCount { get; set; }
        int _callCountCounter;
        long _missedDataCount;

        protected ModelOutputContainerProcessBase()
        {
            ExpectedWriteCallCount = 1;
            _missedDataCount = 0;
        }

        /// <summary>
        /// Returns true once the call count reaches ExpectedWriteCallCount plus the missed count,
        /// then resets both. For example, expected 2 with 1 missed gives false, false, true.
        /// </summary>
        protected bool CheckIfThisWriteToMustCallHandler()
        {
            ++_callCountCounter;
            if (_callCountCounter < ExpectedWriteCallCount + Interlocked.Read(ref _missedDataCount))
            {
                return false;
            }
            _callCountCounter = 0;
            ResetMissedDataCount();
            return true;
        }

        public void AddMissedDataCount(int count)
        {
            Interlocked.Add(ref _missedDataCount, count);
        }

        public void ResetMissedDataCount()
        {
            Interlocked.Exchange(ref _missedDataCount, 0);
        }
    }
}
