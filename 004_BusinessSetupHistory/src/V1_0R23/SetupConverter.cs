using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R23
{
    /// <summary>
    /// Upgrades V1_0R22 setup objects to V1_0R23. A linear beam formation no longer says whether it
    /// starts at zero with a flag; it names its formation type instead.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// IsAtZero becomes the LinearAtZero formation type, and a false flag the Linear one.
        /// </summary>
        public static Setup.FocalLaws.LinearBeamFormationSetup Convert(V1_0R22.Setup.FocalLaws.LinearBeamFormationSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.FocalLaws.LinearBeamFormationSetup
            {
                FirstElement = setup.FirstElement,
                LastElement = setup.LastElement,
                ElementAperture = setup.ElementAperture,
                ElementStep = setup.ElementStep,
                BeamRefractedAngle = setup.BeamRefractedAngle,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = (Setup.Enums.FocusingDepthType)automaticConvert(setup.FocusingDepthType, typeof(V1_0R22.Setup.Enums.FocusingDepthType), typeof(Setup.Enums.FocusingDepthType)),
                FormationType = setup.IsAtZero ? Setup.Enums.BeamFormationType.LinearAtZero : Setup.Enums.BeamFormationType.Linear,
            };
        }
    }
}
