namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Internal marker for the specimen; it adds no members.
    /// </summary>
    partial interface IInternalSpecimen : ISpecimen
    {
    }
}
