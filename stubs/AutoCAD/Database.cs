// A stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.DatabaseServices): the drawing, its
// symbol tables and transactions; only the members FastCAD calls.
// Objects are changed in place: a transaction that is not committed undoes nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead = 0,
        ForWrite = 1
    }

    public enum FindFileHint
    {
        Default = 0
    }

    /// <summary>
    /// A drawing: its symbol tables and the default records a new drawing holds.
    /// </summary>
    public class Database
    {
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            BlockTableId = Own(new BlockTable());
            LayerTableId = Own(new LayerTable());
            LinetypeTableId = Own(new LinetypeTable());
            TextStyleTableId = Own(new TextStyleTable());
            DimStyleTableId = Own(new DimStyleTable());
            if (!buildDefaultDrawing) return;

            Tablestyle = Own(new TableStyle());
            BlockTable blocks = (BlockTable)BlockTableId.GetObject();
            blocks.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            blocks.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            LinetypeTable linetypes = (LinetypeTable)LinetypeTableId.GetObject();
            linetypes.Add(new LinetypeTableRecord { Name = "ByBlock" });
            linetypes.Add(new LinetypeTableRecord { Name = "ByLayer" });
            ObjectId continuous = linetypes.Add(new LinetypeTableRecord { Name = "Continuous" });
            ((LayerTable)LayerTableId.GetObject()).Add(new LayerTableRecord
            {
                Name = "0",
                Color = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7),
                LinetypeObjectId = continuous
            });
            ((TextStyleTable)TextStyleTableId.GetObject()).Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt.shx", XScale = 1 });
            ((DimStyleTable)DimStyleTableId.GetObject()).Add(new DimStyleTableRecord { Name = "Standard" });
        }

        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId DimStyleTableId { get; }
        public ObjectId Tablestyle { get; }
        public TransactionManager TransactionManager { get; }

        internal ObjectId Own(DBObject obj)
        {
            obj.Database = this;
            return obj.ObjectId;
        }

        /// <summary>
        /// Reads a linetype file (lines "*NAME,description" each followed by its pattern) and adds
        /// the linetype of that name; throws when the file lacks it or the drawing has it already.
        /// </summary>
        public void LoadLineTypeFile(string ltName, string filename)
        {
            string found = File.ReadLines(filename)
                .Where(line => line.StartsWith("*"))
                .Select(line => line.Substring(1).Split(',')[0].Trim())
                .FirstOrDefault(name => string.Equals(name, ltName, StringComparison.OrdinalIgnoreCase));
            if (found == null) throw new Runtime.Exception("eUndefinedLineType");
            LinetypeTable linetypes = (LinetypeTable)LinetypeTableId.GetObject();
            if (linetypes.Has(found)) throw new Runtime.Exception("eDuplicateRecordName");
            linetypes.Add(new LinetypeTableRecord { Name = found });
        }
    }

    public class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }

        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>
        /// The support path is the stand-in's own folder, where its acad.lin lies (its first
        /// place, before any shadow copy).
        /// </summary>
        public string FindFile(string fileName, Database database, FindFileHint hint)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(HostApplicationServices).Assembly.CodeBase).LocalPath);
            string path = Path.Combine(folder, fileName);
            if (!File.Exists(path)) throw new Runtime.Exception("eFileNotFound: " + fileName);
            return path;
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return id.GetObject();
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Points at an object of a drawing; Null points at nothing.
    /// </summary>
    public struct ObjectId
    {
        public static readonly ObjectId Null = new ObjectId();

        private readonly DBObject target;

        internal ObjectId(DBObject target)
        {
            this.target = target;
        }

        public bool IsValid => target != null;

        public Database Database => target?.Database;

        internal DBObject GetObject()
        {
            if (target == null) throw new Runtime.Exception("eNullObjectId");
            return target;
        }
    }

    public class ObjectIdCollection : List<ObjectId>
    {
    }

    public abstract class DBObject : IDisposable
    {
        public Database Database { get; internal set; }

        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);

        public void UpgradeOpen()
        {
        }

        public void Dispose()
        {
        }
    }

    public class TableStyle : DBObject
    {
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Names are found whatever their case, as in AutoCAD.
    /// </summary>
    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        private readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name)
        {
            return records.ContainsKey(name);
        }

        public ObjectId this[string name]
        {
            get
            {
                if (!records.TryGetValue(name, out ObjectId id)) throw new Runtime.Exception("eKeyNotFound: " + name);
                return id;
            }
        }

        public ObjectId Add(SymbolTableRecord record)
        {
            if (Has(record.Name)) throw new Runtime.Exception("eDuplicateRecordName: " + record.Name);
            ObjectId id = Database.Own(record);
            records.Add(record.Name, id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return records.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BlockTable : SymbolTable
    {
    }

    public class LayerTable : SymbolTable
    {
    }

    public class LinetypeTable : SymbolTable
    {
    }

    public class TextStyleTable : SymbolTable
    {
    }

    public class DimStyleTable : SymbolTable
    {
    }

    /// <summary>
    /// A block; model space is the one the drawing shows.
    /// </summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";

        private readonly List<ObjectId> entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            ObjectId id = Database.Own(entity);
            entities.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class LayerTableRecord : SymbolTableRecord
    {
        public Colors.Color Color { get; set; }
        public ObjectId LinetypeObjectId { get; set; }
    }

    public class LinetypeTableRecord : SymbolTableRecord
    {
    }

    public enum AnnotativeStates
    {
        False = 2
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; }
        public string BigFontFileName { get; set; }
        public double TextSize { get; set; }
        public AnnotativeStates Annotative { get; set; }
        public bool PaperOrientation { get; private set; }
        public bool IsVertical { get; set; }
        /// <summary>
        /// The width factor.
        /// </summary>
        public double XScale { get; set; }
        public double ObliquingAngle { get; set; }
        public byte FlagBits { get; set; }

        public void SetPaperOrientation(bool paperOrientation)
        {
            PaperOrientation = paperOrientation;
        }
    }

    public enum LineWeight
    {
        ByLayer = -1
    }

    public class DimStyleTableRecord : SymbolTableRecord
    {
        public double Dimscale { get; set; }
        public double Dimexo { get; set; }
        public double Dimexe { get; set; }
        public double Dimgap { get; set; }
        public double Dimasz { get; set; }
        public double Dimtxt { get; set; }
        public bool Dimse1 { get; set; }
        public bool Dimse2 { get; set; }
        public double Dimdli { get; set; }
        public double Dimcen { get; set; }
        public bool Dimsah { get; set; }
        public ObjectId Dimblk1 { get; set; }
        public ObjectId Dimblk2 { get; set; }
        public ObjectId Dimtxsty { get; set; }
        public LineWeight Dimlwd { get; set; }
        public LineWeight Dimlwe { get; set; }
        public bool Dimtol { get; set; }
        public bool Dimlim { get; set; }
        public double Dimrnd { get; set; }
        public int Dimtad { get; set; }
        public int Dimzin { get; set; }
        public double Dimlfac { get; set; }
        public bool Dimtih { get; set; }
        public bool Dimtoh { get; set; }
        public int Dimlunit { get; set; }
    }
}
