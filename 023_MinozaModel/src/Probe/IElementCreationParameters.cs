/*
 * Three observable flags used when creating elements: receiver mirroring, and flips of the primary
 * and secondary axes.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IElementCreationParameters
    {
        IValueProperty<bool> IsReceiverMirrored { get; }

        IValueProperty<bool> IsPrimaryAxisFlipped { get; }

        IValueProperty<bool> IsSecondaryAxisFlipped { get; }
    }
}
