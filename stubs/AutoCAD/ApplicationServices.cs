// Stands in for the AutoCAD .NET API (ApplicationServices): one open drawing and the plug-in's windows.
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        /// <summary>
        /// Builds a document around a given database, which AutoCAD's Document class offers no
        /// public constructor for.
        /// </summary>
        public Document(Database database)
        {
            Database = database;
            Editor = new Editor(database);
        }

        public Database Database { get; }

        public Editor Editor { get; }

        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public static class Application
    {
        public static void ShowModelessDialog(Form formToShow)
        {
            formToShow.Show();
            formToShow.Activate();
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}
