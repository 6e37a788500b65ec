using System.Collections.Generic;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Class that contains beam collection
    /// </summary>
    internal class BeamFormation
    {
        private readonly List<Beam> _beams;

        /// <summary>
        /// Gets the beams.
        /// </summary>
        /// <value>The beams.</value>
        public IReadOnlyList<Beam> Beams { get { return _beams;} }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeamFormation"/> class.
        /// </summary>
        /// <param name="beams">The beams.</param>
        public BeamFormation(IReadOnlyList<Beam> beams)
        {
            // A null input is rejected. The beams are copied, so later changes to the caller's
            // list do not show here.
            if (beams == null)
            {
                throw new System.NullReferenceException("Beam collection is null.");
            }

            _beams = new List<Beam>(beams);
        }

    }
}
