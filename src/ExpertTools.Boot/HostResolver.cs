using System;
using System.IO;
using System.Linq;

namespace ExpertTools.Boot
{
    /// <summary>
    /// Acha o caminho do host, nesta ordem:
    ///
    ///   1. Ponteiro <c>ExpertTools.hostpath</c> = caminho que vence a disputa.
    ///   2. Sem ponteiro, varre <c>versions/</c> e pega a maior versao.
    ///   3. Por ultimo, o host ao lado do Boot.
    /// </summary>
    internal static class HostResolver
    {
        internal const string PonteiroDoHost = "ExpertTools.hostpath";
        internal const string NomeDoHost = "ExpertTools.Host.dll";
        internal const string PastaDeVersoes = "versions";
        internal const string PastaDoHost = "host";

        /// <summary>Caminho COMPLETO do host, ou null se nao ha nada para carregar.</summary>
        internal static string Resolve(string pastaDoBoot)
        {
            // With no Boot folder there is nothing to search relative to.
            if (string.IsNullOrEmpty(pastaDoBoot))
                return null;

            // 1) Quem manda.
            var fixado = DoPonteiro(pastaDoBoot);
            if (fixado != null)
            {
                BootLog.Write($"host resolvido pelo ponteiro: {fixado}");
                return fixado;
            }

            // 2) Sem ponteiro: a mais nova que existir de fato.
            var maisNova = MaisRecenteVersionado(pastaDoBoot);
            if (maisNova != null)
            {
                BootLog.Write($"ponteiro invalido — caindo na versao mais recente: {maisNova}");
                return maisNova;
            }

            // 3) Instalacao limpa: o host esta ao lado do Boot. SO como ultimo recurso.
            var legado = Path.Combine(pastaDoBoot, NomeDoHost);
            if (File.Exists(legado))
            {
                BootLog.Write($"host ao lado do Boot (instalacao limpa): {legado}");
                return legado;
            }

            BootLog.Write($"NENHUM host encontrado a partir de '{pastaDoBoot}'.");
            return null;
        }

        /// <summary>
        /// O ponteiro traz um caminho de arquivo ou de pasta. Em qualquer anomalia
        /// devolve null e o chamador recai em `versions/`.
        /// </summary>
        private static string DoPonteiro(string pastaDoBoot)
        {
            try
            {
                var ponteiro = Path.Combine(pastaDoBoot, PonteiroDoHost);
                if (!File.Exists(ponteiro))
                    return null;

                // Trim removes the trailing newline or spaces an editor leaves, which would
                // otherwise break File.Exists.
                var destino = File.ReadAllText(ponteiro).Trim();
                if (string.IsNullOrEmpty(destino))
                    return null;

                // Tolera pasta OU arquivo.
                if (Directory.Exists(destino))
                    destino = Path.Combine(destino, NomeDoHost);

                // A pointer to a missing file counts as no pointer, and resolution falls through
                // to versions/.
                return File.Exists(destino) ? destino : null;
            }
            catch (Exception erro)
            {
                // Ponteiro ilegivel nao pode derrubar o Revit: cai na varredura de versions/.
                BootLog.Write("falha ao ler o ponteiro do host", erro);
                return null;
            }
        }

        /// <summary>
        /// Varre <c>versions/</c> e devolve o host da maior versao. Comparacao
        /// NUMERICA: comparar nome de pasta como texto poe 9.x na frente de 10.6.
        /// </summary>
        private static string MaisRecenteVersionado(string pastaDoBoot)
        {
            try
            {
                var versoes = Path.Combine(pastaDoBoot, PastaDeVersoes);
                if (!Directory.Exists(versoes))
                    return null;

                // Only folders that really contain host/ExpertTools.Host.dll compete, so an empty
                // or half-copied version folder is skipped. Ties keep GetDirectories order because
                // the sort is stable.
                return Directory.GetDirectories(versoes)
                    .Select(d => Path.Combine(d, PastaDoHost, NomeDoHost))
                    .Where(File.Exists)
                    .OrderByDescending(OrdemDaVersao)
                    .FirstOrDefault();
            }
            catch (Exception erro)
            {
                BootLog.Write("falha ao varrer versoes do host", erro);
                return null;
            }
        }

        private static Version OrdemDaVersao(string caminhoDoArquivo)
        {
            // .../versions/9.9.9/host/ExpertTools.Host.dll -> pasta 9.9.9
            var pastaVersao = Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(caminhoDoArquivo)));
            // Version.TryParse needs two to four parts, so names like "10" or "beta" rank as
            // 0.0.0, behind any parsed version such as 9.9.9 or 10.6.
            return Version.TryParse(pastaVersao, out var v) ? v : new Version(0, 0, 0);
        }
    }
}
