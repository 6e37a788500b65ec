/*
 * Handler signature that receives a sequence of group information entries for invalid TFM delays.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore
{
    public delegate void InvalidTfmDelaysHandler(IEnumerable<GroupInformation> groupInformation);
}
