using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that no configuration was found using the basic software database reader with a specific implementation name.
    /// </summary>
    public class BasicSoftwareConfigurationNotFoundMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the the <see cref="BasicSoftwareConfigurationNotFoundMessage"/> class.
        /// </summary>
        /// <param name="bswImplementationName">The name of the basic software implementation that was not found.</param>
        public BasicSoftwareConfigurationNotFoundMessage(string bswImplementationName) : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Code 1 with Error severity; same module numbers and dialog format as the definition
            // file message, so the code and parameter distinguish them.
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // The implementation name that found no configuration is the only parameter.
            this.AddParameter(bswImplementationName);
        }
    }
}
