using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that a reference within a container of an expected type has a different actual type.
    /// </summary>
    public class WrongReferenceTypeInContainerMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the <see cref="WrongReferenceTypeInContainerMessage"/> class.
        /// </summary>
        /// <param name="moduleName">The name of the module which references are handled.</param>
        /// <param name="reference">The reference in which the type mismatch occurs.</param>
        /// <param name="containerName">The container that holds the reference.</param>
        /// <param name="targetTypeName">The type of the reference target.</param>
        /// <param name="expectedTypeName">The expected type of the reference target.</param>
        public WrongReferenceTypeInContainerMessage(string moduleName, string reference, string containerName, string targetTypeName, string expectedTypeName)
            : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // The lookup table submits code 6 when a target has the wrong class, and when it finds
            // a container where a module is expected, or the reverse.
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // Order is module, reference, container, actual type, expected type. The not-found
            // message puts the module last, so the positions differ between the two.
            this.AddParameter(moduleName);
            this.AddParameter(reference);
            this.AddParameter(containerName);
            this.AddParameter(targetTypeName);
            this.AddParameter(expectedTypeName);
        }
    }
}
