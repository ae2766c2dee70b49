namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System;
    using System.Text;
    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;

    /// <summary>
    /// A basic disallowed scaling implementation.
    /// </summary>
    /// <remarks>
    /// Must be overriden in order to use custom scaling implementations.
    /// </remarks>
    public abstract class ScalingBase : IScaling
    {
        #region Fields

        /// <summary>
        /// Describes the standardized format of ASAM compu methods.
        /// </summary>
        /// <remarks>
        /// Parameter 0: The name of the scaling / compu method.
        /// Parameter 1: The inner part of a compu method.
        /// </remarks>
        private const string AsapMcd2McRawTemplate = @"    /begin COMPU_METHOD {0} 
        """"
        {1}
    /end COMPU_METHOD";

        /// <summary>
        /// Stores the name of the scaling.
        /// </summary>
        private string name;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the scaling.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Assigning the current name again returns without any validation or change. A new
                // name is validated before it replaces the old one, so a failing value keeps the
                // previous name.
                if (!string.Equals(this.Name, value, StringComparison.InvariantCulture))
                {
                    // Null, empty and whitespace-only names throw ArgumentNullException, which is
                    // raised without a parameter name.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        throw new ArgumentNullException();
                    }
                    if (!CodeGenerationUtilities.IsCIdentifier(value))
                    {
                        throw new ArgumentException(string.Format(Resources.ScalingBase_Name_NoIdentifier, value));
                    }

                    this.name = value;
                }
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalingBase"/> class.
        /// </summary>
        /// <param name="name">The name of the scaling.</param>
        public ScalingBase(string name)
        {
            // The name goes through the setter so the constructor applies the same validation as
            // later assignments.
            this.Name = name;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Converts the scaling into its ASAM .mcd (2MC) raw string representation.
        /// </summary>
        /// <returns>The string which contains the raw content of the scaling.</returns>
        public string ToAsapMcd2McRawString()
        {
            // A null result from an override is treated the same as no additional information.
            string additionalInformation = this.GetAdditionalInformationAsapMcdRawString() ?? String.Empty;
            // Unlike LinearScaling, this format uses the current culture. For a scaling named
            // Lin1, the result starts with "    /begin COMPU_METHOD Lin1" and ends with "    /end
            // COMPU_METHOD".
            string result = string.Format(AsapMcd2McRawTemplate, this.Name, this.ToAsapMcd2McRawStringInternal());

            // Whitespace-only additional information is dropped as well, and the result then has
            // no trailing newline.
            if (string.IsNullOrWhiteSpace(additionalInformation))
            {
                return result;
            }

            // With additional information, a blank line separates it from the compu method and the
            // output ends with a newline.
            var builder = new StringBuilder();
            builder.AppendLine(result);
            builder.AppendLine();
            builder.AppendLine(additionalInformation);
            return builder.ToString();
        }

        /// <summary>
        /// Converts the specific scaling into its ASAM .mcd (2MC) raw string representation.
        /// </summary>
        /// <returns>The inner text of a scaling node.</returns>
        protected abstract string ToAsapMcd2McRawStringInternal();

        /// <summary>
        /// Gets the additional string like COMPU_VTAB_RANGE.
        /// </summary>
        /// <returns>The additional string information or <c>String.Empty</c>.</returns>
        protected virtual string GetAdditionalInformationAsapMcdRawString()
        {
            // By default no extra block is appended after the compu method.
            return string.Empty;
        }
        #endregion
    }
}
