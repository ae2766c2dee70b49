using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicating that the implementation name of a file references not matches the basic software implementation selected for the ECU.
    /// </summary>
    public class ImplementationNameMismatchMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the  <see cref="ImplementationNameMismatchMessage"/> class.
        /// </summary>
        /// <param name="fileName">File that hase been checked for proper basic software implementation name.</param>
        /// <param name="expectedConfigurationName">The name of the basic software implementation name that is expected to occur in the given <paramref name="fileName"/>.</param>
        /// <param name="foundConfigurationName">The basic software implementation name that can be retrieved from the given <paramref name="fileName"/>.</param>
        public ImplementationNameMismatchMessage(string fileName, string expectedConfigurationName, string foundConfigurationName) : base(Severity.Warning)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Unlike the error messages here, this one has warning severity and uses the occur
            // dialog format.
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.MsgFormatSource_occur;
            // Parameters are added in constructor order: file, expected name, found name.
            // Reordering these calls changes which value takes each position.
            this.AddParameter(fileName);
            this.AddParameter(expectedConfigurationName);
            this.AddParameter(foundConfigurationName);
        }
    }
}
