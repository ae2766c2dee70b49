namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System.Globalization;

    /// <summary>
    /// Describes <c>LINEAR</c> scalings.
    /// </summary>
    public class LinearScaling : ScalingBase
    {
        #region Constants
        /// <summary>
        /// Describes the format used for internals of a compu method.
        /// </summary>
        /// <remarks>
        /// Parameter 0: The factor of the linear function.
        /// Parameter 1: The negated offset of the linear function.
        /// </remarks>
        private const string AsapMcd2McCompuMethodInnerPart = @"RAT_FUNC
""%%g""
""""
COEFFS 0 1 {1} 0 0 {0}";
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the factor of the linear function.
        /// </summary>
        public double Factor { get; set; }

        /// <summary>
        /// Gets or sets the offset of the linear function.
        /// </summary>
        public double OffSet { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearScaling"/> class.
        /// </summary>
        /// <param name="name">The name of the scaling. Must be a valid <c>C</c> identifier.</param>
        public LinearScaling(string name) : base(name)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// Converts the scaling into its ASAM .mcd (2MC) raw string representation.
        /// </summary>
        /// <returns>The string which contains the raw content of the scaling.</returns>
        protected override string ToAsapMcd2McRawStringInternal()
        {
            // The standard RAT_FUNC maps physical to internal values as (a*x*x + b*x + c) / (d*x*x
            // + e*x + f). With c = -OffSet and f = Factor, this gives internal = (physical -
            // OffSet) / Factor. For example, Factor 2 and OffSet 3 yield "COEFFS 0 1 -3 0 0 2".
            // The invariant culture keeps a dot as the decimal separator.
            return string.Format(CultureInfo.InvariantCulture, AsapMcd2McCompuMethodInnerPart, this.Factor, -1 * this.OffSet);
        }

        #endregion
    }
}
