/*
 * Loads the material catalogue built into MaterialSource, then checks its key count, one entry's
 * velocities and density, and what TryGet returns for an unknown key.
 */
using System.Linq;
using Xunit;

namespace MaterialDataSource.Tests
{
    public class MaterialSourceTests
    {
        [Fact]
        public void ReadsTheEmbeddedCatalogue()
        {
            var source = new MaterialSource();

            var keys = source.GetKeys().ToList();
            Assert.Equal(41, keys.Count);
            Assert.All(keys, key => Assert.True(source.Contains(key)));

            // TryGet returns a pair: Item1 holds the acoustic properties and Item2 the display
            // name.
            Assert.True(source.TryGet("Steel_Mild", out var item, out var error));
            Assert.Null(error);
            Assert.Equal("Steel, mild", item.Item2);
            Assert.Equal(5890, item.Item1.LongitudinalWaveVelocity);
            Assert.True(item.Item1.HasShearVelocity);
            Assert.Equal(3240, item.Item1.ShearWaveVelocity);
            Assert.Equal(7.8, item.Item1.Density);

            // On a miss, item is set to null and error to a message, and no exception is thrown.
            Assert.False(source.TryGet("Unobtainium", out item, out error));
            Assert.Null(item);
            Assert.Equal("Key not found in file", error);
            Assert.False(source.Contains("Unobtainium"));
        }
    }
}
