using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using FastCAD.ToolKit;
using Xunit;

namespace FastCAD.Tests
{
    public class HelperTests
    {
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
