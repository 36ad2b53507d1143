using System;
using System.Globalization;
using System.IO;

namespace ExpertTools.Boot
{
    /// <summary>
    /// O sidecar <c>ExpertTools.bootcontract</c>.
    ///
    /// O BOOT o escreve, a partir de sua propria versao de contrato, na pasta
    /// da instalacao.
    /// </summary>
    internal static class BootContract
    {
        /// <summary>
        /// Written as invariant text, for example "3", so the value reads the same under any
        /// culture.
        /// </summary>
        internal const int Version = 3;
        internal const string FileName = "ExpertTools.bootcontract";

        /// <summary>Sem lancar: se a pasta e somente-leitura, o Boot sobe do mesmo jeito.</summary>
        internal static void WriteSidecar(string raizDaInstalacao)
        {
            try
            {
                // The file is overwritten on every start. A null root leaves only the file name,
                // which resolves against the process working directory.
                File.WriteAllText(
                    Path.Combine(raizDaInstalacao ?? string.Empty, FileName),
                    Version.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception erro)
            {
                BootLog.Write("BootContract.WriteSidecar falhou (ignorado)", erro);
            }
        }
    }
}
