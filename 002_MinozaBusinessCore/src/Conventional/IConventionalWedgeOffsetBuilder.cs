using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Interface to implement by builders that create wedges offsets.
    /// </summary>
    public interface IConventionalWedgeOffsetBuilder
    {  
        /// <summary>
        /// Gets the wedge's offset at the primary position
        /// </summary>
        IBoundedValue<double> Primary { get; }

        /// <summary>
        /// Gets the  wedge's offset at the secondary position
        /// </summary>
        IBoundedValue<double> Secondary { get; }

        /// <summary>
        /// Gets the wedge's offset at the tertiary position
        /// </summary>
        IBoundedValue<double> Tertiary { get; }
        
		/// <summary>
		/// Resets accessors to their initial values.
		/// </summary>
		void Reset();

		/// <summary>
		/// Initializes properties with the provided transducer's values.
		/// </summary>
		void Initialize(IConventionalWedgeOffset offset);

		/// <summary>
		/// Builds a new IConventionalWedgeOffset from the validations done by each accessor.
		/// </summary>
		ConventionalWedgeOffset BuildResult();
    }
}
