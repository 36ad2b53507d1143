/*
 * Checks that WriteSidecar writes the version "3" into an existing folder, and that a missing
 * target folder neither throws nor produces the file.
 */
using System;
using System.IO;
using Xunit;

namespace ExpertTools.Boot.Tests
{
    public class BootContractTests
    {
        [Fact]
        public void EscreveAVersao3ESemPastaNaoLanca()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "contrato-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            try
            {
                BootContract.WriteSidecar(pasta);
                Assert.Equal("3", File.ReadAllText(Path.Combine(pasta, BootContract.FileName)));

                // If this threw, the test would fail, so the line itself checks that a missing
                // folder is tolerated.
                BootContract.WriteSidecar(Path.Combine(pasta, "nao-existe"));
                Assert.False(File.Exists(Path.Combine(pasta, "nao-existe", BootContract.FileName)));
            }
            finally
            {
                // The recursive delete also removes the contract file left inside.
                Directory.Delete(pasta, true);
            }
        }
    }
}
