/*
 * Equatable identifier holding two uint values, StoppingAcquisition and NotStoppingAcquisition.
 */
using BaseUtil.Net;
using System;

namespace Minoza.DataComponent
{
    public interface IConfigId : IEquatable<IConfigId>
    {
        uint NotStoppingAcquisition
        {
            get;
        }

        uint StoppingAcquisition
        {
            get;
        }
    }
}
