/*
 * Stores 2D points with attached values and returns the values whose points lie within a circle.
 * Entries sit in leaf nodes as parallel Points and Data lists. When a leaf grows past the maximum
 * size, Rebuild sorts it by X then Y and splits it into two child leaves, which turns the leaf
 * into an internal node. Insert always walks down the first child, and Query visits every node,
 * filtering points first by the square around the circle and then by squared distance. Only the X
 * and Y of each Point3d are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace FastCAD
{
    /// <summary>
    /// R-Tree implementation for efficient 2D point queries
    /// </summary>
    /// <typeparam name="T">Type of data associated with each point</typeparam>
    public class RTree<T>
    {
        #region Private Fields
        
        /// <summary>
        /// Tree node. A leaf holds its points and values; an internal node holds children and has
        /// its Points and Data set to null.
        /// </summary>
        private class Node
        {
            /// <summary>
            /// Runs parallel to Data: index i of both lists describes one inserted entry, and
            /// Rebuild keeps the two lists in the same order.
            /// </summary>
            public List<Point3d> Points;
            public List<T> Data;
            public List<Node> Children;
            /// <summary>
            /// Rebuild sets this to null and nothing else in this class assigns it. QueryNode only
            /// descends into nodes whose Bounds is null.
            /// </summary>
            public BoundingBox? Bounds;
            /// <summary>
            /// A node with a null or empty child list counts as a leaf, so the freshly constructed
            /// root is a leaf.
            /// </summary>
            public bool IsLeaf => Children == null || Children.Count == 0;
        }
        
        private Node _root;
        /// <summary>
        /// Number of entries a leaf may hold. The split happens on the insert that makes the count
        /// exceed it, e.g. the 17th insert with the default of 16.
        /// </summary>
        private int _maxLeafSize;
        
        /// <summary>
        /// Define bounds (position + size) of a node
        /// </summary>
        private struct BoundingBox
        {
            /// <summary>
            /// Axis-aligned box with inclusive edges. Nothing enforces Min &lt;= Max.
            /// </summary>
            public double MinX, MaxX, MinY, MaxY;
            
            public BoundingBox(double minX, double minY, double maxX, double maxY)
            {
                MinX = minX;
                MinY = minY;
                MaxX = maxX;
                MaxY = maxY;
            }
            
            /// <summary>
            /// Points on an edge count as inside, so a point exactly on MaxX matches. A box whose
            /// min exceeds its max contains nothing.
            /// </summary>
            public bool Contains(Point3d p)
            {
                return p.X >= MinX && p.X <= MaxX && 
                       p.Y >= MinY && p.Y <= MaxY;
            }
        }
        
        #endregion
        
        #region Pulic Methods
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="maxLeafSize">Max size of leaf node (default 16)</param>
        public RTree(int maxLeafSize = 16)
        {
            _maxLeafSize = maxLeafSize;
            _root = new Node
            {
                Points = new List<Point3d>(),
                Data = new List<T>()
            };
        }

        /// <summary>
        /// insert new point into the R-Tree
        /// </summary>
        /// <param name="point">2D point</param>
        /// <param name="data">point data</param>
        public void Insert(Point3d point, T data)
        {
            if (_root.IsLeaf)
            {
                InsertIntoLeaf(_root, point, data);
            }
            else
            {
                // Descends through Children[0] at every level. After the first split, every later
                // point lands in the leftmost leaf whatever its position, and that leaf keeps
                // splitting.
                Node node = _root;
                while (!node.IsLeaf)
                {
                    node = node.Children[0];
                }
                InsertIntoLeaf(node, point, data);
            }
        }

        /// <summary>
        /// Add a point to a leaf node and split the leaf when it is full
        /// </summary>
        private void InsertIntoLeaf(Node node, Point3d point, T data)
        {
            node.Points.Add(point);
            node.Data.Add(data);

            // The test is strictly greater, so a leaf can hold exactly _maxLeafSize entries.
            if (node.Points.Count > _maxLeafSize)
            {
                Rebuild(node);
            }
        }

        
        /// <param name="node">Node to rebuild</param>
        private void Rebuild(Node node)
        {
            // InsertIntoLeaf only ever passes a leaf, so only this branch is reached from inserts.
            if (node.IsLeaf)
            {
                // Points and values are zipped together so the sort moves each value along with
                // its point.
                var combined = node.Points.Zip(node.Data, (p, d) => new { Point = p, Data = d }).ToList();
                combined.Sort((a, b) =>
                {
                    double ax = a.Point.X, ay = a.Point.Y;
                    double bx = b.Point.X, by = b.Point.Y;
                    
                    // X values closer than 1e-10 are treated as equal and ordered by Y. For
                    // example, (1, 5) and (1 + 1e-12, 2) sort with the second one first.
                    if (Math.Abs(ax - bx) > 1e-10)
                        return ax.CompareTo(bx);
                    return ay.CompareTo(by);
                });

                node.Points = combined.Select(m => m.Point).ToList();
                node.Data = combined.Select(m => m.Data).ToList();
                
                var left = new Node
                {
                    Points = new List<Point3d>(),
                    Data = new List<T>()
                };
                var right = new Node
                {
                    Points = new List<Point3d>(),
                    Data = new List<T>()
                };

                for (int i = 0; i < node.Points.Count; i++)
                {
                    // Integer division puts the smaller half on the left: 17 sorted entries give 8
                    // on the left (indices 0-7) and 9 on the right.
                    if (i < node.Points.Count / 2)
                    {
                        left.Points.Add(node.Points[i]);
                        left.Data.Add(node.Data[i]);
                    }
                    else
                    {
                        right.Points.Add(node.Points[i]);
                        right.Data.Add(node.Data[i]);
                    }
                }

                // The lists are dropped so the node now counts as internal (Children is non-empty)
                // and holds entries only through its two children.
                node.Points = null;
                node.Data = null;
                node.Children = new List<Node> { left, right };
                node.Bounds = null;
            }
            else
            {
                var left = node.Children[0];
                var right = node.Children[1];
                
                if (left.Points.Count > 0 || left.Data.Count > 0)
                    Rebuild(left);
                    
                if (right.Points.Count > 0 || right.Data.Count > 0)
                    Rebuild(right);
            }
        }
        
        /// <summary>
        ///  Query points within circular region
        /// </summary>
        /// <param name="center">Circle center</param>
        /// <param name="radius">Circle radius</param>
        /// <returns>List of matching data</returns>
        public List<T> Query(Point3d center, double radius)
        {
            // The enclosing square is tested first, then the distance in the XY plane, so only
            // points at most radius from the center are returned.
            return QueryNode(_root, new BoundingBox(
                center.X - radius, center.Y - radius,
                center.X + radius, center.Y + radius), center, radius);
        }
        
        /// <summary>
        /// Query points within bounding box and circle
        /// </summary>
        private List<T> QueryNode(Node node, BoundingBox bbox, Point3d center, double radius)
        {
            // Visits leaves and collects matching values in traversal order, left child before
            // right. A node with Bounds set contributes nothing.
            List<T> results = new List<T>();
            
            if (node.Bounds == null)
            {
                if (node.IsLeaf && node.Points != null)
                {
                    for (int i = 0; i < node.Points.Count; i++)
                    {
                        double dx = node.Points[i].X - center.X, dy = node.Points[i].Y - center.Y;
                        // The distance test compares squares to avoid Math.Sqrt, and a point at
                        // exactly radius matches. With a negative radius the box has min above
                        // max, so nothing matches: radius -1 at (0,0) gives MinX 1 and MaxX -1.
                        if (bbox.Contains(node.Points[i]) && dx * dx + dy * dy <= radius * radius)
                        {
                            results.Add(node.Data[i]);
                        }
                    }
                }
                else if (node.Children != null)
                {
                    foreach (var child in node.Children)
                    {
                        results.AddRange(QueryNode(child, bbox, center, radius));
                    }
                }
            }
            
            return results;
        }
        
        #endregion

        #region Other Methods
        
        /// <summary>
        /// Grows a box to cover a point. A null box becomes the zero-size box at the point, e.g.
        /// null plus (2,3) gives X 2..2 and Y 3..3.
        /// </summary>
        private BoundingBox? CalculateBounds(BoundingBox? bounds, Point3d point)
        {
            if (bounds == null)
            {
                return new BoundingBox(point.X, point.Y, point.X, point.Y);
            }
            return new BoundingBox(
                Math.Min(bounds.Value.MinX, point.X),
                Math.Min(bounds.Value.MinY, point.Y),
                Math.Max(bounds.Value.MaxX, point.X),
                Math.Max(bounds.Value.MaxY, point.Y));
        }
        
        /// <summary>
        /// Returns the union of two boxes. A null side yields the other box, and two nulls yield
        /// null.
        /// </summary>
        private BoundingBox? MergeBounds(BoundingBox? left, BoundingBox? right)
        {
            if (left == null && right == null) return null;
            if (left == null) return right;
            if (right == null) return left;
            
            return new BoundingBox(
                Math.Min(left.Value.MinX, right.Value.MinX),
                Math.Min(left.Value.MinY, right.Value.MinY),
                Math.Max(left.Value.MaxX, right.Value.MaxX),
                Math.Max(left.Value.MaxY, right.Value.MaxY));
        }
        
        /// <summary>
        /// Overlap test in which touching edges count as overlap. A null first box never
        /// intersects.
        /// </summary>
        private bool Intersects(BoundingBox? a, BoundingBox b)
        {
            return a.HasValue && a.Value.MinX <= b.MaxX && 
                   a.Value.MaxX >= b.MinX && 
                   a.Value.MinY <= b.MaxY &&
                   a.Value.MaxY >= b.MinY;
        }
        
        /// <summary>
        /// Returns the Euclidean distance from a point to the nearest part of the box, or 0 if the
        /// point is inside. Box 0..1 by 0..1 and point (4,5) give dx 3, dy 4 and distance 5. A null
        /// box returns double.MaxValue.
        /// </summary>
        private double DistanceToBox(BoundingBox? a, Point3d point)
        {
            if (!a.HasValue) return double.MaxValue;
            
            double dx = 0, dy = 0;
            
            if (point.X < a.Value.MinX) dx = a.Value.MinX - point.X;
            else if (point.X > a.Value.MaxX) dx = point.X - a.Value.MaxX;
            
            if (point.Y < a.Value.MinY) dy = a.Value.MinY - point.Y;
            else if (point.Y > a.Value.MaxY) dy = point.Y - a.Value.MaxY;
            
            return Math.Sqrt(dx * dx + dy * dy);
        }
        
        #endregion
    }
}
