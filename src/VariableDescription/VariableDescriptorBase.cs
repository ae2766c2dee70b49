using System.Collections.Generic;
using torneTec.Veos.Common.Libraries.BuilderCore.VariableDescription;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    /// <summary>
    /// Basic implementation of a <see cref="IVariableDescriptor"/>
    /// </summary>
    public abstract class VariableDescriptorBase : IVariableDescriptor
    {
        /// <summary>
        /// Human readable name for the variable
        /// </summary>
        private string readableName;

        /// <summary>
        /// The offset information steps
        /// </summary>
        private readonly List<IOffsetItem> offsetItems;

        /// <summary>
        /// The description.
        /// </summary>
        private string description;

        /// <summary>
        /// The scaling.
        /// </summary>
        private IScaling scaling;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDescriptorBase"/> class.
        /// </summary>
        private VariableDescriptorBase()
        {
            // Placeholder only; the protected constructor, the sole way in for derived classes,
            // always replaces it with a validated name.
            this.readableName = "unknown";
            this.offsetItems = new List<IOffsetItem>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDescriptorBase"/> class.
        /// </summary>
        /// <param name="readableName">The readable name of the variable.</param>
        protected VariableDescriptorBase(string readableName)
            : this()
        {
            // Checked here as well as in the setter so that the failure carries the localized
            // message and the parameter name.
            if (string.IsNullOrWhiteSpace(readableName) || !CodeGenerationUtilities.IsCIdentifier(readableName))
            {
                throw new System.ArgumentException(Resources.VariableDescriptorBase_VariableDescriptorBase_Invalid_readableName, "readableName");
            }

            // Assigned through the property, so the setter's C-identifier check runs again.
            this.ReadableName = readableName;
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        public abstract BaseType DataType { get; }

        /// <summary>
        /// Gets the Array size of this variable.
        /// </summary>
        public abstract uint ArraySize { get; }

        /// <summary>
        /// Gets the actual symbol name.
        /// </summary>
        public abstract string SymbolName { get; }

        #region implementation of IVariableDescriptor

        /// <summary>
        /// Gets or sets the Human readable name for the variable
        /// </summary>
        public string ReadableName
        {
            get
            {
                return this.readableName;
            }

            set
            {
                if (value == null || !CodeGenerationUtilities.IsCIdentifier(value))
                {
                    throw new System.ArgumentException("Value must be a valid C-Identifier.");
                }

                this.readableName = value;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get
            {
                // Null until first set, since no constructor assigns it; the setter rejects null,
                // so once set it stays non-null.
                return this.description;
            }

            set
            {
                if (value == null)
                {
                    throw new System.ArgumentException("Value must be a valid C-Identifier.");
                }

                this.description = value;
            }
        }

        /// <summary>
        /// Gets or sets the write access.
        /// </summary>
        public VariableWriteAccess WriteAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to treat this variable as memory block
        /// </summary>
        public bool TreatAsMemoryBlock { get; set; }

        /// <summary>
        /// Gets the offset information steps
        /// </summary>
        public IList<IOffsetItem> Offset
        {
            get
            {
                // The internal list itself is returned, so callers add or remove offset steps in
                // place; the reference never changes.
                return this.offsetItems;
            }
        }

        /// <summary>
        /// Gets or sets the scaling.
        /// </summary>
        public IScaling Scaling
        {
            get
            {
                // A null backing field means no scaling was set, so the getter never returns null.
                if (this.scaling != null)
                {
                    return this.scaling;
                }

                return IdentityScaling.Instance;
            }

            set
            {
                // Null is accepted and makes the getter fall back to IdentityScaling.Instance
                // again.
                this.scaling = value;
            }
        }

        #endregion
    }
}
