namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System;

    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;
    using torneTec.Veos.Common.Libraries.VeosTypes;

    /// <summary>
    /// Allows the specification of a basic variable descriptor item.
    /// </summary>
    public class RawVariableDescriptor : VariableDescriptorBase
    {
        #region Fields

        /// <summary>
        /// Stores the data type.
        /// </summary>
        private readonly BaseType dataType;

        /// <summary>
        /// Stores the array size.
        /// </summary>
        private readonly uint arraySize;

        /// <summary>
        /// Stores the symbol name which is used within generated code.
        /// </summary>
        private readonly string symbolName;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the variable data type.
        /// </summary>
        public override BaseType DataType
        {
            get
            {
                return this.dataType;
            }
        }

        /// <summary>
        /// Gets the variable array size.
        /// </summary>
        public override uint ArraySize
        {
            get
            {
                return this.arraySize;
            }
        }

        /// <summary>
        /// Gets the name of the variable which is used within the generated code.
        /// </summary>
        public override string SymbolName
        {
            get
            {
                return this.symbolName;
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RawVariableDescriptor"/> class.
        /// </summary>
        /// <param name="readableName">The readable name. Must be a valid <c>C</c> indentifier.</param>
        /// <param name="dataType">The type of the element.</param>
        /// <param name="symbolName">The symbol name in the generated code.</param>
        /// <param name="arraySize">The array size. A value of zero means that this no array. Default is zero.</param>
        /// <exception cref="ArgumentException">Thrown when data type is a composite type or when <paramref name="symbolName"/> is not a valid identifier.</exception>
        public RawVariableDescriptor(string readableName, BaseType dataType, string symbolName, uint arraySize)
            : base(readableName)
        {
            // Only composite types are rejected here. Every other BaseType value passes, including
            // values that OffsetItem does not treat as primitive.
            if (dataType == BaseType.UNION || dataType == BaseType.STRUCT)
            {
                throw new ArgumentException(Resources.RawVariableDescriptor_InvalidDataType, "dataType");
            }

            // The whitespace test comes first, so a null or blank name throws here and never
            // reaches IsCIdentifier. readableName is not checked in this constructor.
            if (string.IsNullOrWhiteSpace(symbolName) || !CodeGenerationUtilities.IsCIdentifier(symbolName))
            {
                throw new ArgumentException(Resources.RawVariableDescriptor_InvalidIdentifier, "symbolName");
            }

            // Fields are assigned only after both checks pass and are readonly afterwards.
            // arraySize is stored unchecked: zero means no array, which the three-argument
            // overload passes.
            this.arraySize = arraySize;
            this.dataType = dataType;
            this.symbolName = symbolName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RawVariableDescriptor"/> class.
        /// </summary>
        /// <param name="readableName">The readable name. Must be a valid <c>C</c> indentifier.</param>
        /// <param name="dataType">The type of the element.</param>
        /// <param name="symbolName">The symbol name in the generated code.</param>
        /// <exception cref="ArgumentException">Thrown when data type is a composite type or when <paramref name="symbolName"/> is not a valid identifier.</exception>
        public RawVariableDescriptor(string readableName, BaseType dataType, string symbolName)
            : this(readableName, dataType, symbolName, 0)
        {
        }
        #endregion
    }
}
