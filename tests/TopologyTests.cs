/*
 * Tests FrameCodeGeneratorBase through ContainerKeepingGenerator, a generator that keeps only the
 * topology items named after its module's containers. The tests cover updating a VPU topology,
 * listing the basic software files for the sample TSM platform, and calling
 * RemoveTopologyItemsWithoutNameReference directly with name lists, a filter, and collections that
 * refuse removal. CreateTopology builds a VpuTopology whose item collection can be made read-only
 * or set to refuse removal. A generator without a module fails validation, and the topology update
 * then throws before changing anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderCore.Topology;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.Topology;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class TopologyTests
    {
        [Fact]
        public void FrameGeneratorKeepsTheTopologyItemsItsModuleNames()
        {
            var generator = new ContainerKeepingGenerator();
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            // The collection is writable and allows removal; "Lin" has no matching container in
            // the sample module.
            VpuTopology topology = CreateTopology(false, true, "General", "Lin", "Channel");

            // Called through the updater interface, as the host calls it.
            Assert.True(((IVpuTopologyUpdater)generator).UpdateVpuTopology(topology));

            // Items with container names survive in their original order; "Lin" is removed.
            Assert.Equal(new[] { "General", "Channel" }, topology.Items.Select(item => item.Name));
        }

        [Fact]
        public void FrameGeneratorListsTheGenericFilesWithoutCopyingThem()
        {
            var generator = new ContainerKeepingGenerator();
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            string targetDirectory = TestEnvironment.NewDirectory();
            generator.CreateModuleView();

            ICodeFileCollection files = generator.StartCodeGeneration(TestEnvironment.TsmPlatform(), targetDirectory);

            // Sample_Board.c comes from the SampleBoard/SampleCc platform section of SampleBsw and
            // the other two from its generic section; the UnknownBoard section adds nothing.
            Assert.Equal(new[] { "Sample_Board.c", "Sample_Lib.c", "Sample_Types.h" }, files.Select(file => file.Name).OrderBy(name => name));
            Assert.All(files, file => Assert.True(file.Exists));
            // Every listed file exists in the target modules folder, yet none was copied into the
            // target directory.
            Assert.All(files, file => Assert.False(File.Exists(Path.Combine(targetDirectory, file.Name))));
        }

        [Theory]
        [InlineData(null, false, "")]
        [InlineData("", false, "")]
        [InlineData(null, true, "FixedDrop")]
        [InlineData("Keep", true, "Keep,FixedDrop")]
        public void RemovesTheUnnamedItemsTheFilterSelects(string namesToKeep, bool skipFixedItems, string expectedNames)
        {
            var generator = new ContainerKeepingGenerator();
            VpuTopology topology = CreateTopology(false, true, "Keep", "Drop", "FixedDrop");
            Func<ITopologyInformationObject, bool> filter = null;
            if (skipFixedItems)
            {
                filter = item => !item.Name.StartsWith("Fixed", StringComparison.Ordinal);
            }

            // A null name list is passed on as null. An empty string is split into an empty array
            // because empty entries are dropped.
            generator.RemoveItems(topology.Items, namesToKeep == null ? null : namesToKeep.Split(',', StringSplitOptions.RemoveEmptyEntries), filter);

            Assert.Equal(expectedNames, string.Join(",", topology.Items.Select(item => item.Name)));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void LeavesAnUnmodifiableCollectionUntouched(bool isReadOnly, bool canRemoveItem)
        {
            var generator = new ContainerKeepingGenerator();
            VpuTopology topology = CreateTopology(isReadOnly, canRemoveItem, "Keep", "Drop");

            generator.RemoveItems(topology.Items, new[] { "Keep" }, null);

            Assert.Equal(new[] { "Keep", "Drop" }, topology.Items.Select(item => item.Name));
        }

        [Fact]
        public void InvalidModuleStopsTheTopologyUpdate()
        {
            var generator = new ContainerKeepingGenerator();
            // No module configuration is added, so there is no module view and ValidateInternal
            // returns false.
            VpuTopology topology = CreateTopology(false, true, "Drop");

            var exception = Assert.Throws<CodeGeneratorException>(() => generator.UpdateVpuTopology(topology));

            Assert.Equal(Resources.CodeGeneration_ValidationFailed, exception.Message);
            // The validation failure stops the update before any item is removed.
            Assert.Equal(new[] { "Drop" }, topology.Items.Select(item => item.Name));
        }

        private static VpuTopology CreateTopology(bool isReadOnly, bool canRemoveItem, params string[] names)
        {
            // The cast makes the sequence typed as the interface that the collection's element
            // type requires.
            var items = names.Select(name => (ITopologyInformationObject)new TopologyItem(name));
            return new VpuTopology(new TopologyInformationCollection<ITopologyInformationObject>(items, isReadOnly, canRemoveItem));
        }

        /// <summary>A frame generator that keeps the topology items named after its module's containers; without a module it is invalid.</summary>
        [CodeGenerationProvider(typeof(SampleModule), TestEnvironment.BasicSoftwareName)]
        private class ContainerKeepingGenerator : FrameCodeGeneratorBase<SampleModule>
        {
            public void RemoveItems(ITopologyInformationCollection<ITopologyInformationObject> items, IEnumerable<string> namesToKeep, Func<ITopologyInformationObject, bool> filter)
            {
                this.RemoveTopologyItemsWithoutNameReference(items, namesToKeep, filter);
            }

            protected override bool UpdateVpuTopologyInternal(IVpuTopology vpuTopology)
            {
                // The names of the module view's containers are the names of the items to keep.
                this.RemoveTopologyItemsWithoutNameReference(vpuTopology.Items, this.ModuleView.Containers.Select(container => container.GetName()));
                return true;
            }

            protected override SampleModule CreateModuleViewInternal()
            {
                // Uses the overload without the throw flag, unlike SampleGenerator.
                return this.Configuration.GetModuleConfigurationByDefinitionReference<SampleModule>(this.Properties.ModuleConfigurationDefinitionReference);
            }

            protected override void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables)
            {
            }

            protected override bool ValidateInternal()
            {
                return this.ModuleView != null;
            }

            protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
            {
                return true;
            }
        }
    }
}
