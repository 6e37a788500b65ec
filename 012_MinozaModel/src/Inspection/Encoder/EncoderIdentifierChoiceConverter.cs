/*
 * Turns a business encoder-identifier choice value into a model choice property, and only in that
 * direction.
 */
using BaseUtil.Net;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.Inspection.Encoder
{
    internal class EncoderIdentifierChoiceConverter : IConverter<IChoiceProperty<Model.Inspection.Encoder.EncoderIdentifier>, IChoiceValue<BusinessCore.Mechanical.EncoderIdentifier>>
    {
        public IChoiceValue<BusinessCore.Mechanical.EncoderIdentifier> Convert(IChoiceProperty<Model.Inspection.Encoder.EncoderIdentifier> value)
        {
            throw new NotSupportedException("Cannot convert IChoiceProperty to IChoiceValue.");
        }

        /// <summary>
        /// Each call builds its own EncoderIdentifierConverter, so the identifier caches belong to
        /// that one property. The property is made externally read-only through the analysis-state
        /// flag.
        /// </summary>
        public IChoiceProperty<Model.Inspection.Encoder.EncoderIdentifier> ConvertBack(IChoiceValue<BusinessCore.Mechanical.EncoderIdentifier> value)
        {
            return PropertyBuilderPool.Instance.GetConvertibleChoicePropertyBuilderInstance<BusinessCore.Mechanical.EncoderIdentifier, Model.Inspection.Encoder.EncoderIdentifier>()
                .SetSourceValue(value)
                .SetConverter(new EncoderIdentifierConverter())
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult();
        }
    }
}
