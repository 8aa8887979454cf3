/*
 * Turns tab-separated clipboard text into a string grid, and the grid into an AutoCAD Table
 * entity. GetTableFromClipboard parses the text, and AddHeaders prepends header rows and blanks
 * and labels data rows in groups of five. CreatDBtextsAndTable sizes each column from the widest
 * text measured with DbtextWidth before filling the table. The resulting one-entity list is in the
 * form ToModelSpace takes.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FastCAD
{
    public class TabTool
    {
        /// <summary>
        /// 从剪切板里获取数据
        /// </summary>
        /// <returns>表数据</returns>
        public static string[,] GetTableFromClipboard()
        {
            List<List<string>> result = new List<List<string>>();
            // Rows are split on '\n' and cells on '\t', and the '\r' of Windows line ends is
            // stripped per row. For example, "a\tb\r\nc\r\n" yields rows [a, b] and [c].
            List<string> lStr = System.Windows.Clipboard.GetText().Split('\n').ToList();

            for (int i = 0; i < lStr.Count; i++)
            {
                // Blank or whitespace-only lines are skipped, so empty rows inside the copied text
                // vanish and later rows move up.
                if (String.IsNullOrWhiteSpace(lStr[i])) continue;


                lStr[i] = lStr[i].Replace("\n", "");
                lStr[i] = lStr[i].Replace("\r", "");


                result.Add(lStr[i].Split('\t').ToList());
            }

            // Text with no non-blank line yields a 0 by 0 array.
            if (result.Count == 0) return new string[0, 0];

            // The column count comes from the first row: a shorter later row is padded with empty
            // cells, and extra cells in a longer row are dropped.
            string[,] data = new string[result.Count, result[0].Count];
            for (int i = 0; i < result.Count; i++)
            {
                for (int j = 0; j < result[0].Count; j++)
                {
                    data[i, j] = j < result[i].Count ? result[i][j] : string.Empty;
                }
            }

            return data;
        }

        public static string[,] AddHeaders(string[,] data, string[] headers)
        {
            // headers is one-dimensional, so GetLength(0) is the header count. The result keeps
            // data's column count.
            int FinalRows = data.GetLength(0) + headers.GetLength(0);
            int FinalColumns = data.GetLength(1);

            string[,] newData = new string[FinalRows, FinalColumns];

            for (int i = 0; i < headers.GetLength(0); i++)
            {
                for (int j = 0; j < FinalColumns; j++)
                {
                    newData[i, j] = string.Empty;
                }

                // Header text goes into column 1 and all other cells stay empty, so data needs at
                // least two columns or this index throws. Two headers and a 3-row, 4-column grid
                // give a 5 by 4 result whose rows 0 and 1 hold text only in column 1.
                newData[i, 1] = headers[i];
            }

            for (int i = 0; i < data.GetLength(0); i++)
            {
                for (int j = 0; j < FinalColumns; j++)
                {
                    // Data rows repeat in groups of five: the 1st, 3rd and 4th are copied, the 2nd
                    // and 5th are blanked, and the 3rd and 4th get a label in column 1 below.
                    if ((i + 1 )% 5 == 0)
                    {
                        newData[i + headers.GetLength(0), j] = "";
                    }
                    else if ((i + 1) % 5 == 2)
                    {
                        newData[i + headers.GetLength(0), j] = "";
                    }
                    else if (String.IsNullOrEmpty(data[i, j]))
                    {
                        newData[i + headers.GetLength(0), j] = string.Empty;
                    }
                    else
                    {
                        newData[i + headers.GetLength(0), j] = data[i, j];
                    }
                }

                // The labels overwrite column 1 of the copied row. Data row i = 2 is the third of
                // its group, so it is written at row 2 plus the header count with 合价 in column 1.
                if ((i+1) % 5 == 3)
                {
                    newData[i + headers.GetLength(0), 1] = "合价";
                }
                else if ((i + 1) % 5 == 4)
                {
                    newData[i + headers.GetLength(0), 1] = "工、料、机";
                }
            }
            return newData;
        }

        public static DBText TextToDbtext(string text, double FontSize, ObjectId txtStyleId, Point3d point3D)
        {
            // The DBText is built without a database; the caller owns it and must dispose it or
            // add it to a drawing.
            return new DBText
            {
                HorizontalMode = TextHorizontalMode.TextLeft,
                VerticalMode = TextVerticalMode.TextBase,
                Height = FontSize,
                AlignmentPoint = point3D,
                TextStyleId = txtStyleId,
                TextString = text
            };
        }

        /// <summary>
        /// 根据文字内容和高度计算DBText的宽度
        /// </summary>
        /// <param name="text">文字内容</param>
        /// <param name="FontSize">生成的文字高度</param>
        /// <param name="txtStyleId">文字类型</param>
        /// <returns></returns>
        public static double DbtextWidth(string text, double FontSize, ObjectId txtStyleId)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            // The text is never added to a database; its extents are read from the unsaved object,
            // which is then disposed.
            using (DBText dbtext = TextToDbtext(text, FontSize, txtStyleId, Point3d.Origin))
            {
                Extents3d extents = dbtext.GeometricExtents;
                return extents.MaxPoint.X - extents.MinPoint.X;
            }
        }

        public static List<Entity> CreatDBtextsAndTable(string[,] data, double FontSize, double RowHeightScale, ObjectId txtStyleId)
        {
            List<double> columnWidthList = new List<double>();
            // The outer loop runs over columns and the inner over rows, giving the widest measured
            // text per column. Empty cells measure 0.
            for (int i = 0; i < data.GetLength(1); i++)
            {
                double columnMaxWidth = 0;
                for (int j = 0; j < data.GetLength(0); j++)
                {
                    var currentWidth = DbtextWidth(data[j, i],FontSize, txtStyleId);
                    if (currentWidth > columnMaxWidth)  columnMaxWidth = currentWidth;

                }
                columnWidthList.Add(columnMaxWidth);
            }

            // Position is 20 × RowHeightScale in both X and Y, e.g. (100, 100) for RowHeightScale
            // 5. The table uses the working database's current table style.
            Table table = new Table()
            {
                NumColumns = data.GetLength(1),
                NumRows = data.GetLength(0),
                Layer = "0",
                Position = new Point3d(2* RowHeightScale * 10, 2* RowHeightScale * 10, 0),
                TableStyle = HostApplicationServices.WorkingDatabase.Tablestyle
            };
            for (int i = 0; i < data.GetLength(0); i++)
            {
                table.Rows[i].Height = RowHeightScale;
                for (int j = 0; j < data.GetLength(1); j++)
                {
                    // 为每行单元格设置文字内容
                    table.SetTextHeight(i, j, FontSize);
                    table.Cells[i, j].TextStyleId = txtStyleId;
                    
                    table.Cells[i, j].TextString = data[i, j];
                    // Row 0 is centered as the header. In other rows the first column aligns
                    // bottom left and the rest bottom right.
                    if (i == 0) table.Cells[i, j].Alignment = CellAlignment.MiddleCenter;
                    else if (j == 0) table.Cells[i, j].Alignment = CellAlignment.BottomLeft;
                    else table.Cells[i, j].Alignment = CellAlignment.BottomRight;


                    // Column 0 gets a fixed width of 25 × RowHeightScale truncated to an integer.
                    // Other columns get 8 × RowHeightScale truncated plus their widest text, so
                    // RowHeightScale 5 and text 30 wide give 40 + 30 = 70. Widths are reassigned
                    // on every row with the same values.
                    if (j == 0) table.Columns[j].Width = (int)(2.5 * RowHeightScale * 10);
                    else table.Columns[j].Width = (int)(0.8 * RowHeightScale * 10) + columnWidthList[j];
                }
            }
            // Layout is computed only after every cell's text, height and alignment and every
            // column width have been set.
            table.GenerateLayout();
            table.RecomputeTableBlock(true);
            table.LineWeight = LineWeight.ByLayer;
            // GEN_TAB is one of the layers AddStyle creates.
            table.Layer = "GEN_TAB";

            for (var i = 0; i < table.Columns.Count; i++)
            {
                if (i == 0) continue;
                // Each pair of neighboring header cells with equal text is merged; neighbors with
                // different text are left as they are.
                if (table.Cells[0, i].TextString != table.Cells[0, i - 1].TextString) continue;
                table.MergeCells(CellRange.Create(table, 0, i - 1, 0, i));
            }

            return new List<Entity>
            {
                table
            };
        }
    }
}
