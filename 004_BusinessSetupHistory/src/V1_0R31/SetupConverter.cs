/*
 * Builds a V1_0R31 weld setup from a V1_0R30 one. It converts or copies each field read from the
 * source and sets the two cap fields to fixed values.
 */
using Minoza.SetupHistoryConverter;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R31
{
  static class SetupConverter
  {
    public static V1_0R31.Setup.WeldSetup Convert(
      V1_0R30.Setup.WeldSetup setup, AutomaticConvertHandler automaticConvert)
    {
      // A missing weld setup stays missing: null in gives null out without calling
      // automaticConvert.
      if (setup == null)
      {
        return null;
      }

      // Each nested object and enum goes through automaticConvert with its value, source type and
      // target type, and the result is cast to the V1_0R31 type. Offset and HazWidth are copied as
      // is. CapWidth and CapHeight are always 5.2 and 1.0, whatever the source holds.
      return new V1_0R31.Setup.WeldSetup()
      {
        Material = (V1_0R31.Setup.MaterialSetup)automaticConvert(setup.Material, typeof(V1_0R30.Setup.MaterialSetup), typeof(V1_0R31.Setup.MaterialSetup)),
        WeldType = (V1_0R31.Setup.Enums.WeldType)automaticConvert(setup.WeldType, typeof(V1_0R30.Setup.Enums.WeldType), typeof(V1_0R31.Setup.Enums.WeldType)),
        WeldSymmetry = (V1_0R31.Setup.Enums.WeldSymmetry)automaticConvert(setup.WeldSymmetry, typeof(V1_0R30.Setup.Enums.WeldSymmetry), typeof(V1_0R31.Setup.Enums.WeldSymmetry)),
        Offset = setup.Offset,
        HazWidth = setup.HazWidth,
        CapWidth = 5.2,
        CapHeight = 1.0,
        Fill = (V1_0R31.Setup.AngularWeldSectionSetup)automaticConvert(setup.Fill, typeof(V1_0R30.Setup.AngularWeldSectionSetup), typeof(V1_0R31.Setup.AngularWeldSectionSetup)),
        HotPass = (V1_0R31.Setup.AngularWeldSectionSetup)automaticConvert(setup.HotPass, typeof(V1_0R30.Setup.AngularWeldSectionSetup), typeof(V1_0R31.Setup.AngularWeldSectionSetup)),
        LandForCrossPenetration = (V1_0R31.Setup.WeldSectionSetup)automaticConvert(setup.LandForCrossPenetration, typeof(V1_0R30.Setup.WeldSectionSetup), typeof(V1_0R31.Setup.WeldSectionSetup)),
        Root = (V1_0R31.Setup.AngularWeldSectionSetup)automaticConvert(setup.Root, typeof(V1_0R30.Setup.AngularWeldSectionSetup), typeof(V1_0R31.Setup.AngularWeldSectionSetup))
      };
    }
  }
}
