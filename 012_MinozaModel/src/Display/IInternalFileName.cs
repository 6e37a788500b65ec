/*
 * Sets and shows either the data file name or the setup file name, and resets the setup file name.
 */
using BaseUtil.Net.Collections;

namespace Minoza.Model.Display
{
    public interface IInternalFileName
    {
        void SetDataFileName(string fileName);

        void SetSetupFileName(string fileName);

        void DisplaySetupName();

        void DisplayDataFileName();

        void ResetSetupFileName();
    }
}
