/*
 * Static helpers for a Revit add-in that check the active view before a command runs, delete
 * families and instances, read per-element stored strings, list duct pressure-drop servers, pick a
 * family name that does not clash, collect and test elements by category, type, selection and
 * solid intersection, and do small geometry and unit work. Most methods take the UIDocument and
 * query its Document through FilteredElementCollector. RenameRfa builds on the private
 * ValidateRfaFileName, and GetLossMethods builds on GetServerById. Several methods return a fresh
 * list from EmptyElementList or EmptyLineList when a query fails or finds nothing. The delete
 * helpers call Document.Delete directly, so callers must already have a Revit transaction open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using Curve = Autodesk.Revit.DB.Curve;
using ElementId = Autodesk.Revit.DB.ElementId;
using ElementType = Autodesk.Revit.DB.ElementType;
using Family = Autodesk.Revit.DB.Family;
using LabelUtils = Autodesk.Revit.DB.LabelUtils;
using Level = Autodesk.Revit.DB.Level;
using Mechanical = Autodesk.Revit.DB.Mechanical;
using Point = System.Drawing.Point;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace BelviLix.Plugins.Revit
{
    public static partial class RevitUtils
    {
        // if revit document is not correct, show warning
        public static bool CheckValidRevitView(string appName, UIDocument uiDoc)
        {
            string message = string.Empty;
            bool isValid = false;

            // The checks run in order and the first match wins, so a family document is rejected
            // before the active view is looked at.
            if (uiDoc.Document.IsFamilyDocument)
            {
                message = "Command is not allowed in Family document.";
            }
            else if (uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                message = "Please select Floor plan view.";
            }
            else if (uiDoc.ActiveView.ViewType == ViewType.Elevation
                    || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                message = "This type of component cannot be placed in Elevation or Section view.";
            }
            else
            {
                isValid = true;
            }

            // A dialog appears only when the view is rejected. The caller still gets false and is
            // expected to stop the command.
            if (!isValid)
            {
                MessageBox.Show(message,
                                appName,
                                MessageBoxButton.OK,
                                MessageBoxImage.Hand);
            }

            return isValid;
        }

        public static void DeleteFamilyWithName(UIDocument uiDoc, string familyName)
        {
            Family familyToRemove = null;
            // Scans every Family in the document. The match uses string.Equals, so it is exact and
            // case-sensitive.
            FilteredElementCollector collector = new FilteredElementCollector(uiDoc.Document);
            collector.OfClass(typeof(Family));
            foreach (Element e in collector.ToElements())
            {
                Family f = e as Family;
                if (f != null && f.Name.Equals(familyName))
                {
                    // If several families matched, the last one found is kept. A call deletes at
                    // most one family.
                    familyToRemove = f;
                }
            }
            // When no family matches, nothing is deleted and no error is raised.
            if (familyToRemove != null)
            {
                uiDoc.Document.Delete(familyToRemove.Id);
            }
        }

        public static void DeleteFamilyInstance(UIDocument uiDoc, ElementId elementId)
        {
            uiDoc.Document.Delete(elementId);
        }

        public static void DeleteFamilyInstances(UIDocument uiDoc, List<Element> elements)
        {
            // Deletes by Id in list order. An empty list does nothing.
            foreach (Element element in elements)
            {
                uiDoc.Document.Delete(element.Id);
            }
        }

        public static string GetElementMetaData(Element element, string dataKey)
        {
            if (element == null)
            {
                return string.Empty;
            }

            // Reads the value stored under dataKey from the element's extensible storage, using
            // the ElementSettings schema from CSchemaFactory.
            var settingsManager = new Welvidor.RevitAPI.ExtStorage.ElementSettings(element, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));
            string storedData = settingsManager.GetValue(dataKey);

            // A null or empty stored value both become string.Empty, so callers never need a null
            // check. They also cannot tell a missing value from an empty one.
            if (string.IsNullOrEmpty(storedData))
            {
                return string.Empty;
            }

            return storedData;
        }

        public static List<LossMethod> GetLossMethods(ExternalServiceId serviceId)
        {
            List<LossMethod> lossMethodList = new List<LossMethod>();
            // A service that is not a MultiServerService, or that has no pressure-drop servers,
            // yields an empty list.
            if (ExternalServiceRegistry.GetService(serviceId) is MultiServerService service)
            {
                var serviceIds = service.GetRegisteredServerIds();

                foreach (var serverIds in serviceIds)
                {
                    // Each registered id is resolved again through GetServerById. Only servers
                    // that implement IDuctFittingAndAccessoryPressureDropServer become id/name
                    // entries.
                    if (GetServerById(serverIds, serviceId) is Mechanical.IDuctFittingAndAccessoryPressureDropServer server)
                    {
                        var lossMethod = new LossMethod
                        {
                            id = serverIds,
                            name = server.GetName()
                        };

                        lossMethodList.Add(lossMethod);
                    }
                }
            }

            return lossMethodList;
        }

        public static string RenameRfa(UIDocument uiDoc, string rfaName, uint partClassId)
        {
            string rfaFileName = rfaName;
            // Numbered names are tried only when the plain name is rejected; otherwise rfaName is
            // returned unchanged.
            if (!ValidateRfaFileName(uiDoc, rfaName, partClassId))
            {
                bool validNameChecking = true;
                int counter = 1;
                // Loops until a candidate name is free, or until a family with that name already
                // has a symbol whose part class equals partClassId, so that family can be reused.
                while (validNameChecking)
                {
                    // Tests the last character of the current candidate, not of rfaName. For
                    // example, "Box" first becomes "Box_0001", and the next pass, seeing "1",
                    // gives "Box_0002".
                    rfaFileName = rfaFileName.Substring(rfaFileName.Length - 1) == "_"
                        ? $"{rfaName}{counter:0000}"
                        : $"{rfaName}_{counter:0000}";
                    counter++;

                    // Names are compared in lower case, so "BOX_0001" and "box_0001" count as the
                    // same family.
                    var rfaNameLowerCase = rfaFileName.ToLower();
                    var families = new FilteredElementCollector(uiDoc.Document)
                        .WherePasses(new ElementClassFilter(typeof(Family)))
                        .Cast<Family>()
                        .Where(family => family.Name.ToLower().Equals(rfaNameLowerCase));

                    // A Where query is never a Family[], so ToArray runs. This keeps Any and the
                    // foreach from each re-running the collector query.
                    var familiesArray = families as Family[] ?? families.ToArray();
                    if (familiesArray.Any())
                    {
                        foreach (Family t in familiesArray)
                        {
                            foreach (ElementId id in t.GetFamilySymbolIds())
                            {
                                CElementParameters parameters = new CElementParameters(uiDoc.Document.GetElement(id));
                                // temp starts at 0 and is the value compared if tryGetValue leaves
                                // it unchanged. Comparing an int with the uint partClassId
                                // promotes both to long, so a negative temp never matches.
                                int temp = 0;
                                parameters.tryGetValue(CParamId.RmParamPartClass, ref temp);

                                if (temp == partClassId)
                                {
                                    validNameChecking = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        validNameChecking = false;
                    }
                }
            }

            return rfaFileName;
        }

        public static string GetElementDataKeyForAdditionalParams()
        {
            // Appends a fixed suffix to the customer-specific variable name, which keeps
            // additional-property data under a different key from room settings.
            return $"{BelviLix.Plugins.Models.CustomerData.CustomerSpecificData.XRecordVariableName}_additionalProps";
        }

        public static string GetElementDataKeyForRoomSettings()
        {
            return $"{BelviLix.Plugins.Models.CustomerData.CustomerSpecificData.XRecordVariableName}_roomSettings";
        }

        public static List<Element> GetFamilyInstancesFromRevit(UIDocument uiDoc, List<BuiltInCategory> categories)
        {
            // EmptyElementList returns a new list on every get, so adding to elements here cannot
            // affect other callers.
            List<Element> elements = EmptyElementList;

            try
            {
                // An empty category list returns an empty list without querying the document.
                if (categories.Count == 0)
                {
                    return EmptyElementList;
                }

                foreach (var category in categories)
                {
                    // Collects FamilyInstance elements one category at a time. If any result is
                    // not a List<Element>, the whole call returns an empty list and drops the
                    // categories already gathered.
                    if (ElementIterGeneric.ElementsCollector<FamilyInstance>(uiDoc.Document)
                                          .OfCategory(category)
                                          .ToElements() is List<Element> clickedElements)
                    {
                        elements.AddRange(clickedElements);
                    }
                    else
                    {
                        return EmptyElementList;
                    }
                }
                return elements;
            }
            catch
            {
                return EmptyElementList;
            }
        }

        public static bool IsElementsTypeof<T>(List<Element> elements)
        {
            foreach (Element element in elements)
            {
                // The type must match exactly, so subclasses of T fail. An empty list returns
                // true.
                if (element.GetType() != typeof(T))
                {
                    return false;
                }
            }

            return true;
        }

        public static ElementId ActiveViewLevel(UIDocument uiDoc)
        {
            // The PLAN_VIEW_LEVEL parameter is read as a string holding the level name, and that
            // name is what the levels are matched against.
            var activeViewLevel = uiDoc.Document.ActiveView.get_Parameter(BuiltInParameter.PLAN_VIEW_LEVEL);

            var allLevels = new FilteredElementCollector(uiDoc.Document).OfClass(typeof(Level)).ToElements();

            foreach (var level in allLevels)
            {
                // The first level whose Name equals that string wins. With no match the method
                // returns InvalidElementId.
                if (level is Level selectedLevel && selectedLevel.Name == activeViewLevel.AsString())
                {
                    return selectedLevel?.Id;
                }
            }

            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Chains the curves end to start, beginning with the first curve in the list. An empty
        /// list makes First() throw. Tolerance is in Revit internal units.
        /// </summary>
        public static List<Curve> SortCurves(List<Curve> rectangleLines, double tolerance = 0.001)
        {
            var sortedRectangle = new List<Curve>(rectangleLines.Count)
            {
                rectangleLines.First()
            };

            for (int i = 1; i < rectangleLines.Count; i++)
            {
                var pointToMatch = sortedRectangle[i - 1].GetEndPoint(1);
                // Picks the first curve whose start point lies within tolerance of the previous
                // end. For example, edges given as A (0,0→1,0), C (1,1→0,1), B (1,0→1,1), D
                // (0,1→0,0) come out as A, B, C, D. A curve drawn reversed is not matched, and if
                // nothing matches, Find returns null and that null is added.
                sortedRectangle.Add(rectangleLines.Find(line => line.GetEndPoint(0).DistanceTo(pointToMatch) < tolerance));
            }

            return sortedRectangle;
        }

        public static List<Curve> GetStartAndEndPointsFromLineElements(List<Element> elements, out List<XYZ> startPoints, out List<XYZ> endPoints)
        {
            startPoints = new List<XYZ>();
            endPoints = new List<XYZ>();
            // Returns the curves with start and end points in parallel lists, so index i in each
            // list refers to the same curve.
            var lines = GetLinesFromElements(elements);

            try
            {
                foreach (var line in lines)
                {
                    startPoints.Add(line.GetEndPoint(0));
                    endPoints.Add(line.GetEndPoint(1));
                }
            }
            catch
            {
                // On an exception, an empty curve list is returned, but the out lists keep any
                // points added before the failure.
                return EmptyLineList;
            }

            return lines;
        }

        public static XYZ PointToMillimeters(XYZ point)
        {
            // Converts each coordinate separately from internal units to millimeters, using the
            // aliased UnitUtils and UnitTypeId rather than Revit's own.
            return new XYZ(
                UnitUtils.ConvertFromInternalUnits(point.X, UnitTypeId.Millimeters),
                UnitUtils.ConvertFromInternalUnits(point.Y, UnitTypeId.Millimeters),
                UnitUtils.ConvertFromInternalUnits(point.Z, UnitTypeId.Millimeters));
        }

        public static bool LinesOverlapping(List<Curve> lines)
        {
            // Compares every ordered pair, including each curve with itself, and stops at the
            // first crossing found.
            foreach (var curve1 in lines)
            {
                foreach (var curve2 in lines)
                {
                    var result = curve1.Intersect(curve2, out var intersectionResult);

                    if (intersectionResult != null)
                    {
                        // Only the first intersection point is examined, even when Intersect
                        // reports several.
                        var intersectedPoint = intersectionResult[0].XYZPoint;

                        var points = new List<XYZ>
                        {
                            curve1.GetEndPoint(0),
                            curve1.GetEndPoint(1),
                            curve2.GetEndPoint(0),
                            curve2.GetEndPoint(1)
                        };

                        // An Overlap whose point lies within 0.0001 of one of the four endpoints
                        // is treated as curves meeting end to end, such as rectangle corners. Any
                        // other Overlap point, such as two lines crossing at their midpoints,
                        // returns true.
                        if (result == SetComparisonResult.Overlap)
                        {
                            var isValidIntersection = false;
                            foreach (var point in points)
                            {
                                if (point.DistanceTo(intersectedPoint) < 0.0001)
                                {
                                    isValidIntersection = true;
                                    break;
                                }
                            }

                            if (!isValidIntersection)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public static List<Element> GetElementsInsideSolid(UIDocument uiDoc, Solid solid, List<BuiltInCategory> categories)
        {
            List<Element> elements = new List<Element>();
            try
            {
                var collector = new FilteredElementCollector(uiDoc.Document);
                collector.OfClass(typeof(FamilyInstance));
                // Combines an OR of the given categories with an intersect-solid test, applied
                // only to FamilyInstance elements.
                var categoryFilter =
                    new LogicalAndFilter(new LogicalOrFilter(categories
                                                             .Select(category => new ElementCategoryFilter(category))
                                                             .Cast<ElementFilter>().ToList()),
                                             new ElementIntersectsSolidFilter(solid));
                collector.WherePasses(categoryFilter);

                return collector.ToElements().ToList();
            }
            catch
            {
            }
            return elements;
        }

        public static bool SingleElementSelected<T>(UIDocument uiDoc, out List<Element> elements)
        {
            elements = new List<Element>();

            try
            {
                var elementIds = uiDoc.Selection.GetElementIds().ToList();
                // Anything other than exactly one selected element returns false with an empty
                // list.
                if (elementIds.Count != 1)
                {
                    return false;
                }
                Element selectedElement = uiDoc.Document.GetElement(elementIds.First());

                // Exact runtime type match. A null from GetElement throws, is caught, and gives
                // false.
                if (selectedElement.GetType() == typeof(T))
                {
                    elements.Add(selectedElement);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }

            return false;
        }

        public static bool SingleFamilyInstanceSelected(UIDocument uiDoc, List<BuiltInCategory> categoryList, out List<Element> elements)
        {
            elements = new List<Element>();
            if (!SingleElementSelected<FamilyInstance>(uiDoc, out elements))
            {
                return false;
            }

            // Built-in category ids are compared with the BuiltInCategory enum value cast to int.
            var categoryId = elements.First().Category.Id.IntegerValue;

            if (categoryList.Any(category => categoryId == (int)category))
            {
                return true;
            }

            // The list is cleared, so a false result always comes with an empty list.
            elements.Clear();
            return false;
        }

        public static string GetRevitLanguageCode(Autodesk.Revit.ApplicationServices.Application revitApp)
        {
            // Maps the Revit UI language to a two-letter code, and Brazilian Portuguese maps to
            // "pt". Any language not listed falls back to "en".
            switch (revitApp.Language)
            {
                case LanguageType.English_USA:
                    return "en";
                case LanguageType.German:
                    return "de";
                case LanguageType.Spanish:
                    return "es";
                case LanguageType.French:
                    return "fr";
                case LanguageType.Dutch:
                    return "nl";
                case LanguageType.Chinese_Simplified:
                    return "zh";
                case LanguageType.Japanese:
                    return "ja";
                case LanguageType.Korean:
                    return "ko";
                case LanguageType.Russian:
                    return "ru";
                case LanguageType.Czech:
                    return "cs";
                case LanguageType.Polish:
                    return "pl";
                case LanguageType.Hungarian:
                    return "hu";
                case LanguageType.Brazilian_Portuguese:
                    return "pt";
                default:
                    return "en";
            }
        }

        public static void GetUnitAndLabel(UIDocument doc, UnitType unitType, out string unit, out string label)
        {
            unit = string.Empty;
            label = string.Empty;

            try
            {
                // The doc parameter is a UIDocument. Formatting is read from the project units for
                // the given unitType.
                FormatOptions formatOptions = doc.Document.GetUnits().GetFormatOptions(unitType);
                // Only these flow display units get a short unit text. Any other display unit
                // leaves both outputs empty.
                switch (formatOptions.DisplayUnits)
                {
                    case DisplayUnitType.DUT_LITERS_PER_SECOND:
                        unit = "l/s";
                        break;
                    case DisplayUnitType.DUT_LITERS_PER_MINUTE:
                        unit = "l/min";
                        break;
                    case DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND:
                        unit = "m3/s";
                        break;
                    case DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR:
                        unit = "m3/h";
                        break;
                    case DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE:
                        unit = "ft3/min";
                        break;
                    case DisplayUnitType.DUT_GALLONS_US_PER_MINUTE:
                        unit = "gal/min";
                        break;
                    case DisplayUnitType.DUT_GALLONS_US_PER_HOUR:
                        unit = "gal/h";
                        break;
                    default:
                        break;
                }

                if (string.IsNullOrEmpty(unit))
                {
                    return;
                }

                // The label is taken from Revit's LabelUtils only after a unit was recognized. If
                // this call throws, unit stays set while label stays empty.
                label = LabelUtils.GetLabelFor(formatOptions.DisplayUnits);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when no family has the name (case-insensitive), or when every symbol of
        /// every same-named family has a part class equal to partClassId. RenameRfa's loop instead
        /// accepts a name when any symbol matches.
        /// </summary>
        private static bool ValidateRfaFileName(UIDocument uiDoc, string rfaName, uint partClassId)
        {

            var families = new FilteredElementCollector(uiDoc.Document)
                .WherePasses(new ElementClassFilter(typeof(Family)))
                .Cast<Family>()
                .Where(family => family.Name.ToLower().Equals(rfaName.ToLower()));

            var familiesArray = families as Family[] ?? families.ToArray();
            if (familiesArray.Any())
            {
                foreach (Family t in familiesArray)
                {
                    foreach (ElementId id in t.GetFamilySymbolIds())
                    {
                        CElementParameters parameters = new CElementParameters(uiDoc.Document.GetElement(id));
                        int temp = 0;
                        parameters.tryGetValue(CParamId.RmParamPartClass, ref temp);

                        // The first symbol with a different part class, including an unread value
                        // left at 0, rejects the name.
                        if (temp != partClassId)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private static IExternalServer GetServerById(System.Guid serverGuid, ExternalServiceId serviceId)
        {
            // Returns null when the service is not a MultiServerService or holds no server with
            // that id.
            if (ExternalServiceRegistry.GetService(serviceId) is MultiServerService service)
            {
                IExternalServer server = service.GetServer(serverGuid);
                if (server != null)
                {
                    return server;
                }
            }
            return null;
        }

        /// <summary>
        /// Each get builds a new list, so callers can add to the result without sharing state.
        /// </summary>
        private static List<Element> EmptyElementList
        {
            get
            {
                return new List<Element>();
            }
        }

        /// <summary>
        /// Each get builds a new list, in the same way as EmptyElementList.
        /// </summary>
        private static List<Curve> EmptyLineList
        {
            get
            {
                return new List<Curve>();
            }
        }
    }
}
