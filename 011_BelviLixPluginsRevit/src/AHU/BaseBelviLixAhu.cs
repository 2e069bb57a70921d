/*
 * Places and updates an air handling unit and its duct components as Revit family instances,
 * keeping the unit's serialized connection data in step with the model's duct and piping systems.
 * InstallToPureRevit is the main path: it serializes the unit, rewrites product codes in the XML,
 * has CPluginAhuCreator build family symbols, then places or replaces instances and writes
 * parameters, documents, systems and plugs onto them. Connections are matched to Revit connectors
 * by comparing PositionInMainPartCS with the connector origin expressed in the instance's local
 * millimetres. AddRevitCommandData must run first, since most Revit calls go through UiDoc and
 * RvtApp, and UpdateAction together with Instance decides whether instances are created, moved or
 * replaced.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.AHU;
using Welvidor.RevitAPI.Unit;
using Welvidor.RevitCommonUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using static BelviLix.Plugins.Utils;
using Document = Autodesk.Revit.DB.Document;
using Line = Autodesk.Revit.DB.Line;
using ModelProperty = BelviLix.Plugins.Models.AHU.ModelProperty;
using PipeSystemType = BelviLix.Plugins.Utils.PipeSystemType;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;


namespace BelviLix.Plugins.Revit.AHU
{
    /// <summary>
    /// Class for holding BelviLix specific data.
    /// Note: Sign of this object is stored in the family
    /// of the ahu.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public partial class BaseBelviLixAhu : PluginAhu
    {
        /// <summary>
        /// Gets or sets the family instance associated with the ahu.
        /// </summary>
        [XmlIgnore]
        public FamilyInstance Instance { get; set; }

        /// <summary>
        /// Gets or sets the parent instance of the duct.
        /// </summary>
        /// <value>
        /// The instance of the air handling unit.
        /// </value>
        [XmlIgnore]
        public FamilyInstance ParentInstance { get; set; }

        /// <summary>
        /// Gets or sets five middle numbers of bs number.
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// The block name of Autocad dwg block.
        /// </summary>
        public string CustomPartGeometry_ACAD_BlockName { get; set; }

        /// <summary>
        /// The BelviLix device id.
        /// </summary>
        public string MagiPartType { get; set; }

        /// <summary>
        /// Gets or sets the element symbol.
        /// </summary>
        [XmlIgnore]
        public FamilySymbol ElementSymbol { get; set; }

        /// <summary>
        /// Gets the UI Document of the active Revit Document.
        /// </summary>
        [XmlIgnore]
        public UIDocument UiDoc { get; private set; }

        /// <summary>
        /// Gets the Revit application.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.ApplicationServices.Application RvtApp { get; private set; }

        /// <summary>
        /// Base scale factor for feet given by the user interface
        /// </summary>
        private const double FeetToMillimeters = 304.8;

        /// <summary>
        /// Value used as a decimal so that mm can be used in Revit
        /// </summary>
        private const double MillimetersToRevitInternalUnit = 0.00328084;

        /// <summary>
        /// LiterPerSecondToRevitInternalUnit
        /// </summary>
        private const double LiterPerSecondToRevitInternalUnit = 28.316846592000005;

        /// <summary>
        /// PaToRevitInternalUnit
        /// </summary>
        private const double PaToRevitInternalUnit = 0.3048;

        /// <summary>
        /// Replaces the plugin ahu.
        /// </summary>
        /// <param name="newAhu">The new ahu.</param>
        /// <returns>Returns true if success, else false.</returns>
        public override bool Replace(PluginAhu newAhu)
        {
            ((BaseBelviLixAhu)newAhu).InstallationHeight_mm = this.InstallationHeight_mm;
            ((BaseBelviLixAhu)newAhu).Instance = this.Instance;
            ((BaseBelviLixAhu)newAhu).UpdateAction = UpdateActions.Replace;
            ((BaseBelviLixAhu)newAhu).Selected = true;
            // Replace copies this unit's installation height and Revit instance onto the new unit
            // and marks it for replacement, so a later InstallToPureRevit on the new unit swaps
            // the existing instance in place rather than placing a fresh one. The cast throws
            // InvalidCastException when newAhu is not a BaseBelviLixAhu; otherwise the result is
            // always true.
            return true;
        }

        /// <summary>
        /// Pres the replace.
        /// </summary>
        /// <param name="newAhu">The new ahu.</param>
        /// <returns>Returns true if success, else false.</returns>
        public override bool PreReplace(PluginAhu newAhu)
        {
            // Only the update action and the instance are handed over here, while Replace also
            // carries the installation height and the selection flag. Passing Instance matters
            // because ReplaceAhu reads the old instance's level, location, orientation and offset
            // from it.
            newAhu.UpdateAction = UpdateActions.Replace;
            ((BaseBelviLixAhu)newAhu).Instance = this.Instance;
            return true;
        }

        /// <summary>
        /// Copies the pipe connection systems for components.
        /// </summary>
        /// <param name="copyFromAhu">The copy from ahu.</param>
        public override void CopyPipeConnectionSystemsForComponents(PluginAhu copyFromAhu)
        {
            // Copies piping system ids from the source unit's components onto this unit's
            // components by matching SystemType strings such as "heating_inlet". Matching runs
            // across all child pairs rather than component by component, so every connection in
            // every child of this unit with the same SystemType receives the id; when several
            // source pipe connections share a SystemType, the last one visited decides the stored
            // id.
            foreach (PluginAhu componentFrom in copyFromAhu.Childs)
            {
                foreach (AhuConnection connectionFrom in componentFrom.Connections.Where(type => type.ConnectionType == "pipe"))
                {
                    foreach (PluginAhu component in this.Childs)
                    {
                        List<AhuConnection> connections = component.Connections.FindAll(conn => conn.SystemType == connectionFrom.SystemType);
                        if (connections.Count > 0)
                        {
                            connections.ForEach(conn =>
                            {
                                conn.SystemID = connectionFrom.SystemID;
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the Revit command data.
        /// </summary>
        /// <param name="uiDocument">The UI document.</param>
        /// <param name="application">The application.</param>
        public void AddRevitCommandData(UIDocument uiDocument, Autodesk.Revit.ApplicationServices.Application application)
        {
            // UiDoc and RvtApp have private setters and are set only here; Remove,
            // GetPlatformVersion, the transaction helpers and InstallToPureRevit all dereference
            // them, so this call has to come before any of those.
            UiDoc = uiDocument;
            RvtApp = application;
        }

        /// <summary>
        /// Saves the ahu.
        /// Note: Implementation is not used because data is save
        /// to the Revit family.
        /// </summary>
        public override void SaveAhu()
        {
        }

        /// <summary>
        /// Removes this instance.
        /// </summary>
        /// <returns>Returns true if success, else false.</returns>
        public override bool Remove()
        {
            // A unit that has never been placed has no Instance, so there is nothing to delete and
            // the method still reports success.
            if (this.Instance != null)
            {
                // Revit accepts document changes only inside a started transaction, and a new
                // transaction cannot start while another is open in the same document, so this
                // method must be called outside any open transaction.
                var transaction = new Transaction(UiDoc.Document);
                transaction.Start("Delete family instance");
                var id = Instance.Id;
                UiDoc.Document.Delete(id);
                transaction.Commit();
            }
            return true;
        }

        /// <summary>
        /// Removes the specified instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>Returns true if success, else false.</returns>
        public bool Remove(FamilyInstance instance)
        {
            // Unlike the parameterless Remove, this overload has no null check and always deletes
            // the given instance; SetSystems uses it to remove the old unit after recording which
            // systems its connectors belonged to.
            var transaction = new Transaction(UiDoc.Document);
            transaction.Start("Delete air handling unit");
            UiDoc.Document.Delete(instance.Id);
            transaction.Commit();
            return true;
        }
        
        /// <summary>
        /// Gets all known types.
        /// </summary>
        /// <returns>Returns list of know types.</returns>
        public static List<Type> GetKnownTypes()
        {
            // The list feeds both the KnownType attribute on the class and the type arrays handed
            // to XmlSerializeUtils, so the serializer recognises these connection and component
            // types inside the unit's object graph; any further subtype stored in Connections or
            // Childs has to be listed here too.
            List<Type> knownTypes = PluginAhu.GetKnownTypes();
            knownTypes.Add(typeof(BaseBelviLixAhu));
            knownTypes.Add(typeof(RevitAhuConnection));
            knownTypes.Add(typeof(BelviLixAhuConnection));
            knownTypes.Add(typeof(BelviLixAhuComponent));
            return knownTypes;
        }

        /// <summary>
        /// Gets the plant.
        /// </summary>
        /// <returns>Returns the plant.</returns>
        public override string GetPlatform()
        {
            return "Revit";
        }

        /// <summary>
        /// Gets the platform version.
        /// </summary>
        /// <returns>Returns the platform version.</returns>
        public override string GetPlatformVersion()
        {
            // Depends on AddRevitCommandData having set RvtApp; before that call this dereferences
            // null.
            return RvtApp.VersionNumber;
        }

        /// <summary>
        /// Copies the connection systems.
        /// </summary>
        /// <param name="copyFromAhu">The copy from ahu.</param>
        /// <returns>Returns true if success, else false.</returns>
        public override bool CopyConnectionSystems(PluginAhu copyFromAhu)
        {
            // Copies system assignments from another unit onto this one. Each of this unit's
            // connections is paired with the source connection of the same SystemTypeID, then with
            // a connector on the source's Revit instance, and the resulting system id is written
            // to every connection sharing that SystemTypeID. The result turns false when one
            // connection has no counterpart, but the component, pipe-system and offset copying at
            // the end runs in every case.
            var allConnectionsOk = true;
            this.SystemID = copyFromAhu.SystemID;
            if (copyFromAhu.Connections != null && copyFromAhu.Connections.Count > 0)
            {
                // Connector lookup needs the source's Revit instance, and only a BelviLixAhu
                // source goes through it; for any other source type the connection system ids stay
                // as they are and only the steps after this block run.
                if (copyFromAhu is BelviLixAhu ahuObject)
                {
                    // The connectors are read from the source's instance using the source's own
                    // connection definitions, so positions are compared in the source family's
                    // coordinates.
                    var connectors = this.GetConnectors(ahuObject.Instance, ahuObject);
                    foreach (AhuConnection connection in Connections)
                    {
                        AhuConnection connectionFrom = copyFromAhu.Connections.Find(con => con.SystemTypeID == connection.SystemTypeID);
                        if (connectionFrom != null)
                        {
                            // A connector matches either by its EWA system type and pipe system
                            // type together, both of which must be defined, which is how pipe
                            // connectors are found, or by the duct SystemTypeID, which is how duct
                            // connectors are found. Example: a source "heating_inlet" connection
                            // resolves to WatersourceHeatingSupply with Hydronic and picks the
                            // connector GetConnectorData mapped the same way.
                            ConnectorData connData = connectors.FirstOrDefault(conn => (conn.SystemType == connectionFrom.GetSystemTypeEWA()
                            && conn.PipeSystemType == connectionFrom.GetPipeSystemType() && conn.SystemType != MagiDefines.EWA_SystemType.UnknownSystem && conn.PipeSystemType != PipeSystemType.PipeSystemTypeUndefined)
                            || conn.SystemTypeID == connectionFrom.SystemTypeID);

                            // The id falls into three cases: "-1" when a connector is found but
                            // belongs to no system, the connector's system UniqueId when it has
                            // one, and the source connection's stored SystemID when no connector
                            // matched at all. SetDuctSystem later skips connections holding "-1".
                            var systemId = Convert.ToString(-1);
                            if (connData != null)
                            {
                                if (connData.Connector.MEPSystem != null)
                                {
                                    systemId = connData.Connector.MEPSystem.UniqueId;
                                }
                            }
                            else
                            {
                                systemId = connectionFrom.SystemID;
                            }

                            // Writing to every connection with the same SystemTypeID keeps
                            // duplicate entries for one system type consistent, including the
                            // connection of the current loop step.
                            this.Connections.Where(conn => conn.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data =>
                            {
                                data.SystemID = systemId;
                            });

                            // Also sets ConnectionStatus from whether the matched duct connector
                            // is plugged; with no connector or with a pipe connector the status is
                            // left unchanged.
                            this.UpdateConnectionStatus(connData, connection);

                            continue;
                        }

                        // A connection absent from the source loses its system id and the overall
                        // result becomes false, yet the loop goes on so the remaining connections
                        // are still copied.
                        connection.SystemID = string.Empty;
                        allConnectionsOk = false;
                    }
                }
            }

            // These three steps run whatever the source type, after the unit-level ids are
            // settled: component system selections first, then component pipe system ids, then
            // installation heights of the unit and of matching components.
            this.SetComponentSystemSelections();
            this.CopyPipeConnectionSystemsForComponents(copyFromAhu);
            this.CopyOffsetValues(copyFromAhu);

            return allConnectionsOk;
        }

        /// <summary>
        /// Sets the ahu identifier of the ahu instance into the current ahu.
        /// </summary>
        /// <param name="ahuInstance">The ahu instance.</param>
        /// <param name="relatedAhuInstance">The related ahu instance.</param>
        public void SetRelatedAhuId(FamilyInstance ahuInstance, FamilyInstance relatedAhuInstance)
        {
            // The creator call runs inside its own transaction, so this method must not be called
            // while another transaction is open on the document.
            var transaction = new Transaction(UiDoc.Document, "Set related ahu id");
            transaction.Start();
            CPluginAhuCreator.setRelatedAhuId(ahuInstance, relatedAhuInstance.Id);
            transaction.Commit();
        }

        /// <summary>
        /// Gets the airflow from duct.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>Returns airflow from duct.</returns>
        public override double GetAirflowFromDuct(AhuConnection connection)
        {
            // Returns 0 when no duct is found at the connection's position, whereas the private
            // overload starts from the connection's stored Qv_ls; when a duct is found its airflow
            // is read first and UpdateDuctConnectionData then refreshes the connection from the
            // same duct.
            Element ductElement = GetDuct(connection);
            double airflow = 0;
            if (ductElement != null)
            {
                airflow = GetAirflowFromDuct(ductElement, connection);
                this.UpdateDuctConnectionData(ductElement, connection);
            }
            return airflow;
        }

        /// <summary>
        /// Gets pressure drop from duct.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="pressureDrop">The pressure drop.</param>
        /// <returns>Returns pressure drop from duct.</returns>
        public override double GetPressureDropFromDuct(AhuConnection connection, double pressureDrop)
        {
            // The passed value acts as a floor: the result is the larger of it and the duct's
            // absolute total pressure drop. Example: passing 50 with a duct drop of -80 gives 80,
            // with a drop of 30 gives 50, and with no duct found 50 comes back unchanged.
            Element ductElement = GetDuct(connection);
            if (ductElement != null)
            {
                this.GetPressureDropFromDuct(ductElement, connection, ref pressureDrop);
            }
            return pressureDrop;
        }

        /// <summary>
        /// Sets the ahu identifier of the given ahu into the current ahu.
        /// </summary>
        /// <param name="relatedAhu">The related ahu.</param>
        public override void SetRelatedAhuId(PluginAhu relatedAhu)
        {
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        public void GetOffset()
        {
            // Reads placed offsets back into InstallationHeight_mm for the unit and each
            // component. Offsets within 0.001 of zero count as not set, so a stored height is kept
            // rather than overwritten with 0; other offsets are rounded to one decimal, e.g.
            // 2450.04 becomes 2450.0.
            var isOffsetDefined = false;
            var ahuOffset = Instance.GetOffset(out isOffsetDefined);
            if (Math.Abs(ahuOffset) > 0.001)
            {
                InstallationHeight_mm = Math.Round(ahuOffset, 1);
            }

            foreach (var component in this.Childs)
            {
                ahuOffset = 0;
                // Every child is cast to BaseBelviLixAhu, so a child of another type throws
                // InvalidCastException; a child without an instance keeps its stored height
                // because its offset stays 0.
                Instance instance = ((BaseBelviLixAhu)component).Instance;
                if (instance != null)
                {
                    ahuOffset = instance.GetOffset(out isOffsetDefined);
                }

                if (Math.Abs(ahuOffset) > 0.001)
                {
                    // All children sharing the component's ID receive the same height, not only
                    // the current one.
                    this.Childs.Where(c => c.ID == component.ID).ToList().ForEach(
                        t =>
                        {
                            t.InstallationHeight_mm = Math.Round(ahuOffset, 1);
                        });
                }
            }
        }

        /// <summary>
        /// Sets the duct component parameters.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="component">The component.</param>
        public void SetDuctComponentParameters(Element element, PluginAhu component)
        {
            // Offset, visible properties and connection values are written inside one transaction;
            // documents follow in a separate transaction after the commit.
            var transaction = new Transaction(UiDoc.Document, "Set duct component parameters");
            transaction.Start();

            element.SetOffset(component.InstallationHeight_mm);
            foreach (var property in component.Properties)
            {
                if (component.Properties.GetVisibility(property.ID))
                {
                    // Generic properties are written as text with the unit appended, e.g. value
                    // "12" with unit "kg" becomes "12 kg", so Revit applies no unit conversion to
                    // them.
                    var value = string.Format("{0} {1}", property.GetValue<string>(), property.Unit);
                    element.SetNamedParameter(property.Description, value);
                }
            }

            var description = string.Empty;
            foreach (AhuConnection connection in component.Connections)
            {
                // Connection parameters are named "<description> Flow", "<description> Pressure
                // drop" and "<description> Sound generation", the description coming from the
                // connection's SystemTypeID; two connections with the same SystemTypeID write to
                // the same parameters, the later one overwriting the earlier.
                description = ConnectionDescription.GetDescription(connection.SystemTypeID);
                if (connection.Properties.GetVisibility("Qv_ls"))
                {
                    element.SetNamedParameter(
                        string.Format("{0} {1}", description, "Flow"),
                        connection.Qv_ls,
                        UnitTypeId.LitersPerSecond);
                }

                if (connection.Properties.GetVisibility("Dp_Pa"))
                {
                    element.SetNamedParameter(
                        string.Format("{0} {1}", description, "Pressure drop"),
                        connection.Dp_Pa,
                        UnitTypeId.Pascals);
                }

                if (connection.Properties.GetVisibility("SoundGeneration_dB"))
                {
                    // Sound bands are joined with spaces and suffixed with dB, so bands 60, 65 and
                    // 70 become "60 65 70 dB".
                    var value = string.Join(" ", connection.SoundGeneration_dB.ToArray());
                    element.SetNamedParameter(
                        string.Format("{0} {1}", description, "Sound generation"),
                        string.Format("{0} {1}", value, "dB"));

                }
            }

            transaction.Commit();
            // Runs after Commit because SetDuctComponentDocuments starts its own transaction,
            // which Revit refuses while another is open.
            this.SetDuctComponentDocuments(element, component);
        }

        /// <summary>
        /// Sets the component ids to ahu instance.
        /// </summary>
        /// <param name="ahuInstance">The ahu instance.</param>
        /// <param name="componentIds">The component ids.</param>
        protected void SetComponentIdsToAhuInstance(FamilyInstance ahuInstance, List<ElementId> componentIds)
        {
            // Nothing is written when there is no unit instance or the list is empty; componentIds
            // itself must not be null, since its Count is read.
            if (ahuInstance != null && componentIds.Count > 0)
            {
                var transaction = new Transaction(UiDoc.Document, " Set component ids to ahu instance");
                transaction.Start();
                CPluginAhuCreator.setComponentIds(ahuInstance, componentIds);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Installs to Drw
        /// </summary>
        protected virtual bool InstallToDrw(bool move)
        {
            // The base implementation places nothing and reports false.
            return false;
        }

        /// <summary>
        /// Install to pure Revit
        /// </summary>
        /// <param name="ahuObject">Ahu object</param>
        protected bool InstallToPureRevit(BelviLixAhu ahuObject)
        {
            // The unit is serialized with the full known-type list, then ValidateXmlData adjusts
            // the XML before CPluginAhuCreator turns it into family symbols from the
            // FamilyTemplates folder under the installation directory.
            string xmlData = XmlSerializeUtils.SerializeObject(ahuObject, GetKnownTypes().ToArray());
            xmlData = ValidateXmlData(xmlData);

            string modelFolder = InstallationInfo.GetInstance().GetInstallationDirectory();
            var creator = new CPluginAhuCreator(RvtApp, UiDoc.Document, modelFolder + @"\FamilyTemplates", xmlData);
            // Each returned symbol is handled by category: a mechanical equipment symbol is the
            // unit itself, a symbol of any other category is a duct component.
            var familySymbols = creator.CreateFamilies();
            if (familySymbols != null && familySymbols.Count != 0)
            {
                FamilyInstance ahuInstance = null;
                List<BelviLixAhuComponent> components = new List<BelviLixAhuComponent>();
                foreach (var familySymbol in familySymbols)
                {
                    var instances = new List<Element>();

                    // Create and Copy place new instances through CInstanceCreator; if a symbol
                    // yields none, the method returns false at once, leaving instances from
                    // symbols handled earlier in the loop in the model.
                    if (UpdateAction == UpdateActions.Create ||
                        UpdateAction == UpdateActions.Copy)
                    {
                        var createdInstances = new CInstanceCreator(RvtApp, UiDoc, familySymbol).placeInstances(true);
                        if (createdInstances != null)
                        {
                            instances.AddRange(createdInstances);
                        }

                        if (!instances.Any())
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // In the other modes no new instance is placed for the unit: Replace
                        // builds a new instance at the old one's location through ReplaceAhu,
                        // while any other action, such as Move, reuses the existing Instance.
                        if (familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                        {
                            ahuInstance = UpdateAction == UpdateActions.Replace ? ReplaceAhu(familySymbol) : Instance;
                            instances.Add(ahuInstance);
                        }
                        else
                        {
                            // Component symbols are matched to a child by the ID stored in the
                            // family's XML, and no match throws. They get their symbol parameters
                            // here but add nothing to instances, so the per-instance block below
                            // skips them in these modes.
                            var belviLixAhuComponent = UpdateComponentSymbol(familySymbol);
                            if (belviLixAhuComponent == null)
                            {
                                throw new Exception("Cannot find ahu instance when family symbol is updated to the duct component data.");
                            }
                            SetFamilySymbolParams(familySymbol, belviLixAhuComponent.Url, belviLixAhuComponent.Name, belviLixAhuComponent.Description, belviLixAhuComponent.Manufacturer);
                            components.Add(belviLixAhuComponent);
                        }
                    }

                    if (instances.Count > 0)
                    {
                        // Only the first instance of each symbol is configured.
                        if (familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                        {
                            var instance = (FamilyInstance)instances.First();
                            // Order matters here. SetAhuSystems runs while Instance still refers
                            // to the old unit, which Replace mode needs to read the old
                            // connectors' systems and delete the old instance. Instance is
                            // reassigned only afterwards, and AddPlug must follow that assignment
                            // because it works on Instance.
                            SetAhuSystems(instance);
                            SetFamilySymbolParams(instance.Symbol, ahuObject.Url, ahuObject.Name, ahuObject.Description, ahuObject.Manufacturer);
                            this.SetAhuParametersAndDocuments(instance, this);
                            Instance = instance;
                            AddPlug();
                        }
                        else
                        {
                            var instance = (FamilyInstance)instances.First();
                            // Duct component instances get their systems from the component XML
                            // stored on the instance, then their parameters.
                            this.SetDuctComponentSystems(instance);
                            this.SetDuctComponentParameters(instance);
                        }
                    }
                }

                // Components collected in the non-create modes replace Childs, so the children now
                // carry the updated symbols and parent instance; in Create and Copy modes the list
                // stays empty and Childs is left as it was.
                if (components.Count > 0)
                {
                    Childs.Clear();
                    Childs.AddRange(components);
                }
            }
            else
            {
                // A missing or empty symbol list is reported to the user and counts as failure.
                MessageBox.Show("Family creation failed.", CustomerData.ApplicationName, MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the pressure drop values.
        /// </summary>
        /// <returns>Returns true if success, else false.</returns>
        protected bool ValidatePressureDropValues()
        {
            // Only connections whose type contains "duct" and that are marked connected are
            // checked. A duct whose pressure drop is defined but below 0.0001 in magnitude fails
            // the whole check, e.g. 0.00005 fails and 12 passes; connections with no duct found or
            // no defined drop are skipped rather than failing.
            List<AhuConnection> ductConnections = Connections.FindAll(conn => conn.ConnectionType.Contains("duct") && conn.ConnectionStatus == true);
            double pressureDropMinimumValue = 0.0001;

            foreach (AhuConnection ductConnection in ductConnections)
            {
                Element ductElement = this.GetDuct(ductConnection);
                // Starting from 0 disables the floor in GetPressureDropFromDuct, so the value
                // tested is the duct's own absolute drop.
                double pressureDrop = 0;

                if (this.GetPressureDropFromDuct(ductElement, ductConnection, ref pressureDrop))
                {
                    if (Math.Abs(pressureDrop) >= pressureDropMinimumValue)
                    {
                        continue;
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the duct.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>Returns the real duct element.</returns>
        protected Element GetDuct(AhuConnection connection)
        {
            // Finds the duct attached at a connection by locating the unit's HVAC connector at the
            // connection's position and walking outward from it. Positions are millimetres in the
            // unit's local coordinates and must agree within 0.0001, which is effectively exact.
            Element ductElement = null;
            double mMbounding = 0.0001;

            XYZ connectionInMainPartCSOrigo = new XYZ(
                    Convert.ToDouble(connection.PositionInMainPartCS.X),
                    Convert.ToDouble(connection.PositionInMainPartCS.Y),
                    Convert.ToDouble(connection.PositionInMainPartCS.Z));

            foreach (Connector conn in Instance.MEPModel.ConnectorManager.Connectors)
            {
                if (conn.Domain == Domain.DomainHvac)
                {
                    // The inverse transform puts the connector into family coordinates,
                    // independent of where the instance sits or how it is rotated; multiplying by
                    // 304.8 then turns Revit's internal feet into millimetres, e.g. local (1, 0.5,
                    // 0) ft becomes (304.8, 152.4, 0).
                    var transformationPoint = ((FamilyInstance)conn.Owner).GetTransform().Inverse.OfPoint(conn.Origin);
                    XYZ mmPoint = new XYZ(transformationPoint.X * FeetToMillimeters,
                                  transformationPoint.Y * FeetToMillimeters,
                                  transformationPoint.Z * FeetToMillimeters);

                    if (connectionInMainPartCSOrigo.DistanceTo(mmPoint) < mMbounding)
                    {
                        // The first connector within tolerance decides; if it leads to no duct the
                        // result is null even when another connector would also match.
                        ductElement = GetDuctNearConnector(conn, string.Empty);
                        break;
                    }
                }
            }
            return ductElement;
        }

        /// <summary>
        /// Updates the connection status of AHU connection.
        /// </summary>
        /// <param name="connData">The connection data.</param>
        /// <param name="connection">The connection.</param>
        protected void UpdateConnectionStatus(ConnectorData connData, AhuConnection connection)
        {
            // Only duct connectors carry plugs; a pipe connector or a missing connector leaves
            // ConnectionStatus as it was.
            if (connData != null && connData.Connector.Domain == Domain.DomainHvac)
            {
                var plug = new Plug();
                var isPlugged = plug.IsPlugged(connData.Connector);

                this.Connections.Where(conn => conn.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data =>
                {
                    // A plugged connector counts as not connected, and the status is set on every
                    // connection sharing the SystemTypeID.
                    data.ConnectionStatus = !isPlugged;
                });
            }
        }

        /// <summary>
        /// Gets the connector data of the element's connectors that match the connections.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="ahuOrComponent">The ahu or component.</param>
        /// <returns>Returns the list of connector data.</returns>
        protected List<ConnectorData> GetConnectors(Element element, BaseBelviLixAhu ahuOrComponent)
        {
            var connectors = new List<ConnectorData>();
            // The element must be a FamilyInstance with an MEPModel; connectors that
            // GetConnectorData cannot map to one of the given unit's connections are dropped, so
            // the list can be shorter than the connector set or empty.
            foreach (Connector conn in ((FamilyInstance)element).MEPModel.ConnectorManager.Connectors)
            {
                ConnectorData connData = this.GetConnectorData(conn, ahuOrComponent);
                if (connData != null)
                {
                    connectors.Add(connData);
                }
            }
            return connectors;
        }

        /// <summary>
        /// Sets the family symbol params.
        /// </summary>
        /// <param name="familySymbol">The family symbol.</param>
        /// <param name="url">The URL.</param>
        /// <param name="model">The model.</param>
        /// <param name="description">The description.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        private void SetFamilySymbolParams(FamilySymbol familySymbol, string url, string model, string description, string manufacturer)
        {
            // Each value is written only when present, so an empty value leaves the current symbol
            // value in place rather than clearing it.
            Transaction transaction = null;
            try
            {
                using (transaction = new Transaction(UiDoc.Document, "Set family symbol parameters"))
                {
                    transaction.Start();

                    if (!string.IsNullOrEmpty(url))
                        familySymbol.SetModelUrl(url);

                    if (!string.IsNullOrEmpty(model))
                        familySymbol.SetModelModel(model);

                    // Descriptions are cut to at most 250 characters: a 300-character text keeps
                    // its first 250, a 40-character one is written whole.
                    if (!string.IsNullOrEmpty(description))
                        familySymbol.SetModelDescription(description.Substring(0, Math.Min(description.Length, 250)));

                    if (!string.IsNullOrEmpty(manufacturer))
                        familySymbol.SetModelManufacturer(manufacturer);

                    transaction.Commit();
                }
            }
            catch
            {
                // The exception is not rethrown, so installation continues even when these symbol
                // parameters could not be written.
                if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Copies the offset values.
        /// </summary>
        /// <param name="copyFromAhu">The copy from ahu.</param>
        private void CopyOffsetValues(PluginAhu copyFromAhu)
        {
            // The unit's height is copied, then for each source component every child of this unit
            // that Compare reports equal to it takes its height; children with no equal in the
            // source keep theirs.
            InstallationHeight_mm = copyFromAhu.InstallationHeight_mm;
            foreach (var component in copyFromAhu.Childs)
            {
                this.Childs.Where(
                    c => c.Compare(component)).ToList().ForEach(
                    t =>
                    {
                        t.InstallationHeight_mm = component.InstallationHeight_mm;
                    });
            }
        }

        /// <summary>
        /// Sets the ahu family parameters to read-only.
        /// </summary>
        private void SetAhuFamilyParametersToReadonly()
        {
            // Runs only when the Revit version number is above 2015 and a unit instance exists;
            // VersionNumber is parsed as an unsigned integer, so it must be a plain numeric
            // string.
            if (RvtApp != null && Convert.ToUInt32(RvtApp.VersionNumber) > 2015 && Instance != null)
            {
                // The family is opened as its own document, changed in a transaction there, and
                // loaded back into the project, with FamilyLoadOptions deciding how the reload
                // treats the family already in the project.
                var ahuFamilyDoc = UiDoc.Document.EditFamily(Instance.Symbol.Family);
                var transaction = new Transaction(ahuFamilyDoc);
                transaction.Start("Set params to read-only");

                var isDefined = false;

                Element element = UiDoc.Document.GetElement(Instance.GetTypeId());
                // Width, height and length are read from the instance's type and fixed in the
                // family as formulas, so the project can no longer edit them freely.
                SetFamilyParameterToReadOnly(ahuFamilyDoc, CSharedParamId.eAHU_InOut_Base_size_width, element.GetWidth(out isDefined));
                SetFamilyParameterToReadOnly(ahuFamilyDoc, CSharedParamId.eAHU_InOut_Base_size_height, element.GetHeight(out isDefined));
                SetFamilyParameterToReadOnly(ahuFamilyDoc, CSharedParamId.eAHU_InOut_Base_size_length, element.GetLength(out isDefined));

                transaction.Commit();

                ahuFamilyDoc.LoadFamily(UiDoc.Document, new FamilyLoadOptions());
            }
        }

        /// <summary>
        /// Sets the definition of the given CSharedParamId to builtInParameter's value equal to given paramValue.
        /// </summary>
        /// <param name="familyDoc">The document.</param>
        /// <param name="sharedParamId">The shared parameter identifier.</param>
        /// <param name="paramValue">The parameter value.</param>
        private void SetFamilyParameterToReadOnly(Document familyDoc, CSharedParamId sharedParamId, double paramValue)
        {
            // Finds the family parameter by the shared parameter's GUID and, when missing, adds it
            // to the Data group as a type parameter, so repeated calls reuse the same parameter.
            var definition = CParamDefs.instance(RvtApp).definition(sharedParamId);
            var param = familyDoc.FamilyManager.get_Parameter(definition.guid);
            if (param == null)
            {
                param = familyDoc.FamilyManager.AddParameter(definition.externalDefinition,
                    BuiltInParameterGroup.PG_DATA, false);
            }
            // The formula is the value itself, formatted with invariant culture so the decimal
            // separator is always a point: 1.25 becomes "1.25" whatever the user's locale.
            familyDoc.FamilyManager.SetFormula(param, paramValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the ahu parameters and documents.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="ahu">The ahu.</param>
        private void SetAhuParametersAndDocuments(Element element, PluginAhu ahu)
        {
            // The offset is written only for newly created units; moved and replaced units keep
            // their placed offset, which ReplaceAhu copies from the old instance.
            var transaction = new Transaction(UiDoc.Document, "Set AHU parameters");
            transaction.Start();

            if (this.UpdateAction == UpdateActions.Create)
            {
                element.SetOffset(ahu.InstallationHeight_mm);
            }

            // Zero or negative pressure rises are written as 0, e.g. a supply rise of -20 is
            // written as 0 while 150 is written as 150 Pa.
            double supplyValue = 0;
            if (ahu.PressureRiseSupply > 0)
            {
                supplyValue = ahu.PressureRiseSupply;
            }

            double extractValue = 0;
            if (ahu.PressureRiseExtract > 0)
            {
                extractValue = ahu.PressureRiseExtract;
            }

            element.SetNamedParameter(
                "Pressure rise, supply",
                supplyValue,
                UnitTypeId.Pascals);
            element.SetNamedParameter(
                "Pressure rise, extract",
                extractValue,
                UnitTypeId.Pascals);

            string unitDescription = string.Empty;
            foreach (ModelProperty property in ahu.Properties)
            {
                if (ahu.Properties.GetVisibility(property.ID))
                {
                    // Illegal characters are removed first because the description becomes the
                    // Revit parameter name.
                    unitDescription = property.Description;
                    StaticUtils.RemoveIllegalRevitCharacters(ref unitDescription);
                    // The unit string is lowercased before matching, so "Pa" and "PA" both select
                    // pascals. Pascal values are read as integers, flows as doubles with their
                    // unit so Revit converts them, and any other unit falls back to text with the
                    // unit appended.
                    switch (property.Unit.ToLower())
                    {
                        case "pa":
                            element.SetNamedParameter(unitDescription, property.GetValue<int>(), UnitTypeId.Pascals);
                            break;
                        case "l/s":
                            element.SetNamedParameter(unitDescription, property.GetValue<double>(), UnitTypeId.LitersPerSecond);
                            break;
                        case "m3/h":
                            element.SetNamedParameter(unitDescription, property.GetValue<double>(), UnitTypeId.CubicMetersPerHour);
                            break;
                        case "m3/s":
                            element.SetNamedParameter(unitDescription, property.GetValue<double>(), UnitTypeId.CubicMetersPerSecond);
                            break;
                        default:
                            element.SetNamedParameter(unitDescription,
                            string.Format("{0} {1}", property.GetValue<string>(), property.Unit));
                            break;
                    }
                }
            }

            foreach (AhuConnection connection in ahu.Connections)
            {
                // Each connection's properties become parameters named "<connection description>
                // <property description>". Numeric values are written only when Value parses as a
                // number under invariant culture, so "n/a" is skipped; sound generation is written
                // as text whatever its value, and properties with other IDs are ignored.
                unitDescription = ConnectionDescription.GetDescription(connection.SystemTypeID);
                foreach (ModelProperty property in connection.Properties)
                {
                    double val = 0;
                    bool parsingOK = double.TryParse(property.Value,
                        NumberStyles.Any,
                        CultureInfo.InvariantCulture, out val);

                    switch (property.ID)
                    {
                        case "Qv_ls":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                    string.Format("{0} {1}", unitDescription, property.Description),
                                    property.GetValue<double>(),
                                    UnitTypeId.LitersPerSecond);
                            }
                            break;
                        case "Dp_Pa":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                    string.Format("{0} {1}", unitDescription, property.Description),
                                    property.GetValue<double>(), UnitTypeId.Pascals);
                            }
                            break;
                        case "AirFlowMin_ls":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                    string.Format("{0} {1}", unitDescription, property.Description),
                                    property.GetValue<double>(),
                                    UnitTypeId.LitersPerSecond);
                            }
                            break;
                        case "AirFlowMax_ls":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                    string.Format("{0} {1}", unitDescription, property.Description),
                                    property.GetValue<double>(),
                                    UnitTypeId.LitersPerSecond);
                            }
                            break;
                        case "AirFlowOperationPointMin_ls":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                    string.Format("{0} {1}", unitDescription, property.Description),
                                    property.GetValue<double>(),
                                    UnitTypeId.LitersPerSecond);
                            }
                            break;
                        case "AirFlowOperationPointMax_ls":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                    string.Format("{0} {1}", unitDescription, property.Description),
                                    property.GetValue<double>(),
                                    UnitTypeId.LitersPerSecond);
                            }
                            break;
                        case "SoundGeneration_dB":
                            element.SetNamedParameter(
                                string.Format("{0} {1}", unitDescription, property.Description),
                                string.Format("{0} {1}", property.GetValue<string>(), "dB"));
                            break;
                        case "DpMin_pa":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                   string.Format("{0} {1}", unitDescription, property.Description),
                                   property.GetValue<double>(),
                                   UnitTypeId.Pascals);
                            }
                            break;
                        case "DpMax_pa":
                            if (parsingOK)
                            {
                                element.SetNamedParameter(
                                   string.Format("{0} {1}", unitDescription, property.Description),
                                   property.GetValue<double>(),
                                   UnitTypeId.Pascals);
                            }
                            break;
                    }

                }
            }
            // Committed before SetAhuDocuments, which starts its own transaction.
            transaction.Commit();
            this.SetAhuDocuments(element, this);
        }

        /// <summary>
        /// Sets the ahu documents.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="ahu">The ahu.</param>
        private void SetAhuDocuments(Element element, PluginAhu ahu)
        {
            // Skipped when there are no documents; the element is cast to FamilyInstance, so
            // another element type throws InvalidCastException.
            if (ahu.Documents != null && ahu.Documents.Count > 0)
            {
                var instance = (FamilyInstance)element;
                if (instance == null)
                {
                    throw new Exception("Cannot find air handling unit instance when trying to set documents.");
                }
                var transaction = new Transaction(UiDoc.Document, "Set ahu documents");
                transaction.Start();
                this.SetDocuments(instance, ahu.Documents);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Sets the duct component documents.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="component">The component.</param>
        private void SetDuctComponentDocuments(Element element, PluginAhu component)
        {
            // Same pattern as SetAhuDocuments, applied to a duct component's documents.
            if (component.Documents != null && component.Documents.Count > 0)
            {
                var instance = (FamilyInstance)element;
                if (instance == null)
                {
                    throw new Exception("Cannot find duct component instance when trying to set documents.");
                }
                var transaction = new Transaction(UiDoc.Document, "Set duct component documents");
                transaction.Start();
                this.SetDocuments(instance, component.Documents);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Sets the documents.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="documentProperties">The document properties.</param>
        private void SetDocuments(FamilyInstance instance, DocumentProperties documentProperties)
        {
            if (documentProperties != null && documentProperties.Count > 0)
            {
                // Existing documents are cleared only when the new list is non-empty, so an empty
                // list leaves old documents in place; documents of type "url" are never added
                // here.
                CPluginAhuCreator.clearDocuments(instance);

                foreach (var document in documentProperties.Where(doc => doc.Type != "url"))
                {
                    CPluginAhuCreator.addDocument(instance, document.Description, document.Type, document.Content);
                }
            }
        }

        /// <summary>
        /// Gets the pressure drop from duct.
        /// </summary>
        /// <param name="ductElement">The duct element.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="pressureDrop">The pressure drop.</param>
        /// <returns>Returns true if success, else false</returns>
        private bool GetPressureDropFromDuct(Element ductElement, AhuConnection connection, ref double pressureDrop)
        {
            // Reports true whenever the duct has a defined drop, even when the value does not
            // exceed pressureDrop; only a larger absolute value replaces the caller's value.
            if (ductElement != null)
            {
                bool isPressureDropDefined;
                double pressureLoss = ductElement.GetDuctingTotalPressureDrop(out isPressureDropDefined);

                if (isPressureDropDefined)
                {
                    pressureLoss = Math.Abs(pressureLoss);

                    if (pressureLoss > pressureDrop)
                    {
                        pressureDrop = pressureLoss;
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the ahu systems.
        /// </summary>
        /// <param name="element">The element.</param>
        private void SetAhuSystems(Element element)
        {
            // Delegates to SetSystems with this unit as the source of connection definitions and,
            // in Replace mode, of the old instance.
            BaseBelviLixAhu belviLixAhu = this;
            if (belviLixAhu == null)
            {
                throw new Exception("Cannot get the air handling unit when trying to set systems.");
            }
            this.SetSystems(element, belviLixAhu);
        }

        /// <summary>
        /// Sets the duct component systems.
        /// </summary>
        /// <param name="instance">The instance.</param>
        private void SetDuctComponentSystems(FamilyInstance instance)
        {
            // The component is identified by the XML stored on the instance, and Childs.First
            // throws InvalidOperationException when no child has that ID. Systems are then set
            // from the deserialized component, so its connection system ids come from the stored
            // XML rather than from the child.
            var xmlData = CPluginAhuCreator.getXmlData(instance);
            var componentFromInstance = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
            var component = Childs.First(c => c.ID == componentFromInstance.ID);

            if (component == null)
            {
                throw new Exception("Cannot find the duct component ID when trying to set systems.");
            }

            BaseBelviLixAhu belviLixAhuComponent = componentFromInstance;
            if (belviLixAhuComponent == null)
            {
                throw new Exception("Cannot get the duct component when trying to set systems.");
            }
            this.SetSystems(instance, belviLixAhuComponent);
        }

        /// <summary>
        /// Gets the connector data.
        /// </summary>
        /// <param name="conn">The connector.</param>
        /// <param name="ahuOrComponent">The ahu or component.</param>
        /// <returns>Return connector data</returns>
        private ConnectorData GetConnectorData(Connector conn, BaseBelviLixAhu ahuOrComponent)
        {
            // Maps a Revit connector to one of the unit's connections by position, giving the
            // ConnectorData used for system matching. Only End, Curve and AnyEnd connectors are
            // considered; any other connector, and any connector with no match, gives null.
            double mMbounding = 0.0001;
            ConnectorData connData = null;

            if (conn.ConnectorType == ConnectorType.End || conn.ConnectorType == ConnectorType.Curve || conn.ConnectorType == ConnectorType.AnyEnd)
            {
                if (conn.Domain == Domain.DomainHvac)
                {
                    // Duct connectors match the first duct connection within 0.0001 mm. Supply,
                    // return and exhaust connectors yield that connection's SystemTypeID, a supply
                    // connector whatever its flow direction; any other duct system type gives
                    // null, and the search stops at the first position match either way.
                    foreach (AhuConnection connection in ahuOrComponent.Connections.Where(type => type.ConnectionType == "duct"))
                    {
                        XYZ connectionInMainPartCSOrigo = new XYZ(
                            Convert.ToDouble(connection.PositionInMainPartCS.X),
                            Convert.ToDouble(connection.PositionInMainPartCS.Y),
                            Convert.ToDouble(connection.PositionInMainPartCS.Z));

                        XYZ connectionOrigin = GetConnectorLocation(conn);

                        if (connectionInMainPartCSOrigo.DistanceTo(connectionOrigin) < mMbounding)
                        {
                            if (conn.DuctSystemType == DuctSystemType.SupplyAir)
                            {
                                if (conn.AssignedFlowDirection == FlowDirectionType.Out)
                                {
                                    connData = new ConnectorData(connection.SystemTypeID, conn);
                                    break;
                                }

                                connData = new ConnectorData(connection.SystemTypeID, conn);
                                break;
                            }
                            else if (conn.DuctSystemType == DuctSystemType.ReturnAir ||
                                conn.DuctSystemType == DuctSystemType.ExhaustAir)
                            {
                                connData = new ConnectorData(connection.SystemTypeID, conn);
                                break;
                            }

                            break;
                        }
                    }
                }
                else if (conn.Domain == Domain.DomainPiping)
                {
                    // Pipe connections become an EWA type plus a pipe system type: heating_inlet
                    // and cooling_inlet give WatersourceHeatingSupply, heating_outlet and
                    // cooling_outlet give WatersourceHeatingReturn, with Hydronic for heating and
                    // ChilledWater for cooling. The pipe system type is what separates heating
                    // from cooling; any other SystemType at a matching position gives null.
                    foreach (AhuConnection connection in ahuOrComponent.Connections.Where(type => type.ConnectionType == "pipe"))
                    {
                        XYZ connectionInMainPartCSOrigo = new XYZ(
                            Convert.ToDouble(connection.PositionInMainPartCS.X),
                            Convert.ToDouble(connection.PositionInMainPartCS.Y),
                            Convert.ToDouble(connection.PositionInMainPartCS.Z));

                        XYZ connectionOrigin = GetConnectorLocation(conn);

                        if (connectionInMainPartCSOrigo.DistanceTo(connectionOrigin) < mMbounding)
                        {
                            if (connection.SystemType == "heating_inlet")
                            {
                                connData = new ConnectorData(MagiDefines.EWA_SystemType.WatersourceHeatingSupply, PipeSystemType.Hydronic, conn);
                                break;
                            }

                            if (connection.SystemType == "heating_outlet")
                            {
                                connData = new ConnectorData(MagiDefines.EWA_SystemType.WatersourceHeatingReturn, PipeSystemType.Hydronic, conn);
                                break;
                            }

                            if (connection.SystemType == "cooling_inlet")
                            {
                                connData = new ConnectorData(MagiDefines.EWA_SystemType.WatersourceHeatingSupply, PipeSystemType.ChilledWater, conn);
                                break;
                            }

                            if (connection.SystemType == "cooling_outlet")
                            {
                                connData = new ConnectorData(MagiDefines.EWA_SystemType.WatersourceHeatingReturn, PipeSystemType.ChilledWater, conn);
                                break;
                            }

                            break;
                        }
                    }
                }
            }
            return connData;
        }

        /// <summary>
        /// Gets the connector location.
        /// </summary>
        /// <param name="conn">The connector</param>
        /// <returns>Returns connector location.</returns>
        private XYZ GetConnectorLocation(Connector conn)
        {
            // Same conversion as in GetDuct: the connector's owner must be a FamilyInstance, and
            // the point is returned in that family's local coordinates in millimetres.
            var transformationPoint = ((FamilyInstance)conn.Owner).GetTransform().Inverse.OfPoint(conn.Origin);
            return new XYZ(transformationPoint.X * FeetToMillimeters,
                          transformationPoint.Y * FeetToMillimeters,
                          transformationPoint.Z * FeetToMillimeters);
        }

        /// <summary>
        /// Sets the systems.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="ahuOrComponent">The ahu or component.</param>
        private void SetSystems(Element element, BaseBelviLixAhu ahuOrComponent)
        {
            // Moving keeps existing system connections, so system assignment is skipped entirely
            // for Move.
            if (this.UpdateAction != UpdateActions.Move)
            {
                var connectors = GetConnectors(element, ahuOrComponent);

                // All mechanical and piping systems in the document are collected once and passed
                // on, so later lookups by UniqueId run against these lists.
                var mechanicalSystemFilteredElementCollector = new FilteredElementCollector(UiDoc.Document);
                mechanicalSystemFilteredElementCollector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));
                var mechanicalSystems = mechanicalSystemFilteredElementCollector.ToElements().Cast<MechanicalSystem>().ToList();

                var pipeSystemFilteredElementCollector = new FilteredElementCollector(UiDoc.Document);
                pipeSystemFilteredElementCollector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
                var pipeSystems = pipeSystemFilteredElementCollector.ToElements().Cast<Autodesk.Revit.DB.Plumbing.PipingSystem>().ToList();

                // Replace carries systems from the old instance to the new one. For each old
                // connector in a system, the new connector with the same mapping, domain, duct or
                // pipe system type and flow direction is looked up, and the pair is recorded only
                // when the system still exists and this unit has a matching connection.
                if (UpdateAction == UpdateActions.Replace)
                {
                    var familyInstance = (FamilyInstance)element;
                    // Replace needs both the new element and the old Instance of ahuOrComponent,
                    // since the systems are read from the old one.
                    if (familyInstance == null || ahuOrComponent.Instance == null)
                    {
                        throw new Exception("Cannot get the instance when trying to set systems.");
                    }

                    var initialAhuConnectorToMechanicalSystems = new Dictionary<Connector, Autodesk.Revit.DB.Mechanical.MechanicalSystem>();
                    var initialAhuConnectorToPipingSystems = new Dictionary<Connector, Autodesk.Revit.DB.Plumbing.PipingSystem>();

                    foreach (var connFromInstance in this.GetConnectors(ahuOrComponent.Instance, ahuOrComponent))
                    {
                        if (connFromInstance.Connector.MEPSystem == null)
                        {
                            continue;
                        }

                        // Connectors reached through the set but owned by another element are
                        // skipped.
                        if (connFromInstance.Connector.Owner.Id != ahuOrComponent.Instance.Id)
                        {
                            continue;
                        }

                        if (connFromInstance.Connector.ConnectorType != ConnectorType.End &&
                            connFromInstance.Connector.ConnectorType != ConnectorType.Curve &&
                            connFromInstance.Connector.ConnectorType != ConnectorType.AnyEnd)
                        {
                            continue;
                        }

                        if (connFromInstance.Connector.Domain == Domain.DomainHvac)
                        {
                            var connData = connectors.FirstOrDefault(conn => (conn.SystemTypeID == connFromInstance.SystemTypeID && conn.Connector.Owner.Id == element.Id
                                && conn.Connector.Domain == connFromInstance.Connector.Domain
                                && conn.Connector.DuctSystemType == connFromInstance.Connector.DuctSystemType
                                && conn.Connector.AssignedFlowDirection == connFromInstance.Connector.AssignedFlowDirection));


                            if (connData == null)
                            {
                                continue;
                            }

                            var mechanicalSystem = mechanicalSystems.FirstOrDefault(m => (m.UniqueId == connFromInstance.Connector.MEPSystem.UniqueId));

                            if (mechanicalSystem == null)
                            {
                                continue;
                            }

                            // A duct pair is recorded only when this unit has a connection with
                            // the same non-blank SystemTypeID.
                            if (this.Connections.FirstOrDefault(conn => (conn.SystemTypeID == connData.SystemTypeID &&
                            !string.IsNullOrWhiteSpace(conn.SystemTypeID))) == null)
                            {
                                continue;
                            }

                            // Each new connector can be recorded once; Dictionary.Add throws
                            // ArgumentException if two old connectors resolve to the same new one.
                            initialAhuConnectorToMechanicalSystems.Add(connData.Connector, mechanicalSystem);
                        }

                        else if (connFromInstance.Connector.Domain == Domain.DomainPiping)
                        {
                            var connData = connectors.FirstOrDefault(conn => (conn.Connector.Owner.Id == element.Id
                                && conn.SystemType == connFromInstance.SystemType
                                && conn.PipeSystemType == connFromInstance.PipeSystemType
                                && conn.Connector.Domain == connFromInstance.Connector.Domain
                                && conn.Connector.PipeSystemType == connFromInstance.Connector.PipeSystemType
                                && conn.Connector.AssignedFlowDirection == connFromInstance.Connector.AssignedFlowDirection));

                            if (connData == null)
                            {
                                continue;
                            }

                            var pipeSystem = pipeSystems.FirstOrDefault(p => (p.UniqueId == connFromInstance.Connector.MEPSystem.UniqueId));

                            if (pipeSystem == null)
                            {
                                continue;
                            }

                            // A pipe pair is recorded only when one of this unit's connections
                            // maps to the same EWA system type.
                            if (this.Connections.FirstOrDefault(conn => (conn.GetSystemTypeEWA() == connData.SystemType)) == null)
                            {
                                continue;
                            }

                            initialAhuConnectorToPipingSystems.Add(connData.Connector, pipeSystem);
                        }
                    }

                    // The mapping is built first because it reads the old connectors; only then is
                    // the old instance deleted, in its own transaction, and the new connectors
                    // attached to the recorded systems.
                    this.Remove(ahuOrComponent.Instance);

                    foreach (var keyValuePair in initialAhuConnectorToMechanicalSystems)
                    {
                        this.SetConnectorToMechanicalSystem(keyValuePair.Key, keyValuePair.Value);
                    }

                    foreach (var keyValuePair in initialAhuConnectorToPipingSystems)
                    {
                        this.SetConnectorToPipingSystem(keyValuePair.Key, keyValuePair.Value);
                    }

                    // New End connectors still without a system after the transfer fall back to
                    // the system ids saved on the unit's connections.
                    foreach (Connector conn in familyInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        if (conn.MEPSystem == null && conn.Owner.Id == familyInstance.Id && conn.ConnectorType == ConnectorType.End)
                        {
                            var connData = this.GetConnectorData(conn, ahuOrComponent);
                            if (connData != null)
                            {
                                this.SetDuctAndPipeSystems(ahuOrComponent, element, connData, mechanicalSystems, pipeSystems);
                            }
                        }
                    }
                }
                else
                {
                    // For the other modes, every mapped connector is attached using the system ids
                    // saved on the connections.
                    foreach (ConnectorData connData in connectors)
                    {
                        this.SetDuctAndPipeSystems(ahuOrComponent, element, connData, mechanicalSystems, pipeSystems);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the duct and pipe systems.
        /// </summary>
        /// <param name="ahuOrComponent">The ahu or component.</param>
        /// <param name="element">The element.</param>
        /// <param name="connData">The connector data.</param>
        /// <param name="mechanicalSystems">The mechanical systems.</param>
        /// <param name="pipeSystems">The pipe systems.</param>
        private void SetDuctAndPipeSystems(BaseBelviLixAhu ahuOrComponent, Element element, ConnectorData connData, List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> mechanicalSystems, List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipeSystems)
        {
            // Duct data is recognised by a non-empty SystemTypeID with an undefined pipe type,
            // pipe data by a defined EWA type and pipe type; data matching neither does nothing.
            if (!string.IsNullOrEmpty(connData.SystemTypeID) && connData.PipeSystemType == PipeSystemType.PipeSystemTypeUndefined)
            {
                // The first duct connection in SortDuctConnections order with the same
                // SystemTypeID supplies the system id; it can be null, in which case SetDuctSystem
                // does nothing.
                var ahuConnections = ahuOrComponent.SortDuctConnections();
                var ahuConnection = ahuConnections.FirstOrDefault(c => (c.SystemTypeID == connData.SystemTypeID));
                this.SetDuctSystem(connData.Connector, ahuConnection, mechanicalSystems, element);
            }
            else if (connData.SystemType != MagiDefines.EWA_SystemType.UnknownSystem && connData.PipeSystemType != PipeSystemType.PipeSystemTypeUndefined)
            {
                var heatingInlets = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "heating_inlet");
                var heatingOutlets = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "heating_outlet");
                var coolingInlets = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "cooling_inlet");
                var coolingOutlets = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "cooling_outlet");

                // Supply picks the inlet lists and return the outlet lists; Hydronic selects
                // heating, any other pipe type selects cooling. Example: WatersourceHeatingReturn
                // with ChilledWater attaches the connector to the systems of the cooling_outlet
                // connections.
                switch (connData.SystemType)
                {
                    case MagiDefines.EWA_SystemType.WatersourceHeatingSupply:
                        if (connData.PipeSystemType == PipeSystemType.Hydronic)
                        {
                            this.SetPipeSystem(connData.Connector, heatingInlets, pipeSystems);
                            break;
                        }
                        this.SetPipeSystem(connData.Connector, coolingInlets, pipeSystems);
                        break;
                    case MagiDefines.EWA_SystemType.WatersourceHeatingReturn:
                        if (connData.PipeSystemType == PipeSystemType.Hydronic)
                        {
                            this.SetPipeSystem(connData.Connector, heatingOutlets, pipeSystems);
                            break;
                        }
                        this.SetPipeSystem(connData.Connector, coolingOutlets, pipeSystems);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Updates the component symbol.
        /// </summary>
        /// <param name="componentSymbol">The component symbol.</param>
        /// <returns>Returns updated BelviLixAhuComponent.</returns>
        private BelviLixAhuComponent UpdateComponentSymbol(FamilySymbol componentSymbol)
        {
            // Needs the unit's Instance because the matched component records it as
            // ParentInstance.
            if (this.Instance == null)
            {
                throw new Exception("Cannot find ahu instance when family symbol is updated to the duct component data.");
            }

            // The component ID is read from the XML stored in the family; the first child with
            // that ID gets the symbol and parent instance and is returned, and null means no child
            // matched. The foreach casts every child to BelviLixAhuComponent, so another child
            // type throws InvalidCastException.
            var xmlData = CPluginAhuCreator.getXmlData(componentSymbol.Family);
            var componentFromFamily = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhuComponent.GetKnownTypes().ToArray());

            foreach (BelviLixAhuComponent belviLixAhuComponent in this.Childs)
            {
                if (belviLixAhuComponent.ID == componentFromFamily.ID)
                {
                    belviLixAhuComponent.ElementSymbol = componentSymbol;
                    belviLixAhuComponent.ParentInstance = this.Instance;
                    return belviLixAhuComponent;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the duct component parameters.
        /// </summary>
        /// <param name="instance">The instance.</param>
        private void SetDuctComponentParameters(FamilyInstance instance)
        {
            // Reads the component ID from the XML stored on the instance; Childs.First throws
            // InvalidOperationException when no child matches.
            var xmlData = CPluginAhuCreator.getXmlData(instance);
            var componentFromInstance = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
            var matchingComponent = this.Childs.First(c => c.ID == componentFromInstance.ID);

            if (matchingComponent == null)
            {
                throw new Exception("Appropriate duct component not found when updating duct component parameters.");
            }

            // Every child with that ID records the instance's element id as ComponentId, linking
            // the component data to the placed instance.
            this.Childs.Where(c => c.ID == componentFromInstance.ID).Cast<BelviLixAhuComponent>().ToList().ForEach(
                i =>
                {
                    i.ComponentId = instance.Id;
                });

            // Symbol parameters come from the matching child, then the public overload writes
            // offset, properties, connection values and documents.
            SetFamilySymbolParams(instance.Symbol, matchingComponent.Url, matchingComponent.Name, matchingComponent.Description, matchingComponent.Manufacturer);
            this.SetDuctComponentParameters(instance, matchingComponent);
        }

        /// <summary>
        /// Replaces the ahu.
        /// </summary>
        /// <param name="familySymbol">The family symbol.</param>
        /// <returns>Family instance of the new Air handling unit</returns>
        private FamilyInstance ReplaceAhu(FamilySymbol familySymbol)
        {
            // Builds the replacement unit in place of Instance without deleting the old one;
            // SetSystems removes the old instance later, after transferring its systems.
            FamilyInstance newAhuInstance = null;
            var transaction = new Transaction(UiDoc.Document);
            // Level, location and orientation are taken from the old instance before anything
            // changes; its location must be a LocationPoint.
            Level ahuLevel = UiDoc.Document.GetElement(Instance.LevelId) as Level;
            LocationPoint familyInstanceLocation = Instance.Location as LocationPoint;
            XYZ pointA = Instance.HandOrientation.CrossProduct(Instance.FacingOrientation);
            XYZ pointB = Instance.HandOrientation;
            Plug plug = new Plug(this.UiDoc);
            // Plugs on the old unit's connectors are removed before the new instance is created.
            foreach (Connector conn in Instance.MEPModel.ConnectorManager.Connectors)
            {
                plug.DeletePlug(conn);
            }
            // Creation, rotation and offset are committed as three separate transactions on one
            // Transaction object, so each step is in the document before the next reads it.
            transaction.Start("Replace air handling unit");
            familySymbol.Activate();
            newAhuInstance = UiDoc.Document.Create.NewFamilyInstance(
                familyInstanceLocation.Point,
                familySymbol,
                ahuLevel,
                StructuralType.NonStructural);
            transaction.Commit();
            transaction.Start("Rotate air handling unit");
            // The new instance is rotated using the old hand orientation and the cross product of
            // hand and facing orientation.
            CInstanceCreator.rotateInstance(newAhuInstance, pointB, pointA);
            transaction.Commit();
            transaction.Start("Set offset");
            // Failures raised while setting the offset are passed to PreprocessFailure, and
            // failure messages are cleared if the transaction rolls back.
            FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
            failureHandlingOptions.SetClearAfterRollback(true);
            failureHandlingOptions.SetFailuresPreprocessor(new PreprocessFailure());
            transaction.SetFailureHandlingOptions(failureHandlingOptions);
            bool unusedValue = false;
            newAhuInstance.SetOffset(Instance.GetOffset(out unusedValue));
            transaction.Commit();
            if (newAhuInstance == null)
            {
                throw new Exception("Cannot get ahu instance when ahu is going to replace the old ahu.");
            }
            return newAhuInstance;
        }

        /// <summary>
        /// Gets the airflow from duct.
        /// </summary>
        /// <param name="ductElement">The duct element.</param>
        /// <param name="connection">The connection.</param>
        /// <returns>Returns airflow from given ductElement.</returns>
        private double GetAirflowFromDuct(Element ductElement, AhuConnection connection)
        {
            // Falls back to the connection's stored Qv_ls. A zero reading triggers a second
            // GetAirFlow call with true as the extra argument, and the duct value replaces the
            // stored one only when the last call reports it defined. Example: stored 500, first
            // read 0, second read 480 defined, result 480; if undefined, 500.
            var airflow = connection.Qv_ls;
            if (ductElement != null)
            {
                bool definedAirFlow;
                var temporaryAirFlow = ductElement.GetAirFlow(out definedAirFlow);
                if (Math.Abs(temporaryAirFlow) <= 0)
                {
                    temporaryAirFlow = ductElement.GetAirFlow(out definedAirFlow, true);
                }

                if (definedAirFlow)
                {
                    airflow = temporaryAirFlow;
                }
            }
            return airflow;
        }

        /// <summary>
        /// Gets the duct links from given position.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="ignoredElementId">The ignored element identifier.</param>
        /// <returns>Returns the real duct element near the given position specified with parameter position.</returns>
        private Element GetDuctNearConnector(Connector connector, string ignoredElementId)
        {
            // Walks from a connector through its connected references until it reaches a duct or
            // flex duct; only connectors that belong to a system and are connected are followed.
            if (connector.MEPSystem != null)
            {
                if (connector.IsConnected)
                {
                    ConnectorSet allRefs = connector.AllRefs;
                    if (allRefs != null)
                    {
                        foreach (Connector connect in allRefs)
                        {
                            if (connect.ConnectorType == ConnectorType.End ||
                                connect.ConnectorType == ConnectorType.Curve ||
                                connect.ConnectorType == ConnectorType.AnyEnd)
                            {
                                Element element = connect.Owner;
                                // ignoredElementId is the element the walk came from; meeting it
                                // ends this branch with null.
                                if (ignoredElementId.Equals(element.Id.ToString()))
                                {
                                    return null;
                                }

                                int categoryId = element.Category.Id.IntegerValue;

                                if (categoryId == (int)BuiltInCategory.OST_FlexDuctCurves ||
                                    categoryId == (int)BuiltInCategory.OST_DuctCurves)
                                {
                                    return element;
                                }

                                // Any other owner is cast to a FamilyInstance and the walk
                                // recurses through its HVAC connectors, passing the current
                                // owner's id so the recursion does not go back the way it came.
                                var familyInstance = (FamilyInstance)element;
                                ConnectorSet connectors = familyInstance.MEPModel.ConnectorManager.Connectors;
                                foreach (Connector conn in connectors)
                                {
                                    if (conn.Domain == Domain.DomainHvac)
                                    {
                                        var duct = GetDuctNearConnector(conn, connector.Owner.Id.ToString());
                                        if (duct != null)
                                        {
                                            return duct;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the plug.
        /// </summary>
        private void AddPlug()
        {
            // Moving keeps existing plugs, so nothing is added for Move.
            if (this.UpdateAction == UpdateActions.Move)
            {
                return;
            }

            if (this.Instance == null)
            {
                throw new Exception("Cannot get the air handling unit instance when add plug feature is called.");
            }

            // Plugs are created on the unit's level.
            Level level = this.GetLevel();

            foreach (Connector conn in Instance.MEPModel.ConnectorManager.Connectors)
            {
                if( conn.Domain == Domain.DomainHvac &&
                    conn.Owner.Id == Instance.Id && 
                    conn.ConnectorType == ConnectorType.End )
                {
                    ConnectorData connData = this.GetConnectorData(conn, this);
                    // A plug is added on each HVAC End connector of the unit whose mapped
                    // connection is marked not connected; failing to create one throws and stops
                    // the loop.
                    if (connData != null && Connections.FirstOrDefault(c => c.SystemTypeID == connData.SystemTypeID && !c.ConnectionStatus) != null)
                    {
                        Plug plug = new Plug(this.UiDoc);

                        XYZ connectionOrigin = this.GetConnectorLocation(connData.Connector);
                        if (!plug.CreatePlug(connData.Connector, connectionOrigin, level))
                        {
                            throw new Exception("Cannot create plug to ahu duct connection.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <returns>Returns level of active view.</returns>
        private Autodesk.Revit.DB.Level GetLevel()
        {
            // Null when no level in the document has the unit's LevelId.
            Autodesk.Revit.DB.Level level =
                CElementIter.elements(UiDoc.Document, BuiltInCategory.OST_Levels).OfType<Autodesk.Revit.DB.Level>().FirstOrDefault(e => e.Id == Instance.LevelId);
            return level;
        }

        /// <summary>
        /// Sets the pipe system.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="connections">The connections.</param>
        /// <param name="pipeSystems">The pipe systems.</param>
        private void SetPipeSystem(
            Connector connector,
            List<AhuConnection> connections,
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipeSystems)
        {
            // Every connection whose SystemID is not the unknown-system marker is looked up by
            // UniqueId among the piping systems, and each system found is attached to the
            // connector in turn.
            var instance = (FamilyInstance)connector.Owner;
            foreach (AhuConnection connection in connections.Where(c => c.SystemID != MagiDefines.EWA_SystemType.UnknownSystem.ToString()))
            {
                var system = pipeSystems.FirstOrDefault(p => p.UniqueId == connection.SystemID);
                if (system != null)
                {
                    this.SetConnectorToPipingSystem(connector, system);
                }
            }
        }

        /// <summary>
        /// Sets the duct system.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="ahuConnection">The ahu connection.</param>
        /// <param name="mechanicalSystems">The mechanical systems.</param>
        /// <param name="element">The element.</param>
        private void SetDuctSystem(Connector connector, AhuConnection ahuConnection, List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> mechanicalSystems, Element element)
        {
            // Only the unit itself, a mechanical equipment element, is attached here, and "-1",
            // the id CopyConnectionSystems writes for a connector without a system, is skipped;
            // any exception is swallowed so a failed attachment does not stop the caller.
            if (ahuConnection != null && element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment && ahuConnection.SystemID != "-1")
            {
                try
                {
                    var system = mechanicalSystems.FirstOrDefault(m => m.UniqueId == ahuConnection.SystemID);
                    if (system != null)
                    {
                        this.SetConnectorToMechanicalSystem(connector, system);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Validates the xml data.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <returns>Returns valid xml data</returns>
        private string ValidateXmlData(string xmlData)
        {
            // Only a BelviLixAhu rewrites the XML; other types get it back unchanged. The rewrite
            // works on a deserialized copy, so apart from ProductCode this object is not changed.
            if (this is BelviLixAhu)
            {
                var belviLixAhu = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
                belviLixAhu.SystemID = "NOT IN USE";

                // Missing product codes are derived from the name without colons, e.g. "AHU:12"
                // becomes "AHU12". This object's code is filled too, because UpdateAhuProductCode
                // searches the document with it.
                if (string.IsNullOrWhiteSpace(ProductCode))
                {
                    ProductCode = this.Name.Replace(":", string.Empty);
                }

                if (string.IsNullOrWhiteSpace(belviLixAhu.ProductCode))
                {
                    belviLixAhu.ProductCode = belviLixAhu.Name.Replace(":", string.Empty);
                }

                // Every property of every duct connection is made visible in the XML.
                belviLixAhu.Connections.Where(s => s.ConnectionType == "duct").ToList().ForEach(
                   c => c.Properties.ToList().ForEach(p => p.Visibility = "true"));

                foreach (var property in belviLixAhu.Properties)
                {
                    string description = property.Description;
                    StaticUtils.RemoveIllegalRevitCharacters(ref description);
                    // The cleaned description is applied to every property with the same ID,
                    // matching the parameter names SetAhuParametersAndDocuments produces.
                    belviLixAhu.Properties.Where(prop => prop.ID == property.ID).ToList().ForEach(p => p.Description = description);
                }

                belviLixAhu.Vendor = CustomerData.Customer;
                belviLixAhu.Childs.ForEach(comp => {
                    comp.Vendor = CustomerData.Customer;
                });

                // Component codes are set before the unit code, and the finished copy gets the
                // customer data and geometry model before being serialized again with the full
                // known-type list.
                this.UpdateComponentProductCode(ref belviLixAhu);
                this.UpdateAhuProductCode(ref belviLixAhu);

                belviLixAhu.CustomerData = CustomerData;
                belviLixAhu.CreateGmModel();

                xmlData = XmlSerializeUtils.SerializeObject(belviLixAhu, BelviLixAhu.GetKnownTypes().ToArray());
            }
            return xmlData;
        }

        /// <summary>
        /// Updates the ahu product code.
        /// </summary>
        /// <param name="belviLixAhu">The belvilix ahu.</param>
        private void UpdateAhuProductCode(ref BelviLixAhu belviLixAhu)
        {
            // Finds mechanical equipment symbols whose name contains this unit's ProductCode. The
            // query is lazy, so the later numbering loop enumerates the document again.
            var symbols = new FilteredElementCollector(UiDoc.Document)
                                  .WherePasses(new ElementClassFilter(typeof(FamilySymbol))).
                                  WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment)).Cast<FamilySymbol>().
                                  Where(family => family.Name.Contains(ProductCode));

            // The flag starts true, so with no candidate symbols the code is kept. A candidate
            // that Compare reports different is skipped; an equal one supplies its product code
            // and ends the search, turning the flag false only if its ID differs. If the last
            // candidate visited was different, the flag ends false.
            bool foundSameProductCode = true;
            foreach (var elementSymbol in symbols)
            {
                if (elementSymbol != null)
                {
                    var xmlData = CPluginAhuCreator.getXmlData(elementSymbol.Family);
                    if (xmlData != null && xmlData != string.Empty)
                    {
                        var belviLixAhuFromFamily =
                            XmlSerializeUtils.DeserializeObject<BelviLixAhu>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());

                        foundSameProductCode = this.Compare(belviLixAhuFromFamily);
                        if (!foundSameProductCode)
                        {
                            continue;
                        }

                        if (!string.Equals(belviLixAhu.ID, belviLixAhuFromFamily.ID))
                        {
                            foundSameProductCode = false;
                        }
                        belviLixAhu.ProductCode = belviLixAhuFromFamily.ProductCode;
                        break;
                    }

                    // Reached only when a candidate family has no XML, since the branch above
                    // always continues or breaks.
                    MessageBox.Show("The xml data from the ahu family is empty.", "Xml data", MessageBoxButton.OK);
                }
            }

            if (!foundSameProductCode)
            {
                // A free code is found by numbering: with ProductCode "X" and symbols "X_1" and
                // "X_2" present, the loop tries X_1, X_2 and settles on X_3. Names must match
                // exactly, so "X_1b" does not block X_1.
                bool breakLoop = true;
                int index = 1;
                while (breakLoop)
                {
                    string ahuProductCode = string.Format("{0}_{1}", ProductCode, index.ToString());
                    index++;
                    if (symbols.FirstOrDefault(family => family.Name == ahuProductCode) == null)
                    {
                        belviLixAhu.ProductCode = ahuProductCode;
                        breakLoop = false;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the component product code.
        /// </summary>
        /// <param name="belviLixAhu">The belvilix ahu.</param>
        private void UpdateComponentProductCode(ref BelviLixAhu belviLixAhu)
        {
            // Gives each component a code of base name, width x height x length, and a running
            // number. Example: name "Fan" with 600, 400 and 800 and two duct accessory symbols
            // already containing "Fan_600x400x800" gives "Fan_600x400x800_2".
            var alreadyListedDuctProductCodes = new Dictionary<string, int>();
            foreach (var component in belviLixAhu.Childs)
            {
                string ductProductCode = string.Empty;
                if (component.ProductCode == string.Empty)
                {
                    ductProductCode = string.Format("{0}_{1}x{2}x{3}",
                        component.Name, component.Width, component.Height, component.Length);
                }
                else
                {
                    ductProductCode = string.Format("{0}_{1}x{2}x{3}",
                                        component.ProductCode,
                                        component.Width,
                                        component.Height,
                                        component.Length);
                }

                var numberOfFamilies = 0;

                // The dictionary continues numbering within this call: a second component with the
                // same base code takes the next number, _3 in the example, without querying the
                // document again.
                if (alreadyListedDuctProductCodes.ContainsKey(ductProductCode))
                {
                    numberOfFamilies = alreadyListedDuctProductCodes[ductProductCode];
                }
                else
                {
                    numberOfFamilies = new FilteredElementCollector(UiDoc.Document).WherePasses(new ElementClassFilter(typeof(FamilySymbol))).
                                                                         WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_DuctAccessory)).Cast<FamilySymbol>().
                                                                         Where(family => family.Name.Contains(ductProductCode)).ToList().Count();
                }
                belviLixAhu.Childs.Where(p => p.ID == component.ID).ToList().ForEach(p =>
               {
                   // numberOfFamilies is incremented inside the lambda, so several children
                   // sharing one ID get consecutive numbers, and the value stored afterwards is
                   // the next free number.
                   p.ProductCode = string.Format("{0}_{1}", ductProductCode, numberOfFamilies++);
               });

                alreadyListedDuctProductCodes[ductProductCode] = numberOfFamilies;
            }
        }

        /// <summary>
        /// Sets connector to Piping system.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="system">The piping system.</param>
        /// <returns>Returns true if success, else false</returns>
        private bool SetConnectorToPipingSystem(Connector connector, Autodesk.Revit.DB.Plumbing.PipingSystem system)
        {
            // The system's type must have the same classification as the connector's pipe system
            // type, compared as integer values; a mismatch shows a dialog and returns false
            // without touching the document.
            Autodesk.Revit.DB.Plumbing.PipingSystemType systemType = (Autodesk.Revit.DB.Plumbing.PipingSystemType)UiDoc.Document.GetElement(system.GetTypeId());
            if ((int)systemType.SystemClassification != (int)connector.PipeSystemType)
            {
                TaskDialog.Show("Base Equipment", "Cannot set the equipment to piping system.");
                return false;
            }

            try
            {
                // The connector is added to the system in its own transaction; any exception shows
                // its message and returns false.
                Transaction transaction = new Transaction(UiDoc.Document, "Set system");
                transaction.Start();
                ConnectorSet tempConnectors = new ConnectorSet();
                tempConnectors.Insert(connector);
                system.Add(tempConnectors);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Set system", "Cannot set the system. " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseBelviLixAhu"/> class.
        /// </summary>
        public BaseBelviLixAhu()
        {
            // Sets defaults for ordinary construction.
            InitializeProperties();
        }

        /// <summary>
        /// Initializes the properties before deserialization.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            // DataContract deserialization does not run constructors, so this hook gives a
            // deserialized unit the same defaults before stored values are applied.
            InitializeProperties();
        }

        /// <summary>
        /// Initializes the properties to their default values.
        /// </summary>
        private void InitializeProperties()
        {
            // Ids and codes start empty, the system type unknown and all Revit references null, so
            // a fresh or deserialized unit is tied to no element until Instance is set.
            SystemID = string.Empty;
            SystemTypeID = MagiDefines.EWA_SystemType.UnknownSystem;
            UserCode = string.Empty;
            CustomPartGeometry_ACAD_BlockName = string.Empty;
            MagiPartType = string.Empty;
            ElementSymbol = null;
            Instance = null;
            ParentInstance = null;
        }
    }
}
