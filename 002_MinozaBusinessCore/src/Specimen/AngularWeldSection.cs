/*
 * Models a weld section that adds a bounded angle, from 0 to 74.9 degrees, to the height handled
 * by the WeldSection base. Both public constructors lead to the internal one, which passes the
 * height and its maximum to the base and builds the angle as a bounded value whose getter and
 * setter delegates work on the _angleValue field. A write through that value goes to SetAngle,
 * which stores it and calls UpdateWeldGeometry. ExtractSetup takes a snapshot of the current
 * height and angle, and the copy constructor rebuilds a section from such a snapshot.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Specimen
{
    public class AngularWeldSection : WeldSection, IAngularWeldSection
    {
        #region Static Members

        public const double MinimalAngle = 0.0;
        public const double MaximalAngle = 74.9;

        /// <summary>
        /// Shared default with zero height and zero angle; the constructors only read its two
        /// values and never change it.
        /// </summary>
        public static readonly AngularWeldSectionSetup DefaultAngularWeldSection = new AngularWeldSectionSetup
        {
            Height = 0.0,
            Angle = 0.0
        };

        #endregion

        #region Private Members

        private double _angleValue;
        private readonly BoundedValue<double> _angle;

        #endregion

        #region Properties

        IBoundedValue<double> IAngularWeldSection.Angle
        {
            get { return _angle; }
        }

        internal BoundedValue<double> Angle
        {
            get { return _angle; }
        }

        #endregion

        #region Constructor

        public AngularWeldSection(double maximalHeight = 100.0, bool heightReadonly = true, bool angleReadonly = true)
            : this(DefaultAngularWeldSection, maximalHeight, heightReadonly, angleReadonly)
        {
        }

        /// <summary>
        /// The source's current height and angle are copied through ExtractSetup, and its height
        /// maximum becomes the new maximum. The read-only flags are not copied; they come from the
        /// arguments. A null source makes weldSection.Height throw NullReferenceException.
        /// </summary>
        public AngularWeldSection(IAngularWeldSection weldSection, bool heightReadonly = true, bool angleReadonly = true)
            : this(ExtractSetup(weldSection), weldSection.Height.Maximum, heightReadonly, angleReadonly)
        {

        }


        internal AngularWeldSection(AngularWeldSectionSetup angularWeldSectionSetup, double maximalHeight, bool heightReadonly, bool angleReadonly)
            : base(new WeldSectionSetup { Height = angularWeldSectionSetup.Height }, maximalHeight, heightReadonly)
        {
            // Set before the angle is built, so the getter delegate returns the setup angle from
            // the start.
            _angleValue = angularWeldSectionSetup.Angle;
            var angleBuilder = new BoundedValueBuilder<double>();

            _angle = angleBuilder.SetValue(() => _angleValue, SetAngle)
                                 .SetFullBoundary(MinimalAngle, MaximalAngle)
                                 .SetReadOnly(angleReadonly)
                                 .SetUnitType(UnitType.Degree)
                                 .BuildResult();
        }

        #endregion

        #region Private Methods

        private void SetAngle(double angle)
        {
            // The field is written before UpdateWeldGeometry runs, so anything that reads the
            // angle during that update sees the new value.
            _angleValue = angle;
            UpdateWeldGeometry();
        }

        #endregion

        #region Public Methods

        public AngularWeldSectionSetup ExtractSetup()
        {
            return ExtractSetup(this);
        }

        internal static AngularWeldSectionSetup ExtractSetup(IAngularWeldSection angularWeldSection)
        {
            // A null section yields a null setup instead of throwing.
            if (angularWeldSection == null)
            {
                return null;
            }
            return new AngularWeldSectionSetup
            {
                Height = angularWeldSection.Height.Value,
                Angle = angularWeldSection.Angle.Value
            };
        }

        #endregion
    }
}
