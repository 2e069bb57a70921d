// Stand-in for the host's (Autodesk Revit) family parameters in a project: the types of a loaded
// family carry its type parameters, and a placed instance its instance parameters, its offset from
// the level and, for an air terminal, its flow.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Family
    {
        private List<FamilyParameter> instanceParameters = new List<FamilyParameter>();

        /// <summary>The family document's parameters, loaded with it; a type of the document gives its values.</summary>
        internal void TakeParameters(Document familyDocument)
        {
            var parameters = familyDocument.FamilyManager.GetParameters();
            instanceParameters = parameters.Where(p => p.IsInstance).ToList();
            foreach (FamilySymbol symbol in Symbols)
            {
                var type = familyDocument.FamilyManager.Types.Cast<FamilyType>().FirstOrDefault(t => t.Name == symbol.Name);
                foreach (var p in parameters.Where(p => !p.IsInstance))
                {
                    var parameter = symbol.LookupParameter(p.Definition.Name) ?? symbol.AddParameter(p.Definition, p.StorageType, p.GUID);
                    if (type?.ValueOf(p) != null)
                    {
                        parameter.Value = type.ValueOf(p);
                    }
                }
            }
        }

        internal IEnumerable<FamilyParameter> InstanceParameters => instanceParameters;
    }

    public partial class FamilyInstance
    {
        internal void TakeParameters()
        {
            AddParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, StorageType.Double);
            if (Category?.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
            {
                AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double);
            }
            foreach (var p in Symbol.Family?.InstanceParameters ?? Enumerable.Empty<FamilyParameter>())
            {
                AddParameter(p.Definition, p.StorageType, p.GUID);
            }
        }
    }
}
