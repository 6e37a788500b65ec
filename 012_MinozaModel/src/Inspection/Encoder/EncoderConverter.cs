/*
 * One-way converter that builds a model Encoder around a business encoder. ConvertBack creates a
 * new wrapper on every call. Converting from model to business always throws.
 */
using BaseUtil.Net;
using System;

namespace Minoza.Model.Inspection.Encoder
{
    internal class EncoderConverter : IConverter<Model.Inspection.Encoder.IEncoder, BusinessCore.Mechanical.IEncoder>
    {
        public BusinessCore.Mechanical.IEncoder Convert(Model.Inspection.Encoder.IEncoder value)
        {
            throw new NotSupportedException("Cannot convert IEncoder from model to business.");
        }

        public Model.Inspection.Encoder.IEncoder ConvertBack(BusinessCore.Mechanical.IEncoder value)
        {
            return new Encoder(value);
        }
    }
}
