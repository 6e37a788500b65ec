using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    ///     Conventional transducer.
    /// </summary>
    [Serializable]
    public class ConventionalTransducer : Transducer, IConventionalTransducer
    {
        /// <summary>
        ///     Gets the rectangular element.
        /// </summary>
        IConventionalRectangularElement IConventionalTransducer.RectangularElement { get { return RectangularElement; } }

        /// <summary>
        ///     Gets the round element.
        /// </summary>
        IConventionalRoundElement IConventionalTransducer.RoundElement { get { return RoundElement; } }

        /// <summary>
        ///     Gets or sets the rectangular element.
        /// </summary>
        public ConventionalRectangularElement RectangularElement { get; set; }

        /// <summary>
        ///     Gets or sets the round element.
        /// </summary>
        public ConventionalRoundElement RoundElement { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalTransducer"/> class.
        /// </summary>
        public ConventionalTransducer()
        {

        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalTransducer"/> class.
        /// </summary>
        /// <param name="transducer">The transducer model.</param>
        public ConventionalTransducer(IConventionalTransducer transducer)
            : base(transducer)
        {
            // The round and rectangular elements are copied independently, and either may be null.
            RectangularElement = transducer.RectangularElement == null ? null : new ConventionalRectangularElement(transducer.RectangularElement);
            RoundElement = transducer.RoundElement == null ? null : new ConventionalRoundElement(transducer.RoundElement);
        }

        public bool Equals(IConventionalTransducer other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model, series and identifier use string equality, and the frequency uses the default
            // approximate tolerance.
            return
                Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(UserDefinedIdentifier, other.UserDefinedIdentifier) &&
                Comparison.AreApproximatelyEqual(InspectionFrequency, other.InspectionFrequency) &&
                Equals(RectangularElement, other.RectangularElement) &&
                Equals(RoundElement, other.RoundElement);
        }

        public bool Equals(ConventionalTransducer other)
        {
            return Equals((IConventionalTransducer)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalTransducer);
        }

        public override int GetHashCode()
        {
            // The frequency is left out of the hash because Equals compares it approximately.
            return (((((Model != null ? Model.GetHashCode() : 0)) * 397 ^
                (Serie != null ? Serie.GetHashCode() : 0)) * 397 ^
                (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0)) * 397 ^
                (RectangularElement != null ? RectangularElement.GetHashCode() : 0)) * 397 ^
                (RoundElement != null ? RoundElement.GetHashCode() : 0);
        }
    }
}
