/*
 * Tests how a generator hands its variable descriptions to the host and the rules of the
 * descriptor and scaling classes. GetAccessibleVariables runs validation, calls the generator's
 * GetAccessibleVariablesInternal, and caches the resulting group until Reset. A refused descriptor
 * is wrapped in a CodeGeneratorException and is not cached. The other tests construct descriptors,
 * offset items and scalings directly and check the data types, array sizes, names and symbol
 * ranges each one accepts. DescribingGenerator counts calls to its describe step and validates
 * according to IsValid, so tests can tell when the description was built again.
 */
using System;
using System.Linq;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderCore.VariableDescription;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities.CCodeDom;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription;
using torneTec.Veos.Common.Libraries.VeosTypes;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class VariableDescriptionTests
    {
        /// <summary>
        /// Worked mapping from C types to base types: the 64-bit integers and LongLong become
        /// DOUBLE, every pointer width becomes UINT32, the plain SInt and UInt become 16 bit, and a
        /// declaration without a type becomes UINT8.
        /// </summary>
        public static readonly TheoryData<CCodeTypeReference, BaseType> DeclaredTypes = new TheoryData<CCodeTypeReference, BaseType>
        {
            { CCodeBaseType.Boolean, BaseType.BOOLEAN },
            { CCodeBaseType.Char16, BaseType.UINT16 },
            { CCodeBaseType.Char8, BaseType.UINT8 },
            { CCodeBaseType.Float32, BaseType.FLOAT },
            { CCodeBaseType.Float64, BaseType.DOUBLE },
            { CCodeBaseType.LongLong, BaseType.DOUBLE },
            { CCodeBaseType.Pointer, BaseType.UINT32 },
            { CCodeBaseType.Pointer16, BaseType.UINT32 },
            { CCodeBaseType.Pointer32, BaseType.UINT32 },
            { CCodeBaseType.Pointer64, BaseType.UINT32 },
            { CCodeBaseType.SInt, BaseType.INT16 },
            { CCodeBaseType.SInt16, BaseType.INT16 },
            { CCodeBaseType.SInt32, BaseType.INT32 },
            { CCodeBaseType.SInt64, BaseType.DOUBLE },
            { CCodeBaseType.SInt8, BaseType.INT8 },
            { CCodeBaseType.UInt, BaseType.UINT16 },
            { CCodeBaseType.UInt16, BaseType.UINT16 },
            { CCodeBaseType.UInt32, BaseType.UINT32 },
            { CCodeBaseType.UInt64, BaseType.DOUBLE },
            { CCodeBaseType.UInt8, BaseType.UINT8 },
            { null, BaseType.UINT8 }
        };

        /// <summary>
        /// No size gives 0; a literal gives its value; a define gives the value it defines, here 8.
        /// </summary>
        public static readonly TheoryData<ICCodeExpression, uint> DeclaredArraySizes = new TheoryData<ICCodeExpression, uint>
        {
            { null, 0 },
            { new CCodePrimitiveExpression(4), 4 },
            { new CCodeDefineStatement("SAMPLE_CHANNELS", new CCodePrimitiveExpression(8)), 8 }
        };

        [Fact]
        public void GetAccessibleVariablesHandsTheHostTheDescriptorsAndScalingsTheGeneratorAdds()
        {
            var generator = CreateGenerator(variables =>
            {
                // MakeArray(4) is what makes the descriptor report an array size of 4 below.
                var speeds = new CCodeSourceFile("Sample_Cfg").AddVariable("Sample_Speeds", CCodeBaseType.SInt16).MakeArray(4);
                // With factor 0.5 and offset 10, physical = 0.5 × raw + 10, so raw 4 shows as 12;
                // written as RAT_FUNC this is internal = (1 × physical − 10) / 0.5, the COEFFS
                // checked below.
                variables.Add(new CodeItemBasedVariableDescriptor(speeds.Definition) { Scaling = new LinearScaling("Speed_Kmh") { Factor = 0.5, OffSet = 10 } });
                var modes = new SymbolBaseScaling("Mode_Table") { DefaultValueName = "UNKNOWN" };
                modes.AddNewSymbol("OFF", 0);
                // ON covers the raw values 1 to 5, and OFF only 0.
                modes.AddNewSymbol("ON", 1, 5);
                variables.Add(new RawVariableDescriptor("Mode", BaseType.UINT8, "Sample_Mode") { Scaling = modes });
                variables.Add(new RawVariableDescriptor("Status", BaseType.BOOLEAN, "Sample_Status"));
            });

            var group = Assert.IsType<VariableDescriptorGroup>(generator.GetAccessibleVariables());

            // The group is named after the module configuration.
            Assert.Equal("SampleConfig", group.Name);
            Assert.IsType<NeutralTargetPlatform>(group.VariableDescription.TargetPlatform);
            Assert.Equal(
                new[] { "Sample_Speeds=Sample_Speeds:INT16[4]", "Mode=Sample_Mode:UINT8[0]", "Status=Sample_Status:BOOLEAN[0]" },
                group.Select(variable => variable.ReadableName + "=" + variable.SymbolName + ":" + variable.DataType + "[" + variable.ArraySize + "]"));
            Assert.Equal(
                string.Join("\n", "    /begin COMPU_METHOD Speed_Kmh ", "        \"\"", "        RAT_FUNC", "\"%%g\"", "\"\"", "COEFFS 0 1 -10 0 0 0.5", "    /end COMPU_METHOD"),
                group[0].Scaling.ToAsapMcd2McRawString());
            Assert.Equal(
                string.Join(
                    "\n",
                    "    /begin COMPU_METHOD Mode_Table ",
                    "        \"\"",
                    "        TAB_VERB",
                    "        \"%%g\"",
                    "        \"\"",
                    "        COMPU_TAB_REF  Mode_Table_COMPU_VTAB",
                    "    /end COMPU_METHOD",
                    string.Empty,
                    "    /begin COMPU_VTAB_RANGE Mode_Table_COMPU_VTAB",
                    "        \"\"",
                    "        2",
                    "        0 0 \"OFF\"",
                    "        1 5 \"ON\"",
                    string.Empty,
                    "        DEFAULT_VALUE \"UNKNOWN\"",
                    "    /end COMPU_VTAB_RANGE",
                    string.Empty),
                group[1].Scaling.ToAsapMcd2McRawString());
            // A descriptor given no scaling refers to the shared IdentityScaling instance.
            Assert.Same(IdentityScaling.Instance, group[2].Scaling);
        }

        [Fact]
        public void AccessibleVariablesAreKeptUntilReset()
        {
            var generator = CreateGenerator(null);

            IVariableDescriptorGroup first = generator.GetAccessibleVariables();
            // The second call returns the cached group without calling the describe step again.
            Assert.Same(first, generator.GetAccessibleVariables());
            Assert.Equal(1, generator.Calls);

            generator.Reset();

            // Reset drops the cache, so the next call builds a new group and counts a second call.
            Assert.NotSame(first, generator.GetAccessibleVariables());
            Assert.Equal(2, generator.Calls);
        }

        [Fact]
        public void GetAccessibleVariablesThrowsCodeGeneratorExceptionWhenValidationFails()
        {
            var generator = CreateGenerator(null);
            generator.IsValid = false;

            // Validation runs first, so a failing generator throws before its describe step runs.
            var exception = Assert.Throws<CodeGeneratorException>(() => generator.GetAccessibleVariables());

            Assert.Equal(Resources.CodeGeneration_ValidationFailed, exception.Message);
            Assert.Equal(0, generator.Calls);
        }

        [Fact]
        public void DescriptorRefusedWhileDescribingReachesTheHostAsCodeGeneratorException()
        {
            // RawVariableDescriptor refuses STRUCT in its constructor, so the describe action
            // throws an ArgumentException.
            var generator = CreateGenerator(variables => variables.Add(new RawVariableDescriptor("Mode", BaseType.STRUCT, "Sample_Mode")));
            CodeGeneratorException exception = null;

            TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorException>(() => generator.GetAccessibleVariables()));

            Assert.Equal(Resources.CodeGeneration_UnhandledException, exception.Message);
            Assert.IsType<ArgumentException>(exception.InnerException);
            // The failure is not cached: a second call runs the describe step again and throws
            // again.
            TestEnvironment.CaptureOutput(() => Assert.Throws<CodeGeneratorException>(() => generator.GetAccessibleVariables()));
            Assert.Equal(2, generator.Calls);
        }

        [Theory]
        [MemberData(nameof(DeclaredTypes))]
        public void CodeItemBasedDescriptorMapsTheDeclaredTypeToItsBaseType(CCodeTypeReference declaredType, BaseType expected)
        {
            // The descriptor's data type comes from the declared C type, as listed in
            // DeclaredTypes.
            var descriptor = new CodeItemBasedVariableDescriptor(new CCodeVariableDeclarationStatement(declaredType, "Sample_Value"));

            Assert.Equal(expected, descriptor.DataType);
        }

        [Theory]
        [MemberData(nameof(DeclaredArraySizes))]
        public void CodeItemBasedDescriptorReadsTheArraySizeFromAPrimitiveOrADefine(ICCodeExpression size, uint expected)
        {
            var declaration = new CCodeVariableDeclarationStatement(CCodeBaseType.UInt8, "Sample_Buffer");
            if (size != null)
            {
                declaration.ArraySizes.Add(size);
            }

            Assert.Equal(expected, new CodeItemBasedVariableDescriptor(declaration).ArraySize);
        }

        [Fact]
        public void CodeItemBasedDescriptorRefusesAnUnsupportedType()
        {
            // A named type that is not a C base type cannot be mapped to a base type.
            var declaration = new CCodeVariableDeclarationStatement(new CCodeTypeReference("Sample_Record_t"), "Sample_Record");

            var exception = Assert.Throws<ArgumentException>(() => new CodeItemBasedVariableDescriptor(declaration));

            Assert.Equal("declarationStatement", exception.ParamName);
            // The constructor reports the refusal as an argument error about the declaration, with
            // an InvalidOperationException as its cause.
            Assert.IsType<InvalidOperationException>(exception.InnerException);
        }

        [Theory]
        [InlineData(null, "Sample_Mode", "readableName")]
        [InlineData("2ndMode", "Sample_Mode", "readableName")]
        [InlineData("Mode", null, "symbolName")]
        [InlineData("Mode", "Sample Mode", "symbolName")]
        public void DescriptorRefusesNamesThatAreNoCIdentifiers(string readableName, string symbolName, string refusedParameter)
        {
            var exception = Assert.Throws<ArgumentException>(() => new RawVariableDescriptor(readableName, BaseType.UINT8, symbolName));

            Assert.Equal(refusedParameter, exception.ParamName);
        }

        [Theory]
        [InlineData(BaseType.STRUCT)]
        [InlineData(BaseType.UNION)]
        public void RawDescriptorRefusesCompositeTypes(BaseType dataType)
        {
            var exception = Assert.Throws<ArgumentException>(() => new RawVariableDescriptor("Record", dataType, "Sample_Record"));

            Assert.Equal("dataType", exception.ParamName);
        }

        [Fact]
        public void OffsetItemsAcceptOnlyTheirKindOfType()
        {
            var primitiveError = Assert.Throws<ArgumentException>(() => new OffsetItem(BaseType.STRUCT));
            // The message is the resource text followed by the accepted primitive types in this
            // order.
            Assert.StartsWith(Resources.OffsetItem_CheckSetDataType_InvalidBaseType + "INT8, INT16, INT32, BOOLEAN, UINT8, UINT16, UINT32, DOUBLE, FLOAT", primitiveError.Message);

            var item = new OffsetItem(BaseType.UINT16);
            Assert.Throws<ArgumentException>(() => item.DataType = BaseType.UNION);
            // A refused setter leaves the earlier data type in place.
            Assert.Equal(BaseType.UINT16, item.DataType);

            // CompositeOffsetItem works the other way round: it refuses primitive types and
            // accepts switching between STRUCT and UNION.
            Assert.Throws<ArgumentException>(() => new CompositeOffsetItem(BaseType.FLOAT));
            var composite = new CompositeOffsetItem(BaseType.STRUCT);
            composite.DataType = BaseType.UNION;
            Assert.Equal(BaseType.UNION, composite.DataType);
        }

        [Fact]
        public void ScalingsRefuseNamesThatAreNoCIdentifiersOrAlreadyUsed()
        {
            var scaling = new SymbolBaseScaling("Mode_Table");
            scaling.AddNewSymbol("OFF", 0);

            Assert.Throws<ArgumentException>(() => new LinearScaling("Speed km"));
            Assert.Throws<ArgumentException>(() => scaling.DefaultValueName = "no value");
            Assert.Throws<ArgumentException>(() => scaling.AddNewSymbol("1ON", 1));
            // A whitespace-only symbol name is refused with ArgumentNullException, not with the
            // invalid-identifier error.
            Assert.Throws<ArgumentNullException>(() => scaling.AddNewSymbol(" ", 1));
            // A symbol name already in the table is refused with this message.
            Assert.Equal("OFF already registered.", Assert.Throws<ArgumentException>(() => scaling.AddNewSymbol("OFF", 1)).Message);
        }

        [Theory]
        [InlineData(20, 30, false)]
        [InlineData(-20, -1, false)]
        [InlineData(10, 20, true)]
        [InlineData(-5, 0, true)]
        [InlineData(3, 4, true)]
        [InlineData(-5, 15, true)]
        [InlineData(15, 5, true)]
        [InlineData(40, 40, true)]
        [InlineData(35, 45, true)]
        public void AddNewSymbolRefusesOnlyRangesThatShareAValue(int minValue, int maxValue, bool refused)
        {
            var scaling = new SymbolBaseScaling("Level_Table");
            scaling.AddNewSymbol("LOW", 0, 10);
            scaling.AddNewSymbol("HIGH", 40);

            var exception = Record.Exception(() => scaling.AddNewSymbol("OTHER", minValue, maxValue));

            if (refused)
            {
                Assert.IsType<ArgumentException>(exception);
            }
            else
            {
                Assert.Null(exception);
            }
        }

        [Theory]
        [InlineData(null, new[] { 0, 10 }, "No default value specified")]
        [InlineData("INVALID", new int[0], "No symbols have been registered")]
        public void SymbolTableIsValidatedWhenItIsWritten(string defaultValueName, int[] ranges, string message)
        {
            var scaling = new SymbolBaseScaling("Level_Table");
            // Without a default name the table fails for the missing default; the second row sets
            // a default but adds no symbols.
            if (defaultValueName != null)
            {
                scaling.DefaultValueName = defaultValueName;
            }

            // Ranges come in min, max pairs, so the index steps by 2 and names the symbols
            // LEVEL_0, LEVEL_2 and so on.
            for (int index = 0; index < ranges.Length; index += 2)
            {
                scaling.AddNewSymbol("LEVEL_" + index, ranges[index], ranges[index + 1]);
            }

            // These table checks happen only when the table is written, not while it is filled.
            var exception = Assert.Throws<InvalidOperationException>(() => scaling.ToAsapMcd2McRawString());

            Assert.Equal(message, exception.Message);
        }

        private static DescribingGenerator CreateGenerator(Action<IVariableDescriptorGroup> describe)
        {
            var generator = new DescribingGenerator(describe);
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            return generator;
        }

        /// <summary>A sample generator that adds the descriptors of an action, counts its calls and validates as told.</summary>
        private class DescribingGenerator : SampleGenerator
        {
            private readonly Action<IVariableDescriptorGroup> describe;

            public DescribingGenerator(Action<IVariableDescriptorGroup> describe)
            {
                this.describe = describe;
                // Validation passes unless a test sets IsValid to false.
                this.IsValid = true;
            }

            public bool IsValid { get; set; }

            public int Calls { get; private set; }

            protected override void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables)
            {
                // The count goes up before the action runs, so a call whose action throws is still
                // counted.
                this.Calls++;
                if (this.describe != null)
                {
                    this.describe(variables);
                }
            }

            protected override bool ValidateInternal()
            {
                return this.IsValid;
            }
        }
    }
}
