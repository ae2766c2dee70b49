namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System;

    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;
    using torneTec.Veos.Common.Libraries.VeosTypes;

    /// <summary>
    /// Serves as a .NET basic implementation for a <see cref="IVariableDescriptor"/>.
    /// </summary>
    public abstract class VariableDescriptorBase : IVariableDescriptor
    {
        #region Fields

        /// <summary>
        /// Stores the readable name.
        /// </summary>
        private readonly string readableName;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the readable name of the variable. This is an identifier which must be a valid <c>C</c> identifier.
        /// </summary>
        public string ReadableName
        {
            get
            {
                return this.readableName;
            }
        }

        /// <summary>
        /// Gets the expected data type.
        /// </summary>
        public abstract BaseType DataType { get; }

        /// <summary>
        /// Gets the array of the variable in bytes.
        /// </summary>
        public abstract uint ArraySize { get; }

        /// <summary>
        /// Gets the symbol / variable name which is used in generated application code.
        /// </summary>
        public abstract string SymbolName { get; }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDescriptorBase"/> class.
        /// </summary>
        /// <param name="readableName">The name which is going to be exposed in all external projects. Must be a valid <c>C</c> identifier.</param>
        protected VariableDescriptorBase(string readableName)
        {
            if (string.IsNullOrWhiteSpace(readableName) || !CodeGenerationUtilities.IsCIdentifier(readableName))
            {
                throw new ArgumentException(Resources.VariableDescriptorBase_VariableDescriptorBase_Invalid_readableName, "readableName");
            }

            this.readableName = readableName;
        }
        #endregion
    }
}
