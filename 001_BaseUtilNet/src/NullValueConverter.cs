/*
 * Identity value converter whose Changed event ignores subscriptions, so it never notifies anyone.
 */
using System;

namespace BaseUtil.Net
{
    public class NullValueConverter<T> : NullConverter<T>, IValueConverter<T>
    {
        #region IValueConverter<TFrom,TTo> implementation
        public event EventHandler Changed
        {
            add { }
            remove { }
        }
        #endregion
    }
}
