/*
 * Builds file names from a Prefix plus either a date or a number. Each part is computed for a
 * destination storage location, and numbering starts from the value given.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Foundation.Storage;

namespace Minoza.Model.File
{
    public interface ICompositeNameGenerator
    {
        IValueProperty<string> Prefix { get; }
        INameGenerator NumberGenerator { get; }
        string GetNextDate(IStorageLocation destination);
        string GetNextNumber(IStorageLocation destination, uint numberingStart);
    }
}
