using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using FastCAD.ToolKit;
using Xunit;

namespace FastCAD.Tests
{
    public class HelperTests
    {
        [Fact]
        public void RTree_QueryGivesThePointsInTheCircleOnly()
        {
            RTree<int> tree = new RTree<int>(2);
            double[,] points = { { 0, 0 }, { 10, 0 }, { 0, -10 }, { 6, 6 }, { -7, -7 }, { 9, 9 }, { -9, 9 }, { 10, -10 }, { 7.1, 7.1 }, { 11, 0 } };
            for (int i = 0; i < points.GetLength(0); i++)
            {
                tree.Insert(new Point3d(points[i, 0], points[i, 1], 5), i);
            }

            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, tree.Query(Point3d.Origin, 10).OrderBy(i => i));
        }

        [Fact]
        public void UnionFind_JoinsOnlyWhatIsUnited()
        {
            UnionFind sets = new UnionFind(5);
            sets.Union(0, 1);
            sets.Union(3, 1);
            Assert.Equal(sets.Find(0), sets.Find(3));
            Assert.NotEqual(sets.Find(0), sets.Find(2));
            Assert.NotEqual(sets.Find(2), sets.Find(4));
        }

        [Fact]
        public void Xml_RoundTripsAModelAndRefusesADoctype()
        {
            string path = Path.GetTempFileName();
            try
            {
                Xml<Model>.Serializer(new Model { DwgScale = 100, Header1 = "工程量表", AddTabHeader = true }, path);
                Model model = Xml<Model>.Deserializer(path);
                Assert.Equal(100, model.DwgScale);
                Assert.Equal("工程量表", model.Header1);
                Assert.True(model.AddTabHeader);
                Assert.Null(model.Header2);

                File.WriteAllText(path, "<?xml version=\"1.0\"?><!DOCTYPE Model [<!ENTITY x \"1\">]><Model><DwgScale>&x;</DwgScale></Model>");
                Assert.Throws<InvalidOperationException>(() => Xml<Model>.Deserializer(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StringAndByteTool_RoundTripsAndIgnoresAnOddLastCharacter()
        {
            string hex = "工程量 table".ToHexString(0x5A);
            Assert.Equal("工程量 table", hex.FromHexString(0x5A));
            Assert.Equal("A", ("A".ToHexString(0x20) + "F").FromHexString(0x20));
        }

        [Fact]
        public void Model_RaisesPropertyChanged()
        {
            Model model = new Model();
            List<string> changed = new List<string>();
            ((INotifyPropertyChanged)model).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            model.FontSize_tab = 3.5;
            Assert.Equal(new[] { "FontSize_tab" }, changed);
        }
    }
}
