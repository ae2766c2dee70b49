namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
    using torneTec.Veos.Common.Libraries.VeosTypes;

    /// <summary>
    /// Serves as a basis for implementations of <see cref="IOffsetItem"/>.
    /// </summary>
    /// <seealso cref="IOffsetItem"/>
    public abstract class OffsetItemBase : IOffsetItem
    {
        #region Fields

        /// <summary> 
        /// Stores the set data type.
        /// </summary>
        private BaseType dataType;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the data type of the item.
        /// </summary>
        public BaseType DataType
        {
            get
            {
                return this.dataType;
            }

            set
            {
                // The check runs before the assignment, so a failing override throws and leaves
                // the stored type untouched.
                this.CheckSetDataType(value);
                this.dataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the element count of the item.
        /// </summary>
        /// <remarks>
        /// 1 for non-arrays, higher than 1 for arrays.
        /// </remarks>
        public uint Count { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OffsetItemBase"/> class.
        /// </summary>
        /// <param name="dataType">The item type.</param>
        public OffsetItemBase(BaseType dataType)
        {
            // This virtual call reaches the derived CheckSetDataType before the derived
            // constructor body runs. An override may therefore rely only on static state or field
            // initializers, and an invalid type means no instance is created.
            this.DataType = dataType;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether the value is valid for a specific <see cref="IOffsetItem"/> implementation.
        /// </summary>
        /// <param name="newValue">The new value which is going to be checked.</param>
        protected abstract void CheckSetDataType(BaseType newValue);

        #endregion
    }
}
