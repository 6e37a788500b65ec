/*
 * Converts a list of per-range reading-type lists between the setup enum and the reading enum. It
 * keeps the outer and inner order and the length of every list. Each element goes through the
 * matching SetupEnumsConverter.Convert overload. Convert and ConvertBack mirror each other, so a
 * round trip reproduces the shape.
 */
using Minoza.Model.File;
using Minoza.Model.Reading;
using SetupReadingType = Minoza.Model.Setup.Enums.ReadingType;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Tool.Converter
{
    public static class ReadingTypeEnumerableConverter
    {
        public static System.Collections.Generic.List<System.Collections.Generic.List<ReadingType>> Convert(System.Collections.Generic.List<System.Collections.Generic.List<SetupReadingType>> value)
        {
            // A new outer list is always returned. An empty input yields an empty list, while a
            // null input or a null inner list fails in the foreach.
            System.Collections.Generic.List<System.Collections.Generic.List<ReadingType>> convertedValue = new System.Collections.Generic.List<System.Collections.Generic.List<ReadingType>>();
            // rangeCounter always equals the index of the inner list just added, so each element
            // lands in the list that matches its source range. For example, the third source list
            // fills convertedValue[2].
            int rangeCounter = 0;
            foreach (System.Collections.Generic.List<SetupReadingType> rangeReadingTypes in value)
            {
                convertedValue.Add(new System.Collections.Generic.List<ReadingType>());
                foreach (SetupReadingType setupReadingType in rangeReadingTypes)
                {
                    convertedValue[rangeCounter].Add(SetupEnumsConverter.Convert(setupReadingType));
                }
                rangeCounter++;
            }
            return convertedValue;
        }

        public static System.Collections.Generic.List<System.Collections.Generic.List<SetupReadingType>> ConvertBack(System.Collections.Generic.List<System.Collections.Generic.List<ReadingType>> value)
        {
            System.Collections.Generic.List<System.Collections.Generic.List<SetupReadingType>> convertedValue = new System.Collections.Generic.List<System.Collections.Generic.List<SetupReadingType>>();
            int rangeCounter = 0;
            foreach (System.Collections.Generic.List<ReadingType> rangeReadingTypes in value)
            {
                convertedValue.Add(new System.Collections.Generic.List<SetupReadingType>());
                foreach (ReadingType readingType in rangeReadingTypes)
                {
                    convertedValue[rangeCounter].Add(SetupEnumsConverter.Convert(readingType));
                }
                rangeCounter++;
            }
            return convertedValue;
        }
    }
}
