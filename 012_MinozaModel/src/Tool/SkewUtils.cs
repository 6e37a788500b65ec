/*
 * Exposes skew checks and the skew-change permission rule to model code by forwarding each call to
 * the business-core class of the same name. Every method except the settings overload passes its
 * arguments straight through, so the skew rules themselves live entirely in
 * Minoza.BusinessCore.Utils.SkewUtils.
 */
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;

namespace Minoza.Model.Tool
{
    public static class SkewUtils
    {
        public static bool IsIndexAligned(double probeSkew)
        {
            // The full namespace is needed here: inside this class an unqualified SkewUtils
            // resolves to this class itself, and the call would recurse.
            return Minoza.BusinessCore.Utils.SkewUtils.IsIndexAligned(probeSkew);
        }

        public static bool IsSkew0(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew0(probeSkew);
        }

        public static bool IsSkew90(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew90(probeSkew);
        }

        public static bool IsSkew270(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew270(probeSkew);
        }

        public static bool IsSkew180(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew180(probeSkew);
        }

        public static bool IsSkew0Or180(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew0Or180(probeSkew);
        }

        public static bool IsSkew90Or270(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew90Or270(probeSkew);
        }

        public static bool IsProbeInverted(double probeSkew)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsProbeInverted(probeSkew);
        }

        public static bool DoesConfigurationAllowSkewChanges(IFormationSettings formationSettings, bool isInAnalysis)
        {
            // The null-conditional chains turn missing settings or a null Conventional value into
            // false rather than an exception, because a lifted comparison of a null value with an
            // enum constant is false; with null settings all three flags are false.
            var isFormationTofd = formationSettings?.Conventional.Value?.InspectionTechnique.Value == InspectionTechnique.Tofd;
            var isFormationTfm = formationSettings?.Type.Value == FormationType.TotalFocusingMethod;
            var isFormationLinearAtZero = formationSettings?.Type.Value == FormationType.LinearAtZero;

            return DoesConfigurationAllowSkewChanges(isFormationTofd, isFormationTfm, isFormationLinearAtZero, isInAnalysis);
        }

        public static bool DoesConfigurationAllowSkewChanges(bool isFormationTofd, bool isFormationTfm, bool isFormationLinearAtZero, bool isInAnalysis)
        {
            return Minoza.BusinessCore.Utils.SkewUtils.DoesConfigurationAllowSkewChanges(isFormationTofd, isFormationTfm, isFormationLinearAtZero, isInAnalysis);
        }

        public static bool IsSkew0Or180Supported()
        {
            return Minoza.BusinessCore.Utils.SkewUtils.IsSkew0Or180Supported();
        }
    }
}
