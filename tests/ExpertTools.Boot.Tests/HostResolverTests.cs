/*
 * Each test gets a fresh temporary folder standing in for the boot folder. xUnit creates one
 * instance per test, so the constructor creates that folder and Dispose deletes it recursively.
 * Resolve is checked in priority order: first the pointer file, whether it names the host file or
 * its folder; then the highest numeric version under versions/<v>/host that actually holds the
 * host; then a host beside the boot folder; otherwise null. Host files are written empty, and the
 * assertions show that this is enough for Resolve.
 */
using System;
using System.IO;
using Xunit;

namespace ExpertTools.Boot.Tests
{
    public class HostResolverTests : IDisposable
    {
        private readonly string pastaDoBoot = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));

        public HostResolverTests()
        {
            Directory.CreateDirectory(pastaDoBoot);
        }

        public void Dispose()
        {
            Directory.Delete(pastaDoBoot, true);
        }

        /// <summary>
        /// Parts are relative to the boot folder, and with no parts the host lands directly beside
        /// it.
        /// </summary>
        private string CriarHost(params string[] partes)
        {
            var pasta = Path.Combine(pastaDoBoot, Path.Combine(partes));
            Directory.CreateDirectory(pasta);
            var host = Path.Combine(pasta, HostResolver.NomeDoHost);
            File.WriteAllText(host, string.Empty);
            return host;
        }

        private void Apontar(string destino)
        {
            // The trailing newline shows that Resolve must accept a pointer line ending in one.
            File.WriteAllText(Path.Combine(pastaDoBoot, HostResolver.PonteiroDoHost), destino + Environment.NewLine);
        }

        [Fact]
        public void PonteiroVenceVersionsEAceitaArquivoOuPasta()
        {
            // A valid version folder exists, so returning the pinned host proves the pointer takes
            // priority.
            CriarHost("versions", "10.6", "host");
            var fixado = CriarHost("fixado");

            Apontar(fixado);
            Assert.Equal(fixado, HostResolver.Resolve(pastaDoBoot));

            Apontar(Path.GetDirectoryName(fixado));
            Assert.Equal(fixado, HostResolver.Resolve(pastaDoBoot));
        }

        [Fact]
        public void PonteiroParaNadaCaiNaMaiorVersaoNumericaQueTemHost()
        {
            Apontar(Path.Combine(pastaDoBoot, "nao-existe"));
            CriarHost();
            CriarHost("versions", "9.9.9", "host");
            var maior = CriarHost("versions", "10.6", "host");
            // The 11.0 folder has no host file, so it is skipped. 10.6 beats 9.9.9 numerically,
            // although "9.9.9" would win in a plain string comparison.
            Directory.CreateDirectory(Path.Combine(pastaDoBoot, "versions", "11.0", "host"));

            Assert.Equal(maior, HostResolver.Resolve(pastaDoBoot));
        }

        [Fact]
        public void SemPonteiroNemVersionsUsaHostAoLadoDoBootSenaoNull()
        {
            // An empty boot folder, with no pointer, no versions folder and no host, gives null.
            Assert.Null(HostResolver.Resolve(pastaDoBoot));

            var legado = CriarHost();
            Assert.Equal(legado, HostResolver.Resolve(pastaDoBoot));
        }
    }
}
