using System.Collections.Generic;
using BaseUtil.Net.Collections;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// The collection owns its selector and forwards state and linear-track settings to it;
    /// disposing the collection also disposes the selector.
    /// </summary>
    sealed class ContextCollection : LocalObservableList<Context>, IContextCollection
    {
        private readonly ContextSelector _contextSelector;

        #region Public properties

        /// <summary>
        /// Returns the context selector
        /// </summary>
        public IContextSelector ContextSelector => _contextSelector;

        /// <summary>
        /// Returns the context selector
        /// </summary>
        public ContextSelector InternalContextSelector => _contextSelector;

        #endregion

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="source">List of context</param>
        /// <param name="playbackCommandManager">The playback command manager</param>
        /// <param name="inspection">The inspection</param>
        /// <param name="groupId">The workspace ID</param>
        public ContextCollection(IEnumerable<Context> source, IPlaybackCommandManager playbackCommandManager,
            IBusinessPipelineConfigurator businessPipelineConfigurator, IInternalInspection inspection, uint groupId,
            IProbePositioning probePositioning)
            : base(null)
        {
            // The contexts are added before the selector is built, so the selector sees the full
            // list from its first use.
            AddRange(source);
            _contextSelector = new ContextSelector(this, false, businessPipelineConfigurator, groupId, playbackCommandManager, inspection,
                probePositioning);
        }

        #region IReadOnlyList<IContext> Members

        /// <summary>
        /// The explicit interface members expose the contexts as IContext without a second copy of
        /// the list.
        /// </summary>
        IContext IReadOnlyList<IContext>.this[int index] => this[index];

        #endregion

        #region IEnumerable<IContext> Members

        IEnumerator<IContext> IEnumerable<IContext>.GetEnumerator() => GetEnumerator();

        #endregion

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check covers disposal during construction, when the selector field may
                // not yet be assigned.
                _contextSelector?.Dispose();
            }
            // The selector is disposed before the base list, so it never outlives the contexts it
            // selects from.
            base.Dispose(disposing);
        }

        #region IContextCollection Members

        /// <summary>
        /// Notifies OnStateChanged to renew definition selector
        /// </summary>
        /// <param name="state">Represents the state of the application.</param>
        public void OnStateChanged(Minoza.Model.State state)
        {
            _contextSelector.OnStateChanged(state);
        }

        /// <summary>
        /// Method used to enable or disable the linear track at 0.
        /// </summary>
        public void SetIsLinearAtZero(bool isLinearAtZero)
        {
            _contextSelector.SetIsLinearAtZero(isLinearAtZero);
        }

        #endregion
    }
}
