/*
 * Checks CParameterManager adding shared and family parameters to a family document, and
 * CElementParameters writing and reading element values in units and by type.
 * InstallSharedParameterFile is also used by the other test classes of this collection before they
 * add parameters from the shared file. The second test starts CParameterUpdateMonitor around a
 * write that fails, to see the status it records.
 */
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class ParameterTests
    {
        // The plug-in's shared parameter file that 012 ships, registered as the start registers it.
        internal static void InstallSharedParameterFile()
        {
            DalviviaConfigurator.Program.RegisterSharedParameterFile();
        }

        [Fact]
        public void SharedAndFamilyParametersAreAddedToAFamilyWithTheirValues()
        {
            InstallSharedParameterFile();
            var family = new Document(new Application(), "Fan", true);
            // OwnerFamily is used, so this is a family document; its category is set to mechanical
            // equipment before any parameter is added.
            family.OwnerFamily.FamilyCategory = family.Settings.Categories[BuiltInCategory.OST_MechanicalEquipment];
            var def = new CFamilyParamDef("Op_area_r1_Tp", ParameterType.Length);
            // The binding's "2.5" becomes the parameter's value in the family's current type, and
            // the parameter is added as an instance parameter.
            def.categoryBindings.Add(new CCategoryBinding(BuiltInCategory.OST_MechanicalEquipment, true, false, "2.5", ""));
            var t = new Transaction(family, "params");
            t.Start();
            using (var manager = new CParameterManager(family))
            {
                var airflow = manager.addSharedFamilyParameter(CSharedParamId.HvacAirflow, BuiltInCategory.OST_MechanicalEquipment, -1);
                Assert.Equal(CParamDefs.instance(family.Application).definition(CSharedParamId.HvacAirflow).guid, airflow.GUID);
                Assert.Equal(ParameterType.HVACAirflow, airflow.Definition.ParameterType);
                // Adding the same shared parameter again returns the parameter already there
                // rather than a second one.
                Assert.Same(airflow, manager.addSharedFamilyParameter(CSharedParamId.HvacAirflow, BuiltInCategory.OST_MechanicalEquipment, -1));

                var radius = manager.addFamilyParameter(def, null);
                Assert.True(radius.IsInstance);
                Assert.Equal(2.5, family.FamilyManager.CurrentType.AsDouble(radius));
            }
            t.Commit();
        }

        [Fact]
        public void ElementValuesAreSetAndReadInUnitsAndByType()
        {
            var doc = new Document(new Application(), "Project");
            var t = new Transaction(doc, "values");
            t.Start();
            var duct = new Element(doc) { Category = doc.Settings.Categories[BuiltInCategory.OST_DuctCurves] };
            duct.AddParameter(BuiltInParameter.LINE_LENGTH, StorageType.Double);
            duct.AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, StorageType.String);
            // 3048 mm is written; read back in metres it is 3.048, so units are converted on both
            // the write and the read.
            Assert.True(CElementParameters.setValue(duct, BuiltInParameter.LINE_LENGTH, 3048.0, UnitTypeId.Millimeters));
            Assert.True(CElementParameters.setValue<string>(duct, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "supply"));
            t.Commit();

            double length = 0;
            string comment = null;
            Assert.True(CElementParameters.tryGetValue(duct, BuiltInParameter.LINE_LENGTH, ref length, UnitTypeId.Meters));
            Assert.Equal(3.048, length, 6);
            Assert.True(CElementParameters.tryGetValue<string>(duct, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, ref comment));
            Assert.Equal("supply", comment);
            // With the parameter read-only, setValue returns false, and the monitor, started
            // before the transaction, records one item with status IsReadOnly.
            duct.get_Parameter(BuiltInParameter.LINE_LENGTH).IsReadOnly = true;
            CParameterUpdateMonitor.instance().start();
            t.Start();
            Assert.False(CElementParameters.setValue(duct, BuiltInParameter.LINE_LENGTH, 1.0, UnitTypeId.Meters));
            t.Commit();
            Assert.Equal(ParameterUpdateStatus.IsReadOnly, CParameterUpdateMonitor.instance().items.Single().status);
            CParameterUpdateMonitor.instance().stop();
            int wrongType = 0;
            // Reading a string parameter as an int, or as a double with a unit, returns false.
            Assert.False(CElementParameters.tryGetValue<int>(duct, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, ref wrongType));
            Assert.False(CElementParameters.tryGetValue(duct, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, ref length, UnitTypeId.Meters));
        }
    }
}
