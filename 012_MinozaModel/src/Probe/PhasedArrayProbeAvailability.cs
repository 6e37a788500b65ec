using Minoza.BusinessCore.Specimen;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using ISpecimen = Minoza.Model.Specimen.ISpecimen;

namespace Minoza.Model.Probe
{
  /// <summary>
  /// Represents the availability of the dual linear array probes.
  /// </summary>
  internal static class PhasedArrayProbeAvailability
  {
    /// <summary>
    /// Determines the availability of the <see cref="OmniScanXLDualProbeContent"/> dual linear array probes, that is,
    /// whether the dual linear array probe should be displayed in the screen.
    /// </summary>
    /// <param name="formationType">The <see cref="FormationType"/> of the setup.</param>
    /// <param name="specimen">The <see cref="ISpecimen"/> of the setup.</param>
    /// <returns><see langword="true"/> if the dual linear array probe should be displayed and
    /// <see langword="false"/> if not.</returns>
    public static bool IsDualLinearArrayAvailable(FormationType formationType, ISpecimen specimen,
      bool isPlaneWaveImaging = false)
    {
      // The axial check is computed once and shared by every formation type below.
      var isAxial = specimen.IsAxial();
      var isDissimilarWeld = specimen.PartType.Value == PartType.Plate;
      var isAxialAndDissimilarWeld = isAxial && isDissimilarWeld;

      switch (formationType)
      {
        case FormationType.Sectorial:
        case FormationType.Compound:
          // These formations hide the dual probe only when the specimen is both axial and a
          // dissimilar weld.
          return !isAxialAndDissimilarWeld;
        case FormationType.Linear:
        case FormationType.LinearAtZero:
          // These formations hide the dual probe for any axial specimen, whatever the part type.
          return !isAxial;
        case FormationType.TotalFocusingMethod:
          // Total focusing keeps the weld rule of the summing formations and also hides the probe
          // for plane wave imaging.
          return !isAxialAndDissimilarWeld && !isPlaneWaveImaging;
        default:
          // Any formation type not listed, including ones added later, hides the dual probe.
          return false;
      }
    }

    /// <summary>
    /// Determines the availability of the
    /// <see cref="OmniScanXLDualProbeContent"/>for the corrosion group of dual linear array probes, that is,
    /// whether the dual linear array probe should be displayed for the corrosion acquisitions in the screen.
    /// </summary>
    /// <param name="formationType">The <see cref="FormationType"/> of the setup.</param>
    /// <param name="specimen">The <see cref="ISpecimen"/> of the setup.</param>
    /// <returns><see langword="true"/> if the dual linear probe should be displayed and
    /// <see langword="false"/> if not.</returns>
    public static bool IsDualLinearCorrosionAvailable(FormationType formationType, ISpecimen specimen)
    {
      switch (formationType)
      {
        case FormationType.Sectorial:
        case FormationType.LinearAtZero:
        case FormationType.Linear:
          // Corrosion probes follow a narrower rule than the general case: only non-axial
          // specimens, and only for these three formations.
          return !specimen.IsAxial();
        default:
          return false;
      }
    }
  }
}
