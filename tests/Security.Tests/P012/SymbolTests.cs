/*
 * Checks turning a symbol model held in unmanaged memory into a detail item family. Template saves
 * a detail component family template with a floor plan view named "Ref. Level" into a temp folder.
 * Valve builds a model with one line primitive. The first test creates two symbol families in a
 * project inside the caller's transaction. The second parses the model straight into a family
 * document and checks its line and its content queries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class SymbolTests
    {
        private static string Template(Application app)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "P012Symbols")).FullName;
            // OwnerFamily is used, so this is a family document; its category is detail
            // components, and it is saved below as Detail_Item_Template.rfa, overwriting the file
            // on each call.
            var template = new Document(app, "Detail_Item_Template", true);
            template.OwnerFamily.FamilyCategory = template.Settings.Categories[BuiltInCategory.OST_DetailComponents];
            var viewType = P010.Model.Change(template, () => new ElementType(template));
            // The view gets the element type created just before it, and the name "Ref. Level".
            P010.Model.Change(template, () => new View(template, ViewType.FloorPlan) { Name = "Ref. Level", Category = template.Settings.Categories[BuiltInCategory.OST_Views], TypeId = viewType.Id });
            template.SaveAs(Path.Combine(folder, "Detail_Item_Template.rfa"), new SaveAsOptions { OverwriteExistingFile = true });
            return folder;
        }

        /// <summary>
        /// Allocates the coordinates, the line primitive, the name and the model with AllocHGlobal
        /// and links them by pointer; one name pointer serves as both symbolId and symbolName.
        /// </summary>
        private static unsafe CMcSymbolModel* Valve()
        {
            // Two points of three coordinates each make six doubles: the line runs from the origin
            // to (304.8, 0, 0).
            var coords = (double*)Marshal.AllocHGlobal(6 * sizeof(double));
            coords[0] = 0; coords[1] = 0; coords[2] = 0; coords[3] = 304.8; coords[4] = 0; coords[5] = 0;
            var line = (CMcsGeometricPrimitives*)Marshal.AllocHGlobal(sizeof(CMcsGeometricPrimitives));
            *line = new CMcsGeometricPrimitives { typeId = (int)CMcSymbolParser.primitiveTypeId.primitiveTypeIdLine, pointCount = 2, coords = coords };
            var name = (char*)Marshal.StringToHGlobalUni("Valve");
            var model = (CMcSymbolModel*)Marshal.AllocHGlobal(sizeof(CMcSymbolModel));
            *model = new CMcSymbolModel { symbolId = name, symbolName = name, primitiveCount = 1, primitives = line };
            return model;
        }

        [Fact]
        public unsafe void SymbolFamilyIsSavedAndLoadedIntoTheProjectInItsTransaction()
        {
            ParameterTests.InstallSharedParameterFile();
            var app = new Application();
            var folder = Template(app);
            var project = new Document(app, "Project");
            var tr = new Transaction(project, "symbols");
            tr.Start();

            // tr is passed by ref and is still started after both calls, so the caller commits it;
            // each family file is saved to the folder under its name.
            var symbol = CMcsToRfaUtils.createRfaSymbol2(project, symbolTemplateType.DetailSymbol, Valve(), folder, folder, 1.0, "Valve symbol", new List<int>(), ref tr);
            // A second symbol from the same template.
            var damper = CMcsToRfaUtils.createRfaSymbol2(project, symbolTemplateType.DetailSymbol, Valve(), folder, folder, 1.0, "Damper symbol", new List<int>(), ref tr);

            Assert.Equal("Valve symbol", symbol.Family.Name);
            Assert.Equal("Damper symbol", damper.Family.Name);
            Assert.True(File.Exists(Path.Combine(folder, "Valve symbol.rfa")));
            Assert.Equal(TransactionStatus.Started, tr.GetStatus());
            tr.Commit();
            // After the commit, the damper family holds one detail curve, its single line.
            Assert.Single(new FilteredElementCollector(project.EditFamily(damper.Family)).OfClass(typeof(DetailCurve)));
        }

        [Fact]
        public unsafe void DetailSymbolFamilyGetsTheSymbolLines()
        {
            var app = new Application();
            var folder = Template(app);

            var coords = (double*)Marshal.AllocHGlobal(6 * sizeof(double));
            coords[0] = 0; coords[1] = 0; coords[2] = 0; coords[3] = 304.8; coords[4] = 0; coords[5] = 0;
            var line = (CMcsGeometricPrimitives*)Marshal.AllocHGlobal(sizeof(CMcsGeometricPrimitives));
            *line = new CMcsGeometricPrimitives { typeId = (int)CMcSymbolParser.primitiveTypeId.primitiveTypeIdLine, pointCount = 2, coords = coords };
            var name = (char*)Marshal.StringToHGlobalUni("Valve");
            var model = new CMcSymbolModel { symbolId = name, symbolName = name, primitiveCount = 1, primitives = line };

            // At scale 1.0 the 304.8 mm line becomes a detail curve of length 1.0 foot.
            var symbolDoc = new CSymbolParser(app, symbolTemplateType.DetailSymbol, 1.0, folder).createSymbol(&model);

            Assert.NotNull(symbolDoc);
            var curve = new FilteredElementCollector(symbolDoc).OfClass(typeof(DetailCurve)).Cast<DetailCurve>().Single();
            Assert.Equal(1.0, curve.GeometryCurve.Length, 6);
            // The model holds a line primitive and no text, so the two queries return true and
            // false.
            Assert.True(CSymbolParser.symbolContainsPrimitiveType(&model, CMcSymbolParser.primitiveTypeId.primitiveTypeIdLine));
            Assert.False(CSymbolParser.symbolContainsText(&model));
        }
    }
}
