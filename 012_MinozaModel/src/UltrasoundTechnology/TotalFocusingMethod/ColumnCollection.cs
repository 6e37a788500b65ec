/*
 * Keeps an observable list of columns that mirrors the business context collection, sorted by
 * context ID. The list is built in the constructor and rebuilt in full on every change of the
 * business collection, until Dispose removes that subscription.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using System.Linq;
using System.Collections.Specialized;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
  internal sealed class ColumnCollection : LocalObservableList<IColumn>, IColumnCollection
  {
    private readonly ITotalFocusingMethodContextCollection _businessCollection;

    public ColumnCollection(ITotalFocusingMethodContextCollection businessContexts, INotificationLock notificationLock = null) :
      base(notificationLock)
    {
      _businessCollection = businessContexts;

      // Sorting by ID gives a stable order, so a column's position in the list follows ID order
      // and not the order of the business dictionary.
      Swap(_businessCollection.Values.OrderBy(c => c.ID).Select(CreateColumn)); 

      _businessCollection.CollectionChanged += BusinessCollectionChanged;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing) // Dispose managed resources.
      {
        _businessCollection.CollectionChanged -= BusinessCollectionChanged;
      }

      base.Dispose(disposing);
    }
    private void BusinessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The event arguments are ignored: every change replaces all items with new Column objects,
      // so references to old columns are not reused.
      Swap(_businessCollection.Values.OrderBy(c => c.ID).Select(CreateColumn));
    }

    private static IColumn CreateColumn(ITotalFocusingMethodContext businessContext)
    {
      // Each column wraps its context directly, so its properties stay live while the list is
      // current.
      return new Column(businessContext);
    }
  }
}
