/*
 * Observable map of full matrix capture settings by id, where Swap replaces one settings entry
 * with another.
 */
using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore
{
    public interface IFullMatrixCaptureSettingsCollection : IObservableDictionary<uint,IFullMatrixCaptureSettings>
    {
        void Swap(IFullMatrixCaptureSettings sourceSettings, IFullMatrixCaptureSettings newSettings);
    }
}
