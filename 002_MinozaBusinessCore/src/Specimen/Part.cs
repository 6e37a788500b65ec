/*
 * Abstract base for specimen parts: it owns a material built from a MaterialSetup and an
 * observable, read-only Shape that subclasses fill in. Subclasses also set ShapeForVolumetry and
 * implement the abstract depth, offset, resolution, centroid and defect-surface queries.
 */
using FoundationCLI.Geometry3D;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Specimen
{
    public abstract class Part : IPart
    {
        public static readonly MaterialSetup DefaultMaterial = new MaterialSetup
        {
            Key = "Steel_Mild",
            LongitudinalWaveVelocity = 5890.0,
            ShearWaveVelocity = 3240,
            Density = 7.8,
            LongitudinalWaveAttenuationCoefficient = 0.087,
            ShearWaveAttenuationCoefficient = 0.174,
        };
        /// <summary>
        /// Span used by subclasses for offset ranges along a direction that has no natural limit.
        /// </summary>
        public const double PipeBarDefaultLength = 10000;
        /// <summary>
        /// Length used by subclasses for their volumetric solids.
        /// </summary>
        protected const double LargeValueForVolumetricShape = 1001;
        private readonly MaterialClass _materialClass;
        IMaterialClass IPart.MaterialClass { get { return _materialClass; } }

        private readonly ObservableValue<ISolid> _shape;
        IObservableValue<ISolid> IPart.Shape { get { return _shape; } }

        internal ObservableValue<ISolid> Shape
        {
            get { return _shape; }
        }

        internal MaterialClass MaterialClass
        {
            get { return _materialClass; }
        }

        protected internal ISolid ShapeForVolumetry { get; protected set; }
        protected NotificationLock ShapeNotificationLock { get; private set; }
        protected Part(MaterialSetup material, bool readOnly = true)
        {
            // Created before the shape, because the shape builder receives this lock for its
            // notifications.
            ShapeNotificationLock = new NotificationLock(null);
            // A missing shear-wave velocity falls back to 3240, and HasValue is passed alongside
            // it so the material can tell a given value from the fallback.
            _materialClass = new MaterialClass(
                material.Key, material.Density, material.LongitudinalWaveVelocity, material.ShearWaveVelocity ?? 3240, material.ShearWaveVelocity.HasValue,
                material.LongitudinalWaveAttenuationCoefficient, material.ShearWaveAttenuationCoefficient,
                new NotificationLock(null),
                readOnly);

            // Shape starts as null and read-only from outside; subclasses set it internally once
            // their geometry exists.
            _shape = new ObservableValueBuilder<ISolid>(System.Reflection.MethodBase.GetCurrentMethod().Name)
            {
                NotificationLock = ShapeNotificationLock
            }
                .SetValue((ISolid)null)
                .SetReadOnly(true)
                .BuildResult();
        }

        /// <summary>
        /// The material is unlocked only for the copy. Afterwards the read-only state is restored
        /// to whatever the Key had, and that state is applied to the whole material class.
        /// </summary>
        protected virtual void SetMaterial(IMaterialClass material)
        {
            var materialKeyReadOnlyState = _materialClass.Key.IsReadOnly;
            _materialClass.SetReadOnly(false);
            _materialClass.SetFromMaterial(material);
            _materialClass.SetReadOnly(materialKeyReadOnlyState);
        }

        public abstract double GetDepth();

        public abstract double GetMinimumScanOffset();

        public abstract double GetMaximumScanOffset();

        public abstract double GetMinimumIndexOffset();

        public abstract double GetMaximumIndexOffset();

        public abstract double GetIndexOffsetResolution();

        public abstract double GetScanOffsetResolution();

        public abstract Point GetCentroid();

        public abstract double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters);
    }
}
