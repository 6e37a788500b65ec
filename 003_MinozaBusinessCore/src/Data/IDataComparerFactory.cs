/*
 * Creates comparers that order CScanData in six variants: by amplitude, minimum position or
 * maximum position, each in a plain form and a compression form.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    public interface IDataComparerFactory
    {
        IComparer<CScanData> CreateCScanAmplitudeComparer();

        IComparer<CScanData> CreateCScanMinimumPositionComparer();

        IComparer<CScanData> CreateCScanMaximumPositionComparer();

        IComparer<CScanData> CreateCScanAmplitudeCompressionComparer();

        IComparer<CScanData> CreateCScanMinimumPositionCompressionComparer();

        IComparer<CScanData> CreateCScanMaximumPositionCompressionComparer();
    }
}
