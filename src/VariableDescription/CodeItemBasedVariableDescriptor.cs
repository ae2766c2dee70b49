namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System;
    using System.Linq;

    using torneTec.Common.CCodeDom;
    using torneTec.Common.CCodeDom.CCodeMembers;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.VeosTypes;

    /// <summary>
    /// A basic variable descriptor which provides more information about a symbol declared within a <see cref="ICCodeModuleSection"/>.
    /// </summary>
    public class CodeItemBasedVariableDescriptor : VariableDescriptorBase
    {
        #region Fields

        /// <summary>
        /// Stores the used declaration statement.
        /// </summary>
        private readonly CCodeVariableDeclarationStatement symbolDeclaration;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the element data type.
        /// </summary>
        public override BaseType DataType
        {
            get
            {
                // The type is recomputed from the stored declaration on every read; nothing is
                // cached.
                return DetermineBaseType();
            }
        }

        /// <summary>
        /// Gets the array size. It will be 0 if the element is not an array.
        /// </summary>
        public override uint ArraySize
        {
            get
            {
                // The size is evaluated on every read, so conversion errors in the size expression
                // are thrown here rather than at construction.
                return DetermineArraySize();
            }
        }

        /// <summary>
        /// Gets the symbol name.
        /// </summary>
        public override string SymbolName
        {
            get
            {
                return this.symbolDeclaration.Name;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeItemBasedVariableDescriptor"/> class.
        /// </summary>
        /// <param name="declarationStatement">The symbol declaration statement.</param>
        /// <exception cref="System.ArgumentNullException"><c>ArgumentNullExpcetion</c> thrown when parameter is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><c>ArgumentException</c> thrown when definition statement contains unsupported components.</exception>
        public CodeItemBasedVariableDescriptor(CCodeVariableDeclarationStatement declarationStatement)
            : base(declarationStatement == null ? null : declarationStatement.Name)
        {
            // The base call above passes null instead of dereferencing the missing statement. That
            // lets this check report the parameter by name, unless the base constructor rejects a
            // null name first.
            if (declarationStatement == null)
            {
                throw new ArgumentNullException("declarationStatement");
            }

            this.symbolDeclaration = declarationStatement;

            // Try to determine the base type from the definition statement
            // in order to check whether the corresponding types are supported or not.
            try
            {
                // Only the base type is validated up front. A declaration without a Type passes
                // here and later reports UINT8.
                this.DetermineBaseType();
            }
            catch (Exception ex)
            {
                // The exception thrown for an unsupported type is kept as the inner exception.
                throw new ArgumentException(Resources.CodeItemBasedVariableDescriptor_InvalidSymbol, "declarationStatement", ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeItemBasedVariableDescriptor"/> class.
        /// </summary>
        /// <param name="definitionStatement">The symbol definition statement.</param>
        /// <exception cref="System.ArgumentNullException"><c>ArgumentNullExpcetion</c> thrown when parameter is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><c>ArgumentException</c> thrown when definition statement contains unsupported components.</exception>
        public CodeItemBasedVariableDescriptor(CCodeVariableDefinitionStatement definitionStatement)
            : this(definitionStatement == null ? null : definitionStatement.Declaration)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines the array size form the global declaration statement.
        /// </summary>
        /// <returns>The array size.</returns>
        private uint DetermineArraySize()
        {
            // Only the first dimension counts: for sizes [4][8] the result is 4.
            if (this.symbolDeclaration.ArraySizes.Count > 0)
            {
                var expression = this.symbolDeclaration.ArraySizes.First();

                if (expression is CCodePrimitiveExpression)
                {
                    // For some reason, converting the primitive expression directly by setting "as" does not work despite the fact that it is possible to call UInt32.Parse on Value.
                    // The underlying type seems to be a string wrapped by the "STLStringExpessionDecorator". It seems that the STL string decorator contains an "explicit operator".
                    return ConvertPrimitiveExpressionToUInt(expression);
                }
                // A size given through a define is resolved one level, via the define's
                // expression. If that expression is not primitive, the size is 0.
                if (expression is CCodeDefineStatement)
                {
                    var castedToDefine = (CCodeDefineStatement)expression;

                    return ConvertPrimitiveExpressionToUInt(castedToDefine.Expression);
                }
            }

            // Non-arrays and size expressions of any other kind both give 0, so callers cannot
            // tell them apart.
            return 0;
        }

        /// <summary>
        /// Converts a c-code primitive expression to an unsigned integer.
        /// </summary>
        /// <param name="expression">The expression which has to be converted.</param>
        /// <returns>The converted unsigned integer.</returns>
        private uint ConvertPrimitiveExpressionToUInt(ICCodeExpression expression)
        {
            uint result = 0;

            if (expression is CCodePrimitiveExpression)
            {
                var casted = (CCodePrimitiveExpression)expression;
                // Convert.ToUInt32 throws for values that are negative, above UInt32.MaxValue or
                // not numeric, such as -1 or "abc".
                result = Convert.ToUInt32(casted.Value);
            }

            return result;
        }

        /// <summary>
        /// Determines the base type which is used by the symbol.
        /// </summary>
        /// <returns>The determined base type.</returns>
        private BaseType DetermineBaseType()
        {
            // UINT8 is returned when the declaration carries no Type. A non-null type that is not
            // listed below throws instead.
            BaseType baseType = BaseType.UINT8;

            // Somehow both - "is" checks and "Equals" invocations determine equality wrong, so only the "==" operator is used.

            if (this.symbolDeclaration.Type != null)
            {
                if (this.symbolDeclaration.Type == CCodeBaseType.Boolean)
                {
                    baseType = BaseType.BOOLEAN;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Char16)
                {
                    baseType = BaseType.UINT16;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Char8)
                {
                    baseType = BaseType.UINT8;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Float32)
                {
                    baseType = BaseType.FLOAT;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Float64)
                {
                    baseType = BaseType.DOUBLE;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.LongLong)
                {
                    baseType = BaseType.DOUBLE;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Pointer)
                {
                    baseType = BaseType.UINT32;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Pointer16)
                {
                    baseType = BaseType.UINT32;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Pointer32)
                {
                    baseType = BaseType.UINT32;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.Pointer64)
                {
                    baseType = BaseType.UINT32;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.SInt)
                {
                    baseType = BaseType.INT16;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.SInt16)
                {
                    baseType = BaseType.INT16;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.SInt32)
                {
                    baseType = BaseType.INT32;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.SInt64)
                {
                    baseType = BaseType.DOUBLE;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.SInt8)
                {
                    baseType = BaseType.INT8;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.UInt)
                {
                    baseType = BaseType.UINT16;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.UInt16)
                {
                    baseType = BaseType.UINT16;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.UInt32)
                {
                    baseType = BaseType.UINT32;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.UInt64)
                {
                    baseType = BaseType.DOUBLE;
                }
                else if (this.symbolDeclaration.Type == CCodeBaseType.UInt8)
                {
                    baseType = BaseType.UINT8;
                }
                else
                {
                    throw new InvalidOperationException("Unsupported base type.");
                }
            }

            return baseType;
        }
        #endregion
    }
}
