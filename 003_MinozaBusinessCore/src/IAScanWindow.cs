using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Writable A-scan window. Setters clip out-of-range values and report the clipping through
    /// validation rather than throwing.
    /// </summary>
    public interface IAScanWindow : IAscanWindowReader
    {
        /// <summary>
        /// Bounded, so a requested leg count outside its limits is clipped rather than rejected.
        /// </summary>
        IBoundedValue<int> LegQuantity { get; }

        /// <summary>
        /// Returns true if ascan window ste can be set ie.o not fifoed, not play backed etc...
        /// </summary>
        IObservableValue<bool> CanBeSet { get; }

        /// <summary>
        /// All value are set in time (startInTime, rangeInTime are integer ten(1/!0 of nanosecond)
        /// pointQuantity represents A-scan point quantity (number of samples)
        /// if new value is out of range clipping will be made and validation will inform for clipping
        /// </summary>
        /// <param name="startInTenthOfns">start in ten th of nanosecond int time</param>
        /// <param name="rangeInTenthOfns">range in ten th of nanosecond int time</param>
        /// <param name="pointQuantity">quantity of points represented by range</param>      
        void SetInTime(long startInTenthOfns, long rangeInTenthOfns, int pointQuantity);

        /// <summary>
        /// All value are set in time (startInTime, rangeInTime are integer ten(1/!0 of nanosecond)
        /// pointQuantity will be calculated to obtain a sampling ratio >= 1
        /// if new value is out of range clipping will be made and validation will inform for clipping
        /// </summary>
        /// <param name="startInTenthOfns">start in ten th of nanosecond int time</param>
        /// <param name="rangeInTenthOfns">range in ten th of nanosecond int time</param>  
        void SetInTimeWithAutoPointQuantity(long startInTenthOfns, long rangeInTenthOfns);

        /// <summary>
        /// All value are set in depth (startIndepth and range in mm))
        /// pointQuantity will be calculated to obtain a sampling ratio >= 1
        /// if new value is out of range clipping will be made and validation will inform for clipping
        /// </summary>
        /// <param name="startInDepthmm">start in mm startIndepth</param>
        /// <param name="rangeInDepthmm">range in mm</param>
        /// <param name="referenceAngle">AScan window reference angle when clipping is made in Time to ensure the same depth coverage</param>
        void SetInTimeWithAutoPointQuantity(double startInDepthmm, double rangeInDepthmm, double referenceAngle);

        /// <summary>
        /// All value are set in depth (startIndepth and range in mm))
        /// pointQuantity will be calculated to obtain a sampling ratio >= 1"
        /// if new value is out of range clipping will be made and validation will inform for clipping
        /// </summary>
        /// <param name="startInDepthmm">start in mm startIndepth</param>
        /// <param name="rangeInDepthmm">range in mm</param>
        /// <param name="referenceAngle">Reference angle when clipping is made in Time to ensure the same depth coverage</param>
        void SetInTime(double startInDepthmm, double rangeInDepthmm, double referenceAngle, int pointQuantity);

        /// <summary>
        /// Programs a default A-scan window for TOFD in Speed of Sound. 
        /// Considers the group´s probe, wedge, specimen, focal law referenceAngle, DeltaVt and the scan start and end.
        /// </summary>
        /// <param name="group">The context group to be configured for TOFD.</param>
        void ConfigureForTofd(IPhasedArrayConventionalContextGroup group);
    }
}
