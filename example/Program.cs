// The example host: does AutoCAD's part for FastCAD and no more. It opens a new drawing, loads
// FastCAD.dll, runs the command named on its command line, and lists what model space then holds.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FastCAD.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: FastCAD.Example.exe COMMAND");
                return 2;
            }

            Database db = new Database(true, false);
            AcadApp.DocumentManager.MdiActiveDocument = new Document(db);

            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FastCAD.dll"));
            MethodInfo command = plugin.GetTypes().SelectMany(t => t.GetMethods())
                .FirstOrDefault(m => m.GetCustomAttributes<CommandMethodAttribute>()
                    .Any(a => string.Equals(a.GlobalName, args[0], StringComparison.OrdinalIgnoreCase)));
            if (command == null)
            {
                Console.WriteLine($"Unknown command \"{args[0]}\".");
                return 1;
            }

            Console.WriteLine("Command: " + args[0].ToUpperInvariant());
            try
            {
                command.Invoke(command.IsStatic ? null : Activator.CreateInstance(command.DeclaringType), null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }

            Console.WriteLine("Model space:");
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                {
                    Entity entity = (Entity)tr.GetObject(id, OpenMode.ForRead);
                    object position = entity.GetType().GetProperty("Position")?.GetValue(entity);
                    Console.WriteLine($"  {entity.GetType().Name} on layer {entity.Layer} at {position}");
                }
                tr.Commit();
            }
            return 0;
        }
    }
}
