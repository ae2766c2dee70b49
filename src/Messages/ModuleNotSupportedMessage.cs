using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicating that the request definition is not yet supported by the curretn implementation.
    /// </summary>
    public class ModuleNotSupportedMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the  <see cref="ModuleNotSupportedMessage"/> class.
        /// </summary>
        /// <param name="definitionReference">The reference of the module AUTOSAR definition.</param>
        /// <param name="bswImplementationName">The name of the basic software implementation.</param>
        public ModuleNotSupportedMessage(string definitionReference, string bswImplementationName) : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Code 3, with error severity. The definition reference and the implementation name
            // are its two parameters.
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // The definition reference goes first and the implementation name second, matching the
            // constructor. Swapping the calls swaps the two values.
            this.AddParameter(definitionReference);
            this.AddParameter(bswImplementationName);
        }
    }
}
