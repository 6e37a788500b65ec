using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Tool;
using System;
using InspectionType = Minoza.Model.Inspection.InspectionType;

namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    /// <summary>
    /// Records an inspection type choice when the restorer is created so it can be written back
    /// later.
    /// </summary>
    internal class InspectionTypeRestorer : IStateRestorer
    {
        public InspectionTypeRestorer(IChoiceValue<InspectionType> inspectionTypeProperty)
        {
            if (inspectionTypeProperty == null)
            {
                throw new ArgumentNullException("inspectionTypeProperty");
            }

            _inspectionTypeProperty = inspectionTypeProperty;
            // The value at construction time is the one that Restore sets again, however often
            // Restore is called.
            _inspectionTypeToRestore = _inspectionTypeProperty.Value;
        }

        public void Restore()
        {
            _inspectionTypeProperty.Value = _inspectionTypeToRestore;
        }

        private readonly IChoiceValue<InspectionType> _inspectionTypeProperty;
        private readonly InspectionType _inspectionTypeToRestore;
    }
}
