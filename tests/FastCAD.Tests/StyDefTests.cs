using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FastCAD.Tests
{
    public class StyDefTests
    {
        [Fact]
        public void AddStyle_SetsUpTheDrawingOnce()
        {
            Database db = Drawing.New();

            ObjectIdCollection ids = StyDef.AddStyle(100);

            Assert.Equal(30, db.Get<LayerTableRecord>(db.LayerTableId, "GEN_TAB").Color.ColorIndex);
            LayerTableRecord grid = db.Get<LayerTableRecord>(db.LayerTableId, "网格线");
            Assert.Equal(8, grid.Color.ColorIndex);
            Assert.Equal(db.Get<LinetypeTableRecord>(db.LinetypeTableId, "ACAD_ISO10W100").ObjectId, grid.LinetypeObjectId);

            TextStyleTableRecord text = db.Get<TextStyleTableRecord>(db.TextStyleTableId, "工程量表_TEXT");
            Assert.Equal("FZXBSJW.TTF", text.FileName);
            Assert.Equal("gbcbig.shx", text.BigFontFileName);
            Assert.Equal(25, text.TextSize, 9);
            Assert.Equal(0.8, text.XScale);

            DimStyleTableRecord main = db.Get<DimStyleTableRecord>(db.DimStyleTableId, "成都院标注样式");
            DimStyleTableRecord vertical = db.Get<DimStyleTableRecord>(db.DimStyleTableId, "成都院标注样式 竖向");
            Assert.Equal(ids[0], main.ObjectId);
            Assert.Equal(new[] { 3.0, 350.0, 3.0, 350.0 }, new[] { main.Dimscale, main.Dimtxt, vertical.Dimscale, vertical.Dimtxt });
            Assert.Equal(db.Get<BlockTableRecord>(db.BlockTableId, "_CLOSED").ObjectId, main.Dimblk1);
            Assert.Equal(db.Get<BlockTableRecord>(db.BlockTableId, "_OBLIQUE").ObjectId, vertical.Dimblk2);

            // NOTES and ZTR_CPOLE are not in acad.lin, so AddLineType makes them.
            Assert.Equal(db.Get<LinetypeTableRecord>(db.LinetypeTableId, "NOTES").ObjectId, ids[1]);
            Assert.Equal(db.Get<LinetypeTableRecord>(db.LinetypeTableId, "ZTR_CPOLE").ObjectId, ids[2]);
            Assert.True(db.Get<LinetypeTableRecord>(db.LinetypeTableId, "HIDDENX2").ObjectId.IsValid);

            int[] before = Counts(db);
            Assert.Equal(ids, StyDef.AddStyle(100));
            Assert.Equal(before, Counts(db));
        }

        private static int[] Counts(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                return new[] { db.LayerTableId, db.LinetypeTableId, db.TextStyleTableId, db.DimStyleTableId, db.BlockTableId }
                    .Select(id => ((SymbolTable)tr.GetObject(id, OpenMode.ForRead)).Count())
                    .ToArray();
            }
        }

        [Fact]
        public void Setters_RefuseWhatIsMissingAndKeepTheRest()
        {
            Database db = Drawing.New();
            Assert.False(db.SetLayerColor("missing", 1));
            Assert.False(db.SetLayerLinetype("missing", "DASHED"));

            db.AddLayer("L");
            Assert.True(db.SetLayerLinetype("L", "DASHED"));
            Assert.False(db.SetLayerLinetype("L", "NOT_IN_ACAD_LIN"));
            Assert.Equal(db.Get<LinetypeTableRecord>(db.LinetypeTableId, "DASHED").ObjectId, db.Get<LayerTableRecord>(db.LayerTableId, "L").LinetypeObjectId);

            TextStyleTableRecord style = db.Get<TextStyleTableRecord>(db.TextStyleTableId, "Standard");
            style.FlagBits = 1;
            style.ObjectId.SetTextStyleProp(2, 1, 0, false, true, true, AnnotativeStates.False, false);
            Assert.Equal(1 | 4 | 2, style.FlagBits);
            style.ObjectId.SetTextStyleProp(2, 1, 0, false, false, false, AnnotativeStates.False, false);
            Assert.Equal(1, style.FlagBits);

            AcadApp.SetSystemVariable("DIMBLK", ".");
            db.AddDimStyle("A", 1, StyDef.DimArrowBlock.Dot, 1);
            Assert.Equal("", AcadApp.GetSystemVariable("DIMBLK"));
            AcadApp.SetSystemVariable("DIMBLK", "_OPEN");
            db.AddDimStyle("A", 1, StyDef.DimArrowBlock.Dot, 1);
            Assert.Equal("_OPEN", AcadApp.GetSystemVariable("DIMBLK"));
            db.AddDimStyle("T", 1, StyDef.DimArrowBlock.TriangleFilled, 1);
            Assert.True(db.Get<DimStyleTableRecord>(db.DimStyleTableId, "T").Dimblk1.IsValid);
        }
    }
}
