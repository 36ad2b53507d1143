using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.UI;

namespace ExpertTools.Boot
{
    /// <summary>
    /// O que o Revit executa. Nao e o motor — e o elevador: acha o host certo,
    /// carrega o assembly e entrega o comando.
    /// </summary>
    public class BootApp : IExternalApplication
    {
        // Os stubs leem isso para despachar para o assembly certo.
        internal static IExternalApplication HostApp;
        /// <summary>
        /// Assigned once in OnStartup and read by the stubs afterwards; it stays null when
        /// resolution fails.
        /// </summary>
        internal static Assembly HostAssembly;

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                var pastaDoBoot = Path.GetDirectoryName(typeof(BootApp).Assembly.Location);

                // Grava o contrato ANTES de resolver o host. E idempotente.
                BootContract.WriteSidecar(pastaDoBoot);

                // The sidecar is written before resolution, so it exists even when no host is
                // found.
                var caminhoDoHost = HostResolver.Resolve(pastaDoBoot);

                if (caminhoDoHost == null)
                {
                    // O host deveria estar SEMPRE no disco. Chegar aqui significa
                    // instalacao corrompida.
                    return Result.Failed;
                }

                // Loaded from the resolved path, so dependencies are probed next to that host, not
                // next to the Boot.
                HostAssembly = Assembly.LoadFrom(caminhoDoHost);
                HostApp = CriarHostApp(HostAssembly);

                if (HostApp == null)
                {
                    BootLog.Write($"nenhum IExternalApplication em '{caminhoDoHost}'.");
                    return Result.Failed;
                }

                return HostApp.OnStartup(application);
            }
            catch (Exception erro)
            {
                BootLog.Write("OnStartup do Boot falhou", erro);
                return Result.Failed;
            }
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            try
            {
                // When no host was loaded, report success so a failed startup is not followed by a
                // second failure at shutdown.
                return HostApp == null ? Result.Succeeded : HostApp.OnShutdown(application);
            }
            catch (Exception erro)
            {
                BootLog.Write("OnShutdown do Boot falhou", erro);
                // Shutdown errors are only logged and never reported to Revit as a failure.
                return Result.Succeeded;
            }
        }

        private static IExternalApplication CriarHostApp(Assembly assembly)
        {
            // The first concrete IExternalApplication in GetTypes order is used. If any host type
            // fails to load, GetTypes throws and OnStartup's catch handles it.
            var tipo = assembly.GetTypes().FirstOrDefault(t =>
                typeof(IExternalApplication).IsAssignableFrom(t) &&
                !t.IsAbstract &&
                !t.IsInterface);

            // The type needs a public parameterless constructor.
            return tipo == null ? null : (IExternalApplication)Activator.CreateInstance(tipo);
        }
    }
}
