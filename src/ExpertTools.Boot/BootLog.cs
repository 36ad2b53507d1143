using System;
using System.IO;

namespace ExpertTools.Boot
{
    /// <summary>
    /// Boot NAO referencia o logger do host — o Boot nao depende do host para
    /// existir. Usa a mesma pasta e o mesmo arquivo de log.
    /// </summary>
    internal static class BootLog
    {
        private const string Pasta = "RenbeVan";
        private const string SubPasta = "ExpertTools";
        private const string Arquivo = "host-errors.log";

        internal static void Write(string mensagem, Exception erro = null)
        {
            try
            {
                var dir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Pasta, SubPasta);
                // CreateDirectory does nothing when the folder already exists, so it is safe to
                // call on every write.
                Directory.CreateDirectory(dir);

                // Local time to the second. The "[boot]" tag separates these lines from host lines
                // in the same file.
                var linha = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [boot] {mensagem}";
                if (erro != null)
                    linha += $" | {erro.GetType().Name}: {erro.Message}";

                File.AppendAllText(Path.Combine(dir, Arquivo), linha + Environment.NewLine);
            }
            catch
            {
                // Log nunca pode derrubar o Revit.
            }
        }
    }
}
