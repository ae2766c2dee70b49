namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Allows us the specification of symbol based <c>Table</c> scalings.
    /// Use <see cref="AddNewSymbol(string,int)"/> or <see cref="AddNewSymbol(string,int,int)"/> in order to add entries to the symbol table.
    /// </summary>
    public class SymbolBaseScaling : ScalingBase
    {
        #region Fields

        /// <summary>
        /// The MCD .raw template for the inner content of the <c>COMPU_METHOD</c> node.
        /// </summary>
        private const string AsapMcd2McRawComputationMethodInnerText = @"TAB_VERB
        ""%%g""
        """"
        COMPU_TAB_REF  {0}_COMPU_VTAB";

        /// <summary>
        /// The MCD .raw template for symbol table entries.
        /// </summary>
        private const string AsapMcd2McRawSymbolTableEntryInnerText = @"        {0} {1} ""{2}""";

        /// <summary>
        /// Describes the MCD .raw template for the <c>COMPU_VTAB_RANGE</c> element
        /// </summary>
        private const string AsapMcd2McRawSymbolTableOuterText = @"    /begin COMPU_VTAB_RANGE {0}_COMPU_VTAB
        """"
        {1}
{2}
        DEFAULT_VALUE ""{3}""
    /end COMPU_VTAB_RANGE";

        /// <summary>
        /// Stores the name of the default value.
        /// </summary>
        private string defaultValueName;

        /// <summary>
        /// Stores the symbols in addition to optional minimum and maximum borders.
        /// </summary>
        private readonly IDictionary<string, MinMaxBorder> registeredSymbols;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the default value.
        /// </summary>
        public string DefaultValueName
        {
            get
            {
                return this.defaultValueName;
            }

            set
            {
                // Assigning the current value again returns without validation, so setting null
                // while the name is still unset does not throw.
                if (!string.Equals(this.defaultValueName, value, StringComparison.InvariantCulture))
                {
                    // Whitespace-only names are rejected with ArgumentNullException, not
                    // ArgumentException.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        throw new ArgumentNullException();
                    }
                    if (!Utilities.CodeGenerationUtilities.IsCIdentifier(value))
                    {
                        throw new ArgumentException(string.Format(Properties.Resources.ScalingBase_Name_NoIdentifier, value));
                    }

                    this.defaultValueName = value;
                }
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolBaseScaling"/> class.
        /// </summary>
        /// <param name="name">The name of the scaling.</param>
        public SymbolBaseScaling(string name)
            : base(name)
        {
            this.registeredSymbols = new Dictionary<string, MinMaxBorder>();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds a new symbol without a range.
        /// </summary>
        /// <param name="symbol">The symbol name. Not <c>null</c> or empty. Must be a valid <c>C</c> indentifier.</param>
        /// <param name="value">The value of the symbol / the resulting measurement value.</param>
        /// <exception cref="ArgumentNullException"><c>ArgumentNullException</c> is thrown when <paramref name="symbol"/> or <paramref name="symbol"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><c>ArgumentException</c> is thrown when <paramref name="symbol"/> is no valid <c>C</c> identifier or when overlapping borders have been detected.</exception>
        public void AddNewSymbol(string symbol, int value)
        {
            // A single value is stored as the range value..value, so 3 becomes 3..3. It is checked
            // for overlap like any other range.
            this.AddNewSymbol(symbol, value, value);
        }

        /// <summary>
        /// Adds a new symbol with a range.
        /// </summary>
        /// <param name="symbol">The symbol name. Not <c>null</c> or empty. Must be a valid <c>C</c> indentifier.</param>
        /// <param name="minValue">The minimum value required to have this symbol mapped to the given value.</param>
        /// <param name="maxValue">The maximum value required to have this symbol mapped to the given value.</param>
        /// <exception cref="ArgumentNullException"><c>ArgumentNullException</c> is thrown when <paramref name="symbol"/> or <paramref name="symbol"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><c>ArgumentException</c> is thrown when <paramref name="symbol"/> is no valid <c>C</c> identifier or when overlapping borders have been detected.</exception>
        public void AddNewSymbol(string symbol, int minValue, int maxValue)
        {
            // This check must come before IsCIdentifier, which normalizes the string and so would
            // fail on null.
            if (string.IsNullOrWhiteSpace(symbol))
            {
                throw new ArgumentNullException("symbol");
            }

            if (!Utilities.CodeGenerationUtilities.IsCIdentifier(symbol))
            {
                throw new ArgumentException(string.Format(Properties.Resources.ScalingBase_Name_NoIdentifier, symbol));
            }

            // Names must be unique, compared with the dictionary's default case-sensitive ordinal
            // comparison.
            if (this.registeredSymbols.ContainsKey(symbol))
            {
                throw new ArgumentException(string.Format("{0} already registered.", symbol));
            }

            // Ranges may not share any value, ends included. With 1..5 registered, 5..8 is
            // rejected but 6..8 is accepted. A range given as 10..3 is checked and stored as
            // 3..10.
            if (this.CheckOverLapping(minValue, maxValue))
            {
                throw new ArgumentException("Invalid symbol range. Already part of the symbol table");
            }

            this.registeredSymbols.Add(symbol, new MinMaxBorder(minValue, maxValue));
        }

        /// <summary>
        /// Removes a registered symbol.
        /// </summary>
        /// <param name="symbol">The registered symbol to remove.</param>
        public void RemoveSymbol(string symbol)
        {
            // A null or unknown symbol is ignored rather than reported.
            if (symbol != null && this.registeredSymbols.ContainsKey(symbol))
            {
                this.registeredSymbols.Remove(symbol);
            }
        }

        /// <summary>
        /// Converts the specific scaling into its ASAM .mcd (2MC) raw string representation.
        /// </summary>
        /// <returns>The inner text of a scaling node.</returns>
        protected override string ToAsapMcd2McRawStringInternal()
        {
            // Validation runs before formatting, so an incomplete or overlapping table throws
            // instead of producing text.
            Validate();
            return string.Format(CultureInfo.InvariantCulture, AsapMcd2McRawComputationMethodInnerText, this.Name);
        }

        /// <summary>
        /// Gets the additional string like COMPU_VTAB_RANGE.
        /// </summary>
        /// <returns>The additional string information or <c>String.Empty</c>.</returns>
        protected override string GetAdditionalInformationAsapMcdRawString()
        {
            // The entry count goes in the slot after the table name, and the formatted entries go
            // on the following line. This method does not validate by itself.
            return string.Format(CultureInfo.InvariantCulture, AsapMcd2McRawSymbolTableOuterText, this.Name, this.registeredSymbols.Count, this.FormatSymbols(), this.DefaultValueName);
        }

        /// <summary>
        /// Formats the entries of the symbol table.
        /// </summary>
        /// <returns>The formatted entries of the symbol table.</returns>
        private string FormatSymbols()
        {
            var sb = new StringBuilder();

            // Entries are written in the dictionary's enumeration order, one per line, each as
            // min, max and the quoted name, for example 1 5 "ON".
            foreach (var key in this.registeredSymbols.Keys)
            {
                var value = this.registeredSymbols[key];
                if (value != null)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, AsapMcd2McRawSymbolTableEntryInnerText, value.MinValue, value.MaxValue, key);
                    sb.AppendLine();
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Verifies that:
        ///     1. A default value has been set.
        ///     2. At least one entry has been registered.
        ///     3. No overlapping entries have been registered.
        /// Throws otherwise.
        /// </summary>
        private void Validate()
        {
            if (string.IsNullOrWhiteSpace(this.defaultValueName))
            {
                throw new InvalidOperationException("No default value specified");
            }

            if (this.registeredSymbols.Count == 0)
            {
                throw new InvalidOperationException("No symbols have been registered");
            }

            // Every stored range is checked against all the others, in addition to the per-insert
            // check in AddNewSymbol.
            if (this.CheckOverLapping())
            {
                throw new InvalidOperationException("Overlapping borders have been found.");
            }
        }

        /// <summary>
        /// Verifies whether the given values are overlapping with previously added entries.
        /// </summary>
        /// <param name="min">The minimum value which is going to be cheched (optional).</param>
        /// <param name="max">The maximum value which is going to be cheched (optional).</param>
        /// <returns>True, if there is an overlap.</returns>
        private bool CheckOverLapping(int? min = null, int? max = null)
        {
            // When both bounds are given, a candidate range is tested against all stored ranges.
            // Otherwise, each stored range is tested against the rest.
            if (min.HasValue && max.HasValue)
            {
                var border = new MinMaxBorder(min.Value, max.Value);
                return this.CheckOverLapping(border);
            }

            return this.registeredSymbols.Values.Any(CheckOverLapping);
        }

        /// <summary>
        /// Checks whether the given border is overlapping with any other border.
        /// </summary>
        /// <param name="border">The border which is going to be tested for overlapping.</param>
        /// <returns>True when overlapping, false otherwise.</returns>
        private bool CheckOverLapping(MinMaxBorder border)
        {
            // MinMaxBorder has no equality override, so != compares references. A stored range
            // skips only itself, while a new candidate instance is compared with every stored
            // range, even one with equal bounds.
            var toCheck = this.registeredSymbols.Values.Where(containedBorder =>containedBorder != border).ToArray();

            // Closed ranges overlap when each starts no later than the other ends. For example,
            // 1..5 and 5..8 overlap because 1 <= 8 and 5 >= 5.
            return toCheck.Any(registeredBorder => registeredBorder.MinValue <= border.MaxValue && registeredBorder.MaxValue >= border.MinValue);
        }
        #endregion

        #region Nested type: MinMaxBorder

        /// <summary>
        /// Describes a min / max range.
        /// </summary>
        private class MinMaxBorder
        {
            #region Fields

            /// <summary>
            /// Stores the minimum value.
            /// </summary>
            public readonly int MinValue;

            /// <summary>
            /// Stores the maximum value.
            /// </summary>
            public readonly int MaxValue;
            #endregion

            #region Properties

            /// <summary>
            /// Gets the difference between the maximum and the minumum value.
            /// </summary>
            public int Range
            {
                get
                {
                    // The constructor orders the bounds, so 3..10 gives 7.
                    return Math.Abs(this.MaxValue - this.MinValue);
                }
            }
            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="MinMaxBorder"/> class.
            /// </summary>
            /// <param name="min">The minimum value (mapped into <see cref="MinValue"/>).</param>
            /// <param name="max">The maximum value (mapped into <see cref="MaxValue"/>).</param>
            public MinMaxBorder(int min, int max)
            {
                // Bounds given in reverse are swapped, so MinValue <= MaxValue always holds: (10,
                // 3) is stored as 3..10.
                if (min <= max)
                {
                    this.MinValue = min;
                    this.MaxValue = max;
                }
                else
                {
                    this.MinValue = max;
                    this.MaxValue = min;
                }
            }
            #endregion
        }
        #endregion
    }
}
