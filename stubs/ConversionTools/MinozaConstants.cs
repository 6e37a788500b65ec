// Stand-in for the maker's native legacy file reader (ConversionTools): the legacy data formats a
// setup is written in. Only the blade format, the one with a second index axis, is named by the
// code; which format a setup maps to is not known here, so the stand-in names none.
using Minoza.BusinessCore.Setup;
using Minoza.Model.File;

namespace Minoza.BusinessCore.Model
{
    public static class MinozaConstants
    {
        public enum BusinessMerlinDataTypes
        {
            eFORMAT_BLADE_4,
        }
    }

    public static class BusinessSetupMerlinExtensions
    {
        public static MinozaConstants.BusinessMerlinDataTypes GetMerlinDataType(this BusinessSetup businessSetup)
        {
            throw new ConversionException(LegacyConversionErrorCode.UnsupportedFile, "Legacy data formats are not supported.");
        }
    }
}
