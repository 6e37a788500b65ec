/*
 * Picks the group's formation context whose refracted beam angle lies nearest a requested angle.
 */
using System;
using System.Linq;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Tool
{
    public static class ClosestToAngleContextHelper
    {
        public static IContext FindClosestToAngleContext(IGroup group, double closestAngle)
        {
            IContextCollection contexts = group.FormationSettings.Contexts.Value;
            // A null or empty context collection gives null, and since OrderBy is stable, equal
            // distances keep collection order.
            return contexts?.OrderBy(c => Math.Abs(closestAngle - c.BeamPositioning.RefractedAngle)).FirstOrDefault();
        }
    }
}
