/*
 * Converts encoder identifiers between the model and business layers. The model number is always
 * the business number plus one, except for Time, which maps to the business time encoder
 * identifier in both directions. Every other conversion is cached per direction, so the same
 * number always returns the same identifier instance.
 */
using BaseUtil.Net;
using System.Collections.Generic;

namespace Minoza.Model.Inspection.Encoder
{
    internal class EncoderIdentifierConverter : IConverter<Model.Inspection.Encoder.EncoderIdentifier, BusinessCore.Mechanical.EncoderIdentifier>
    {
        /// <summary>
        /// Cache for Convert, keyed by the model identifier's number.
        /// </summary>
        private readonly Dictionary<uint, BusinessCore.Mechanical.EncoderIdentifier> _modelUintToBusinessId;
        /// <summary>
        /// Cache for ConvertBack, keyed by the business identifier's number.
        /// </summary>
        private readonly Dictionary<uint, Model.Inspection.Encoder.EncoderIdentifier> _businessUintToModelId;

        public EncoderIdentifierConverter()
        {
            _modelUintToBusinessId = new Dictionary<uint, BusinessCore.Mechanical.EncoderIdentifier>();
            _businessUintToModelId = new Dictionary<uint, Model.Inspection.Encoder.EncoderIdentifier>();
        }

        public BusinessCore.Mechanical.EncoderIdentifier Convert(Model.Inspection.Encoder.EncoderIdentifier value)
        {
            // Time is checked first so that it never goes through the offset arithmetic.
            if (value == Model.Inspection.Encoder.EncoderIdentifier.Time)
            {
                return BusinessCore.Mechanical.EncoderIdentifier.TimeEncoderIdentifier;
            }

            var uintVlaue = value.ToUint();
            if (_modelUintToBusinessId.TryGetValue(uintVlaue, out var identifier))
            {
                return identifier;
            }

            // Model 3 becomes business Create(2). The Add cannot hit a duplicate key, because
            // TryGetValue has just missed.
            identifier = BusinessCore.Mechanical.EncoderIdentifier.Create(uintVlaue - 1);
            _modelUintToBusinessId.Add(uintVlaue, identifier);

            return identifier;
        }

        public Model.Inspection.Encoder.EncoderIdentifier ConvertBack(BusinessCore.Mechanical.EncoderIdentifier value)
        {
            if (value == BusinessCore.Mechanical.EncoderIdentifier.TimeEncoderIdentifier)
            {
                return Model.Inspection.Encoder.EncoderIdentifier.Time;
            }

            var uintVlaue = value.ToUint();
            if (_businessUintToModelId.TryGetValue(uintVlaue, out var identifier))
            {
                return identifier;
            }

            // Business 2 becomes model 3, matching Encoder.CreateEncoderIdentifier.
            identifier = new Model.Inspection.Encoder.EncoderIdentifier(uintVlaue + 1);
            _businessUintToModelId.Add(uintVlaue, identifier);

            return identifier;
        }
    }
}
