// A stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.Geometry): only the members FastCAD calls.
namespace Autodesk.AutoCAD.Geometry
{
    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct Point3d
    {
        public static readonly Point3d Origin = new Point3d(0, 0, 0);

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d operator -(Point3d a, Point3d b)
        {
            return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public Point3d TransformBy(Matrix3d matrix)
        {
            Vector3d d = matrix.Translation;
            return new Point3d(X + d.X, Y + d.Y, Z + d.Z);
        }

        public override string ToString()
        {
            return $"({X},{Y},{Z})";
        }
    }

    /// <summary>
    /// Only displacements are made by the callers, so the matrix holds its translation alone.
    /// </summary>
    public struct Matrix3d
    {
        internal Vector3d Translation { get; private set; }

        public static Matrix3d Displacement(Vector3d vector)
        {
            return new Matrix3d { Translation = vector };
        }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }
    }
}
