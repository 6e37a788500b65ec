/*
 * Holds axis indicators in an observable list and disposes every indicator it still holds when the
 * list is cleared or the collection itself is disposed.
 */
using BaseUtil.Net.Collections;

namespace Minoza.Model.Layout.Axes
{
    /// <summary>
    /// A collection that is used to hold axis indicators.
    /// </summary>
    internal sealed class AxisIndicatorCollection : LocalObservableList<IInternalAxisIndicator>
    {
        #region Overrides

        protected override void ClearItems()
        {
            // Indicators are disposed before the base call empties the list, while the enumerator
            // can still reach them.
            DisposeIndicators();
            base.ClearItems();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeIndicators();
            }
            base.Dispose(disposing);
        }

        private void DisposeIndicators()
        {
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Dispose();
                }
            }
        }

        #endregion
    }
}
