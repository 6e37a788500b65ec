namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Publish ultrasound data after cycle collection.
    /// </summary>
    public interface IDataPublisher
    {
        /// <summary>
        /// Takes no argument, so the data to publish must already be held by the publisher.
        /// </summary>
        void Publish();
    }
}
