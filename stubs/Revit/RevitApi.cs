// Substituto da API do Revit (RevitAPI/RevitAPIUI): so os tipos que src/ usa, sem comportamento.
using System;

namespace Autodesk.Revit.Attributes
{
    /// <summary>
    /// Revit's own TransactionAttribute keeps the given mode in a Mode property, but this stub
    /// constructor discards the argument.
    /// </summary>
    public enum TransactionMode
    {
        Manual,
        ReadOnly
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class ElementSet
    {
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
        Failed
    }

    public class UIControlledApplication
    {
    }

    public class ExternalCommandData
    {
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements);
    }
}
