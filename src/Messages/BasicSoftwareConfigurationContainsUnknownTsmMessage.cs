using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that a basic software configuration contains a TSM identifiers that the current runtime configuration database is not aware of.
    /// </summary>
    public class BasicSoftwareConfigurationContainsUnknownTsmMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the  <see cref="BasicSoftwareConfigurationContainsUnknownTsmMessage"/> class.
        /// </summary>
        /// <param name="configurationName">Name of the basic software configuration file that contains the unknown TSM identifier.</param>
        /// <param name="tsmIdentifier">Identifier of the TSM that is unknown.</param>
        public BasicSoftwareConfigurationContainsUnknownTsmMessage(string configurationName, string tsmIdentifier) : base(Severity.Notice)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Code 8 with Notice severity: an unknown TSM identifier is reported but not raised as
            // an error or warning.
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.MsgFormatSource_occur;
            // Parameter order is fixed here: configuration name first, then TSM identifier.
            this.AddParameter(configurationName);
            this.AddParameter(tsmIdentifier);
        }
    }
}
