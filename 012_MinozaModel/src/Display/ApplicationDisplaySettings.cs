/*
 * Exposes application-wide display choices: the unit system, shared with the Units singleton, a
 * theme choice built locally, and a flag for the scan-plan application. The constructor passes its
 * notification lock to both choice properties it creates.
 */
using System.Linq;

using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;

using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;

namespace Minoza.Model.Display
{
    public class ApplicationDisplaySettings : IApplicationDisplaySettings
    {
        /// <summary>
        /// Reads and writes go straight to Units.Instance, so every instance of this class shares
        /// one unit system.
        /// </summary>
        public BaseUtil.Net.Value.Presentation.IChoiceProperty<UnitSystem> CurrentUnitSystem
        {
            get
            {
                return Units.Instance.CurrentUnitSystem;
            }
            set
            {
                // Only the chosen value is copied; the property object passed in is not kept.
                Units.Instance.CurrentUnitSystem.Value = value.Value;
            }
        }

        public BaseUtil.Net.Value.Presentation.IChoiceProperty<ThemeType> Theme { get; }

        public bool IsScanPlanApp { get; set; }  

        public ApplicationDisplaySettings(INotificationLock notificationLock)
        {
            // This assignment goes through the setter above, so only the wrapped value reaches the
            // singleton, and the debug names below are set on the singleton's property.
            CurrentUnitSystem = new BaseUtil.Net.Value.Presentation.ChoiceProperty<UnitSystem>(Units.Instance.CurrentUnitSystem.ChoiceValue, notificationLock);
            CurrentUnitSystem.DebugInformation.NameSpace = GetType().FullName;
            CurrentUnitSystem.DebugInformation.DebugName = nameof(CurrentUnitSystem);

            BaseUtil.Net.Value.Builder.ChoiceValueBuilder<ThemeType> choiceValueBuilder =
                ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<ThemeType>(DiagnosticSingleton.HandlePropertyLogging);
            
            // All ThemeType members are offered, with Indoor preselected.
            choiceValueBuilder.SetAvailableItemsLocal(
                System.Enum.GetValues(typeof(ThemeType)).Cast<ThemeType>());
            
            choiceValueBuilder.SetValue(ThemeType.Indoor);
            
            BaseUtil.Net.Value.Presentation.Builder.ChoicePropertyBuilder<ThemeType> choicePropertyBuilder =
                PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<ThemeType>(
                    DiagnosticSingleton.HandlePropertyLogging);
            
            choicePropertyBuilder.SetSourceValue(choiceValueBuilder.BuildResult());
            choicePropertyBuilder.NotificationLock = notificationLock;
            Theme = choicePropertyBuilder.BuildResult();

            IsScanPlanApp = false;
        }
    }
}
