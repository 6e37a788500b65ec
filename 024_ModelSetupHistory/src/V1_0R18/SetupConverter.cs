/*
 * Builds version R18 setup objects from R17 ones. The model converter hands each sub-setup to the
 * supplied automaticConvert callback together with its R17 and R18 types, then casts the result to
 * the R18 type. It copies the file name directly and always sets the encoder preset to the Default
 * ID rather than reading one from the source. The weld converter copies its two flags by hand and
 * leaves the template type null. Both converters return null for a null input.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R18.Setup;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R18
{
  internal static class SetupConverter
  {
    /// <summary>
    /// A non-null result from automaticConvert that is not of the requested R18 type makes the
    /// matching cast throw InvalidCastException.
    /// </summary>
    public static ModelSetup Convert(V1_0R17.Setup.ModelSetup setup, AutomaticConvertHandler automaticConvert)
    {
      if (setup == null)
      {
        return null;
      }

      return new ModelSetup
      {
        Cursors = (CursorsSetup)automaticConvert(setup.Cursors, typeof(V1_0R17.Setup.CursorsSetup),
          typeof(V1_0R18.Setup.CursorsSetup)),
        GeneralDisplay = (GeneralDisplaySetup)automaticConvert(setup.GeneralDisplay, typeof(V1_0R17.Setup.GeneralDisplaySetup),
          typeof(V1_0R18.Setup.GeneralDisplaySetup)),
        Ascan = (AscanSetup)automaticConvert(setup.Ascan, typeof(V1_0R17.Setup.AscanSetup),
          typeof(V1_0R18.Setup.AscanSetup)),
        SoftwareInformation = (SoftwareInformationSetup)automaticConvert(setup.SoftwareInformation,
          typeof(V1_0R17.Setup.SoftwareInformationSetup), typeof(V1_0R18.Setup.SoftwareInformationSetup)),
        HardwareInformation = (HardwareInformationSetup)automaticConvert(setup.HardwareInformation,
          typeof(V1_0R17.Setup.HardwareInformationSetup), typeof(V1_0R18.Setup.HardwareInformationSetup)),
        GroupSetups = (GroupsSetup)automaticConvert(setup.GroupSetups, typeof(V1_0R17.Setup.GroupsSetup),
          typeof(V1_0R18.Setup.GroupsSetup)),
        Alarms = (List<AlarmSetup>)automaticConvert(setup.Alarms, typeof(List<V1_0R17.Setup.AlarmSetup>),
          typeof(List<V1_0R18.Setup.AlarmSetup>)),
        DigitalInputs = (List<DigitalInputSetup>)automaticConvert(setup.DigitalInputs,
          typeof(List<V1_0R17.Setup.DigitalInputSetup>), typeof(List<V1_0R18.Setup.DigitalInputSetup>)),
        Specimen = (SpecimenSetup)automaticConvert(setup.Specimen, typeof(V1_0R17.Setup.SpecimenSetup),
          typeof(V1_0R18.Setup.SpecimenSetup)),
        ConventionalTechnologySetup = (ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnologySetup,
          typeof(V1_0R17.Setup.ConventionalTechnologySetup), typeof(V1_0R18.Setup.ConventionalTechnologySetup)),
        
        
        PhasedArrayTechnologySetup = (PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnologySetup,
          typeof(V1_0R17.Setup.PhasedArrayTechnologySetup), typeof(V1_0R18.Setup.PhasedArrayTechnologySetup)),


        SaveFileName = setup.SaveFileName,
        CreationVersion = (Version)automaticConvert(setup.CreationVersion, typeof(V1_0R17.Setup.Version),
          typeof(V1_0R18.Setup.Version)),
        #region layer 1 version 11
        EncoderPresetSetup = new EncoderPresetSetup{PresetId = Setup.Enums.EncoderPresetId.Default}
        #endregion
      };
    }

    public static WeldSetup Convert(V1_0R17.Setup.WeldSetup setup, AutomaticConvertHandler automaticConvert)
    {
      if (setup == null)
      {
        return null;
      }

      // The template type is set to null rather than derived, so converted welds carry no
      // template.
      return new WeldSetup
      {
        HasRoot = setup.HasRoot,
        HasOffset = setup.HasOffset,
        WeldTemplateType = null
      };
    }
  }
}
