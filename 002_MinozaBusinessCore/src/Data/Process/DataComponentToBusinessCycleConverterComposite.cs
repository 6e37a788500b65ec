/*
 * Runs the converters in list order on the same pair of cycles. It reports failure as soon as one
 * converter returns false, and the converters after it do not run. An empty list reports success.
 */
using System.Collections.Generic;
using Minoza.DataComponent;


namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// List of converters
    /// </summary>
    internal class DataComponentToBusinessCycleConverterComposite : List<IDataComponentToBusinessCycleConverter>,
                                                                    IDataComponentToBusinessCycleConverter
    {
        public bool Convert(ICycleData dataLayerCycle, BusinessCycleData businessCycleData)
        {
            foreach (IDataComponentToBusinessCycleConverter converter in this)
            {
                bool conversionResult = converter.Convert(dataLayerCycle, businessCycleData);

                if (!conversionResult)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
