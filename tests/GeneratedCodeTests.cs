/*
 * Tests how generated C files are built, saved and written. BuildingGenerator runs a given build
 * action as its generation step. Generate adds a module, validates and runs that step for the TSM
 * platform, and the returned descriptors list the saved files in save order, followed by the
 * copied generic files. Other tests build CCode DOM files directly and compare the exact C text
 * from CCodeDirectFormatter, including indentation and blank lines. SaveFile resolves a file's
 * dependencies transitively before saving, and one test checks that this walk visits each file
 * once through shared files and cycles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeFormatters;
using torneTec.Common.CCodeDom.CCodeMembers;
using torneTec.Veos.Common.Libraries.BuilderCore.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities.CCodeDom;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class GeneratedCodeTests
    {
        [Fact]
        public void GeneratorSavesHeaderAndSourceAsCAndListsThemWithTheirDependencies()
        {
            string directory = TestEnvironment.NewDirectory();
            // g is the generator itself, so the build can create files owned by it and save them.
            var generator = new BuildingGenerator(g =>
            {
                var header = new Header("Sample", g) { Description = "Sample interface" };
                // h is the C view of header; includes, variables and functions added through it
                // end up in the saved file.
                CCodeHeaderFile h = header;
                h.Includes.Add(new CCodeIncludeStatement("Sample_Types.h"));
                h.AddVariable("Sample_Counter", CCodeBaseType.UInt16);
                h.AddFunction("Sample_Init").AddParameter("uint8", "mode");
                // Saved as Sample_generated.h: the generated file types add _generated to the
                // given name.
                g.SaveFile(header);

                var source = new Source("Sample", g);
                CCodeSourceFile s = source;
                s.Includes.Add(new CCodeIncludeStatement("Sample_generated.h"));
                // SetInitValue makes the definition read uint16 Sample_Counter = 0;.
                var counter = s.AddVariable("Sample_Counter", CCodeBaseType.UInt16).SetInitValue(0);
                var init = s.AddFunction("Sample_Init");
                init.AddParameter("uint8", "mode");
                // Assign on the variable gives the statement Sample_Counter = mode;.
                init.Statements.Add(counter.Assign(CCodeDomExtensions.CreateVariable("mode")));
                g.SaveFile(source);
            });

            List<ICodeFileDescriptor> files = Generate(generator, directory);

            string header = Read(directory, "Sample_generated.h");
            // Versions and the time stamp vary, so they are matched by pattern; the banner closes
            // with 79 asterisks and a slash before the include guard.
            Assert.Matches(
                @"\n \* File:        Sample_generated\.h\n \* Generator:   VEOS CodeGenerationBase [\d.]+, code generator SampleBsw [\d.]+, generated on [\d-]+ [\d:]+\n"
                + @" \* Description: Sample interface\n \* Copyright \(c\) " + DateTime.Now.Year + @" torneTec\. All rights reserved\.\n \*{79}/\n\n#ifndef",
                header);
            // The guard name is the upper-cased file name with the dot replaced:
            // Sample_generated.h gives SAMPLE_GENERATED_H.
            Assert.EndsWith(
                "*/\n\n#ifndef SAMPLE_GENERATED_H\n#define SAMPLE_GENERATED_H\n\n/* Includes */\n#include \"Sample_Types.h\"\n\n/* Variable declarations */\n"
                + "extern uint16 Sample_Counter;\n\n/* Function declarations */\nvoid Sample_Init(uint8 mode);\n\n#endif /* SAMPLE_GENERATED_H */\n",
                header);
            string source = Read(directory, "Sample_generated.c");
            // Sources get no guard, and statements are indented by four spaces.
            Assert.EndsWith(
                "*/\n\n/* Includes */\n#include \"Sample_generated.h\"\n\n/* Variable definitions */\nuint16 Sample_Counter = 0;\n\n"
                + "/* Function definitions */\nvoid Sample_Init(uint8 mode)\n{\n    Sample_Counter = mode;\n}\n\n",
                source);

            // Saved files come first in save order, then the copied generic files: the two neutral
            // ones and the TSM board file.
            Assert.Equal(new[] { "Sample_generated.h", "Sample_generated.c", "Sample_Types.h", "Sample_Lib.c", "Sample_Board.c" }, files.Select(file => file.Name));
            Assert.All(files, file => Assert.Equal(directory, file.Path));
            // The header's dependency is its include, held by name only; the source depends on
            // Sample_generated.h by its include name, not by the full path of the saved header.
            Assert.Equal(new[] { "Sample_Types.h" }, files[0].Dependencies.Select(file => file.FullPath));
            Assert.Equal(new[] { "Sample_generated.h" }, files[1].Dependencies.Select(file => file.FullPath));
        }

        [Fact]
        public void ModulesAreSavedAsSourceAndHeaderWithTheDependenciesOfBothAndOfTheirDependencies()
        {
            string directory = TestEnvironment.NewDirectory();
            var generator = new BuildingGenerator(g =>
            {
                var header = new Header("Sample", g);
                ((CCodeHeaderFile)header).Includes.Add(new CCodeIncludeStatement("Sample_Types.h"));
                g.SaveFile(header);

                var channel = new CodeModule("Channel", g);
                CCodeModule module = channel;
                module.HeaderFile.Includes.Add(new CCodeIncludeStatement("Std_Types.h"));
                module.SourceFile.Includes.Add(new CCodeIncludeStatement("Channel_generated.h"));
                // An object dependency on the saved header, in addition to the two include
                // statements.
                channel.Dependencies.Add(header);
                g.SaveFile(channel);

                // A plain CCodeModule is saved without _generated, as Plain.c and Plain.h, with
                // the list passed to SaveModule.
                var plain = new CCodeModule("Plain");
                plain.SourceFile.AddFunction("Plain_Run");
                g.SaveModule(plain, new List<ICodeFile> { header });
            });

            List<ICodeFileDescriptor> files = Generate(generator, directory);

            // Order: the header, then Channel's source before its header, then Plain's source and
            // header; Take(5) leaves out the generic files that follow.
            Assert.Equal(new[] { "Sample_generated.h", "Channel_generated.c", "Channel_generated.h", "Plain.c", "Plain.h" }, files.Take(5).Select(file => file.Name));
            string headerPath = Path.Combine(directory, "Sample_generated.h");
            // Both Channel files get the union of the module's includes, the header's full path
            // and, through that header, its include Sample_Types.h, sorted ordinally.
            string[] channelDependencies = { headerPath, "Channel_generated.h", "Sample_Types.h", "Std_Types.h" };
            Assert.All(files.Skip(1).Take(2), file => Assert.Equal(channelDependencies, file.Dependencies.Select(dependency => dependency.FullPath).OrderBy(name => name, StringComparer.Ordinal)));
            // Plain's files get only the list passed in; unlike for Channel, the header's own
            // include is not added.
            Assert.All(files.Skip(3).Take(2), file => Assert.Equal(new[] { headerPath }, file.Dependencies.Select(dependency => dependency.FullPath)));
            Assert.Contains("\n#include \"Std_Types.h\"\n", Read(directory, "Channel_generated.h"));
            Assert.Contains("\n#include \"Channel_generated.h\"\n", Read(directory, "Channel_generated.c"));
            // A plain module has no Description line, and a function without parameters is defined
            // with (void).
            Assert.Matches(@"\n \* Generator:   VEOS CodeGenerationBase [^\n]+\n \*{79}/\n\n/\* Function definitions \*/\nvoid Plain_Run\(void\)\n", Read(directory, "Plain.c"));
        }

        [Theory]
        [InlineData("Plain.c")]
        [InlineData("Sample_generated.h")]
        public void FileThatCannotBeWrittenIsReportedAndStopsTheGeneration(string fileName)
        {
            string directory = TestEnvironment.NewDirectory();
            // A directory with the file's name is created, so writing that file fails.
            Directory.CreateDirectory(Path.Combine(directory, fileName));
            var generator = new BuildingGenerator(g =>
            {
                // Plain.c is saved first and Sample_generated.h second, so the two cases fail at
                // the first and at the second save.
                g.SaveModule(new CCodeModule("Plain"), null);
                g.SaveFile(new Header("Sample", g));
            });

            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            ITargetPlatform platform = TestEnvironment.TsmPlatform();

            CodeGeneratorUtilityException exception = null;
            string output = TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorUtilityException>(() => generator.StartCodeGeneration(platform, directory)));

            // The exception names only the file, not its full path.
            Assert.Equal("The code file '" + fileName + "' could not be written.", exception.Message);
            Assert.Contains("Error CodeGenerationBase #99.1545.4 (FileAccessFailedMessage): file '" + fileName + "' Please contact the support.", output);
            // A second run into the same directory is expected to fail the same way; its output is
            // captured to keep it out of the test log.
            TestEnvironment.CaptureOutput(() => Assert.Throws<CodeGeneratorUtilityException>(() => generator.StartCodeGeneration(platform, directory)));
        }

        [Fact]
        public void DependenciesAreDeterminedOnceEachThroughSharedFilesAndCycles()
        {
            var shared = new CodeFileDescriptor("Shared.h", "include");
            var top = new CodeFileDescriptor("Top.h", "include");
            // Top depends on First and Second, and each of those depends on Shared.
            foreach (string name in new[] { "First.h", "Second.h" })
            {
                var descriptor = new CodeFileDescriptor(name, "include");
                descriptor.Dependencies.Add(shared);
                top.Dependencies.Add(descriptor);
            }

            // Shared is reached twice but listed once, and Top itself is not listed.
            Assert.Equal(new[] { "First.h", "Second.h", "Shared.h" }, top.ToCodeFile().DetermineDependencies().Select(file => file.Name).OrderBy(name => name, StringComparer.Ordinal));

            // Its build action is null, so this generator serves only as owner of the headers and
            // must not be run.
            var generator = new BuildingGenerator(null);
            var first = new Header("First", generator);
            var second = new Header("Second", generator);
            // First and Second depend on each other.
            first.Dependencies.Add(second);
            second.Dependencies.Add(first);

            // The walk ends despite the cycle: from first it lists second, then first itself,
            // reached back through second.
            Assert.Equal(new ICodeFile[] { second, first }, first.DetermineDependencies());
        }

        [Fact]
        public void DefinesAndCallArgumentsWriteNumbersAsCInAnyCulture()
        {
            CultureInfo original = CultureInfo.CurrentCulture;
            var file = new CCodeSourceFile("Gains");
            // Under de-DE, culture-dependent formatting would write 1.5 as 1,5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                file.AddDefine("GAINS_FRONT", 1.5);
                file.AddMultiDefine("Rear").AddDefine("GAINS_REAR", 0.25);
                file.AddFunction("Gains_Init").AddFunctionCall("Gains_Set", 2.5);
            }
            finally
            {
                // Restored in finally, so a failing call cannot leave later tests in German
                // culture.
                CultureInfo.CurrentCulture = original;
            }

            // Format runs after the culture is restored, so the test covers the text fixed when
            // the values are added.
            string text = Format(file);
            Assert.Contains("#define GAINS_FRONT 1.5\n", text);
            Assert.Contains("#define GAINS_REAR 0.25\n", text);
            Assert.Contains("    Gains_Set(2.5);\n", text);
        }

        [Fact]
        public void OsimMessagesAreWrappedInTheirServiceSwitchesAndShowMessageTextIsNotCast()
        {
            var file = new CCodeSourceFile("Rules");
            ICCodeStatementCollection body = file.AddFunction("Rules_Run").Statements;
            // true gives OSIM_ERROR_MSG and false gives OSIM_INFO_MSG; each call gets its own
            // OSIM_MESSAGE_SERVICE switch.
            body.Add(CCodeDomUtilities.CreateOsimShowMessageStatement(true, "Failed"));
            body.Add(CCodeDomUtilities.CreateOsimShowMessageStatement(false, "Done"));
            // The log message goes under OSIM_DEBUG, and ToCharPointer makes its text appear with
            // a (char *) cast, which the ShowMessage texts do not get.
            body.Add(CCodeDomUtilities.CreateOsimLogFileMessageStatement((ushort)17, 3, "Channel %d".ToCharPointer(), CCodeDomExtensions.CreateVariable("channel")));

            Assert.EndsWith(
                "*/\n\n/* Function definitions */\nvoid Rules_Run(void)\n{\n"
                + "    #if OSIM_MESSAGE_SERVICE == STD_ON\n    Osim_ShowMessage(OSIM_ERROR_MSG, \"Failed\");\n    #endif\n"
                + "    #if OSIM_MESSAGE_SERVICE == STD_ON\n    Osim_ShowMessage(OSIM_INFO_MSG, \"Done\");\n    #endif\n"
                + "    #if OSIM_DEBUG == STD_ON\n    Osim_LogFileMessage(17, 3, (char *)\"Channel %d\", channel);\n    #endif\n}\n\n",
                Format(file));
        }

        [Fact]
        public void FunctionBodyBuiltWithTheHelpersIsWrittenAsCStatements()
        {
            var file = new CCodeSourceFile("Rules");
            CCodeFunctionDefinitionStatement function = file.AddFunction("Rules_Run");
            function.AddParameter("uint8", "limit");
            var i = function.AddVariable("i", CCodeBaseType.UInt8);
            // Local declarations are written first, in the order added, here as static boolean
            // done = FALSE;.
            var done = function.AddVariable("done", CCodeBaseType.Boolean).MakeStatic().SetInitValue("FALSE");
            function.AddComment("Scan all channels");
            CCodeForStatement loop = function.AddForLoop(i.Assign(0), i.LessThan(8), i.Increment());
            // Nested binary expressions get parentheses: i.Multiply(2).GreaterThan(limit) becomes
            // (i * 2) > limit.
            CCodeIfStatement check = loop.AddIfStatement(i.Multiply(2).GreaterThan(CCodeDomExtensions.CreateVariable("limit")));
            check.AddFunctionCall("Rules_Stop", i, "TRUE", 3);
            // Not gives !done, and Add followed by CastTo gives (boolean)(i + 1).
            check.AddElseIfStatement(done.Not()).Statements.Add(done.Assign(i.Add(1).CastTo(CCodeBaseType.Boolean)));
            // The empty statement shows as a blank line after the loop.
            function.AddEmptyStatement();
            function.AddFunctionCall("Rules_Trace", done.AddressOf()).SurroundWithIfDefStatement("RULES_TRACE");
            ICCodeExpression level = CCodeDomExtensions.CreateVariable("RULES_LEVEL").GreaterThan(2);
            // The #if condition is written without outer parentheses, as #if RULES_LEVEL > 2,
            // around *p = (i - 1) / 2;.
            function.Statements.Add(CCodeDomExtensions.CreateVariable("p").Dereference().Assign(i.Subtract(1).Divide(2)).SurroundWithIfStatement(level));

            Assert.EndsWith(
                "*/\n\n/* Function definitions */\nvoid Rules_Run(uint8 limit)\n{\n    uint8 i;\n    static boolean done = FALSE;\n"
                + "    /* Scan all channels */\n    for (i = 0; i < 8; i++)\n    {\n        if ((i * 2) > limit)\n        {\n            Rules_Stop(i, TRUE, 3);\n        }\n"
                + "        else if (!done)\n        {\n            done = (boolean)(i + 1);\n        }\n    }\n\n"
                + "    #ifdef RULES_TRACE /* RULES_TRACE */\n    Rules_Trace(&done);\n    #endif\n    #if RULES_LEVEL > 2\n    *p = (i - 1) / 2;\n    #endif\n}\n\n",
                Format(file));
        }

        [Fact]
        public void HeaderDefinesServiceSwitchesAndDeclarationsKeepTheirNamesQualifiersSizesCommentsAndGuards()
        {
            var header = new CCodeHeaderFile("Rules");
            header.AddDefine("RULES_MIN", 0, "Limits");
            CCodeMultiDefineStatement sizes = header.AddMultiDefine("Sizes");
            // size is kept so it can serve as an array dimension below.
            CCodeDefineStatement size = sizes.AddDefine("RULES_SIZE", 16);
            header.Defines.Add(new CCodeDefineStatement("RULES_GAIN", 1.5.ToCodeExpression("gain")));
            // A typed expression is written with a cast: (uint8)5.
            header.Defines.Add(new CCodeDefineStatement("RULES_MODE", 5.ToCodeExpression(CCodeBaseType.UInt8)));
            // The service name is upper-cased and given _AVAILABLE once: Osim gives
            // OSIM_AVAILABLE, and Sab_Available gives SAB_AVAILABLE.
            header.Defines.Add(CCodeDomUtilities.EnableOrDisableService("Osim", true));
            header.Defines.Add(CCodeDomUtilities.EnableOrDisableService("Sab_Available", false));
            // MakeArray(4) followed by the define as second size gives
            // Rules_Limits[4][RULES_SIZE]; a const variable is declared extern.
            header.AddVariable("Rules_Limits", CCodeBaseType.UInt16).MakeConst().MakeArray(4).Declaration.ArraySizes.Add(size);
            // A static variable is declared without extern.
            header.AddVariable("Rules_State", CCodeBaseType.UInt8).MakeStatic();
            header.AddFunction("Rules_Init");
            // The declarations get an extern "C" block under __cplusplus; the expected text keeps
            // a space after each closing comment.
            header.FunctionDeclarations.SurroundWithExternCExpression();

            Assert.EndsWith(
                "*/\n\n#ifndef RULES_H\n#define RULES_H\n\n/* Defines */\n\n/* Limits */\n#define RULES_MIN 0\n\n/* Sizes */\n#define RULES_SIZE 16\n"
                + "#define RULES_GAIN 1.5 /* gain */\n#define RULES_MODE (uint8)5\n"
                + "#define OSIM_AVAILABLE STD_ON /* Enable Osim */\n#define SAB_AVAILABLE STD_OFF /* Disable Sab_Available */\n\n"
                + "/* Variable declarations */\nextern const uint16 Rules_Limits[4][RULES_SIZE];\nstatic uint8 Rules_State;\n\n/* Function declarations */\n"
                + "#ifdef __cplusplus\nextern \"C\" {\n#endif /* __cplusplus */ \nvoid Rules_Init();\n#ifdef __cplusplus\n}\n#endif /* __cplusplus */ \n\n#endif /* RULES_H */\n",
                Format(header));
        }

        private static List<ICodeFileDescriptor> Generate(BuildingGenerator generator, string directory)
        {
            // Generation needs a module and a valid module view, as in the configuration tests.
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            generator.CreateModuleView();
            Assert.True(generator.Validate());
            // The TSM platform is used, so the board file is added after the saved files.
            return generator.StartCodeGeneration(TestEnvironment.TsmPlatform(), directory).ToList();
        }

        private static string Read(string directory, string fileName)
        {
            return File.ReadAllText(Path.Combine(directory, fileName));
        }

        private static string Format(CCodeFile file)
        {
            // SkipEmptySections leaves out sections with nothing in them, so the expected texts
            // show only filled sections.
            return new CCodeDirectFormatter { SkipEmptySections = true }.Format(file);
        }

        /// <summary>A sample generator whose code generation step runs the given build.</summary>
        private class BuildingGenerator : SampleGenerator
        {
            /// <summary>
            /// Run as the whole generation step, with this generator as its argument.
            /// </summary>
            private readonly Action<BuildingGenerator> build;

            public BuildingGenerator(Action<BuildingGenerator> build)
            {
                this.build = build;
            }

            public void SaveFile(IGeneratedCodeFile file)
            {
                // Materialised first, since the walk reads the file's dependencies, which the next
                // line clears.
                List<ICodeFile> dependencies = file.DetermineDependencies().ToList();
                file.Dependencies.Clear();
                // The file is saved with its full transitive dependency list instead of only its
                // direct ones.
                dependencies.ForEach(file.Dependencies.Add);
                this.Save(file);
            }

            public void SaveModule(CCodeModule module, IList<ICodeFile> dependencies)
            {
                // dependencies may be null, as the write-failure test passes it.
                this.Save(module, dependencies);
            }

            protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
            {
                // Everything the test saves happens inside this call.
                this.build(this);
                return true;
            }
        }

        /// <summary>A generated header that the generator fills before saving.</summary>
        private class Header : GeneratedHeaderFile
        {
            public Header(string fileName, ICodeGenerator generator)
                : base(fileName, generator)
            {
            }

            /// <summary>
            /// Nothing is added at saving: the tests fill the file before calling SaveFile.
            /// </summary>
            protected override void OnFileSaving()
            {
            }
        }

        /// <summary>A generated source that the generator fills before saving.</summary>
        private class Source : GeneratedSourceFile
        {
            public Source(string fileName, ICodeGenerator generator)
                : base(fileName, generator)
            {
            }

            protected override void OnFileSaving()
            {
            }
        }

        /// <summary>A generated code module that the generator fills before saving.</summary>
        private class CodeModule : GeneratedCodeModule
        {
            public CodeModule(string fileName, ICodeGenerator generator)
                : base(fileName, generator)
            {
            }

            protected override void OnFileSaving()
            {
            }
        }
    }
}
