using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Display
{
    /// <summary>
    /// For each technology, this will keep the type of the last layout that was used. This information is used by the GeralView
    /// to know what layout need to be selected as the "Active" layout.
    /// When the 4 layout buttons are pressed, this informations is updated to indicate what is the current type of the layout.
    /// </summary>
    internal class LayoutByTechnology
    {
        /// <summary>
        /// Single and multi group modes keep separate entries, so switching mode restores the last
        /// layout used in that mode.
        /// </summary>
        private readonly Dictionary<Technology, LayoutType> _singleLayouts = new Dictionary<Technology, LayoutType>();
        private readonly Dictionary<Technology, LayoutType> _multiLayouts  = new Dictionary<Technology, LayoutType>();

        /// <summary>
        /// Seeds defaults for the three known technologies; any other technology is rejected by
        /// both accessors.
        /// </summary>
        internal LayoutByTechnology()
        {
            _singleLayouts[Technology.FullMatrixCaptureUltrasound]           = LayoutType.TFMEnd;
            _singleLayouts[Technology.ConventionalUltrasound]  = LayoutType.A;
            _singleLayouts[Technology.PhasedArrayUltrasound]   = LayoutType.S;

            _multiLayouts[Technology.FullMatrixCaptureUltrasound]            = LayoutType.MultiTFMEnd;
            _multiLayouts[Technology.ConventionalUltrasound]   = LayoutType.MultiAB;
            _multiLayouts[Technology.PhasedArrayUltrasound]    = LayoutType.MultiAS;
        }

        /// <summary>
        /// Technology must already have an entry; this never adds a new technology, it only
        /// overwrites the stored layout.
        /// </summary>
        public void SetCurrentLayout(LayoutType type, Technology technology, LayoutGroupMode groupMode)
        {
            // Any group mode other than Multi is treated as single.
            var layouts = groupMode == LayoutGroupMode.Multiple ? _multiLayouts : _singleLayouts;
            if (!layouts.ContainsKey(technology))
            {
                throw new System.NotSupportedException($"The following technology {technology} is not supported yet.");
            }
            
            layouts[technology] = type;
        }

        public LayoutType GetCurrentLayout(Technology technology, LayoutGroupMode groupMode)
        {
            var layouts = groupMode == LayoutGroupMode.Multiple ? _multiLayouts : _singleLayouts;
            if (!layouts.TryGetValue(technology, out var type))
            {
                throw new System.NotSupportedException($"The following technology {technology} is not supported yet.");
            }

            return type;
        }
    }
}
