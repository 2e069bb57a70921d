/*
 * Tests FamilyDocumentLoader. It loads a family document into a target document, gives the family
 * and symbol the requested names, and returns the symbol. The target's own transaction stays open
 * throughout. The first test closes the source document and places an instance. The second shows
 * that reloading without new types returns an existing symbol of the wanted name, or null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitAPI.Common;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.FamilyDocument;
using Xunit;

namespace Security.Tests.P010
{
    public class FamilyLoadingTests
    {
        [Fact]
        public void LoadsRenamesAndPlacesTheFamilyKeepingTheTransactionOpen()
        {
            var m = new Model();
            // A family document whose category and single type T1 are set through Model.Change
            // before loading.
            var famDoc = new Document(m.Doc.Application, "Source", true);
            famDoc.OwnerFamily.FamilyCategory = famDoc.Settings.Categories[BuiltInCategory.OST_MechanicalEquipment];
            Model.Change(famDoc, () => famDoc.FamilyManager.NewType("T1"));
            // The loader works inside this already started transaction of the target instead of
            // opening its own.
            var target = new DocumentWrapper(m.Doc) { Transaction = new Transaction(m.Doc, "load") };
            target.Transaction.Start();

            // Loads as family "AHU" and renames the symbol to "Size 1". The true passed to the
            // constructor closes the source family document afterwards.
            var symbol = new FamilyDocumentLoader(new DocumentWrapper(famDoc), true).Load(target, true, "AHU", "Size 1");

            Assert.Equal("Size 1", symbol.Name);
            Assert.Equal("AHU", symbol.Family.Name);
            Assert.False(famDoc.IsValidObject);
            // The transaction is still open after loading, so the caller decides when to commit.
            Assert.True(target.Transaction.HasStarted());
            // Placement activates the symbol first; the host refuses inactive symbols.
            var instance = m.Doc.NewFamilyInstance(new XYZ(1, 2, 0), symbol, StructuralType.NonStructural);
            Assert.Same(symbol, instance.Symbol);
            Assert.Equal(new XYZ(1, 2, 0).ToString(), ((LocationPoint)instance.Location).Point.ToString());
        }

        [Fact]
        public void ReloadTakesTheSymbolOfTheWantedNameOrNothing()
        {
            var m = new Model();
            var famDoc = new Document(m.Doc.Application, "Unit", true);
            famDoc.OwnerFamily.FamilyCategory = m.Family.FamilyCategory;
            Model.Change(famDoc, () => famDoc.FamilyManager.NewType("A"));
            var target = new DocumentWrapper(m.Doc) { Transaction = new Transaction(m.Doc, "load") };

            // The family exists with A and B; nothing new comes in and "C" was not there before.
            Assert.Null(new FamilyDocumentLoader(new DocumentWrapper(famDoc), false).Load(target, false, "Unit", "C"));
            // With an existing symbol of the wanted name, that symbol is returned. The false
            // passed to the constructor leaves the source document open.
            Assert.Same(m.B, new FamilyDocumentLoader(new DocumentWrapper(famDoc), false).Load(target, false, "Unit", "B"));
            Assert.True(famDoc.IsValidObject);
        }
    }
}
