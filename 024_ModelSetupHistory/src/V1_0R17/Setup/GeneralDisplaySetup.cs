namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Screen layout, theme and palette options, plus the save metadata kept with the file: date,
    /// notes and header.
    /// </summary>
    public class GeneralDisplaySetup: IEquatable<GeneralDisplaySetup> {
        ///<summary>Layout selection</summary>
        public LayoutType CurrentLayout;

        ///<summary>Group layout screen options</summary>
        public LayoutGroupMode LayoutGroupMode;

        ///<summary>Global screen options</summary>
        public LayoutScreenMode LayoutScreenMode;

        ///<summary>Visibility selection of Indication Table</summary>
        public bool ShowIndicationTable;

        ///<summary>Theme selection</summary>
        public ThemeType Theme;

        ///<summary>Enable tips in the wizards</summary>
        public bool ShowHelpInWizard;

        ///<summary>Percentage used for Indications Percentage calculation</summary>
        public double PercentageMode;

        ///<summary>Weld geometry selection</summary>
        public bool ShowWeld;

        ///<summary>Weld geometry selection</summary>
        public bool ShowLegs;

        ///<summary>Setup palettes colors</summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        ///<summary>The DateTime when file was saved</summary>
        public DateTime SaveDateTime;

        ///<summary>The notes that you take when saving the file</summary>
        public string Notes;

        ///<summary>The header of the notes</summary>
        public string Header;

        ///<summary>Compare current general display setup to other</summary>
        public bool Equals(GeneralDisplaySetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Only PercentageMode uses the DoublePrecision tolerance, and all other fields are
            // compared exactly. SaveDateTime is included, so two setups saved at different times
            // are unequal. Notes and Header use string ==, where two nulls are equal.
            return CurrentLayout == other.CurrentLayout && LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode && ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme && ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode,
                                                    ModelSetup.DoublePrecision) &&
                   ShowWeld == other.ShowWeld && ShowLegs == other.ShowLegs && SaveDateTime == other.SaveDateTime &&
                   Notes == other.Notes && Header == other.Header &&
                   PalettesSetup.Equals(other.PalettesSetup);
        }

        /// <summary>
        /// Objects of another type fall to null through the as-cast and compare as unequal.
        /// </summary>
        public override bool Equals(object other) => Equals(other as GeneralDisplaySetup);

        public override int GetHashCode() => base.GetHashCode();

        ///<summary>Clone general display setup</summary>
        public GeneralDisplaySetup Clone()
                                => new GeneralDisplaySetup {CurrentLayout = CurrentLayout,
                                                            LayoutGroupMode = LayoutGroupMode,
                                                            LayoutScreenMode = LayoutScreenMode,
                                                            ShowIndicationTable = ShowIndicationTable, Theme = Theme,
                                                            ShowHelpInWizard = ShowHelpInWizard,
                                                            PercentageMode = PercentageMode, ShowWeld = ShowWeld,
                                                            ShowLegs = ShowLegs,
                                                            SaveDateTime = SaveDateTime, Notes = Notes, Header = Header,
                                                            PalettesSetup = PalettesSetup.Clone()};
    }
}
