using System;
using BaseUtil.Net.Value;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    /// <summary>
    /// Keeps the thickness source of a group at construction and writes it back on Restore,
    /// unless the group left it read-only (a single source to choose from).
    /// </summary>
    internal sealed class ThicknessSourceRestorer : IStateRestorer
    {
        private readonly IObservableValue<IThicknessSource> _thicknessSource;
        private readonly IThicknessSource _thicknessSourceToRestore;

        public ThicknessSourceRestorer(IObservableValue<IThicknessSource> thicknessSource)
        {
            _thicknessSource = thicknessSource ?? throw new ArgumentNullException(nameof(thicknessSource));
            _thicknessSourceToRestore = _thicknessSource.Value;
        }

        public void Restore()
        {
            if (!_thicknessSource.IsReadOnly)
                _thicknessSource.Value = _thicknessSourceToRestore;
        }
    }
}
