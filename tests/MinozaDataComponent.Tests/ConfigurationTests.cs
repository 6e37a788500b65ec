/*
 * Exercises the process-configuration types through xUnit facts: shared properties and their
 * change events, the description and string forms of a configuration, cloning from the owning
 * thread, swappable id collections, patch-size and gate validation, and configuration trees that
 * merge two branches into one node. Each fact builds its own objects and checks them only through
 * their public members and events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using Xunit;

namespace Minoza.DataComponent.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void SharedPropertyChangeReachesListeners()
        {
            var property = new SharedProperty<int>(defaultValue: 1);
            // Subscribing List.Add records every value the event passes, in order.
            var seen = new List<int>();
            property.ValueChanged += seen.Add;
            property.Value = 2;
            Assert.Equal(new[] { 2 }, seen);

            var config = new SamplingConfiguration();
            var rates = new List<double>();
            config.AcquisitionRateChanged += rates.Add;
            // The rate is set on a clone, yet the original's event fires and its rate reads 30, so
            // a clone shares its properties with the configuration it came from.
            config.Clone().AcquisitionRate = 30;
            Assert.Equal(new[] { 30.0 }, rates);
            Assert.Equal(30, config.AcquisitionRate);
            // Zero is outside the accepted rate range, and the setter rejects it.
            Assert.Throws<ArgumentOutOfRangeException>(() => config.AcquisitionRate = 0);
        }

        [Fact]
        public void ConfigurationSerializesToItsDescription()
        {
            var config = new SamplingConfiguration { AcquisitionRate = 60 };
            var description = config.GetDescription();
            Assert.Equal("SamplingConfiguration", description.Name);
            // Each data item maps its key to a list of strings; a rate of 60 becomes the single
            // entry "60".
            Assert.Equal(new[] { "60" }, description.DataItems["AcquisitionRate"]);
            Assert.Contains("AcquisitionRate=[60]", config.ToString());

            var output = new OutputConfiguration(new PipelineConnectionQueueConfiguration("queue", PipelineConnectionQueueConfiguration.DequeueFrequency.LowSpeed));
            // An output configuration describes its queue as one nested data item set, whose
            // QueueName entry holds the queue's name.
            Assert.Equal("queue", output.GetDescription().DataItemSets.Single().DataItems["QueueName"].Single());
        }

        [Fact]
        public void CloneOnlyFromTheOwnerThread()
        {
            var config = new SamplingConfiguration();
            Exception error = null;
            // Record.Exception captures what Clone throws on the second thread, so the assertion
            // runs on the test thread after Join.
            var other = new Thread(() => error = Record.Exception(() => config.Clone()));
            other.Start();
            other.Join();
            Assert.IsType<InvalidOperationException>(error);
        }

        [Fact]
        public void SwappedIdReachesFilterButNotSnapshot()
        {
            var ids = IdCollectionFactory.CreateSwappableIdCollection(new uint[] { 1, 2, 3 });
            var before = ids.ReadOnlySnapshot();
            SwappableIdEventArgs change = null;
            ids.FilterChanged += (sender, e) => change = e;

            // Replacing 2 with 9 raises FilterChanged once, carrying both the old and the new id.
            ids.Swap(2, 9);

            Assert.Equal(2u, change.OldId);
            Assert.Equal(9u, change.NewId);
            Assert.True(ids.Contains(9));
            // The snapshot taken before the swap still holds 2, so it does not follow later swaps.
            Assert.True(before.Contains(2));
            // 5 is not in the collection, which now holds 1, 9 and 3.
            Assert.Throws<ArgumentException>(() => ids.Swap(5, 6));
            // Swapping 1 for 3, which is already present, fails as well.
            Assert.Throws<ArgumentException>(() => ids.Swap(1, 3));
        }

        [Fact]
        public void PatchMustHaveMinimumBelowMaximumAndOneEncoderPerAxis()
        {
            var encoders = new[] { new EncoderDefinition { StepCount = 1 }, new EncoderDefinition { StepCount = 1 } };
            // Two-coordinate positions, x from 0 to 10 and y from 0 to 5, match the two encoders
            // one axis each.
            new PatchSize(new Position(0, 0), new Position(10, 5)).Validate(encoders);

            // A minimum x of 3 above a maximum x of 2 fails even with no encoders given.
            Assert.Throws<ArgumentException>(() => new PatchSize(new Position(3, 0), new Position(2, 5)).Validate());
            // One-coordinate positions against two encoders break the one-encoder-per-axis rule.
            Assert.Throws<ArgumentException>(() => new PatchSize(new Position(0), new Position(10)).Validate(encoders));
            Assert.Throws<ArgumentException>(() => new PatchSize(new Position(), new Position()).Validate());
        }

        [Fact]
        public void HardnessDepthContextIdMayEqualItsPositionUserId()
        {
            // The fact passes as long as Validate throws nothing for the equal ids 101 and 101.
            new FindHardnessDepthInBoxGateConfiguration(101, 101, default(ZoneParams)).Validate();
        }

        [Fact]
        public void TreeFindsEachMergedNodeOnceAndWritesXml()
        {
            var queue = new PipelineConnectionQueueConfiguration("queue", PipelineConnectionQueueConfiguration.DequeueFrequency.Live) { Capacity = 4 };
            var tree = new ConfigurationTree(new DataSourceConfiguration(queue)) { DebugName = "dequeuer" };
            var merger = new ConfigurationNode(new SamplingConfiguration { AcquisitionRate = 20 });
            // AddNode and SourceNode.Add both attach under the source node, which is why its Count
            // is 2; the merger node becomes a child of both branches.
            tree.AddNode(new SamplingConfiguration { AcquisitionRate = 5 }).Add(merger);
            tree.SourceNode.Add(new SamplingConfiguration { AcquisitionRate = 10 }).Add(merger);
            merger.Add(new OutputConfiguration(queue));

            Assert.Equal(2, tree.SourceNode.Count);
            var rates = tree.FindAll<SamplingConfiguration>().Select(node => ((SamplingConfiguration)node.Configuration).AcquisitionRate);
            // FindAll walks depth first and yields the merger once: 5, then the merger's 20 below
            // it, then 10, with no second 20 when the other branch reaches the merger again.
            Assert.Equal(new[] { 5.0, 20.0, 10.0 }, rates);
            Assert.Single(tree.FindAll<OutputConfiguration>());

            var xml = System.Xml.Linq.XElement.Parse(tree.ToXmlString());
            Assert.Equal("dequeuer", (string)xml.Attribute("Name"));
            // The merger's second occurrence is written as the single NodeReference instead of
            // being repeated in full.
            Assert.Single(xml.Descendants("NodeReference"));
            // The queue's Capacity of 4 appears as a keyed Item element in the XML.
            Assert.Contains(xml.Descendants("Item"), item => (string)item.Attribute("Key") == "Capacity" && item.Value == "4");
        }
    }
}
