using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that an empty AUTOSAR reference was found.
    /// </summary>
    public class EmptyReferenceFoundMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of  the <see cref="EmptyReferenceFoundMessage"/> class.
        /// </summary>
        /// <param name="containerName">The container that holds the empty reference.</param>
        public EmptyReferenceFoundMessage(string containerName) : base(Severity.Warning)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Code 12 at Warning severity: an empty reference is reported, but unlike codes 1 and
            // 2 not as an error.
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // The container name is the only parameter; the reference itself is not passed.
            this.AddParameter(containerName);
        }
    }
}
