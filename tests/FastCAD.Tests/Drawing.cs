using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

// The working drawing, the system variables and standard input are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FastCAD.Tests
{
    /// <summary>
    /// Opens a new stand-in drawing as the active document and working database.
    /// </summary>
    public static class Drawing
    {
        public static Database New()
        {
            Database db = new Database(true, false);
            AcadApp.DocumentManager.MdiActiveDocument = new Document(db);
            return db;
        }

        public static T Get<T>(this Database db, ObjectId tableId, string name) where T : DBObject
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                SymbolTable table = (SymbolTable)tr.GetObject(tableId, OpenMode.ForRead);
                return (T)tr.GetObject(table[name], OpenMode.ForRead);
            }
        }
    }
}
