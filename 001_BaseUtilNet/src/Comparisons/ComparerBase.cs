/*
 * Captures a value from a getter with Backup, captures it again with Compare, and runs one of two
 * callbacks depending on whether the two captures match. ComparerBase holds the two callbacks.
 * ReferenceComparer matches by reference identity, and GenericComparer<T> matches by null checks
 * and Equals. Backup must come before Compare; otherwise Compare matches against the field's
 * default value. GetScope hands both steps to a ScopeWrapper.
 */
using BaseUtil.Net.Extensions;
using System;

namespace BaseUtil.Net.Comparisons
{
    /// <summary>
    /// Basic class to behave as a comparer
    /// Permits to define a generic master Backup or Compare
    /// </summary>
    public abstract class ComparerBase
    {
        public Action ActionOnEquality { get; set; }
        public Action ActionOnDifference { get; set; }

        protected ComparerBase(Action actionOnEquality, Action actionOnDifference)
        {
            this.ActionOnDifference = actionOnDifference;
            this.ActionOnEquality = actionOnEquality;
        }
    }

    /// <summary>
    /// Permit to compare references using delegate getter
    /// </summary>
    public class ReferenceComparer : ComparerBase, IBackupAndComparable
    {
        private object _initialReference;
        private object _secondReference;

        public Func<object> ReferenceGetter { get; set; }
        /// <summary>
        /// Compares the captures from the last Backup and the last Compare; before either call both
        /// are null, so it reports true.
        /// </summary>
        public bool AreReferencesEquals => _initialReference == _secondReference;

        /// <summary>
        /// The parameters come difference first and equality second, the reverse of the base
        /// constructor's order; both callbacks are optional, and a null one is skipped.
        /// </summary>
        public ReferenceComparer(Func<object> getter, Action actionOnDifference = null, Action actionOnEquality = null) : base(actionOnEquality, actionOnDifference)
        {
            getter.ThrowIfNull(nameof(getter));

            this.ReferenceGetter = getter;
            this.ActionOnEquality = actionOnEquality;
            this.ActionOnDifference = actionOnDifference;
        }
        #region IBackupAndComparable
        public void Backup()
        {
            _initialReference = this.ReferenceGetter.Invoke();
        }

        public void Compare()
        {
            _secondReference = this.ReferenceGetter.Invoke();

            // The object == is reference identity, so a getter that boxes an int yields two
            // distinct boxes and takes the difference branch even for equal numbers.
            if (_initialReference == _secondReference)
            {
                ActionOnEquality?.Invoke();
            }
            else
            {
                ActionOnDifference?.Invoke();
            }
        }

        public IDisposable GetScope()
        {
            return new ScopeWrapper(this.Backup, this.Compare);
        }

        #endregion
    }

    /// <summary>
    /// Permit to compare values using delegate getter
    /// </summary>
    public class GenericComparer<T> : ComparerBase, IBackupAndComparable
    {
        private T _initialReference;
        private T _secondReference;

        public Func<T> ReferenceGetter { get; set; }
        /// <summary>
        /// Reads the stored captures without calling the getter; before any Compare, the second
        /// capture is still default(T).
        /// </summary>
        public bool AreReferencesEquals => AreGenericReferencesEquals();
        public GenericComparer(Func<T> getter, Action actionOnDifference = null, Action actionOnEquality = null) : base(actionOnEquality, actionOnDifference)
        {
            getter.ThrowIfNull(nameof(getter));

            this.ReferenceGetter = getter;
            this.ActionOnEquality = actionOnEquality;
            this.ActionOnDifference = actionOnDifference;
        }

        #region IBackupAndComparable
        public void Backup()
        {
            _initialReference = this.ReferenceGetter.Invoke();
        }

        public void Compare()
        {
            _secondReference = this.ReferenceGetter.Invoke();

            var res = this.AreGenericReferencesEquals();

            if (res == true)
            {
                ActionOnEquality?.Invoke();
            }
            else
            {
                ActionOnDifference?.Invoke();
            }
        }

        public IDisposable GetScope()
        {
            return new ScopeWrapper(this.Backup, this.Compare);
        }

        #endregion
        /// <summary>
        /// Both null gives true and exactly one null gives false; otherwise initial.Equals(second)
        /// decides. For a value type T, the null branches never apply.
        /// </summary>
        private bool AreGenericReferencesEquals()
        {
            if (_secondReference != null && _initialReference != null)
            {
                if (this._initialReference.Equals(this._secondReference))
                {
                    return true;
                }
                else return false;
            }
            else if (_initialReference == null && _secondReference == null)
            {
                return true;
            }
            else return false;
        }
    }

    
}
