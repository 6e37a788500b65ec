/*
 * Checks conversion between two revisions of a small setup model by reflection. Foo goes from R0
 * to R1 through a registered converter class, whose Convert method receives a handler for the
 * nested members. A converter method of the wrong shape, and a request between two unrelated basic
 * types, are each refused with an exception.
 */
using System;
using System.Collections.Generic;
using Minoza.SetupHistoryConverter;
using Xunit;

namespace Tests.V1_0R0
{
    // Kept in a property, as R28's setup classes keep their values; the next revision has a field.
    public class Inner { public int Count { get; set; } }
    /// <summary>
    /// R0 keeps the size in Size; R1 names it SizeInMm, and the converter multiplies it by 10.
    /// </summary>
    public class Foo { public string Name; public int Size; public Inner Inner; public List<Inner> Items; }
}

namespace Tests.V1_0R1
{
    public class Inner { public int Count; }
    /// <summary>
    /// Added has no counterpart in R0, so it keeps its default of 0.
    /// </summary>
    public class Foo { public string Name; public int SizeInMm; public Inner Inner; public List<Inner> Items; public double Added; }

    public static class Converter
    {
        /// <summary>
        /// Convert takes the source and the handler. The handler converts Inner and the Items list
        /// by reflection from the R0 type to the R1 type it is given, including Inner's change from
        /// a property to a field.
        /// </summary>
        public static Foo Convert(V1_0R0.Foo source, ReflectionConverter.AutomaticConvertHandler handler)
        {
            return new Foo
            {
                Name = source.Name,
                SizeInMm = source.Size * 10,
                Inner = (Inner)handler(source.Inner, typeof(V1_0R0.Inner), typeof(Inner)),
                Items = (List<Inner>)handler(source.Items, typeof(List<V1_0R0.Inner>), typeof(List<Inner>))
            };
        }
    }

    public static class BadConverter
    {
        /// <summary>
        /// This Convert has no handler parameter, which is the shape that makes the conversion
        /// throw ArgumentException.
        /// </summary>
        public static Foo Convert(V1_0R0.Foo source) => null;
    }
}

namespace Tests
{
    public class ReflectionConverterTests
    {
        [Fact]
        public void ConvertsThroughConversionClassAndReflection()
        {
            var source = new V1_0R0.Foo { Name = "a", Size = 3, Inner = new V1_0R0.Inner { Count = 2 },
                Items = new List<V1_0R0.Inner> { new V1_0R0.Inner { Count = 5 } } };
            // The TypeConverter ties the R0 and R1 Foo types to the class that holds the Convert
            // method.
            var converters = new[] { new TypeConverter(typeof(V1_0R0.Foo), typeof(V1_0R1.Foo), typeof(V1_0R1.Converter)) };

            var result = (V1_0R1.Foo)ReflectionConverter.Convert(typeof(V1_0R0.Foo), typeof(V1_0R1.Foo), source, converters);

            Assert.Equal("a", result.Name);
            // Size 3 becomes 3 × 10 = 30, while Inner's 2 and the single item's 5 come through the
            // handler.
            Assert.Equal(30, result.SizeInMm);
            Assert.Equal(2, result.Inner.Count);
            Assert.Equal(5, Assert.Single(result.Items).Count);
            Assert.Equal(0.0, result.Added);
        }

        [Fact]
        public void RejectsConversionMethodOfWrongShape()
        {
            var converters = new[] { new TypeConverter(typeof(V1_0R0.Foo), typeof(V1_0R1.Foo), typeof(V1_0R1.BadConverter)) };

            Assert.Throws<ArgumentException>(() =>
                ReflectionConverter.Convert(typeof(V1_0R0.Foo), typeof(V1_0R1.Foo), new V1_0R0.Foo(), converters));
        }

        [Fact]
        public void RefusesDifferentBasicTypes()
        {
            // No converter is registered from int to string, and the call throws
            // NotSupportedException instead of converting.
            Assert.Throws<NotSupportedException>(() =>
                ReflectionConverter.Convert(typeof(int), typeof(string), 1, new List<TypeConverter>()));
        }
    }
}
