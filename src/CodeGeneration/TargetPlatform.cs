/*
 * Describes the platform that code is generated for by wrapping an optional TSM configuration.
 */
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.VeosCore;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    internal class TargetPlatform : ITargetPlatform
    {
        public TargetPlatform(ITsmConfiguration tsmConfiguration)
        {
            this.DesiredTargetPlatform = tsmConfiguration;
        }

        public PlatformType PlatformSpecification
        {
            get
            {
                // A null configuration, which the constructor accepts, means CompletelyNeutral;
                // any non-null one means Specified.
                if (DesiredTargetPlatform == null)
                {
                    return PlatformType.CompletelyNeutral;
                }
                return PlatformType.Specified;
            }
        }

        public ITsmConfiguration DesiredTargetPlatform { get; private set; }
    }
}
