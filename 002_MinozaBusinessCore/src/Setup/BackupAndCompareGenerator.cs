using System;
using BaseUtil.Net;
using Minoza.BusinessCore.Diagnostic;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Class that generates objects that extract setup upon first call and raise changed event after last call
    /// </summary>
    internal class BackupAndCompareGenerator
    {
        #region private members

        /// <summary>
        /// Null means the whole setup; it stays set until the last scope stops.
        /// </summary>
        private uint? _groupToUpdateOnly;
        private bool _isApplyingSetup;
        private readonly Func<uint?, BusinessSetup> _extractSetup;
        private readonly Action<BusinessSetup> _compareSetupAndRaise;

        #endregion

        #region accessors

        /// <summary>
        /// Get the number of instances in use of disposable BackupAndCompareSetup 
        /// </summary>
        internal int ScopeStackCount { get; private set; }

        /// <summary>
        /// Get the backupped setup
        /// </summary>
        internal BusinessSetup BackupSetup { get; private set; }

        #endregion

        #region ctor

        public BackupAndCompareGenerator(Func<uint?, BusinessSetup> extractSetup, Action<BusinessSetup> compareSetupAndRaise)
        {
            _extractSetup = extractSetup;
            _compareSetupAndRaise = compareSetupAndRaise;           
        }

        #endregion

        #region scope creation

        public virtual ScopedAction<T> CreateScopeGenerator<T>(Action<T> command, bool autoStopStart, uint? groupToUpdateOnly = null)
        {
            if (autoStopStart)
            {
                return new ScopedAction<T>(command, () => GetScopeFromAccessor(groupToUpdateOnly));
            }

            // Without auto stop/start there is no snapshot, so a single-group request cannot be
            // honoured and is rejected.
            if (!groupToUpdateOnly.HasValue)
            {
                return new ScopedAction<T>(command, () => ScopeWrapper.Empty);
            }
            throw new InvalidOperationException("If id of group set, then autoStopStart must be set to true");
        }

        /// <summary>
        /// Creates object that will extract setup, and raise changed event - as scoped action either with constructor or member methods
        /// </summary>
        public virtual ScopeWrapper GetScopeFromAccessor(uint? groupToUpdateOnly = null)
        {
            // A group-only scope already open outside ApplySetup may only be re-entered for the
            // same group; a whole-setup or other-group request is rejected. During ApplySetup the
            // check is skipped.
            if (!_isApplyingSetup && _groupToUpdateOnly.HasValue && groupToUpdateOnly != _groupToUpdateOnly)
            {
                throw new InvalidOperationException(string.Format(
                    "Backup and Compare scope was already used for one-group-only with id {0}", _groupToUpdateOnly));
            }
            // ApplySetup always snapshots the whole setup, so any group passed inside it is
            // ignored. This also overwrites a group recorded by an outer scope before its start
            // ran.
            _groupToUpdateOnly = _isApplyingSetup ? null : groupToUpdateOnly;
            return CreateScope();
        }

        /// <summary>
        /// Creates object that will extract setup, and raise changed event - as scoped action
        /// </summary>
        public ScopeWrapper GetScopeForApplySetup()
        {
            // ApplySetup must be the outermost scope; it may nest inside another ApplySetup but
            // not inside an accessor scope.
            if (!_isApplyingSetup && ScopeStackCount != 0)
            {
                throw new InvalidOperationException("Can't get scope for ApplySetup if already in a scope");
            }
            _isApplyingSetup = true;
            return GetScopeFromAccessor();
        }

        /// <summary>
        /// Creates ScopeWrapper that shares a BackupSetup instance between several scopes.
        /// </summary>
        private ScopeWrapper CreateScope()
        {
            Action start = () =>
            {
                using (DiagnosticSingleton.Instance.Scope("Backup and compare stackCount: " + ScopeStackCount, nameof(CreateScope)))
                {
                    // Only extract setup if this is the first instance in use
                    if (ScopeStackCount++ == 0)
                    {
                        // The group stored when the first scope starts decides what is
                        // snapshotted; nested scopes reuse this snapshot.
                        BackupSetup = _extractSetup(_groupToUpdateOnly);
                    }
                }
            };

            Action stop = () =>
            {
                using (DiagnosticSingleton.Instance.Scope("Backup and compare stackCount: " + ScopeStackCount, nameof(CreateScope)))
                {
                    // Example: three nested starts raise the count to 3; only the third stop
                    // brings it to 0, compares and raises once.
                    if (--ScopeStackCount == 0)
                    {
                        _compareSetupAndRaise(BackupSetup);
                        BackupSetup = null;
                        // Resetting the group and apply flag here lets the next outermost scope
                        // choose a different group or mode.
                        _groupToUpdateOnly = null;
                        _isApplyingSetup = false;
                    }
                }
            };

            return new ScopeWrapper(start, stop);
        }

        #endregion   
    }
}
