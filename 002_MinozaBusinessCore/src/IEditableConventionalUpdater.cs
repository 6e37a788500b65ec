namespace Minoza.BusinessCore
{
    /// <summary>
    /// Interface to edit conventional formation.
    /// </summary>
    public interface IEditableConventionalUpdater
    {
        /// <summary>
        /// Ultrasound settings changes in this method are not commited immediately,
        /// until you call <see cref="IUltrasoundChangeGroupUpdater.SaveChanges"/>.
        /// </summary>
        void UpdateConventionalFormation();
    }
}
