using System;
using System.Globalization;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Foundation;
using Minoza.Foundation.Storage;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.File
{
    /// <summary>
    /// Names the files saved: the prefix followed by the date and time of saving, or by the next
    /// free number; a name already used in the destination is not given again.
    /// </summary>
    public class CompositeNameGenerator : ICompositeNameGenerator
    {
        private const string DateFormat = "yyyyMMdd_HHmmss";

        private readonly ValueProperty<string> _prefix;

        public CompositeNameGenerator()
        {
            _prefix = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(string.Empty)
                .BuildResult("Prefix_Property");
            NumberGenerator = new NumberNameGenerator();
        }

        public IValueProperty<string> Prefix => _prefix;

        public INameGenerator NumberGenerator { get; }

        public string GetNextDate(IStorageLocation destination)
        {
            var name = _prefix.Value + DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
            return UniqueNameGenerator.MakeUnique(name, SeparatorType.Blank, candidate => !NumberNameGenerator.IsNameUsed(destination, candidate));
        }

        public string GetNextNumber(IStorageLocation destination, uint numberingStart)
        {
            return NumberGenerator.GetNextName(destination, _prefix.Value, numberingStart);
        }
    }
}
