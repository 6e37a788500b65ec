/*
 * Checks that the business setup and the model setup describe the same number of devices, and
 * records DeviceQuantityMismatch in the given result when they differ. A missing setup or a
 * missing device list counts as zero devices, so two absent setups compare equal. Example: a
 * business setup with two devices against a model setup with one adds the mismatch.
 */
using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;

namespace Minoza.Model.Validation
{
    internal static class GlobalSetupValidation
    {
        public static void ValidateSetups(BusinessSetup businessSetup, ModelSetup modelSetup, ValidationResult validationResult)
        {
            ValidateDeviceQuantity(businessSetup, modelSetup, validationResult);
        }

        private static void ValidateDeviceQuantity(BusinessSetup businessSetup, ModelSetup modelSetup, ValidationResult validationResult)
        {
            var businessDeviceQuantity = GetBusinessDeviceQuantity(businessSetup);
            var modelDeviceQuantity = GetModelDeviceQuantity(modelSetup);

            if (businessDeviceQuantity != modelDeviceQuantity)
            {
                validationResult.Add(ValidationType.DeviceQuantityMismatch);
            }
        }

        /// <summary>
        /// Counts without failing: a null setup or a null list gives 0.
        /// </summary>
        private static int GetBusinessDeviceQuantity(BusinessSetup businessSetup)
        {
            if (businessSetup == null)
            {
                return 0;
            }

            if (businessSetup.DeviceSetups == null)
            {
                return 0;
            }

            return businessSetup.DeviceSetups.Count;
        }

        private static int GetModelDeviceQuantity(ModelSetup modelSetup)
        {
            if (modelSetup == null)
            {
                return 0;
            }

            if (modelSetup.DeviceSetups == null)
            {
                return 0;
            }

            return modelSetup.DeviceSetups.Count;
        }
    }
}
