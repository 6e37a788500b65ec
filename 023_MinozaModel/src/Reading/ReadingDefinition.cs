/*
 * Describes how one reading type is presented: its name, description, color, unit type and decimal
 * digit counts, with separate counts for millimetre and inch.
 */
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Reading
{
    public class ReadingDefinition
    {
        public ReadingType Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Color Color { get; set; }
        public UnitType UnitType { get; set; }
        public uint DecimalDigits { get; set; }
        public uint DecimalDigitsMm { get; set; }
        public uint DecimalDigitsInch { get; set; }

        public ReadingDefinition()
        {
        }

        /// <summary>
        /// When omitted, DecimalDigitsMm is 2 and DecimalDigitsInch is 3.
        /// </summary>
        public ReadingDefinition(ReadingType readingType, string name, string description, Color color, UnitType unitType, uint decimalDigits, uint decimalDigitsMm = 2u, uint decimalDigitsInch = 3u)
        {
            Type = readingType;
            Name = name;
            Description = description;
            Color = color;
            UnitType = unitType;
            DecimalDigits = decimalDigits;
            DecimalDigitsMm = decimalDigitsMm;
            DecimalDigitsInch = decimalDigitsInch;
        }

        /// <summary>
        /// Clone passes only six arguments, so the constructor first sets the mm and inch digits to
        /// 2 and 3. The initializer then copies this instance's own values over them.
        /// </summary>
        public ReadingDefinition Clone()
        {
            return new ReadingDefinition(Type, Name, Description, Color, UnitType, DecimalDigits)
            {
                DecimalDigitsMm = DecimalDigitsMm,
                DecimalDigitsInch = DecimalDigitsInch
            };
        }
    }
}
