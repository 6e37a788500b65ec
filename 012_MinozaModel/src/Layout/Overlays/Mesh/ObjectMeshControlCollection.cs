/*
 * Groups three mesh overlays (specimen dimensions, the selected scan-area limit and the scan-area
 * surface) so that one object can bind them to a scan plan configuration together. The constructor
 * creates each indicator once and adds it to a fixed list, and later configurations rebind the
 * same instances. Binding hands each indicator its part of the configuration and subscribes to the
 * four limit values of the data area, so a change to any of them refreshes the limit and surface
 * indicators. The caller must forward specimen changes and scan-axis orientation changes through
 * the two On methods.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Specimen;

namespace Minoza.Model.Layout.Overlays.Mesh
{
    internal sealed class ObjectMeshControlCollection : IDisposable
    {
        private readonly List<IObjectMeshControl> _controls;
        private readonly SpecimenDimensionIndicator _specimenDimensionIndicator;
        private readonly ScanAreaParameterIndicator _scanAreaParameterIndicator;
        private readonly ScanAreaSurfaceIndicator _scanAreaSurfaceIndicator;
        
        private IDataAreaWithPlayback _dataArea;
        private bool _isDisposed = false;

        /// <summary>
        /// The constructor fixes the order: specimen dimensions, then scan-area parameter, then
        /// scan-area surface.
        /// </summary>
        public IReadOnlyList<IObjectMeshControl> Controls => _controls;

        /// <summary>
        /// These expose the indicators through their updater interfaces, so callers can pass the
        /// selected parameter without reaching into the list.
        /// </summary>
        public ISpecimenParameterUpdater SpecimenParameterUpdater => _specimenDimensionIndicator;
        public IScanAreaParameterUpdater ScanAreaParameterUpdater => _scanAreaParameterIndicator;

        public ObjectMeshControlCollection()
        {
            _controls = new List<IObjectMeshControl>();
            _specimenDimensionIndicator = new SpecimenDimensionIndicator();
            _scanAreaParameterIndicator = new ScanAreaParameterIndicator();
            _scanAreaSurfaceIndicator = new ScanAreaSurfaceIndicator();
            
            _controls.Add(_specimenDimensionIndicator);
            _controls.Add(_scanAreaParameterIndicator);
            _controls.Add(_scanAreaSurfaceIndicator);
        }
        
        public void BindToConfiguration(IScanPlanConfiguration scanPlanConfiguration, SceneType sceneType, Perspective perspective)
        {
            // This is stored before RegisterToEvents runs, because the subscription reads this
            // field; a null data area attaches no handlers.
            _dataArea = scanPlanConfiguration.GlobalPatch.BusinessDataAreaWithPlayback;
            _specimenDimensionIndicator.BindToConfiguration(
                scanPlanConfiguration.Specimen, 
                scanPlanConfiguration.DisplaySettings.UnitSystem.Value, 
                perspective);
            _scanAreaParameterIndicator.BindToConfiguration(
                scanPlanConfiguration.Specimen,
                scanPlanConfiguration.GlobalPatch.BusinessDataAreaWithPlayback,
                scanPlanConfiguration.DisplaySettings.UnitSystem.Value,
                perspective);
            _scanAreaSurfaceIndicator.BindToConfiguration(
                sceneType,
                scanPlanConfiguration.GlobalPatch.BusinessDataAreaWithPlayback,
                scanPlanConfiguration.Specimen, 
                perspective);
            // Each bind subscribes again, so every bind must be paired with an unbind to avoid
            // duplicate handlers; clearing the flag afterwards lets the next unbind run.
            RegisterToEvents();
            _isDisposed = false;
        }

        public void UnbindFromConfiguration()
        {
            // The flag makes unbinding run at most once per bind, so calling Dispose after an
            // explicit unbind does nothing.
            if (_isDisposed)
            {
                return;
            }
            // Handlers are removed before _dataArea is cleared, because the removal has to target
            // the same value objects they were added to.
            UnregisterFromEvents();
            _specimenDimensionIndicator.UnbindFromConfiguration();
            _scanAreaParameterIndicator.UnbindFromConfiguration();
            _scanAreaSurfaceIndicator.UnbindFromConfiguration();
            _dataArea = null;
            _isDisposed = true;
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void SetPerspective(Perspective perspective)
        {
            _specimenDimensionIndicator.SetPerspective(perspective);
            _scanAreaParameterIndicator.SetPerspective(perspective);
            _scanAreaSurfaceIndicator.SetPerspective(perspective);
        }

        public void OnSpecimenChanged()
        {
            _specimenDimensionIndicator.Update();
        }

        /// <summary>
        /// Only the surface indicator is refreshed here; the parameter indicator picks up the axis
        /// orientation on its next Update.
        /// </summary>
        public void OnIsScanAxisHorizontalChanged()
        {
            _scanAreaSurfaceIndicator.Update();
        }

        private void RegisterToEvents()
        {
            if (_dataArea != null)
            {
                _dataArea.ScanStart.ValueChanged += OnScanAreaChanged;
                _dataArea.ScanEnd.ValueChanged += OnScanAreaChanged;
                _dataArea.IndexStart.ValueChanged += OnScanAreaChanged;
                _dataArea.IndexEnd.ValueChanged += OnScanAreaChanged;
            }
        }

        private void UnregisterFromEvents()
        {
            if (_dataArea != null)
            {
                _dataArea.ScanStart.ValueChanged -= OnScanAreaChanged;
                _dataArea.ScanEnd.ValueChanged -= OnScanAreaChanged;
                _dataArea.IndexStart.ValueChanged -= OnScanAreaChanged;
                _dataArea.IndexEnd.ValueChanged -= OnScanAreaChanged;
            }
        }
        
        /// <summary>
        /// A change to any single limit rebuilds both scan-area meshes; the specimen dimension
        /// indicator is not touched.
        /// </summary>
        private void OnScanAreaChanged(object sender, EventArgs e)
        {
            _scanAreaParameterIndicator.Update();
            _scanAreaSurfaceIndicator.Update();
        }
    }
}
