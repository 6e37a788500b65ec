namespace Minoza.Model.Probe.Persistence
{
    /// <summary>
    /// Provide how to access common properties from an identifier and a probe entity type.
    /// </summary>
    /// <typeparam name="T">Entity type to access.</typeparam>
    internal interface ITypeAccessor<T>
    {
        /// <summary>
        /// Get serie information from the specified entity.
        /// </summary>
        /// <param name="item">Entity item containing serie information.</param>
        /// <returns>The series.</returns>
        string GetSerie(T item);

        /// <summary>
        /// Get identifier information from the specified entity.
        /// </summary>
        /// <param name="item">Entity item containing identifier information.</param>
        /// <returns>The identifier.</returns>
        ProbeIdentifier GetIdentifier(T item);

        /// <summary>
        /// Get the name of the item
        /// </summary>
        /// <param name="item">Entity to get the name.</param>
        /// <returns>The entity name.</returns>
        string GetName(T item);

        /// <summary>
        /// Gets the name from a model and a serial number.
        /// </summary>
        /// <param name="model">Probe model.</param>
        /// <param name="serialNumber">Probe serial number.</param>
        /// <returns>The name of a probe or wedge.</returns>
        string GetName(string model, string serialNumber);

        /// <summary>
        /// Read a file from the specified item.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Entity from file path.</returns>
        T Read(string filePath);

        /// <summary>
        /// Write the item into the destination file path
        /// </summary>
        /// <param name="item">Entity to write.</param>
        /// <param name="filePath">The file path.</param>
        void Write(T item, string filePath);
    }
}
