namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System;
    using System.Linq;

    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.VeosTypes;

    /// <summary>
    /// Describes a specific item used within an <see cref="IOffsetItem"/>. Primitive types only supported.
    /// </summary>
    public class OffsetItem : OffsetItemBase
    {
        #region Fields

        /// <summary>
        /// Stores the comma string.
        /// </summary>
        private const string Comma = ", ";

        /// <summary>
        /// All primitive types supported.
        /// </summary>
        private static readonly BaseType[] PrimitiveTypes = new[] { BaseType.INT8, BaseType.INT16, BaseType.INT32, BaseType.BOOLEAN, BaseType.UINT8, BaseType.UINT16, BaseType.UINT32, BaseType.DOUBLE, BaseType.FLOAT };
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OffsetItem"/> class.
        /// </summary>
        /// <param name="dataType">The primitive item type.</param>
        public OffsetItem(BaseType dataType)
            : base(dataType)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// Checks whether a primitive base (element) type has been set. as expected / valid.
        /// </summary>
        /// <param name="newValue">The new value which is going to be checked.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c> is thrown when the given base type is not a primitive base type.</exception>
        protected override void CheckSetDataType(BaseType newValue)
        {
            // This is a linear search over the nine listed types. A rejected value leaves the
            // previous type unchanged, and in the constructor it prevents the instance from being
            // created.
            if (!PrimitiveTypes.Contains(newValue))
            {
                // The resource text is followed directly by the accepted names, so the message
                // reads for example "...INT8, INT16, INT32, BOOLEAN, ...".
                throw new ArgumentException(Resources.OffsetItem_CheckSetDataType_InvalidBaseType + GetPrimitiveTypeNames(), "newValue");
            }
        }

        /// <summary>
        /// Gets the names of all supported primitive item types.
        /// </summary>
        /// <returns>The names of hte supported primitive item types.</returns>
        private string GetPrimitiveTypeNames()
        {
            // Enum values are joined by their names, in array order.
            return string.Join(Comma, PrimitiveTypes);
        }

        #endregion
    }
}
