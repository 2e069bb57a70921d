/*
 * Builds a Revit assembly from the given elements and then sets its type name, each step in its
 * own transaction. A failure in either step is rolled back and rethrown as a plain Exception with
 * only a fixed message.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.Revit
{
    public static class RevitAssembly
    {
        public static void Create(UIDocument revitUiDoc, List<ElementId> elementIds, ElementId namingCategoryId, string name)
        {
            AssemblyInstance assembly = null;
            using (var t1 = new Transaction(revitUiDoc.Document))
            {
                try
                {
                    t1.Start("Create Revit assembly");
                    assembly = AssemblyInstance.Create(revitUiDoc.Document, elementIds, namingCategoryId);
                    t1.Commit();
                }
                catch (Exception)
                {
                    t1.RollBack();
                    throw new Exception("Revit assembly creation failed.");
                }
            }

            if (assembly == null)
            {
                return;
            }
            // Creation is already committed here, so if the rename fails the assembly stays in the
            // model with its name unchanged.
            using (var t2 = new Transaction(revitUiDoc.Document))
            {
                try
                {
                    t2.Start("Rename Revit assembly");
                    assembly.AssemblyTypeName = name;
                    t2.Commit();
                }
                catch
                {
                    t2.RollBack();
                    throw new Exception("Revit assembly rename failed.");
                }
            }
        }
    }
}
