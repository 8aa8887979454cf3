// A stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.ApplicationServices and
// Autodesk.AutoCAD.EditorInput): the host's documents, system variables and point prompt; only
// the members FastCAD and its example host call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Document(Database database)
        {
            Database = database;
            Editor = new Editor();
        }

        public Database Database { get; }
        public Editor Editor { get; }
    }

    public class DocumentCollection
    {
        private Document active;

        /// <summary>
        /// Making a document active makes its drawing the working database.
        /// </summary>
        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                active = value;
                HostApplicationServices.WorkingDatabase = value.Database;
            }
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static readonly Dictionary<string, object> systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "DIMBLK", "" }
        };

        private static readonly string[] arrowNames =
        {
            "_ARCHTICK", "_BOXBLANK", "_BOXFILLED", "_CLOSED", "_CLOSEDBLANK", "_DATUMBLANK", "_DATUMFILLED", "_DOT", "_DOTBLANK",
            "_DOTSMALL", "_INTEGRAL", "_NONE", "_OBLIQUE", "_OPEN", "_OPEN30", "_OPEN90", "_ORIGIN", "_ORIGIN2", "_SMALL"
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static object GetSystemVariable(string name)
        {
            if (!systemVariables.TryGetValue(name, out object value)) throw new Runtime.Exception("eInvalidInput: " + name);
            return value;
        }

        /// <summary>
        /// An arrow name in DIMBLK puts that arrowhead's block into the working drawing; "." is the
        /// default arrow, which needs no block. A name that is neither a built-in arrowhead nor a block
        /// of the drawing is refused.
        /// </summary>
        public static void SetSystemVariable(string name, object value)
        {
            GetSystemVariable(name);
            if (string.Equals(name, "DIMBLK", StringComparison.OrdinalIgnoreCase))
            {
                string arrow = (string)value == "." ? "" : (string)value;
                BlockTable blocks = (BlockTable)HostApplicationServices.WorkingDatabase.BlockTableId.GetObject();
                if (arrow != "" && !blocks.Has(arrow))
                {
                    if (!arrowNames.Contains(arrow, StringComparer.OrdinalIgnoreCase)) throw new Runtime.Exception("eInvalidInput: " + arrow);
                    blocks.Add(new BlockTableRecord { Name = arrow });
                }
                value = arrow;
            }
            systemVariables[name] = value;
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        Cancel = -5002,
        None = 5000,
        OK = 5100
    }

    public class PromptPointResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public Point3d Value { get; }
    }

    /// <summary>
    /// The command line: prompts go to standard output and the user's answers come from standard
    /// input.
    /// </summary>
    public class Editor
    {
        internal Editor()
        {
        }

        /// <summary>
        /// "x,y" or "x,y,z" is a picked point, an empty line no input, the end of input a cancel;
        /// anything else is asked again.
        /// </summary>
        public PromptPointResult GetPoint(string message)
        {
            while (true)
            {
                Console.Write(message + ": ");
                string line = Console.In.ReadLine();
                Console.WriteLine();
                if (line == null) return new PromptPointResult(PromptStatus.Cancel, Point3d.Origin);
                if (line.Trim() == "") return new PromptPointResult(PromptStatus.None, Point3d.Origin);
                string[] parts = line.Split(',');
                double[] values = new double[parts.Length];
                bool valid = (parts.Length == 2 || parts.Length == 3) && parts.Select((p, i) =>
                    double.TryParse(p.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])).All(ok => ok);
                if (valid) return new PromptPointResult(PromptStatus.OK, new Point3d(values[0], values[1], parts.Length == 3 ? values[2] : 0));
                Console.WriteLine("Invalid point.");
            }
        }
    }
}
