/*
 * Presents several observable solids as one read-only observable solid whose value is the union of
 * their surfaces. The union is merged on a read and cached. The first read also subscribes to each
 * sub-solid's change event. Any change drops the cache and notifies listeners, so the next read
 * merges again. The transform comes from a getter invoked on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore
{
    internal class TransformableSolidMerged : ITransformableSolid
    {
        private readonly IEnumerable<IObservableValue<ISolid>> _subSolids;
        private readonly Func<IObservableValue<TransformationMatrix>> _tranformGetter;

        /// <summary>
        /// Cached merge result; null means the next read rebuilds it.
        /// </summary>
        private ISolid _solidValue;
        /// <summary>
        /// Set once the sub-solids' change events are hooked, so each handler is added a single
        /// time.
        /// </summary>
        private bool _subSolidEventsRegistered;

        public TransformableSolidMerged(IEnumerable<IObservableValue<ISolid>> solids, Func<IObservableValue<TransformationMatrix>> transformGetter)
        {
            _subSolids = solids;
            _tranformGetter = transformGetter;
            Solid = new ObservableValueBuilder<ISolid>()
                .SetReadOnly(true)
                .SetValue(GetSolid, false)
                .BuildResult($"{nameof(TransformableSolidMerged)}.{nameof(Solid)}");
        }
        
        public ObservableValue<ISolid> Solid { get; }
        IObservableValue<ISolid> ITransformableSolid.Solid
        {
            get { return Solid; }
        }

        public IObservableValue<TransformationMatrix> Transform
        {
            get
            {
                return _tranformGetter();
            }
        }

        /// <summary>
        /// Clears the cache first and notifies after, so the merge is redone on the next read of
        /// the value, listeners' included.
        /// </summary>
        private void SolidValueChanged(object sender, EventArgs e)
        {
            _solidValue = null;
            Solid.NotifyValuePropertyChanged();
        }

        private ISolid GetSolid()
        {
            // Materialised once, so the merge and the subscriptions walk the same list of
            // sub-solids.
            var solids = _subSolids.ToList();

            if (_solidValue == null)
            {
                _solidValue = MergeGeometries(solids.Select(s => s.Value));
            }

            if (!_subSolidEventsRegistered)
            {
                foreach (var subSolid in solids)
                {
                    subSolid.ValueChanged += SolidValueChanged;
                }
                _subSolidEventsRegistered = true;
            }

            return _solidValue;
        }

        private static ISolid MergeGeometries(IEnumerable<ISolid> solids)
        {

            // Null solids are skipped, and every surface must be a Surface or Cast throws.
            // Example: two solids with 3 and 4 surfaces give one list of 7.
            var surfacesLists = solids
                .Where(solid => solid != null)
                .SelectMany(solid => solid.Surfaces)
                .Cast<Surface>()
                .ToList();

            // An empty sequence, only null solids, or solids without surfaces all yield an empty
            // solid instead of a CustomSolid.
            if (surfacesLists.Count <= 0)
            {
                return GeometryUtils.CreateEmptySolid();
            }

            ISolid geometry = new CustomSolid(surfacesLists);

            return geometry;

        }

        public void SetTransformation(TransformationMatrix transformationMatrix)
        {
        }

        public void SetTransformation(double rotationAngleInDegrees, double offsetXInMillimeter, double offsetYInMillimeter,
            double offsetZInMillimeter)
        {

        }

        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {

        }
    }
}
