/*
 * Fans one Publish call out to each publisher it holds, in list order.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data.Process
{
    class DataPublisherComposite : List<IDataPublisher>, IDataPublisher
    {
        public void Publish()
        {
            for (int i = 0; i < this.Count; ++i)
                this[i].Publish();
        }
    }
}
