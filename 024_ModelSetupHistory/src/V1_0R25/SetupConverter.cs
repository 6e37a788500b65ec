/*
 * Upgrades a setup in the V1_0R24 model to the V1_0R25 model. Convert builds a new ModelSetup and
 * fills each part by passing the old value, its old type and its new type to the caller's
 * automaticConvert delegate, then casting the result to the new type. SaveFileName is copied as
 * is, and GeoCoordinate is set to null, so a converted setup never carries a geo coordinate.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R25
{
   /// <summary>
   /// Static and without state, so the outcome depends entirely on the delegate passed in.
   /// </summary>
   internal static class SetupConverter
   {
      /// <summary>
      /// automaticConvert must not be null for a non-null setup, because it is invoked for every
      /// part except SaveFileName and GeoCoordinate.
      /// </summary>
      public static ModelSetup Convert(ModelSetupHistory.V1_0R24.Setup.ModelSetup setup, AutomaticConvertHandler automaticConvert)
      {
         // A null input gives null without calling the delegate.
         if (setup == null)
         {
            return null;
         }

         // Object initializer assignments run in the order written, so the delegate is called part
         // by part in this order. Each cast throws InvalidCastException if the delegate returns
         // another type, while a null result passes through as null. Passing both types lets one
         // delegate serve every part, including the List types for alarms and digital inputs.
         return new ModelSetup
         {
            Cursors = (ModelSetupHistory.V1_0R25.Setup.CursorsSetup)automaticConvert(setup.Cursors, typeof(ModelSetupHistory.V1_0R24.Setup.CursorsSetup), typeof(ModelSetupHistory.V1_0R25.Setup.CursorsSetup)),
            GeneralDisplay = (ModelSetupHistory.V1_0R25.Setup.GeneralDisplaySetup)automaticConvert(setup.GeneralDisplay, typeof(ModelSetupHistory.V1_0R24.Setup.GeneralDisplaySetup), typeof(ModelSetupHistory.V1_0R25.Setup.GeneralDisplaySetup)),
            Ascan = (ModelSetupHistory.V1_0R25.Setup.AscanSetup)automaticConvert(setup.Ascan, typeof(ModelSetupHistory.V1_0R24.Setup.AscanSetup), typeof(ModelSetupHistory.V1_0R25.Setup.AscanSetup)),
            SoftwareInformation = (ModelSetupHistory.V1_0R25.Setup.SoftwareInformationSetup)automaticConvert(setup.SoftwareInformation, typeof(ModelSetupHistory.V1_0R24.Setup.SoftwareInformationSetup), typeof(ModelSetupHistory.V1_0R25.Setup.SoftwareInformationSetup)),
            HardwareInformation = (ModelSetupHistory.V1_0R25.Setup.HardwareInformationSetup)automaticConvert(setup.HardwareInformation, typeof(ModelSetupHistory.V1_0R24.Setup.HardwareInformationSetup), typeof(ModelSetupHistory.V1_0R25.Setup.HardwareInformationSetup)),
            GroupSetups = (ModelSetupHistory.V1_0R25.Setup.GroupsSetup)automaticConvert(setup.GroupSetups, typeof(ModelSetupHistory.V1_0R24.Setup.GroupsSetup), typeof(ModelSetupHistory.V1_0R25.Setup.GroupsSetup)),
            Alarms = (System.Collections.Generic.List<ModelSetupHistory.V1_0R25.Setup.AlarmSetup>)automaticConvert(setup.Alarms, typeof(System.Collections.Generic.List<ModelSetupHistory.V1_0R24.Setup.AlarmSetup>), typeof(System.Collections.Generic.List<ModelSetupHistory.V1_0R25.Setup.AlarmSetup>)),
            DigitalInputs = (System.Collections.Generic.List<ModelSetupHistory.V1_0R25.Setup.DigitalInputSetup>)automaticConvert(setup.DigitalInputs, typeof(System.Collections.Generic.List<ModelSetupHistory.V1_0R24.Setup.DigitalInputSetup>), typeof(System.Collections.Generic.List<ModelSetupHistory.V1_0R25.Setup.DigitalInputSetup>)),
            Specimen = (ModelSetupHistory.V1_0R25.Setup.SpecimenSetup)automaticConvert(setup.Specimen, typeof(ModelSetupHistory.V1_0R24.Setup.SpecimenSetup), typeof(ModelSetupHistory.V1_0R25.Setup.SpecimenSetup)),
            ConventionalTechnologySetup = (ModelSetupHistory.V1_0R25.Setup.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnologySetup, typeof(ModelSetupHistory.V1_0R24.Setup.ConventionalTechnologySetup), typeof(ModelSetupHistory.V1_0R25.Setup.ConventionalTechnologySetup)),
            PhasedArrayTechnologySetup = (ModelSetupHistory.V1_0R25.Setup.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnologySetup, typeof(ModelSetupHistory.V1_0R24.Setup.PhasedArrayTechnologySetup), typeof(ModelSetupHistory.V1_0R25.Setup.PhasedArrayTechnologySetup)),
            SaveFileName = setup.SaveFileName,
            CreationVersion = (ModelSetupHistory.V1_0R25.Setup.Version)automaticConvert(setup.CreationVersion, typeof(ModelSetupHistory.V1_0R24.Setup.Version), typeof(ModelSetupHistory.V1_0R25.Setup.Version)),
            EncoderPresetSetup = (ModelSetupHistory.V1_0R25.Setup.EncoderPresetSetup)automaticConvert(setup.EncoderPresetSetup, typeof(ModelSetupHistory.V1_0R24.Setup.EncoderPresetSetup), typeof(ModelSetupHistory.V1_0R25.Setup.EncoderPresetSetup)),
            FileTraceability = (ModelSetupHistory.V1_0R25.Setup.FileTraceabilitySetup)automaticConvert(setup.FileTraceability, typeof(ModelSetupHistory.V1_0R24.Setup.FileTraceabilitySetup), typeof(ModelSetupHistory.V1_0R25.Setup.FileTraceabilitySetup)),
            GeoCoordinate = null,
         };
      }
   }
}
