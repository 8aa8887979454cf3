/*
 * Turns tabular data from the clipboard into an AutoCAD table, using settings held in bindable
 * properties. Operate first sets up styles for DwgScale and reads the clipboard into a string
 * grid. If AddTabHeader is set, it adds the non-null headers. It then looks up the "工程量表_TEXT"
 * text style id in a short read-only transaction. TabTool builds the result from the grid, font
 * size, row height scale and style id, and the result is added to model space.
 */
using Autodesk.AutoCAD.DatabaseServices;
using FastCAD.ToolKit;
using PropertyChanged;
using System;
using System.Linq;

namespace FastCAD
{
    /// <summary>
    /// The PropertyChanged weaver adds INotifyPropertyChanged, so setting any of these
    /// auto-properties raises PropertyChanged for bound views.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class Model
    {
        public double Front1 { get; set; }
        public double Behind1 { get; set; }
        public double Left1 { get; set; }
        public double Right1 { get; set; }

        public double Front2 { get; set; }
        public double Behind2 { get; set; }
        public double Left2 { get; set; }
        public double Right2 { get; set; }

        public double Front3 { get; set; }
        public double Behind3 { get; set; }
        public double Left3 { get; set; }
        public double Right3 { get; set; }

        public double Offset { get; set; }
        public double DwgScale { get; set; }

        public double OBBRadius { get; set; }
        public double AABBTolerance { get; set; }
        public double OBBTolerance { get; set; }
        public bool HasAABBOBB { get; set; }
        public bool HasDim { get; set; }

        public int TabIndex { get; set; }
        public double Diameter { get; set; }
        public double WaveLength { get; set; }
        public double WaveHeight { get; set; }
        public bool IsWaveRev { get; set; }
        public double Tolerance { get; set; }
        public double Length { get; set; }
        public double Height { get; set; }
        public double Span { get; set; }
        public double Force { get; set; }
        public double Theta { get; set; }
        public double Flow { get; set; }
        public double Lambda { get; set; }
        public double Tsigma { get; set; }
        public double Phi { get; set; }
        public double Tsp { get; set; }
        public double Tsz { get; set; }
        public double Thickness { get; set; }
        public double Nsafe { get; set; }
        /// <summary>
        /// Operate reads only DwgScale, AddTabHeader, Header1 to Header6, FontSize_tab and
        /// RowHeightScale.
        /// </summary>
        public double FontSize_tab { get; set; }
        public double RowHeightScale { get; set; }
        public string Header1 { get; set; }
        public string Header2 { get; set; }
        public string Header3 { get; set; }
        public string Header4 { get; set; }
        public string Header5 { get; set; }
        public string Header6 { get; set; }
        public bool AddTabHeader { get; set; }

        /// <summary>
        /// 从剪切板生成工程量表并放到拾取的基点
        /// </summary>
        public void Operate()
        {
            // GEN_TAB must exist before the table is made.
            StyDef.AddStyle(DwgScale);
            string[,] data = TabTool.GetTableFromClipboard();
            // Length on a two-dimensional array counts every cell, so it is zero when either
            // dimension is zero, and nothing is drawn.
            if (data.Length == 0) return;
            if (AddTabHeader)
            {
                // Only nulls are dropped and order is kept: if Header5 is null, Header6 moves up
                // to fifth place, and empty strings still count as headers.
                string[] headers = new[] { Header1, Header2, Header3, Header4, Header5, Header6 }.Where(h => h != null).ToArray();
                data = TabTool.AddHeaders(data, headers);
            }

            Database db = HostApplicationServices.WorkingDatabase;
            ObjectId txtStyleId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                TextStyleTable tst = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                // The style is fetched by name after StyDef.AddStyle has run; this transaction
                // only reads.
                txtStyleId = tst["工程量表_TEXT"];
                tr.Commit();
            }
            // The id captured above stays valid after the transaction ends, so the table is built
            // and added outside it.
            AddModelSpace.ToModelSpace(TabTool.CreatDBtextsAndTable(data, FontSize_tab, RowHeightScale, txtStyleId));
        }
    }
}
