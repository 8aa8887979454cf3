/*
 * Sets up the working drawing's standard annotation resources: layers with colors and linetypes,
 * text styles, two dimension styles and loaded linetypes. AddStyle drives the sequence by calling
 * the Database and ObjectId extension methods defined below. Each of those helpers opens its own
 * transaction, looks a record up by name, creates it only when absent, and commits. Because every
 * helper commits separately, a failure partway through AddStyle leaves the records made before it
 * in the drawing. Repeated runs find existing records by name instead of adding duplicates, and
 * the color, font and dimension settings are written again.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FastCAD
{
    public static class StyDef
    {
        /// <summary>
        /// Font file names passed to AddTextStyle as the TextStyleTableRecord FileName. The big
        /// font file is passed separately.
        /// </summary>
        private const string FangZhengKaiTi = "FZKTJW.TTF";
        private const string FangZhengFSKai = "FZFSJW.TTF";
        private const string FangZhengXiaoBiaoSong = "FZXBSJW.TTF";

        /// <summary>
        /// Arrowhead block names used by AddDimStyle for the DIMBLK system variable and the block
        /// table lookup. An empty name leaves both dimension arrow blocks null there.
        /// </summary>
        public struct DimArrowBlock
        {
            public static readonly string ClosedFilled = "";
            public static readonly string Dot = "_DOT";
            public static readonly string DotSmall = "_DOTSMALL";
            public static readonly string DotBlank = "_DOTBLANK";
            public static readonly string Origin = "_ORIGIN";
            public static readonly string Origin2 = "_ORIGIN2";
            public static readonly string Open = "_OPEN";
            public static readonly string RightAngle = "_OPEN90";
            public static readonly string Angle30 = "_OPEN30";
            public static readonly string Closed = "_CLOSED";
            public static readonly string DotSmallBlank = "_SMALL";
            public static readonly string None = "_NONE";
            public static readonly string Oblique = "_OBLIQUE";
            public static readonly string BoxFilled = "_BOXFILLED";
            public static readonly string Box = "_BOXBLANK";
            public static readonly string ClosedBlank = "_CLOSEDBLANK";
            public static readonly string TriangleFilled = "_DATUMFILLED";
            public static readonly string Triangle = "_DATUMBLANK";
            public static readonly string Integral = "_INTEGRAL";
            public static readonly string ArchitecturalTick = "_ARCHTICK";
        }

        /// <summary>
        /// Creates everything in the working database and returns three ids: the first dimension
        /// style, then the NOTES and ZTR_CPOLE linetype records. DimScale drives the dimension
        /// sizes and the height of one text style.
        /// </summary>
        public static ObjectIdCollection AddStyle(double DimScale)
        {
            string bigFontFileName = "gbcbig.shx";
            // HostApplicationServices.WorkingDatabase is used, so the records go into whichever
            // drawing is the working database when this runs.
            Database db = HostApplicationServices.WorkingDatabase;
            ObjectIdCollection styidCol = new ObjectIdCollection();
            // Uses the Closed arrow and factor 3. Since AddDimStyle writes Factor to Dimscale
            // last, the stored Dimscale is 3 whatever DimScale is.
            styidCol.Add(db.AddDimStyle("成都院标注样式", DimScale, DimArrowBlock.Closed, 3));


            #region 图层设置
            // Each layer is created before its color is set, because SetLayerColor returns false
            // and changes nothing for a layer that does not exist yet. Colors are AutoCAD color
            // index values.
            db.AddLayer("设施轮廓线");
            db.SetLayerColor("设施轮廓线", 7);
            db.AddLayer("设施轮廓线 BOLD");
            db.SetLayerColor("设施轮廓线 BOLD", 7);
            db.AddLayer("设施轮廓线 HIDDEN");
            db.SetLayerColor("设施轮廓线 HIDDEN", 8);
            db.AddLayer("设施轮廓线 NOTE");
            db.SetLayerColor("设施轮廓线 NOTE", 7);
            db.AddLayer("设施轮廓外");
            db.SetLayerColor("设施轮廓外", 8);
            db.AddLayer("设施轮廓内");
            db.SetLayerColor("设施轮廓内", 8);
            db.AddLayer("管道标注线");
            db.SetLayerColor("管道标注线", 8);
            db.AddLayer("单位造价表 HEADER");
            db.SetLayerColor("单位造价表 HEADER",2);
            db.AddLayer("人名表 HEADER");
            db.SetLayerColor("人名表 HEADER", 2);
            db.AddLayer("工程量表_BOLD");
            db.SetLayerColor("工程量表_BOLD", 7);
            db.AddLayer("工程量表_DATA");
            db.SetLayerColor("工程量表_DATA", 8);
            db.AddLayer("工程量表_HEADER");
            db.SetLayerColor("工程量表_HEADER", 2);
            db.AddLayer("工程量表_LINE");
            db.SetLayerColor("工程量表_LINE", 8);
            db.AddLayer("工程量表_NOTE");
            db.SetLayerColor("工程量表_NOTE", 30);


            // SetLayerLinetype loads the linetype from acad.lin itself, so these layers get their
            // linetypes even though the loading block further down runs later. If the name cannot
            // be loaded, the layer keeps its current linetype and the false result goes unchecked.
            db.AddLayer("网格线");
            db.SetLayerColor("网格线", 8);
            db.SetLayerLinetype("网格线", "ACAD_ISO10W100");
            db.AddLayer("桩号");
            db.SetLayerColor("桩号", 4);
            db.SetLayerLinetype("桩号", "ACAD_ISO07W100");
            db.AddLayer("接地线");
            db.SetLayerColor("接地线", 5);
            db.SetLayerLinetype("接地线", "ACAD_ISO07W100");
            // These two layers are only ensured to exist. Their color and linetype are left as
            // created or as already set.
            db.AddLayer("Defpoints");
            db.AddLayer("分管线");
            db.AddLayer("GEN_TAB");
            db.SetLayerColor("GEN_TAB", 30);
            db.AddLayer("GEN_TAB_BOLD");
            db.SetLayerColor("GEN_TAB_BOLD", 7);
            db.AddLayer("GEN_TAB_LINE");
            db.SetLayerColor("GEN_TAB_LINE", 8);
            db.AddLayer("GEN_BLOCK");
            db.SetLayerColor("GEN_BLOCK", 30);
            db.AddLayer("GEN_TITLE");
            db.SetLayerColor("GEN_TITLE", 2);
            db.AddLayer("GEN_TEXT");
            db.SetLayerColor("GEN_TEXT", 30);
            db.AddLayer("4_层号复合图例标题");
            db.SetLayerColor("4_层号复合图例标题", 2);
            db.AddLayer("4_层号复合图例文字");
            db.SetLayerColor("4_层号复合图例文字",1);
            db.AddLayer("RAILCMDS_KM_MARKER_LINE");
            db.SetLayerColor("RAILCMDS_KM_MARKER_LINE", 1);
            db.SetLayerLinetype("RAILCMDS_KM_MARKER_LINE", "ACAD_ISO08W100");
            db.AddLayer("RAILCMDS_KM_MARKER_TEXT");
            db.SetLayerColor("RAILCMDS_KM_MARKER_TEXT", 2);
            db.AddLayer("RAILCMDS_KM_MARKER_TOLERANCE");
            db.SetLayerColor("RAILCMDS_KM_MARKER_TOLERANCE", 2);
            db.AddLayer("TK_RAW");
            db.SetLayerColor("TK_RAW", 7);
            db.AddLayer("FORESHORT");
            db.SetLayerColor("FORESHORT", 7);
            db.AddLayer("ZTKROADDESIGN_PLANVIEW-QZ---");
            db.SetLayerColor("ZTKROADDESIGN_PLANVIEW-QZ---", 7);
            db.AddLayer("PROFILEVIEW-PPOINT---");
            db.SetLayerColor("PROFILEVIEW-PPOINT---", 7);
            db.AddLayer("标注100×100");
            db.SetLayerColor("标注100×100", 30);
            db.AddLayer("TK_POINT");
            db.SetLayerColor("TK_POINT", 30);
            db.AddLayer("TEXT");
            db.SetLayerColor("TEXT", 7);
            // Layer names are passed through exactly as written, including the $ and - characters.
            db.AddLayer("Seg$0$1-curve-CF-73974FE8-7FEF-445B-A322-F4513FE5BDAF");
            db.SetLayerColor("Seg$0$1-curve-CF-73974FE8-7FEF-445B-A322-F4513FE5BDAF", 7);
            db.AddLayer("Seg$0$1-curve-CF-30F279F7-065D-471C-8C94-A770FBE213B9");
            db.SetLayerColor("Seg$0$1-curve-CF-30F279F7-065D-471C-8C94-A770FBE213B9", 7);
            db.AddLayer("Seg$9BF26B6E$1$9BF26B6E-pl-CF-3BFDEDAC-F6C1-4335-9C47-67CDD7253903");
            db.SetLayerColor("Seg$9BF26B6E$1$9BF26B6E-pl-CF-3BFDEDAC-F6C1-4335-9C47-67CDD7253903", 40);
            db.AddLayer("Seg$9BB740CE$1$DF656DDE-pl-CF-CBB4A1F1-A8FD-49B7-9555-324A97E8F0C1");
            db.SetLayerColor("Seg$9BB740CE$1$DF656DDE-pl-CF-CBB4A1F1-A8FD-49B7-9555-324A97E8F0C1", 8);
            db.AddLayer("Seg$9BB740CE$1$36AFEDDD-pl-CF-E6C37295-15EB-405A-B71A-3FC8F3D22691");
            db.SetLayerColor("Seg$9BB740CE$1$36AFEDDD-pl-CF-E6C37295-15EB-405A-B71A-3FC8F3D22691", 8);
            #endregion


            #region 文字样式设置

            // Fonts are assigned by file name. This style gets no big font, and an existing style
            // of the same name keeps whatever big font it had.
            db.AddTextStyle("设施轮廓线 NOTE", FangZhengKaiTi);
            db.AddTextStyle("单位造价表", FangZhengKaiTi,bigFontFileName);
            ObjectId unitTextStyle = db.AddTextStyle("工程量表_TEXT", FangZhengXiaoBiaoSong,bigFontFileName);
            // Only this style gets a fixed height, which scales with the square root of DimScale:
            // DimScale 100 gives 2.5 × 10 = 25, and DimScale 1 gives 2.5. Width factor is 0.8,
            // oblique angle 0, and the style is not annotative.
            unitTextStyle.SetTextStyleProp(2.5* Math.Sqrt(DimScale), 0.8,0, false, false, false, AnnotativeStates.False, false);
            db.AddTextStyle("HZ", FangZhengKaiTi,bigFontFileName);
            db.AddTextStyle("4_层号复合图例文字", FangZhengKaiTi,bigFontFileName);

            #endregion

            #region 标注样式设置

            // A second dimension style with the same sizes as the first but the Oblique arrow
            // block. Its id is not added to the returned collection.
            db.AddDimStyle("成都院标注样式 竖向", DimScale, DimArrowBlock.Oblique, 3);

            #endregion


            #region 加载图层线型
            // Names already present in the linetype table are skipped, and names not found in
            // acad.lin are skipped without an error.
            db.LoadLinetype("CENTER");
            db.LoadLinetype("CENTERX2");
            db.LoadLinetype("DASHDOT");
            db.LoadLinetype("DASHDOT2");
            db.LoadLinetype("DASHED");
            db.LoadLinetype("DASHED2");
            db.LoadLinetype("HIDDEN");
            db.LoadLinetype("HIDDEN2");
            db.LoadLinetype("HIDDENX2");
            db.LoadLinetype("ACAD_ISO08W100");
            db.LoadLinetype("ACAD_ISO10W100");
            db.LoadLinetype("ACAD_ISO07W100");
            db.LoadLinetype("ZTR_CPOLE");
            db.LoadLinetype("BYLAYER");
            db.LoadLinetype("BYBLOCK");
            db.LoadLinetype("NOTES");



            // If NOTES could not be loaded above, AddLineType creates a record with only the name
            // and no dash pattern, and that id is returned.
            styidCol.Add(db.AddLineType("NOTES"));

            #endregion
            // The same rule applies to ZTR_CPOLE: the loaded definition if present, otherwise a
            // bare named record.
            styidCol.Add(db.AddLineType("ZTR_CPOLE"));
            return styidCol;
        }

        /// <summary>
        /// Performs the same steps with the same arguments as the single-parameter overload, so the
        /// layer, style and linetype lists in both must be edited together to stay alike.
        /// </summary>
        public static ObjectIdCollection AddStyle(double DimScale,double DwgScale)
        {

            string bigFontFileName = "gbcbig.shx";
            Database db = HostApplicationServices.WorkingDatabase;
            ObjectIdCollection styidCol = new ObjectIdCollection();
            styidCol.Add(db.AddDimStyle("成都院标注样式", DimScale, DimArrowBlock.Closed, 3));


            #region 图层设置
            db.AddLayer("设施轮廓线");
            db.SetLayerColor("设施轮廓线", 7);
            db.AddLayer("设施轮廓线 BOLD");
            db.SetLayerColor("设施轮廓线 BOLD", 7);
            db.AddLayer("设施轮廓线 HIDDEN");
            db.SetLayerColor("设施轮廓线 HIDDEN", 8);
            db.AddLayer("设施轮廓线 NOTE");
            db.SetLayerColor("设施轮廓线 NOTE", 7);
            db.AddLayer("设施轮廓外");
            db.SetLayerColor("设施轮廓外", 8);
            db.AddLayer("设施轮廓内");
            db.SetLayerColor("设施轮廓内", 8);
            db.AddLayer("管道标注线");
            db.SetLayerColor("管道标注线", 8);
            db.AddLayer("单位造价表 HEADER");
            db.SetLayerColor("单位造价表 HEADER", 2);
            db.AddLayer("人名表 HEADER");
            db.SetLayerColor("人名表 HEADER", 2);
            db.AddLayer("工程量表_BOLD");
            db.SetLayerColor("工程量表_BOLD", 7);
            db.AddLayer("工程量表_DATA");
            db.SetLayerColor("工程量表_DATA", 8);
            db.AddLayer("工程量表_HEADER");
            db.SetLayerColor("工程量表_HEADER", 2);
            db.AddLayer("工程量表_LINE");
            db.SetLayerColor("工程量表_LINE", 8);
            db.AddLayer("工程量表_NOTE");
            db.SetLayerColor("工程量表_NOTE", 30);


            db.AddLayer("网格线");
            db.SetLayerColor("网格线", 8);
            db.SetLayerLinetype("网格线", "ACAD_ISO10W100");
            db.AddLayer("桩号");
            db.SetLayerColor("桩号", 4);
            db.SetLayerLinetype("桩号", "ACAD_ISO07W100");
            db.AddLayer("接地线");
            db.SetLayerColor("接地线", 5);
            db.SetLayerLinetype("接地线", "ACAD_ISO07W100");
            db.AddLayer("Defpoints");
            db.AddLayer("分管线");
            db.AddLayer("GEN_TAB");
            db.SetLayerColor("GEN_TAB", 30);
            db.AddLayer("GEN_TAB_BOLD");
            db.SetLayerColor("GEN_TAB_BOLD", 7);
            db.AddLayer("GEN_TAB_LINE");
            db.SetLayerColor("GEN_TAB_LINE", 8);
            db.AddLayer("GEN_BLOCK");
            db.SetLayerColor("GEN_BLOCK", 30);
            db.AddLayer("GEN_TITLE");
            db.SetLayerColor("GEN_TITLE", 2);
            db.AddLayer("GEN_TEXT");
            db.SetLayerColor("GEN_TEXT", 30);
            db.AddLayer("4_层号复合图例标题");
            db.SetLayerColor("4_层号复合图例标题", 2);
            db.AddLayer("4_层号复合图例文字");
            db.SetLayerColor("4_层号复合图例文字", 1);
            db.AddLayer("RAILCMDS_KM_MARKER_LINE");
            db.SetLayerColor("RAILCMDS_KM_MARKER_LINE", 1);
            db.SetLayerLinetype("RAILCMDS_KM_MARKER_LINE", "ACAD_ISO08W100");
            db.AddLayer("RAILCMDS_KM_MARKER_TEXT");
            db.SetLayerColor("RAILCMDS_KM_MARKER_TEXT", 2);
            db.AddLayer("RAILCMDS_KM_MARKER_TOLERANCE");
            db.SetLayerColor("RAILCMDS_KM_MARKER_TOLERANCE", 2);
            db.AddLayer("TK_RAW");
            db.SetLayerColor("TK_RAW", 7);
            db.AddLayer("FORESHORT");
            db.SetLayerColor("FORESHORT", 7);
            db.AddLayer("ZTKROADDESIGN_PLANVIEW-QZ---");
            db.SetLayerColor("ZTKROADDESIGN_PLANVIEW-QZ---", 7);
            db.AddLayer("PROFILEVIEW-PPOINT---");
            db.SetLayerColor("PROFILEVIEW-PPOINT---", 7);
            db.AddLayer("标注100×100");
            db.SetLayerColor("标注100×100", 30);
            db.AddLayer("TK_POINT");
            db.SetLayerColor("TK_POINT", 30);
            db.AddLayer("TEXT");
            db.SetLayerColor("TEXT", 7);
            db.AddLayer("Seg$0$1-curve-CF-73974FE8-7FEF-445B-A322-F4513FE5BDAF");
            db.SetLayerColor("Seg$0$1-curve-CF-73974FE8-7FEF-445B-A322-F4513FE5BDAF", 7);
            db.AddLayer("Seg$0$1-curve-CF-30F279F7-065D-471C-8C94-A770FBE213B9");
            db.SetLayerColor("Seg$0$1-curve-CF-30F279F7-065D-471C-8C94-A770FBE213B9", 7);
            db.AddLayer("Seg$9BF26B6E$1$9BF26B6E-pl-CF-3BFDEDAC-F6C1-4335-9C47-67CDD7253903");
            db.SetLayerColor("Seg$9BF26B6E$1$9BF26B6E-pl-CF-3BFDEDAC-F6C1-4335-9C47-67CDD7253903", 40);
            db.AddLayer("Seg$9BB740CE$1$DF656DDE-pl-CF-CBB4A1F1-A8FD-49B7-9555-324A97E8F0C1");
            db.SetLayerColor("Seg$9BB740CE$1$DF656DDE-pl-CF-CBB4A1F1-A8FD-49B7-9555-324A97E8F0C1", 8);
            db.AddLayer("Seg$9BB740CE$1$36AFEDDD-pl-CF-E6C37295-15EB-405A-B71A-3FC8F3D22691");
            db.SetLayerColor("Seg$9BB740CE$1$36AFEDDD-pl-CF-E6C37295-15EB-405A-B71A-3FC8F3D22691", 8);
            #endregion


            #region 文字样式设置

            db.AddTextStyle("设施轮廓线 NOTE", FangZhengKaiTi);
            db.AddTextStyle("单位造价表", FangZhengKaiTi, bigFontFileName);
            ObjectId unitTextStyle = db.AddTextStyle("工程量表_TEXT", FangZhengXiaoBiaoSong, bigFontFileName);
            unitTextStyle.SetTextStyleProp(2.5 * Math.Sqrt(DimScale), 0.8, 0, false, false, false, AnnotativeStates.False, false);
            db.AddTextStyle("HZ", FangZhengKaiTi, bigFontFileName);
            db.AddTextStyle("4_层号复合图例文字", FangZhengKaiTi, bigFontFileName);

            #endregion

            #region 标注样式设置

            db.AddDimStyle("成都院标注样式 竖向", DimScale, DimArrowBlock.Oblique, 3);

            #endregion


            #region 加载图层线型
            db.LoadLinetype("CENTER");
            db.LoadLinetype("CENTERX2");
            db.LoadLinetype("DASHDOT");
            db.LoadLinetype("DASHDOT2");
            db.LoadLinetype("DASHED");
            db.LoadLinetype("DASHED2");
            db.LoadLinetype("HIDDEN");
            db.LoadLinetype("HIDDEN2");
            db.LoadLinetype("HIDDENX2");
            db.LoadLinetype("ACAD_ISO08W100");
            db.LoadLinetype("ACAD_ISO10W100");
            db.LoadLinetype("ACAD_ISO07W100");
            db.LoadLinetype("ZTR_CPOLE");
            db.LoadLinetype("BYLAYER");
            db.LoadLinetype("BYBLOCK");
            db.LoadLinetype("NOTES");



            styidCol.Add(db.AddLineType("NOTES"));

            #endregion
            styidCol.Add(db.AddLineType("ZTR_CPOLE"));
            return styidCol;
        }

        #region database extration

        /// <summary>
        /// 添加标注样式表记录
        /// <param name="styleName">标注样式名</param>
        /// <param name="scale">标注总比例因子</param>
        /// <param name="ArrowStyle">箭头块名</param>
        /// <param name="Factor">比例因子</param>
        /// <returns>返回标注样式表记录的Id</returns>
        /// </summary>
        public static ObjectId AddDimStyle(this Database db, string styleName, 
            double scale, string ArrowStyle, double Factor)
        {
            // This text style becomes the dimension text style only when the drawing already has
            // it; otherwise Dimtxsty is left as it was.
            string txtSyleName = "GBCBIG";
            ObjectId dimstyle;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DimStyleTable dst = (DimStyleTable)tr.GetObject(db.DimStyleTableId, OpenMode.ForRead);
                DimStyleTableRecord trecord;
                // An existing style is reopened for write and every setting below overwrites it. A
                // new style is added to the table, which must first be upgraded to write.
                if (dst.Has(styleName))
                {
                    dimstyle = dst[styleName];
                    trecord = (DimStyleTableRecord)tr.GetObject(dimstyle, OpenMode.ForWrite);
                }
                else
                {
                    trecord = new DimStyleTableRecord { Name = styleName };
                    dst.UpgradeOpen();
                    dimstyle = dst.Add(trecord);
                    tr.AddNewlyCreatedDBObject(trecord, true);
                }

                // 通过系统变量加载箭头块
                ObjectId arrowId = ObjectId.Null;
                if (!string.IsNullOrEmpty(ArrowStyle))
                {
                    // These calls act on the application's system variables, while the lookup
                    // below reads db's block table. Setting DIMBLK to the arrow name makes AutoCAD
                    // add that arrowhead block definition to the block table. The previous value
                    // is restored right away, or "." is written if it read empty.
                    string oldArrow = AcadApp.GetSystemVariable("DIMBLK") as string;
                    AcadApp.SetSystemVariable("DIMBLK", ArrowStyle);
                    AcadApp.SetSystemVariable("DIMBLK", string.IsNullOrEmpty(oldArrow) ? "." : oldArrow);
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    // If the block is still not in the table, arrowId stays ObjectId.Null and both
                    // arrows get a null block.
                    if (bt.Has(ArrowStyle)) arrowId = bt[ArrowStyle];
                }

                TextStyleTable tst = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);

                // Lengths scale linearly. With scale 100: extension offset 100, extension 200, gap
                // 62.5, arrow and text size 350, baseline spacing 800, center mark 200, rounding
                // 1000.
                trecord.Dimscale = scale;    //全局比例因子
                trecord.Dimexo = 1 * scale;       //起始点偏移量
                trecord.Dimexe = 2 * scale;       //超出标注线尺寸
                trecord.Dimgap = 0.625 * scale;//文字间距
                trecord.Dimasz = 3.5 * scale;     //箭头大小
                trecord.Dimtxt = 3.5 * scale;     //标注文字高度
                trecord.Dimse1 = false;     //抑制第一条尺寸界线
                trecord.Dimse2 = false;     //抑制第二条尺寸界线
                trecord.Dimdli = 8 * scale;       //平行尺寸线间距
                trecord.Dimcen = 2 * scale;//标记中心线     
                // Dimsah lets Dimblk1 and Dimblk2 act as separate arrows; both get the same block
                // here.
                trecord.Dimsah = true;       //启用独立箭头块
                trecord.Dimblk1 = arrowId;//第一箭头块
                trecord.Dimblk2 = arrowId;//第二箭头块
                if (tst.Has(txtSyleName)) trecord.Dimtxsty = tst[txtSyleName];//标注文字样式
                trecord.Dimlwd = LineWeight.ByLayer;//标注线宽
                trecord.Dimlwe = LineWeight.ByLayer;//延伸线宽
                trecord.Dimtol = false;        //增加上下偏差
                trecord.Dimlim = false;        //生成界线               
                trecord.Dimrnd = 10 * scale;   //近似值       
                trecord.Dimtad = 1;            //文字在标注线之上
                trecord.Dimzin = 0;            //消零方式
                trecord.Dimlfac = 1;           //缩放比例因子
                // This is the second assignment to Dimscale, so the value kept is Factor, not
                // scale.
                trecord.Dimscale = Factor;          //比例因子
                trecord.Dimtih = false;        //文字是否横放
                trecord.Dimtoh = false;        //文字是否横放
                trecord.Dimlunit = 2;          //标注长度单位格式

                // The style is saved only on commit. An exception before this line discards both a
                // new record and the changed settings.
                tr.Commit();
            }
            return dimstyle;
        }

        /// <summary>
        /// 添加图层表记录
        /// </summary>
        /// <param name="layerName">图层名字</param>
        /// <returns>返回class:图层表Id</returns>
        public static ObjectId AddLayer(this Database db, string layerName)
        {
            // Get-or-create: an existing layer is returned untouched, and a new one gets only its
            // name and default properties.
            ObjectId layerId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                if (lt.Has(layerName))
                {
                    layerId = lt[layerName];
                }
                else
                {
                    LayerTableRecord ltr = new LayerTableRecord { Name = layerName };
                    // The table is opened for read and upgraded only when a record must be added.
                    lt.UpgradeOpen();
                    layerId = lt.Add(ltr);
                    tr.AddNewlyCreatedDBObject(ltr, true);
                }
                tr.Commit();
            }
            return layerId;
        }

        /// <summary>
        /// 设置现存图层的颜色
        /// </summary>
        /// <param name="layerName">图层名</param>
        /// <param name="colorIndex">颜色索引</param>
        /// <returns>成功or失败</returns>
        public static bool SetLayerColor(this Database db, string layerName, short colorIndex)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                // Returning inside the using block disposes the transaction without a commit, so
                // nothing changes and the caller gets false.
                if (!lt.Has(layerName)) return false;
                LayerTableRecord trecord = (LayerTableRecord)tr.GetObject(lt[layerName], OpenMode.ForWrite);
                // colorIndex is read as an AutoCAD color index value, such as 8 in AddStyle.
                trecord.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, colorIndex);
                tr.Commit();
            }
            return true;
        }

        /// <summary>
        /// 设置现存图层表中的线型
        /// </summary>
        /// <param name="layerName">  图层名</param>
        /// <param name="linetype">线型名</param>
        /// <param name="db">数据库</param>
        /// <returns>添加成功或者失败</returns>
        public static bool SetLayerLinetype(this Database db, string layerName, string linetype)
        {
            // Loading runs first in its own transaction, so the linetype table read below already
            // sees a linetype just loaded from acad.lin.
            LoadLinetype(db, linetype);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                LinetypeTable ltt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);
                // Returns false when either the layer or the linetype is missing after the load
                // attempt.
                if (!lt.Has(layerName) || !ltt.Has(linetype)) return false;
                LayerTableRecord trecord = (LayerTableRecord)tr.GetObject(lt[layerName], OpenMode.ForWrite);
                trecord.LinetypeObjectId = ltt[linetype];
                tr.Commit();
            }
            return true;
        }

        /// <summary>
        /// 加载线型
        /// </summary>
        /// <param name="lineName">线名</param>
        /// <param name="db">数据库</param>
        public static void LoadLinetype(this Database db, string lineName)
        {
            bool hasLinetype;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LinetypeTable ltt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);
                // The presence check commits and ends before loading, so LoadLineTypeFile runs
                // outside any transaction opened by this method.
                hasLinetype = ltt.Has(lineName);
                tr.Commit();
            }

            if (!hasLinetype)
            {
                try
                {
                    // acad.lin is located through the host application's file search for this
                    // database.
                    db.LoadLineTypeFile(lineName,
                        HostApplicationServices.Current.FindFile("acad.lin", db, FindFileHint.Default));
                }
                catch (Autodesk.AutoCAD.Runtime.Exception)
                {
                    // 线型文件中没有该线型时跳过
                }
            }
        }

        /// <summary>
        /// 添加线型表记录
        /// </summary>
        /// <param name="typeName">线型名</param>
        /// <returns>返回线型Id</returns>
        public static ObjectId AddLineType(this Database db, string typeName)
        {
            ObjectId typeId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LinetypeTable ltt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);
                if (ltt.Has(typeName))
                {
                    typeId = ltt[typeName];
                }
                else
                {
                    // A missing name yields a record with only Name set: no pattern and no
                    // description.
                    LinetypeTableRecord lttr = new LinetypeTableRecord { Name = typeName };
                    ltt.UpgradeOpen();
                    typeId = ltt.Add(lttr);
                    tr.AddNewlyCreatedDBObject(lttr, true);
                }
                tr.Commit();
            }
            return typeId;
        }

        /// <summary>
        /// 添加文字样式表记录
        /// </summary>
        /// <param name="styleName">样式名</param>
        /// <param name="fontFilename">字体名</param>
        /// <returns>返回文字样式表Id</returns>
        public static ObjectId AddTextStyle(this Database db, string styleName, string fontFilename)
        {
            ObjectId tsId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Both overloads share the get-or-create step. An existing style keeps its other
                // settings and only has its font file replaced.
                TextStyleTableRecord trecord = OpenOrCreateTextStyle(db, tr, styleName, out tsId);
                trecord.FileName = fontFilename;
                tr.Commit();
            }
            return tsId;
        }

        /// <summary>
        /// 添加文字样式表记录
        /// </summary>
        /// <param name="styleName">样式名</param>
        /// <param name="fontFilename">字体名</param>
        /// <param name="bigFontFilename">大字体名</param>
        /// <returns>返回文字样式表Id</returns>
        public static ObjectId AddTextStyle(this Database db, string styleName, string fontFilename ,string bigFontFilename)
        {
            ObjectId tsId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                TextStyleTableRecord trecord = OpenOrCreateTextStyle(db, tr, styleName, out tsId);
                trecord.FileName = fontFilename;
                // The big font is also written, replacing any previous big font on an existing
                // style.
                trecord.BigFontFileName = bigFontFilename;
                tr.Commit();
            }
            return tsId;
        }

        /// <summary>
        /// Must run inside the caller's transaction. The returned record is open for write within
        /// tr, and a new record is added to the table and to tr before it is returned. tsId
        /// receives the record's id in both cases.
        /// </summary>
        private static TextStyleTableRecord OpenOrCreateTextStyle(Database db, Transaction tr, string styleName, out ObjectId tsId)
        {
            TextStyleTable tst = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
            if (tst.Has(styleName))
            {
                tsId = tst[styleName];
                return (TextStyleTableRecord)tr.GetObject(tsId, OpenMode.ForWrite);
            }

            TextStyleTableRecord trecord = new TextStyleTableRecord { Name = styleName };
            tst.UpgradeOpen();
            tsId = tst.Add(trecord);
            tr.AddNewlyCreatedDBObject(trecord, true);
            return trecord;
        }

        /// <summary>
        /// 设置文字样式的属性
        /// textsize大小, xscale宽度因子, obliqueangle倾斜角度， isvertical该样式定义垂直方向的宽度
        /// UpsideDown颠倒,Backwards反向
        /// </summary>
        public static void SetTextStyleProp(this ObjectId styleId, double textSize, double xscale, double obliquingAngle,
            bool isVertical, bool upsideDown, bool backwards,AnnotativeStates annotative , bool paperOrientation)
        {
            // An invalid id returns without change and without an error.
            if (!styleId.IsValid) return;
            using (Transaction tr = styleId.Database.TransactionManager.StartTransaction())
            {
                TextStyleTableRecord trecord = (TextStyleTableRecord)tr.GetObject(styleId, OpenMode.ForWrite);
                trecord.TextSize = textSize;
                trecord.Annotative = annotative;
                trecord.SetPaperOrientation(paperOrientation);
                trecord.IsVertical = isVertical;
                trecord.XScale = xscale;
                trecord.ObliquingAngle = obliquingAngle;
                trecord.IsVertical = isVertical;
                // Bit 4 of FlagBits marks upside down and bit 2 marks backwards. Each is set or
                // cleared without touching other bits: flags 6 with upsideDown false and backwards
                // true give 6 & ~4 = 2, then 2 | 2 = 2.
                byte flags = trecord.FlagBits;
                flags = (byte)(upsideDown ? flags | 4 : flags & ~4);
                flags = (byte)(backwards ? flags | 2 : flags & ~2);
                trecord.FlagBits = flags;
                tr.Commit();
            }
        }

        #endregion
    }
}
