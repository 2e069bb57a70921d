/*
 * Builds Revit families for an air handling unit described in XML, and for each of its components,
 * then loads them into the project and keeps data on elements in extensible storage.
 * CreateFamilies deserializes the XML and calls createFamily once per unit or component. Each call
 * makes a family document from the template, adds a box, connectors and parameters, loads the
 * family, renames it to a free name and stores its XML. All stored data lives in two string maps,
 * "properties" and "documents". Every write reads the whole map through readMap, changes one entry
 * and writes it all back with writeMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Welvidor.RevitCommonUtils.Plugins;

namespace Welvidor.RevitCommonUtils
{
    public partial class CPluginAhuCreator
    {
        /// <summary>
        /// Keys inside the "properties" map: the family's XML, the related unit's element id, and
        /// the comma-joined component ids.
        /// </summary>
        private const string k_xmlDataKey = "xmlData";
        private const string k_relatedAhuKey = "relatedAhuId";
        private const string k_componentIdsKey = "componentIds";
        /// <summary>
        /// File name of the family template, looked up under m_templateFolder when each family
        /// document is created.
        /// </summary>
        private const string k_ahuTemplate = "Metric Mechanical Equipment.rft";

        public CPluginAhuCreator(Autodesk.Revit.ApplicationServices.Application app, Document project, string templateFolder, string xmlData)
        {
            m_app = app;
            m_project = project;
            m_templateFolder = templateFolder;
            m_xmlData = xmlData;
        }

        /// <summary>
        /// Families of the unit and of each of its components, loaded into the project; null when
        /// they could not be made.
        /// </summary>
        public List<FamilySymbol> CreateFamilies()
        {
            List<FamilySymbol> familySymbols = new List<FamilySymbol>();
            // Any failure gives null rather than a partial list, but families already loaded
            // before the failure stay in the project.
            return createFamilies(familySymbols) ? familySymbols : null;
        }

        /// <summary>
        /// One family for the unit (mechanical equipment) and one for each component (duct
        /// accessory): a box of the unit's size, carrying its XML. The unit's symbol comes first.
        /// </summary>
        protected override bool createFamilies(List<FamilySymbol> familySymbols)
        {
            // The extra type lets the serializer read and write CPluginAhuComponent objects; the
            // same array is reused when each component is serialized again.
            Type[] types = new Type[] { typeof(CPluginAhuComponent) };
            CPluginAhu unit = CXmlSerializeUtils.DeserializeObject<CPluginAhu>(m_xmlData, types);

            // The unit's family keeps the full incoming XML, including its components. Each
            // component's family gets only its own re-serialized XML.
            FamilySymbol symbol = createFamily(unit, m_xmlData, BuiltInCategory.OST_MechanicalEquipment);
            if (symbol == null)
            {
                return false;
            }
            familySymbols.Add(symbol);
            // With no components, the result holds only the unit's symbol.
            if (unit.components != null)
            {
                foreach (CPluginAhuComponent component in unit.components)
                {
                    symbol = createFamily(component, CXmlSerializeUtils.SerializeObject(component, types), BuiltInCategory.OST_DuctAccessory);
                    if (symbol == null)
                    {
                        return false;
                    }
                    familySymbols.Add(symbol);
                }
            }
            return true;
        }

        private FamilySymbol createFamily(CPluginAhu ahu, string xmlData, BuiltInCategory category)
        {
            // A unit without a name falls back to its id; the call strips characters a family name
            // can't hold by editing the string in place.
            string familyName = ahu.name != null ? ahu.name : ahu.id;
            StaticUtils.RemoveIllegalRfaCharacters(ref familyName);

            Document familyDoc = m_app.NewFamilyDocument(Path.Combine(m_templateFolder, k_ahuTemplate));
            if (familyDoc == null)
            {
                StaticUtils.traceError(m_app, "AHU family template not found: " + k_ahuTemplate);
                return null;
            }
            using (Transaction t = new Transaction(familyDoc, "AHU geometry"))
            {
                t.Start();
                // The category is taken from the family document's own settings, so it must be set
                // inside this transaction, before any geometry is added.
                familyDoc.OwnerFamily.FamilyCategory = familyDoc.Settings.Categories[category];
                // A box is drawn only when all three sizes are positive; otherwise the family
                // still gets its connectors and parameters but no solid.
                if (ahu.width > 0 && ahu.length > 0 && ahu.height > 0)
                {
                    // Sizes arrive in millimetres and Revit works in feet, 304.8 mm to the foot; a
                    // 1524 mm length becomes 5 ft. Length runs along X and width along Y from the
                    // origin.
                    double w = ahu.width / 304.8, l = ahu.length / 304.8;
                    CurveArray loop = new CurveArray();
                    XYZ[] corners = { XYZ.Zero, new XYZ(l, 0, 0), new XYZ(l, w, 0), new XYZ(0, w, 0) };
                    for (int i = 0; i < 4; i++)
                    {
                        // The modulo closes the rectangle: i = 3 joins the fourth corner back to
                        // the first.
                        loop.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
                    }
                    CurveArrArray profile = new CurveArrArray();
                    profile.Append(loop);
                    SketchPlane plane = SketchPlane.Create(familyDoc, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero));
                    // The first argument makes a solid rather than a void, extruded upward from
                    // the XY plane by the height in feet.
                    familyDoc.FamilyCreate.NewExtrusion(true, profile, plane, ahu.height / 304.8);
                }
                if (ahu.connections != null)
                {
                    ahu.connections.ForEach(connection => createConnector(familyDoc, connection));
                }
                addParameters(familyDoc.FamilyManager, ahu);
                t.Commit();
            }
            // Loading happens after the commit; the family document is then closed unsaved,
            // because it exists only to feed the project.
            Family family = familyDoc.LoadFamily(m_project, new AutomaticFamilyLoadOptions());
            familyDoc.Close(false);
            if (family == null)
            {
                return null;
            }
            using (Transaction t = new Transaction(m_project, "AHU data"))
            {
                t.Start();
                // A family's name is unique: the same unit again, or rebuilt while its family stays, takes the next free one.
                string name = familyName;
                // The name is retried until no family in the project has it: if "AHU" and "AHU
                // (2)" exist, the family becomes "AHU (3)".
                for (int i = 2; new FilteredElementCollector(m_project).OfClass(typeof(Family)).Any(f => f.Name == name); i++)
                    name = familyName + " (" + i + ")";
                family.Name = name;
                setProperty(family, k_xmlDataKey, xmlData);
                t.Commit();
            }
            // The first symbol of the loaded family, or null if it has none.
            return family.GetFamilySymbolIds().Select(id => m_project.GetElement(id) as FamilySymbol).FirstOrDefault();
        }

        /// <summary>
        /// A connector at the connection's position (mm, in the unit's coordinates), on the casing's
        /// face there that points along its direction, of its size: a diameter, or width and height.
        /// A duct connector's air system follows the connection code: outdoor (211) and
        /// supply (221) air are supply air, exhaust (231) exhaust air, extract (241) return air; air
        /// flows out at supply and exhaust. A pipe connector carries supply water at an inlet and
        /// return water at an outlet.
        /// </summary>
        private static void createConnector(Document familyDoc, CAhuConnection connection)
        {
            // The position is in millimetres, so it is scaled to feet before the face is searched.
            XYZ origin = connection.position.pointXYZ / 304.8;
            Reference face = CQmdToRfaUtils.connectorFace(familyDoc, origin, connection.direction.pointXYZ.Normalize());
            ConnectorElement connector;
            FlowDirectionType flow;
            if (connection.connectionType == "pipe")
            {
                // A missing system type counts as an outlet, giving return water flowing out.
                bool inlet = connection.systemType != null && connection.systemType.EndsWith("inlet");
                connector = ConnectorElement.CreatePipeConnector(familyDoc, inlet ? PipeSystemType.SupplyHydronic : PipeSystemType.ReturnHydronic, face);
                flow = inlet ? FlowDirectionType.In : FlowDirectionType.Out;
            }
            else
            {
                string code = connection.connectionId;
                DuctSystemType ductType = code == "211" || code == "221" ? DuctSystemType.SupplyAir : code == "231" ? DuctSystemType.ExhaustAir : code == "241" ? DuctSystemType.ReturnAir : DuctSystemType.OtherAir;
                connector = ConnectorElement.CreateDuctConnector(familyDoc, ductType, connection.isCircular() ? ConnectorProfileType.Round : ConnectorProfileType.Rectangular, face);
                // Codes 211, 241 and any unknown code are inflows; an unknown code also gets the
                // OtherAir system.
                flow = code == "221" || code == "231" ? FlowDirectionType.Out : FlowDirectionType.In;
            }
            CQmdToRfaUtils.moveConnector(connector, origin);
            // The flow direction parameter depends on the connector's domain, and the enum is
            // stored as its integer value.
            connector.get_Parameter(connector.Domain == Domain.DomainPiping ? BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM : BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM).Set((int)flow);
            // dimension1 serves as both the round size and the rectangular width; dimension2 is
            // the rectangular height. All three are scaled from millimetres to feet.
            CQmdToRfaUtils.setConnectorSize(connector, connection.isCircular(), connection.dimension1 / 304.8, connection.dimension1 / 304.8, connection.dimension2 / 304.8);
        }

        /// <summary>
        /// The instance parameters that the plug-in writes on a placed unit by name: the pressure
        /// rises, each visible property by its description (pressures, airflows or text by its unit),
        /// and each connection's airflows, pressure drops and sound, named after the connection.
        /// </summary>
        private static void addParameters(FamilyManager manager, CPluginAhu ahu)
        {
            // The two pressure rises are always listed first, whatever the unit holds.
            var parameters = new List<KeyValuePair<string, ParameterType>>
            {
                new KeyValuePair<string, ParameterType>("Pressure rise, supply", ParameterType.HVACPressure),
                new KeyValuePair<string, ParameterType>("Pressure rise, extract", ParameterType.HVACPressure)
            };
            // Missing properties count as none; hidden properties get no parameter.
            foreach (CAhuProperty property in (ahu.properties ?? new CAhuProperties()).Where(p => p.visibility))
            {
                string name = property.description;
                StaticUtils.RemoveIllegalRevitCharacters(ref name);
                // The unit is compared in lower case, so "Pa" and "PA" both give a pressure. A
                // missing or unlisted unit gives a text parameter.
                string unit = (property.unit ?? "").ToLower();
                parameters.Add(new KeyValuePair<string, ParameterType>(name, unit == "pa" ? ParameterType.HVACPressure
                    : unit == "l/s" || unit == "m3/h" || unit == "m3/s" ? ParameterType.HVACAirflow : ParameterType.Text));
            }
            foreach (CAhuConnection connection in ahu.connections ?? new List<CAhuConnection>())
            {
                foreach (CAhuProperty property in connection.properties ?? new CAhuProperties())
                {
                    // Only the listed ids give a parameter; any other id becomes Invalid and is
                    // skipped. For example, Qv_ls with the description "Airflow" on connection 221
                    // becomes "Supply air Airflow" as an airflow.
                    ParameterType type = new[] { "Dp_Pa", "DpMin_pa", "DpMax_pa" }.Contains(property.id) ? ParameterType.HVACPressure
                        : property.id == "SoundGeneration_dB" ? ParameterType.Text
                        : new[] { "Qv_ls", "AirFlowMin_ls", "AirFlowMax_ls", "AirFlowOperationPointMin_ls", "AirFlowOperationPointMax_ls" }.Contains(property.id) ? ParameterType.HVACAirflow : ParameterType.Invalid;
                    if (type != ParameterType.Invalid)
                    {
                        parameters.Add(new KeyValuePair<string, ParameterType>(connectionDescription(connection.connectionId) + " " + property.description, type));
                    }
                }
            }
            // The filter runs lazily during the loop, so a name that repeats in the list is found
            // after its first addition and is added only once. Existing names are skipped. The
            // last argument makes each one an instance parameter.
            foreach (var parameter in parameters.Where(p => manager.get_Parameter(p.Key) == null))
            {
                manager.AddParameter(parameter.Key, BuiltInParameterGroup.PG_DATA, parameter.Value, true);
            }
        }

        /// <summary>
        /// A connection's name by its code, as the plug-in names it; an unknown code is its name.
        /// </summary>
        private static string connectionDescription(string code)
        {
            // Any other code, null included, is returned unchanged as the name.
            return code == "211" ? "Outdoor air" : code == "221" ? "Supply air" : code == "231" ? "Exhaust air" : code == "241" ? "Extract air" : code;
        }

        /// <summary>
        /// The XML the family was made from; for an instance, that of its family. Null when none.
        /// </summary>
        public static string getXmlData(Element element)
        {
            // The XML is stored on the family, so an instance is answered from its symbol's
            // family.
            FamilyInstance instance = element as FamilyInstance;
            if (instance != null)
            {
                return getXmlData(instance.Symbol.Family);
            }
            return getProperty(element, k_xmlDataKey);
        }

        public static string getXmlData(Family family)
        {
            return getProperty(family, k_xmlDataKey);
        }

        public static void setRelatedAhuId(FamilyInstance ahuInstance, ElementId relatedAhuId)
        {
            // The id is stored as its integer value in text, read back by getRelatedInstanceIds.
            setProperty(ahuInstance, k_relatedAhuKey, relatedAhuId.IntegerValue.ToString());
        }

        public static void setComponentIds(FamilyInstance ahuInstance, List<ElementId> componentIds)
        {
            // Ids are joined with commas; an empty list stores an empty string, which reads back
            // as no components.
            setProperty(ahuInstance, k_componentIdsKey, string.Join(",", componentIds.Select(id => id.IntegerValue.ToString())));
        }

        /// <summary>
        /// The related unit (null when none) and the component instances stored on the instance.
        /// </summary>
        public static void getRelatedInstanceIds(FamilyInstance instance, ref ElementId relatedId, ref List<ElementId> childIds)
        {
            string related = getProperty(instance, k_relatedAhuKey);
            // A missing or empty value gives null; int.Parse throws on text that isn't a number.
            relatedId = String.IsNullOrEmpty(related) ? null : new ElementId(int.Parse(related));
            string children = getProperty(instance, k_componentIdsKey);
            // Ids are appended to the caller's list, which must not be null, and it is not cleared
            // first.
            if (!String.IsNullOrEmpty(children))
            {
                foreach (string id in children.Split(','))
                {
                    childIds.Add(new ElementId(int.Parse(id)));
                }
            }
        }

        public static void clearDocuments(FamilyInstance instance)
        {
            CAhuExtStorage storage = new CAhuExtStorage(instance);
            // Writing the emptied map also creates storage on an element that had none.
            IDictionary<string, string> documents = readMap(storage, "documents");
            documents.Clear();
            writeMap(storage, "documents", documents);
        }

        /// <summary>
        /// Stores a document of the unit under its description: its type and content.
        /// </summary>
        public static void addDocument(FamilyInstance instance, string description, string type, string content)
        {
            CAhuExtStorage storage = new CAhuExtStorage(instance);
            IDictionary<string, string> documents = readMap(storage, "documents");
            // A second document with the same description replaces the first; type and content are
            // joined with a "|".
            documents[description] = type + "|" + content;
            writeMap(storage, "documents", documents);
        }

        private static string getProperty(Element element, string key)
        {
            string value;
            // A missing key, or an element with no storage, gives null.
            return readMap(new CAhuExtStorage(element), "properties").TryGetValue(key, out value) ? value : null;
        }

        private static void setProperty(Element element, string key, string value)
        {
            CAhuExtStorage storage = new CAhuExtStorage(element);
            // The whole map is written back, so other keys keep their values.
            IDictionary<string, string> properties = readMap(storage, "properties");
            properties[key] = value;
            writeMap(storage, "properties", properties);
        }

        private static IDictionary<string, string> readMap(CAhuExtStorage storage, string field)
        {
            if (storage.isEmpty)
            {
                return new Dictionary<string, string>();
            }
            // A copy is returned so callers can change it before passing it back to writeMap.
            return new Dictionary<string, string>(storage.entity.Get<IDictionary<string, string>>(field));
        }

        private static void writeMap(CAhuExtStorage storage, string field, IDictionary<string, string> values)
        {
            if (storage.isEmpty)
            {
                // Storage is set up blank before the first write; save then puts the entity on the
                // element.
                storage.initBlank();
            }
            storage.entity.Set<IDictionary<string, string>>(field, values);
            storage.save();
        }
    }
}
