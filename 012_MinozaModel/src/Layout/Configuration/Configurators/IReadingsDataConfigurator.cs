/*
 * Declares the contract for pushing a set of reading descriptors into a data configuration.
 */
using System.Collections.Generic;

using Minoza.Model.Reading;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal interface IReadingsDataConfigurator
    {
        void SetReadingDescriptors (IEnumerable<ReadingDescriptor> readingDescriptors, bool clearConfigurations);
    }
}
