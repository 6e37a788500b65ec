/*
 * Lists the scenes a scan plan can show, starting with None.
 */
using BaseUtil;

namespace Minoza.Model.Layout
{
    public enum SceneType
    {
        None,
        PartAndWeld,
        CalibrationGroups,
        ProbeAndWedge,
        FocalLaw,
        ProbePreview,
        WedgePreview,
        Report,
        Scanning
    }
}
