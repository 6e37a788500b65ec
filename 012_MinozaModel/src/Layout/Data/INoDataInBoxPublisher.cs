/*
 * Publishes the no-data-in-box notice through one parameterless method.
 */
namespace Minoza.Model.Layout.Data
{
    public interface INoDataInBoxPublisher
    {
        void PublishNoDataInBox();
    }
}
