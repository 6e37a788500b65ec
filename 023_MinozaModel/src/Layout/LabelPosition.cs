/*
 * Puts a label on the same side as the reference axis ruler or on the opposite side.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum LabelPosition
    {
        SameSideAsReferenceAxisRuler,
        OppositeSideFromReferenceAxisRuler
    }
}
