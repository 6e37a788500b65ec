/*
 * Extends IFileAccess with the controller and business core it works against, the owning
 * application, an error event, and creation of paired raw cycle streams.
 */
using Minoza.BusinessCore;
using Minoza.DataComponent;
using Minoza.Foundation.Storage;
using Minoza.Model;
using Minoza.Model.File;
using System;

namespace Minoza.FileAccess.FreedomFile
{
    public interface IFreedomFileAccess : IFileAccess, IDisposable
    {
        event FileErrorHandler FileErrorEvent;

        IUltrasoundController UltrasoundController { get; set; }

        IBusinessCore BusinessCore { get; set; }

        ApplicationType Application { get; }

        /// <summary>
        /// Returns the destination and source streams as one pair over the given temporary storage,
        /// with the mode defaulting to read-only.
        /// </summary>
        Tuple<IRawCycleDestinationStream, IRawCycleSourceStream> CreateStreams(IStorageLocation temporaryStorageLocation, RawCycleStreamMode openMode = RawCycleStreamMode.ReadOnly);
    }
}
