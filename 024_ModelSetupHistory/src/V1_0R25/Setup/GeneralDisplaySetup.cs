/*
 * Holds general display preferences: layout, theme, toggles, notes, header, palettes and a save
 * time. EqualsWithExclusions compares everything except SaveDateTime, and Equals adds the save
 * time on top. Callers can therefore ask whether two setups differ in content alone or also in
 * when they were saved.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
   {
      public bool Equals(GeneralDisplaySetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // DateTime == compares ticks only, so the same instant with a different Kind still
         // matches.
         return SaveDateTime == other.SaveDateTime && EqualsWithExclusions(other);
      }

      public bool EqualsWithExclusions(GeneralDisplaySetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // PercentageMode is compared within ModelSetup.DoublePrecision and the strings exactly.
         // PalettesSetup.Equals is called on this side directly, so this setup's PalettesSetup
         // must not be null.
         return CurrentLayout == other.CurrentLayout && LayoutGroupMode == other.LayoutGroupMode && LayoutScreenMode == other.LayoutScreenMode && ShowIndicationTable == other.ShowIndicationTable && Theme == other.Theme && ShowHelpInWizard == other.ShowHelpInWizard && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) && ShowWeld == other.ShowWeld && ShowLegs == other.ShowLegs && ShowMultipleLegs == other.ShowMultipleLegs && Notes == other.Notes && Header == other.Header && PalettesSetup.Equals(other.PalettesSetup);
      }

      public override bool Equals(object other)
      {
         return Equals(other as GeneralDisplaySetup);
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public GeneralDisplaySetup Clone()
      {
         // PalettesSetup is cloned so that edits to the copy's palettes stay there. The strings
         // are shared, as they cannot change.
         return new GeneralDisplaySetup
         {
            CurrentLayout = CurrentLayout,
            LayoutGroupMode = LayoutGroupMode,
            LayoutScreenMode = LayoutScreenMode,
            ShowIndicationTable = ShowIndicationTable,
            Theme = Theme,
            ShowHelpInWizard = ShowHelpInWizard,
            PercentageMode = PercentageMode,
            ShowWeld = ShowWeld,
            ShowLegs = ShowLegs,
            ShowMultipleLegs = ShowMultipleLegs,
            SaveDateTime = SaveDateTime,
            Notes = Notes,
            Header = Header,
            PalettesSetup = PalettesSetup.Clone()
         };
      }

      public LayoutType               CurrentLayout;
      public LayoutGroupMode          LayoutGroupMode;
      public LayoutScreenMode         LayoutScreenMode;
      public bool                     ShowIndicationTable;
      public ThemeType                Theme;
      public bool                     ShowHelpInWizard;
      public double                   PercentageMode;
      public bool                     ShowWeld;
      public bool                     ShowLegs;
      public bool                     ShowMultipleLegs;
      public DateTime                 SaveDateTime;
      public string                   Notes;
      public string                   Header;
      /// <summary>
      /// Starts as a new instance, so EqualsWithExclusions and Clone can reach it on a newly built
      /// setup.
      /// </summary>
      public PalettesSetup            PalettesSetup = new PalettesSetup();
   }
}
