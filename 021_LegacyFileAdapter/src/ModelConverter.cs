/*
 * Declares the public ModelConverter class, which has no members.
 */
using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;
using ErrorCode = Minoza.Model.File.LegacyConversionErrorCode;


namespace LegacyFileAdapter
{
    public class ModelConverter
    {

    }
}
