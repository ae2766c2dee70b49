namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System.Collections.Generic;

    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.VeosTypes;

    /// <summary>
    /// Describes an <see cref="IOffsetItem"/> with members containing other <see cref="IOffsetItem"/>s.
    /// </summary>
    public class CompositeOffsetItem : OffsetItemBase, ICompositeOffsetItem
    {
        #region Fields

        /// <summary>
        /// Stores the set members.
        /// </summary>
        private readonly IList<IOffsetItem> members;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the members of the item.
        /// </summary>
        public IList<IOffsetItem> Members
        {
            get
            {
                // Returns the list itself, not a copy. Callers add and remove members through it,
                // and no type check is applied to what they add.
                return this.members;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeOffsetItem"/> class.
        /// </summary>
        /// <param name="dataType">The base type of the composite item.</param>
        public CompositeOffsetItem(BaseType dataType): base(dataType)
        {
            // The base constructor has already run CheckSetDataType before this assignment, so
            // that override must not use members.
            this.members = new List<IOffsetItem>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether the given value since for a composite type one of 
        /// <see cref="BaseType"/>.<c>STRUCT</c> or <see cref="BaseType"/>.<c>UNION</c> is expected / valid.
        /// </summary>
        /// <param name="newValue">The new value which is going to be checked.</param>
        /// <exception cref="System.ArgumentException"><c>ArgumentException</c> is thrown when the given base type is invalid for a composite item.</exception>
        protected override void CheckSetDataType(BaseType newValue)
        {
            // Only STRUCT and UNION are accepted. Because the setter assigns after this check, a
            // rejected value leaves the previous type in place.
            if (newValue != BaseType.STRUCT && newValue != BaseType.UNION)
            {
                throw new System.ArgumentException(Resources.CompositeOffsetItem_CheckSetDataType_InvalidDataType, "newValue");
            }
        }

        #endregion
    }
}
