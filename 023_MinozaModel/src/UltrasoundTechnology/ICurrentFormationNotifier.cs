using System;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// UT Formation settings provider. Describes the types of beam formation to use.
    /// </summary>
    public interface ICurrentFormationNotifier
    {
        #region Events

        /// <summary>
        /// Notify a change in the <see cref="CurrentGroupCurrentFormationType"/>.
        /// </summary>
        event Action CurrentFormationTypeChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets a boolean indicating if the currently selected probe should compute its context positions.
        /// Mainly used by V&amp;P puiblishers and UserControl to avoid uninitialized exceptions within <see cref="CurrentGroupFormationSettings"/>,
        /// when the selected probe assemblies are not set to a valid probe assembly.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the formation type to use.
        /// </summary>
        FormationType CurrentGroupCurrentFormationType { get; }

        /// <summary>
        /// Gets the parameters of the current formation settings.
        /// </summary>
        IFormationSettings CurrentGroupFormationSettings { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the context selector.
        /// </summary>
        /// <returns>The current <see cref="IContextSelector"/>.</returns>
        IContextSelector GetContextSelector();
        #endregion
    }
}
