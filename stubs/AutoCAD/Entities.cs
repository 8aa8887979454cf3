// A stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.DatabaseServices): the entities FastCAD
// makes; only the members it calls.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class Entity : DBObject
    {
        private string layer = "0";

        /// <summary>
        /// A layer that the working drawing lacks is refused.
        /// </summary>
        public string Layer
        {
            get => layer;
            set
            {
                Database db = Database ?? HostApplicationServices.WorkingDatabase;
                if (!((LayerTable)db.LayerTableId.GetObject()).Has(value)) throw new Runtime.Exception("eKeyNotFound: " + value);
                layer = value;
            }
        }

        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;

        public abstract Extents3d GeometricExtents { get; }

        public abstract void TransformBy(Matrix3d transform);
    }

    public enum TextHorizontalMode
    {
        TextLeft = 0
    }

    public enum TextVerticalMode
    {
        TextBase = 0
    }

    public class DBText : Entity
    {
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public double Height { get; set; }
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public ObjectId TextStyleId { get; set; }
        public string TextString { get; set; }

        /// <summary>
        /// From the base point: a character up to U+00FF is half the height wide, any other (such
        /// as a Chinese one) the whole height, times the text style's width factor.
        /// </summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                double widthFactor = TextStyleId.IsValid ? ((TextStyleTableRecord)TextStyleId.GetObject()).XScale : 1;
                double width = (TextString ?? "").Sum(c => c <= '\u00FF' ? 0.5 : 1.0) * Height * widthFactor;
                return new Extents3d(Position, new Point3d(Position.X + width, Position.Y + Height, Position.Z));
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            Position = Position.TransformBy(transform);
            AlignmentPoint = AlignmentPoint.TransformBy(transform);
        }
    }

    public enum CellAlignment
    {
        TopLeft = 1,
        MiddleCenter = 5,
        BottomLeft = 7,
        BottomRight = 9
    }

    public class Cell
    {
        public string TextString { get; set; } = "";
        public ObjectId TextStyleId { get; set; }
        public CellAlignment Alignment { get; set; } = CellAlignment.TopLeft;
        public double TextHeight { get; set; }
        public bool IsMerged { get; internal set; }
    }

    public class Row
    {
        public double Height { get; set; }
    }

    public class Column
    {
        public double Width { get; set; }
    }

    public class CellRange
    {
        public int TopRow { get; private set; }
        public int LeftColumn { get; private set; }
        public int BottomRow { get; private set; }
        public int RightColumn { get; private set; }

        public static CellRange Create(Table table, int topRow, int leftColumn, int bottomRow, int rightColumn)
        {
            return new CellRange { TopRow = topRow, LeftColumn = leftColumn, BottomRow = bottomRow, RightColumn = rightColumn };
        }
    }

    /// <summary>
    /// A grid of cells hanging down and to the right from its top left corner, Position; its
    /// layout follows the row heights and column widths as they are set.
    /// </summary>
    public class Table : Entity
    {
        public Point3d Position { get; set; }
        public ObjectId TableStyle { get; set; }
        public List<Row> Rows { get; } = new List<Row>();
        public List<Column> Columns { get; } = new List<Column>();
        public Cell[,] Cells { get; private set; } = new Cell[0, 0];

        public int NumRows
        {
            get => Rows.Count;
            set => Resize(value, Columns.Count);
        }

        public int NumColumns
        {
            get => Columns.Count;
            set => Resize(Rows.Count, value);
        }

        private void Resize(int rows, int columns)
        {
            while (Rows.Count < rows) Rows.Add(new Row { Height = 1 });
            Rows.RemoveRange(rows, Rows.Count - rows);
            while (Columns.Count < columns) Columns.Add(new Column { Width = 1 });
            Columns.RemoveRange(columns, Columns.Count - columns);
            Cell[,] cells = new Cell[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    cells[i, j] = i < Cells.GetLength(0) && j < Cells.GetLength(1) ? Cells[i, j] : new Cell();
                }
            }
            Cells = cells;
        }

        public void SetTextHeight(int row, int column, double height)
        {
            Cells[row, column].TextHeight = height;
        }

        public void MergeCells(CellRange range)
        {
            for (int i = range.TopRow; i <= range.BottomRow; i++)
            {
                for (int j = range.LeftColumn; j <= range.RightColumn; j++)
                {
                    Cells[i, j].IsMerged = true;
                }
            }
        }

        public void GenerateLayout()
        {
        }

        public void RecomputeTableBlock(bool forceUpdate)
        {
        }

        public override Extents3d GeometricExtents => new Extents3d(
            new Point3d(Position.X, Position.Y - Rows.Sum(r => r.Height), Position.Z),
            new Point3d(Position.X + Columns.Sum(c => c.Width), Position.Y, Position.Z));

        public override void TransformBy(Matrix3d transform)
        {
            Position = Position.TransformBy(transform);
        }
    }
}
