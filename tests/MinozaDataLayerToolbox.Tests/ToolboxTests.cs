/*
 * Tests toolbox utilities: a pool of GPU buffers handed out to named owners, conversion of raw
 * samples to amplitudes, and an INI reader with change notification plus the application-wide
 * AppIni defaults. The pool test traces an acquire, recycle and reacquire cycle. The converter
 * test covers unsigned intervals, signed descriptors and a scaling factor. The INI test writes a
 * temporary file, reads typed values, then rewrites the file and waits for the reload.
 */
using System;
using System.IO;
using System.Threading;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.Data;
using Minoza.DataLayerToolbox.GpuBufferAllocator;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.DataLayerToolbox.Tools;
using Xunit;

namespace Minoza.DataLayerToolbox.Tests
{
    public class ToolboxTests
    {
        [Fact]
        public void GpuBufferPoolHandsOutEachBufferOnce()
        {
            var groups = new[] { new Group { AscanCount = 2, AscanPointCount = 4, TfmColumnCount = 64, TfmPointCountPerColumn = 100 } };
            // With two buffers, a third Acquire returns null rather than waiting or growing the
            // pool.
            var pool = new GpuBufferAllocator.GpuBufferAllocator(groups, bufferCount: 2, cycleCountInBunch: 10);

            var first = pool.Acquire("view");
            var second = pool.Acquire("recorder");
            Assert.NotNull(second);
            Assert.Null(pool.Acquire("third"));
            // TFM capacity is columns × points per column: 64 × 100 = 6400.
            Assert.Equal(6400, first.TfmEndBuffer[0].Capacity);
            // Owner names are kept per buffer in the order the buffers were handed out.
            Assert.Equal(new[] { "view", "recorder" }, pool.CurrentBuffersOwners());

            // Recycle returns the buffer to the pool by itself; releasing it again through the
            // pool, or acquiring through the buffer afterwards, throws InvalidOperationException.
            first.Recycle();
            Assert.Equal(1, pool.AvailableCount);
            Assert.Throws<InvalidOperationException>(() => pool.Release(first));
            Assert.Throws<InvalidOperationException>(() => first.Acquire("late"));
            // The recycled buffer is the one handed out next.
            Assert.Same(first, pool.Acquire("again"));
        }

        [Fact]
        public void SamplesConvertToAmplitudes()
        {
            var unsigned = SampleConverter.CreateNewFromIntervals(new IntInterval(0, 255), new FloatInterval(0, 100));
            // Linear map from 0..255 onto 0..100: 51 / 255 × 100 = 20.
            Assert.Equal(20f, unsigned.ToFloat(51), 4);

            var descriptor = new RawCycleDataBuilder(new[] { new Group { AscanCount = 1, AscanPointCount = 4 } })
                .GetDescriptor().AscanDescriptors.DiscreteMemoryZones[0][0];
            var signed = SampleConverter.CreateNewFromDescriptor(descriptor);
            // The builder's descriptor maps the signed 16-bit maximum, short.MaxValue, to the top
            // of the amplitude range, 100.
            Assert.Equal(100f, signed.ToFloat(short.MaxValue), 3);
            var rectified = new AscanDescriptor { AmplitudeSampleMax = 255, AmplitudeValueMax = 100 };
            // The second argument scales the result: 255 maps to 100, which doubles to 200.
            Assert.Equal(200f, SampleConverter.CreateNewFromDescriptor(rectified, 2).ToFloat(255), 4);
            // The array overload gives the same values as converting each sample on its own.
            Assert.Equal(new[] { signed.ToFloat(-5), signed.ToFloat(0) }, signed.ToFloat(new short[] { -5, 0 }));
        }

        [Fact]
        public void IniFileSettingsAndDefaults()
        {
            string path = Path.Combine(Path.GetTempPath(), $"toolbox-{Guid.NewGuid():N}.ini");
            // Count appears in two sections with different values, and Name is quoted so the
            // reader must strip the quotes.
            File.WriteAllText(path, "; settings\n[Acquisition]\nRate = 1.5\nCount=42\nEnabled=true\nName=\"probe A\"\n[Other]\nCount=7\n");
            try
            {
                using (var ini = new IniFile(path))
                {
                    Assert.Equal(1.5, ini.GetDouble("Acquisition", "Rate"));
                    // Section and key lookups ignore case, so COUNT under acquisition still finds
                    // 42.
                    Assert.Equal(42, ini.GetInt("acquisition", "COUNT"));
                    Assert.True(ini.GetBool("Acquisition", "Enabled"));
                    Assert.Equal("probe A", ini.GetString("Acquisition", "Name"));
                    Assert.Equal(7L, ini.GetLong("Other", "Count"));
                    // A missing key, or a value that does not parse as the requested type, returns
                    // the given default; Name is text, so GetInt gives 9.
                    Assert.Equal(3, ini.GetInt("Acquisition", "Missing", 3));
                    Assert.Equal(9, ini.GetInt("Acquisition", "Name", 9));
                    Assert.False(ini.KeyExists("Other", "Rate"));

                    // Rewriting the file raises Changed, but the reload may land after the event,
                    // so the new value is polled until it shows.
                    using (var changed = new ManualResetEventSlim())
                    {
                        ini.Changed += changed.Set;
                        File.WriteAllText(path, "[Acquisition]\nCount=43\n");
                        Assert.True(changed.Wait(TimeSpan.FromSeconds(10)));
                        Assert.True(SpinWait.SpinUntil(() => ini.GetInt("Acquisition", "Count") == 43, TimeSpan.FromSeconds(10)));
                    }
                }
            }
            finally
            {
                File.Delete(path);
            }

            // No application INI file exists during the test run, so every AppIni read returns its
            // default.
            Assert.False(AppIni.FileExists);
            Assert.Equal(20, AppIni.GetInt("LiveTimings", "SlidingWindow", 20));
            Assert.True(AppIni.GetBool("LiveTimings", "Enabled", true));
        }
    }
}
