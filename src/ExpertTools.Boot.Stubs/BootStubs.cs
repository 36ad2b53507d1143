/*
 * Sends each Revit ribbon command to a type with the same name in the host assembly that is loaded
 * at run time. Each stub class is thin: it carries the transaction attribute that Revit reads,
 * then calls BootStubRunner.Executar with the full type name, built from Ns plus its own class
 * name. The runner looks that type up in BootApp.HostAssembly, creates a new instance on every
 * call and hands Revit's arguments to its Execute. BootApp.OnStartup must have set HostAssembly
 * first; if it has not, every stub returns Failed with a message.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ExpertTools.Boot.Stubs
{
    /// <summary>
    /// O botao do Ribbon precisa de um TIPO que implemente IExternalCommand para o
    /// Revit instanciar.
    ///
    /// Os stubs sao a ponte: o tipo e deste lado, a implementacao vem do host
    /// carregado e e instanciada a cada uso. Trocar o host troca o comportamento.
    ///
    /// O nome AQUI e o nome do tipo correspondente em ExpertTools.Host.Stubs.
    /// </summary>
    internal static class BootStubRunner
    {
        /// <summary>
        /// The trailing dot matters because nameof is appended directly, so Ns plus "CotaSpikeStub"
        /// gives "ExpertTools.Host.Stubs.CotaSpikeStub".
        /// </summary>
        internal const string Ns = "ExpertTools.Host.Stubs.";

        internal static Result Executar(string fullNameNoHost, ExternalCommandData dados, ref string mensagem, ElementSet elementos)
        {
            try
            {
                // HostAssembly stays null when OnStartup failed or returned before loading the
                // host.
                var host = BootApp.HostAssembly;
                if (host == null)
                {
                    mensagem = "Expert Tools nao foi carregado corretamente.";
                    return Result.Failed;
                }

                // With throwOnError false, a type the loaded host lacks returns null, so the user
                // gets a message instead of an exception.
                var tipo = host.GetType(fullNameNoHost, throwOnError: false);
                if (tipo == null)
                {
                    BootLog.Write($"stub '{fullNameNoHost}' nao existe no host carregado.");
                    mensagem = "Comando indisponivel nesta versao do Expert Tools.";
                    return Result.Failed;
                }

                // The instance is created for this call only and is not cached. A type that does
                // not implement IExternalCommand fails the cast, and the catch below reports it.
                var comando = (IExternalCommand)Activator.CreateInstance(tipo);
                return comando.Execute(dados, ref mensagem, elementos);
            }
            catch (Exception erro)
            {
                BootLog.Write($"falha ao executar '{fullNameNoHost}'", erro);
                // The exception text goes back through the ref parameter, which is Revit's failure
                // message.
                mensagem = erro.Message;
                return Result.Failed;
            }
        }
    }

    // Um tipo fino por comando do Ribbon: o atributo de transacao vale por tipo,
    // e e o Revit quem le o atributo.

    [Transaction(TransactionMode.Manual)]
    public sealed class DebugExtractTagsStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(DebugExtractTagsStub), d, ref m, e);
    }

    /// <summary>
    /// This is the only stub declared ReadOnly, so Revit does not let its command modify the
    /// document.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    public sealed class DebugExportTemplateCatalogStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(DebugExportTemplateCatalogStub), d, ref m, e);
    }

    [Transaction(TransactionMode.Manual)]
    public sealed class ConduitConnectInspectStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(ConduitConnectInspectStub), d, ref m, e);
    }

    [Transaction(TransactionMode.Manual)]
    public sealed class ConduitConnectionProbeStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(ConduitConnectionProbeStub), d, ref m, e);
    }


    [Transaction(TransactionMode.Manual)]
    public sealed class DebugExtractPanelsStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(DebugExtractPanelsStub), d, ref m, e);
    }

    [Transaction(TransactionMode.Manual)]
    public sealed class CotaSpikeStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(CotaSpikeStub), d, ref m, e);
    }

    [Transaction(TransactionMode.Manual)]
    public sealed class ConversorTensaoSpikeStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(ConversorTensaoSpikeStub), d, ref m, e);
    }

    [Transaction(TransactionMode.Manual)]
    public sealed class SwitchCommandsSpikeStub : IExternalCommand
    {
        public Result Execute(ExternalCommandData d, ref string m, ElementSet e) =>
            BootStubRunner.Executar(BootStubRunner.Ns + nameof(SwitchCommandsSpikeStub), d, ref m, e);
    }
}
