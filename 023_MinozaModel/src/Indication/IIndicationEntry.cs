using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Reading;

namespace Minoza.Model.Indication
{
    /// <summary>
    /// One value recorded in an indication: a position or a reading, with its status.
    /// </summary>
    public interface IIndicationEntry : INumericProperty<double>
    {
        EntryType Type { get; }

        ReadingStatus Status { get; }

        /// <summary>
        /// Whether the value is among the key information of the indication.
        /// </summary>
        bool IsKeyInformation { get; }

        IValueProperty<string> Caption { get; }
    }
}
