/*
 * Moves entities built around the origin to a point the user picks and adds them to model space. A
 * cancelled or failed pick returns false and leaves the entities unadded.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace FastCAD.ToolKit
{
    public class AddModelSpace
    {
        public static bool ToModelSpace(List<Entity> entities)
        {
            PromptPointResult promptPointResult = MainCommand.ed.GetPointWithKeep("选择基点");
            if (promptPointResult.Status != PromptStatus.OK)
            {
                return false;
            }

            entities.ForEach(ent =>
            {
                // The displacement is the picked point minus the origin, so a pick at (50, 20)
                // shifts every entity by (50, 20, 0).
                ent.TransformBy(Matrix3d.Displacement(promptPointResult.Value - Point3d.Origin));
            });
            MainCommand.db.AddToModelSpace(entities.ToArray());
            return true;
        }
    }
}
