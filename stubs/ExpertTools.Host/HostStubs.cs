// Substituto do motor Expert Tools (ExpertTools.Host.dll), produto separado e versionado que nao esta neste repositorio:
// sobe e desce sem fazer nada, e cada comando responde com o nome completo do seu tipo.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ExpertTools.Host
{
    public class HostApp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application) => Result.Succeeded;

        public Result OnShutdown(UIControlledApplication application) => Result.Succeeded;
    }
}

namespace ExpertTools.Host.Stubs
{
    public abstract class HostStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e)
        {
            m = GetType().FullName;
            return Result.Succeeded;
        }
    }

    public sealed class DebugExtractTagsStub : HostStub { }
    public sealed class DebugExportTemplateCatalogStub : HostStub { }
    public sealed class ConduitConnectInspectStub : HostStub { }
    public sealed class ConduitConnectionProbeStub : HostStub { }
    public sealed class DebugExtractPanelsStub : HostStub { }
    public sealed class CotaSpikeStub : HostStub { }
    public sealed class ConversorTensaoSpikeStub : HostStub { }
    public sealed class SwitchCommandsSpikeStub : HostStub { }
}
