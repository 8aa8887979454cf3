using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.IO;
using System.Threading.Tasks;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FastCAD
{
    /// <summary>
    /// The commands AutoCAD runs; ed and db are those of the active drawing.
    /// </summary>
    public class MainCommand
    {
        public static Editor ed => AcadApp.DocumentManager.MdiActiveDocument.Editor;
        public static Database db => AcadApp.DocumentManager.MdiActiveDocument.Database;

        /// <summary>
        /// 从剪切板生成工程量表
        /// </summary>
        [CommandMethod("GENTAB")]
        public void GenTab()
        {
            // The licence check runs on a worker thread and is waited for, so the UI thread
            // neither deadlocks nor leaves the command before it ends.
            if (!Task.Run(() => WebHelper.GetAuthorizationAsync("FastCAD")).GetAwaiter().GetResult()) return;

            string settingsPath = Path.Combine(Path.GetDirectoryName(typeof(MainCommand).Assembly.Location), "Model.xml");
            Xml<Model>.Deserializer(settingsPath).Operate();
        }
    }
}
