// Substituto do Revit: faz so a parte dele de carregar um add-in pelo manifesto .addin e clicar em comandos do Ribbon.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Revit
{
    /// <summary>Uso: Revit.exe &lt;manifesto.addin&gt; [classe de comando ...]</summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var manifesto = Path.GetFullPath(args[0]);
            var addIn = XDocument.Load(manifesto).Root.Element("AddIn");
            var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifesto), addIn.Element("Assembly").Value));
            var app = (IExternalApplication)Activator.CreateInstance(assembly.GetType(addIn.Element("FullClassName").Value, true));
            var aplicacao = new UIControlledApplication();

            Console.WriteLine($"OnStartup: {app.OnStartup(aplicacao)}");

            foreach (var classe in args.Skip(1))
            {
                // O clique no botao do Ribbon: o Revit instancia o tipo a cada uso.
                var comando = (IExternalCommand)Activator.CreateInstance(assembly.GetType(classe, true));
                var mensagem = string.Empty;
                // Revit passes command data holding the running application; this stub passes an
                // empty object.
                var resultado = comando.Execute(new ExternalCommandData(), ref mensagem, new ElementSet());
                Console.WriteLine($"{classe}: {resultado} | {mensagem}");
            }

            Console.WriteLine($"OnShutdown: {app.OnShutdown(aplicacao)}");
        }
    }
}
