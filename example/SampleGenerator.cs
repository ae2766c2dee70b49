using torneTec.CmnEcuConfigBaseServices;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities.CCodeDom;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Example
{
    /// <summary>
    /// The module class of the sample generator: each container is a channel with a counter.
    /// </summary>
    [DefinitionRef(SampleModule.Reference)]
    public class SampleModule : Module
    {
        /// <summary>
        /// The definition reference, defined by <c>BasicSw/Config/Sample.arxml</c>.
        /// </summary>
        public const string Reference = "/torneTec/Sample";

        /// <summary>
        /// Gets the name of the counter variable of a channel.
        /// </summary>
        public static string CounterName(ModuleContainer channel)
        {
            return "Sample_" + channel.GetName() + "_Counter";
        }
    }

    /// <summary>
    /// Generates <c>Sample_generated.h</c> and <c>Sample_generated.c</c>: a counter per channel, counted by <c>Sample_MainFunction</c>.
    /// </summary>
    [CodeGenerationProvider(typeof(SampleModule), SampleGenerator.BasicSoftwareName)]
    public class SampleGenerator : CodeGeneratorBase<SampleModule>
    {
        /// <summary>
        /// The basic software of the generator, configured by <c>BasicSw/Config/SampleBsw.bsw</c>.
        /// </summary>
        public const string BasicSoftwareName = "SampleBsw";

        /// <summary>
        /// Gets the module configuration handed in by the host as a <see cref="SampleModule"/>.
        /// </summary>
        protected override SampleModule CreateModuleViewInternal()
        {
            return this.Configuration.GetModuleConfigurationByDefinitionReference<SampleModule>(this.Properties.ModuleConfigurationDefinitionReference, true);
        }

        /// <summary>
        /// Accepts a module with at least one channel.
        /// </summary>
        protected override bool ValidateInternal()
        {
            return this.ModuleView.Containers.Count > 0;
        }

        /// <summary>
        /// Describes the counter of each channel.
        /// </summary>
        protected override void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables)
        {
            foreach (ModuleContainer channel in this.ModuleView.Containers)
            {
                string name = SampleModule.CounterName(channel);
                variables.Add(new RawVariableDescriptor(name, BaseType.UINT16, name) { Description = "Main function calls of " + channel.GetName() });
            }
        }

        /// <summary>
        /// Writes the header and the source into the output directory.
        /// </summary>
        protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
        {
            var tsm = this.RecentTargetPlatform.DesiredTargetPlatform;
            var header = new SampleHeader(this, this.ModuleView, tsm == null ? "neutral" : tsm.Name);
            this.Save(header);
            this.Save(new SampleSource(this, this.ModuleView, header));
            return true;
        }
    }

    /// <summary>
    /// The generated header: the platform, the channel count, the counters and the main function.
    /// </summary>
    public class SampleHeader : GeneratedHeaderFile
    {
        private readonly SampleModule module;
        private readonly string platformName;

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleHeader"/> class.
        /// </summary>
        public SampleHeader(ICodeGenerator generator, SampleModule module, string platformName)
            : base("Sample", generator)
        {
            this.module = module;
            this.platformName = platformName;
            this.Description = "Declares the channel counters of " + module.GetName() + ".";
        }

        /// <summary>
        /// Fills in the header.
        /// </summary>
        protected override void OnFileSaving()
        {
            CCodeHeaderFile file = this.GeneratedCodeFile;
            file.Includes.Add(new CCodeIncludeStatement("Sample_Lib.h"));
            file.AddDefine("SAMPLE_PLATFORM", "\"" + this.platformName + "\"", "The platform the code is generated for.");
            file.AddDefine("SAMPLE_CHANNEL_COUNT", this.module.Containers.Count);
            foreach (ModuleContainer channel in this.module.Containers)
            {
                file.AddVariable(SampleModule.CounterName(channel), CCodeBaseType.UInt16);
            }

            file.AddFunction("Sample_MainFunction").Style = CCodeFunctionStyle.StrictAnsi;
        }
    }

    /// <summary>
    /// The generated source: the counters and the main function counting them with the basic software's <c>SampleLib_Count</c>.
    /// </summary>
    public class SampleSource : GeneratedSourceFile
    {
        private readonly SampleModule module;
        private readonly SampleHeader header;

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleSource"/> class.
        /// </summary>
        public SampleSource(ICodeGenerator generator, SampleModule module, SampleHeader header)
            : base("Sample", generator)
        {
            this.module = module;
            this.header = header;
            this.Description = "Defines and counts the channel counters of " + module.GetName() + ".";
            this.Dependencies.Add(header);
        }

        /// <summary>
        /// Fills in the source.
        /// </summary>
        protected override void OnFileSaving()
        {
            CCodeSourceFile file = this.GeneratedCodeFile;
            CCodeHeaderFile headerFile = this.header;
            file.Includes.Add(new CCodeIncludeStatement(headerFile.FileName));
            CCodeFunctionDefinitionStatement mainFunction = file.AddFunction("Sample_MainFunction");
            foreach (ModuleContainer channel in this.module.Containers)
            {
                CCodeVariableReferenceExpression counter = file.AddVariable(SampleModule.CounterName(channel), CCodeBaseType.UInt16).SetInitValue(0);
                mainFunction.AddFunctionCall("SampleLib_Count", counter.AddressOf());
            }
        }
    }
}
