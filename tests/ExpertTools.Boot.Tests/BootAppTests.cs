/*
 * These tests drive BootApp the way Revit would. OnStartup must leave the contract file holding
 * "3" beside ExpertTools.Boot.dll. Every command type in ExpertTools.Boot.Stubs, clicked once,
 * must come back with the full name of the same-named host stub, which shows the call reached that
 * host type. A command fails when no host assembly is loaded or when the host lacks the requested
 * type. Both tests sit in one class because they share the static BootApp.HostAssembly, and xUnit
 * does not run tests of the same class in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ExpertTools.Boot.Stubs;
using Xunit;

namespace ExpertTools.Boot.Tests
{
    /// <summary>
    /// O BootApp como o Revit o usa, com o host substituto ao lado de ExpertTools.Boot.dll.
    /// Numa classe so: o estado estatico do BootApp e compartilhado.
    /// </summary>
    public class BootAppTests
    {
        /// <summary>
        /// The folder holding ExpertTools.Boot.dll, where OnStartup writes the contract file and
        /// where the host assembly is looked up.
        /// </summary>
        private static readonly string PastaDoBoot = Path.GetDirectoryName(typeof(BootApp).Assembly.Location);

        /// <summary>
        /// Imitates a Ribbon click: a fresh instance for each call and an empty message going in,
        /// and the command's Result and message coming back.
        /// </summary>
        private static Result Clicar(Type tipo, out string mensagem)
        {
            mensagem = string.Empty;
            var comando = (IExternalCommand)Activator.CreateInstance(tipo);
            return comando.Execute(new ExternalCommandData(), ref mensagem, new ElementSet());
        }

        [Fact]
        public void SobeDespachaCadaComandoParaOHostEDesce()
        {
            var app = new BootApp();
            var revit = new UIControlledApplication();
            var contrato = Path.Combine(PastaDoBoot, BootContract.FileName);
            // Deleting the file first means the later read proves this OnStartup wrote it, not an
            // earlier run.
            File.Delete(contrato);

            Assert.Equal(Result.Succeeded, app.OnStartup(revit));
            Assert.Equal("3", File.ReadAllText(contrato));

            var comandos = typeof(BootApp).Assembly.GetTypes()
                .Where(t => t.Namespace == "ExpertTools.Boot.Stubs" && typeof(IExternalCommand).IsAssignableFrom(t))
                .ToList();
            // Eight is the number of stub classes the host substitute declares, so adding a
            // command on either side means changing this count.
            Assert.Equal(8, comandos.Count);
            foreach (var tipo in comandos)
            {
                Assert.Equal(Result.Succeeded, Clicar(tipo, out var mensagem));
                // The host stub sets the message to its own full type name, for example
                // ExpertTools.Host.Stubs.CotaSpikeStub for CotaSpikeStub.
                Assert.Equal("ExpertTools.Host.Stubs." + tipo.Name, mensagem);
            }

            Assert.Equal(Result.Succeeded, app.OnShutdown(revit));
        }

        [Fact]
        public void ComandoSemHostOuQueOHostNaoTemFalha()
        {
            var carregado = BootApp.HostAssembly;
            try
            {
                // A null assembly stands for a host that failed to load.
                BootApp.HostAssembly = null;
                Assert.Equal(Result.Failed, Clicar(typeof(CotaSpikeStub), out var mensagem));
                Assert.Equal("Expert Tools nao foi carregado corretamente.", mensagem);

                // Loading the real host here means the next failure comes only from a type name
                // the host lacks.
                BootApp.HostAssembly = Assembly.LoadFrom(Path.Combine(PastaDoBoot, HostResolver.NomeDoHost));
                mensagem = string.Empty;
                Assert.Equal(Result.Failed, BootStubRunner.Executar(
                    BootStubRunner.Ns + "NaoExiste", new ExternalCommandData(), ref mensagem, new ElementSet()));
                Assert.Equal("Comando indisponivel nesta versao do Expert Tools.", mensagem);
            }
            finally
            {
                // Restoring the earlier value keeps the shared static state intact for the other
                // test.
                BootApp.HostAssembly = carregado;
            }
        }
    }
}
