/*
 * Gathers the display settings that follow the group selection, exposes their properties through
 * one object, and passes setup and business calls on to them. The constructor builds the layout
 * settings from the current group selection and builds the weld, leg and center-line display from
 * the specimen and the group collection. The percentage mode is taken in from outside. Changes to
 * the percentage-mode value or the layout id are turned into a setup-changed event. Dispose undoes
 * both subscriptions and disposes the two objects it created; the percentage mode it was given is
 * not disposed.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Setup;
using Minoza.Model.File;
using Minoza.Model.Layout;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Display
{
    /// <summary>
    /// This class use all the settings linked to the groups
    /// </summary>
    internal sealed class GroupsDependentDisplaySettings : IDisposable
    {
        private readonly PercentageMode _percentageMode;
        private readonly WeldLegAndCenterLineDisplay _weldLegAndCenterLineDisplay;
        /// <summary>
        /// Receives RaiseSetupChangedEvent whenever a watched Value property changes.
        /// </summary>
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

        /// <summary>
        /// Built in the constructor from the current group selection. It is the source of the
        /// layout id, layout selector, group mode and screen mode shown below.
        /// </summary>
        internal LayoutSettings LayoutSettings
        {
            get;
        }

        public IChoiceProperty<LayoutType> LayoutId => LayoutSettings.LayoutId;

        public ILayoutSelector Layout => LayoutSettings.Layout;

        public IChoiceProperty<LayoutGroupMode> LayoutGroupMode => LayoutSettings.LayoutGroupMode;

        public IChoiceProperty<LayoutScreenMode> LayoutScreenMode => LayoutSettings.LayoutScreenMode;

        public INumericProperty<double> PercentageMode => _percentageMode.PercentageModeProperty;

        public IValueProperty<bool> ShowWeld => _weldLegAndCenterLineDisplay.ShowWeld;

        public IValueProperty<bool> ShowLegs => _weldLegAndCenterLineDisplay.ShowLegs;

        public IValueProperty<bool> ShowMultipleLegs => _weldLegAndCenterLineDisplay.ShowMultipleLegs;

        public IValueProperty<bool> ShowCenterLine => _weldLegAndCenterLineDisplay.ShowCenterLine;

        internal GroupsDependentDisplaySettings(IBusinessCore businessCore,
                                                PercentageMode percentageMode,
                                                IInternalGroups groupCollection,
                                                IInternalLayoutSelector layoutSelector,
                                                ISpecimen specimen,
                                                ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            // Only businessCore, percentageMode, groupCollection and layoutSelector are checked
            // for null here.
            businessCore.ThrowIfNull(nameof(businessCore));
            if (percentageMode == null)
            {
                throw new ArgumentNullException(nameof(percentageMode));
            }
            if (groupCollection == null)
            {
                throw new ArgumentNullException(nameof(groupCollection));
            }
            layoutSelector.ThrowIfNull(nameof(layoutSelector));

            _setupChangedEventRaiser = setupChangedEventRaiser;

            LayoutSettings             = new LayoutSettings(groupCollection.CurrentSelection, businessCore, layoutSelector);
            _percentageMode            = percentageMode;
            _weldLegAndCenterLineDisplay = new WeldLegAndCenterLineDisplay(specimen, groupCollection);

            // This subscribes through the PercentageMode property, which reads _percentageMode. It
            // therefore has to run after the assignment above, or it would dereference null.
            PercentageMode.PropertyChanged += OnPercentageModePropertyChanged;
            LayoutSettings.LayoutId.PropertyChanged += OnLayoutIdPropertyChanged;
        }

        public void Dispose()
        {
            // Unsubscribes in the reverse order of the constructor, before the layout settings
            // that own LayoutId are disposed.
            LayoutSettings.LayoutId.PropertyChanged -= OnLayoutIdPropertyChanged;
            PercentageMode.PropertyChanged -= OnPercentageModePropertyChanged;

            _weldLegAndCenterLineDisplay.Dispose();
            LayoutSettings.Dispose();
        }

        internal void AttachToBusiness()
        {
            // Business attach and detach concern only the layout settings. The percentage mode and
            // the weld display are not involved.
            LayoutSettings.AttachToBusiness();
        }

        internal void DetachFromBusiness()
        {
            LayoutSettings.DetachFromBusiness();
        }

        public void ApplySetup(ModelSetup setup)
        {
            if (setup is null)
            {
                // A null setup leaves every setting unchanged.
                return;
            }

            // The layout part is applied before the weld, leg and center-line flags read from the
            // general display section.
            LayoutSettings.ApplySetup(setup);

            _weldLegAndCenterLineDisplay.ApplySetup(setup.GeneralDisplay);
        }

        internal void ExtractSetup(ModelSetup setup)
        {
            // Each choice value is converted into the setup's representation and written into
            // setup.GeneralDisplay, so that section has to exist already.
            setup.GeneralDisplay.CurrentLayout        = LayoutId.Value.Convert();
            setup.GeneralDisplay.LayoutGroupMode      = LayoutGroupMode.Value.Convert();
            setup.GeneralDisplay.LayoutScreenMode     = LayoutScreenMode.Value.Convert();
            setup.GeneralDisplay.PercentageMode       = _percentageMode.ExtractSetup();

            _weldLegAndCenterLineDisplay.ExtractSetup(setup.GeneralDisplay);
        }

        internal void ApplyPercentageModeSetup(ModelSetup setup, bool isTfm)
        {
            // With TFM the percentage is forced to 100 whatever the setup holds. Otherwise the
            // saved value is restored.
            if (isTfm)
            {
                _percentageMode.Set(100d);
            }
            else
            {
                _percentageMode.Set(setup.GeneralDisplay.PercentageMode);
            }
        }

        public void SetPercentageModeWithoutChangingBusiness(double value)
        {
            _percentageMode.Set(value);
        }

        private void OnPercentageModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof(IValueProperty<char>.Value) always yields "Value". The char type argument
            // only names the member, so events for other properties such as read-only status are
            // ignored.
            if (e.PropertyName != nameof(IValueProperty<char>.Value))
            {
                return;
            }

            // Any real value change of the percentage mode marks the setup as changed.
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
            return;
        }

        private void OnLayoutIdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<char>.Value))
            {
                return;
            }


            // Layout id changes are reported the same way as percentage-mode changes.
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
            return;
        }
    }
}
