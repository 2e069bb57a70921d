/*
 * Revit selection filters that decide which elements a user may pick. Each filter first tests the
 * element's built-in category id, and some then inspect metadata, type parameters, space
 * boundaries or the pipe system. AllowReference returns false in every filter, so only whole
 * elements can be picked. AirDeviceFilter, SpaceFilter and PipeFilter wrap their checks in
 * try/catch, so an exception while reading an element rejects that element instead of breaking the
 * pick.
 */
using System;
using System.Linq;
using static BelviLix.Plugins.Models.CustomerData;
using Welvidor;
using BelviLix.Plugins.QPD;
using Welvidor.RevitCommonUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace BelviLix.Plugins.Revit.Filters
{
    public class AirDeviceFilter : ISelectionFilter
    {
        /// <summary>
        /// Values for MetaDataLocation; any other value, including the default 0, checks the
        /// instance first and then its family.
        /// </summary>
        public const int UseFamilyInstance = 1;
        public const int UseFamilySymbol = 2;

        public AirDeviceFilter(string xRecordVarName, int metaDataLocation = 0)
        {
            XRecVariableName = xRecordVarName;
            MetaDataLocation = metaDataLocation;
        }

        private string XRecVariableName { get; }

        private int MetaDataLocation { get; }

        public bool AllowElement(Element element)
        {
            try
            {
                //Filter should just contain elements with the Connection type parameter.
                string param;
                // A null Category throws here, and the catch turns it into a rejection.
                switch ((BuiltInCategory)element.Category.Id.IntegerValue)
                {
                    case BuiltInCategory.OST_DuctTerminal:
                    case BuiltInCategory.OST_MechanicalEquipment:
                    case BuiltInCategory.OST_DuctAccessory:
                        // The as-cast yields null for elements that are not a FamilyInstance, and
                        // the null-conditional below passes that null on to the metadata lookup.
                        var fi = element as FamilyInstance;
                        switch (MetaDataLocation)
                        {
                            case UseFamilyInstance:
                                param = RevitUtils.GetElementMetaData(fi, XRecVariableName);
                                break;
                            case UseFamilySymbol:
                                param = RevitUtils.GetElementMetaData(fi?.Symbol.Family, XRecVariableName);
                                break;
                            // Example: with location 0 and no value on the instance, the family's
                            // value is used; an empty string counts as missing.
                            default:
                                param = RevitUtils.GetElementMetaData(fi, XRecVariableName);
                                if (String.IsNullOrEmpty(param))
                                    param = RevitUtils.GetElementMetaData(fi?.Symbol.Family, XRecVariableName);
                                break;
                        }
                        // Elements without metadata get a second check through their type
                        // parameters, but only when the customer setting enables database
                        // products.
                        if (String.IsNullOrEmpty(param) && CustomerSpecificData.SupportMcDatabaseProducts)
                            return AllowDBProductSelection(fi);
                        return !String.IsNullOrEmpty(param);

                    default:
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts only when the type has both magiPartTypeId and Manufacturer. The part type id is
        /// turned into a class name, and the manufacturer and class name pair is checked with
        /// CustomerSpecificData.
        /// </summary>
        private bool AllowDBProductSelection(FamilyInstance familyInstance)
        {
            var symbolParams = new CElementParameters(familyInstance?.Symbol);
            string manName = string.Empty;

            int partTypeId = 0;
            if (symbolParams.tryGetValue("magiPartTypeId", ref partTypeId))
            {
                string classname = QPDManager.MagiQpdSrvClassName(partTypeId);
                if (symbolParams.tryGetValue("Manufacturer", ref manName))
                    return CustomerSpecificData.IsDBProductSupportedByPlugin(manName, classname);
            }

            return false;
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }

    public class AhuFilter : BaseFilter
    {
        /// <summary>
        /// Accepts every mechanical equipment element, with no further check.
        /// </summary>
        public AhuFilter() : base((int)BuiltInCategory.OST_MechanicalEquipment) { }
    }

    public class BaseFilter : ISelectionFilter
    {
        private readonly int builtInCategory;
        public BaseFilter(int builtInCategory)
        {
            this.builtInCategory = builtInCategory;
        }

        public bool AllowElement(Element e)
        {
            // A null element, category or id makes the chain null, which is not equal to true, so
            // the element is rejected.
            return e?.Category?.Id?.IntegerValue.Equals(builtInCategory) == true;
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }

    public class SpaceFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            try
            {
                // The category check comes before the cast, so only spaces reach the boundary
                // query.
                if (element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_MEPSpaces) return false;

                var space = element as Autodesk.Revit.DB.Mechanical.Space;
                if (space is null) return false;

                // Omit space if it has multiple boundaries.
                var boundaries = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
                // Each list entry is one closed loop, so a count above one rejects spaces bounded
                // by more than one loop.
                if (boundaries.Count > 1)
                    return false;

                // Omit space if it contains non-linear boundaries.
                return boundaries.SelectMany(boundary => boundary, (boundary, segment) => segment.GetCurve()).All(curve => curve is Line);
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class ShuntFilter : ISelectionFilter
    {
        private readonly QPDManager qpdManager = new QPDManager();
        private readonly Models.Shunt.Shunt compareShunt = new Models.Shunt.Shunt();

        public bool AllowElement(Element e)
        {
            if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                // Parameters are read from the element's type, not from the instance.
                var eParams = new CElementParameters(e.Document.GetElement(e.GetTypeId()));

                int qpdClassId = 0;
                if (eParams.tryGetValue(CParamId.magiQpdClassId, ref qpdClassId))
                {
                    // The class id is looked up by name on each call and compared to the type's
                    // magiQpdClassId; a missing parameter rejects the element.
                    if (qpdClassId == QPDManager.MagiQpdSrvClassId("hShuntStationType"))
                        return true;
                }
                return false;
            }
            return false;
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }

    public class PipeFilter : ISelectionFilter 
    {
        /// <summary>
        /// The system type is fixed at construction, and pipes are accepted only when their system
        /// has exactly this type.
        /// </summary>
        public PipeFilter(PipeSystemType pst)
        {
            PipeSystemType = pst;
        }

        private PipeSystemType PipeSystemType { get; }

        public bool AllowElement(Element element)
        {
            if (IsCategoryConnectableElement(element))
            {
                // A pipe with no system, or one whose system is not a PipingSystem, fails the
                // pattern and is rejected.
                if (element is Pipe p
                    && p.MEPSystem is PipingSystem ps
                    && ps.SystemType == PipeSystemType)
                {
                    return true;
                }
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        //Only allow connection snap to connector based categories.
        private bool IsCategoryConnectableElement(Element element)
        {
            // A null Category throws and is caught, giving false.
            try
            {
                return element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeCurves;
            }
            catch
            {
                return false;
            }
        }
    }

    public class DuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            if (e.Category is null) return false;

            switch ((BuiltInCategory)e.Category.Id.IntegerValue)
            {
                //Allow selecting indexed elbows
                case BuiltInCategory.OST_DuctFitting:
                    // get the actual fitting part
                    FamilyInstance fittingFamily = (FamilyInstance)e;

                    // If the family has no such parameter, value stays 0 and the fitting is
                    // rejected; only a value of exactly 5 passes.
                    int value = 0;
                    // The part type is read from the family, not from the type or the instance.
                    Parameter parameter = fittingFamily.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
                    if (parameter != null)
                    {
                        value = parameter.AsInteger();
                    }

                    return value == 5;

                //Allow only default straight ducts.
                case BuiltInCategory.OST_DuctCurves:
                    // Every element in the duct curve category passes, with no further check.
                    return true;
            }

            return false;
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }
    /// <summary>
    /// AllowElement hides the base method instead of overriding it, so this version runs when
    /// called through a BendDuctFilter or ISelectionFilter reference; through DuctFilter the base
    /// rules apply.
    /// </summary>
    public class BendDuctFilter : DuctFilter, ISelectionFilter
    {
        public new bool AllowElement(Element e)
        {
            if (e.Category is null) return false;

            // Unlike DuctFilter, straight ducts are rejected here; only duct fittings whose family
            // part type is 5 pass.
            if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
            {
                FamilyInstance ductBend = (FamilyInstance)e;
                int angle = 0;
                Parameter parameter = ductBend.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
                if (parameter != null)
                {
                    angle = parameter.AsInteger();
                }
                return angle == 5;

            }

            return false;
        }

    }
    public class PlumpingFixtureFilter : BaseFilter
    { 
        /// <summary>
        /// Accepts every element in the plumbing fixtures category.
        /// </summary>
        public PlumpingFixtureFilter() : base((int)BuiltInCategory.OST_PlumbingFixtures) { }
    }
}
