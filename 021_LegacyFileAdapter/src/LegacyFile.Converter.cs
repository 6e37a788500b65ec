/*
 * Opens a legacy setup file and converts its business and model parts into one Setup with the
 * file's adjustments. A conversion failure becomes an error code on the returned result rather
 * than an exception.
 */
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.FileAccess.X3File;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.BusinessCore.Model;
using Minoza.FileAccess.LegacyFile;

namespace LegacyFileAdapter
{
    public static partial class LegacyFile
    {
        public static LegacyFileOpenResult OpenSetup(string fileName)
        {
            return InternalOpenSetup(fileName, false);
        }

        internal static LegacyFileOpenResult InternalOpenSetup(string fileName, bool isCalibrationNeeded)
        {
            var openResult = new LegacyFileOpenResult();
            // Called outside the try, so an exception from opening the file reaches the caller
            // rather than becoming an error code.
            var result = OpenSetupFixedVersion(fileName, isCalibrationNeeded);

            try
            {

                var businessSetup = result.BusinessSetup.ToBusinessSetup();
                var modelSetup = result.ModelSetup.ToModelSetup();
                openResult.Setup = new Setup(businessSetup, modelSetup, null, null);
                openResult.Adjustments = result.Adjustments;

                openResult.ErrorCode = result.ErrorCode;
            }
            catch (ConversionException exception)
            {
                // The open step's error code is dropped here, and Setup and Adjustments can stay
                // unset.
                openResult.ErrorCode = exception.GetErrorCode();
            }

            return openResult;
        }
    }
}
