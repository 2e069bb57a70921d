/*
 * Places a plugin device into an open Revit document and keeps the device's serialization and
 * platform data. InstallToPureRevit builds an XML request for the family creator and creates a
 * family type inside one transaction group. If the new family is a duct accessory whose two end
 * connectors point different ways, it swaps an existing duct bend for it; otherwise the user
 * places instances. It then writes flow, power and pressure parameters onto each placed element.
 * The bend swap runs in order: find the flow direction, move and turn the silencer onto the bend,
 * delete the bend and the fittings next to it, then join the neighbouring ducts. UiDoc and RvtApp
 * must be set through AddRevitCommandData before any Revit call, and BelviLixDevice adds a Vendor
 * member and a part-type label taken from customer data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Runtime.Serialization;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.Device;
using Welvidor.RevitCommonUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace BelviLix.Plugins.Revit.Device
{
    /// <summary>
    /// Base class for BelviLix devices
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class BaseBelviLixDevice : PluginDevice
    {
        private const double FeetToMillimeters = 304.8;
        private const double MillimetersToRevitInternalUnit = 0.00328084;
        private const double LiterPerSecondToRevitInternalUnit = 28.316846592000005;
        private const double PaToRevitInternalUnit = 0.3048;

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseBelviLixDevice() : base()
        {
             // Gives a fresh object its defaults: the text members become empty strings and every
             // Revit-bound member becomes null until a command supplies them.
             InitializeProperties();
        }

        /// <summary>
        /// Family instance for inserted device
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance Instance { get; set; }
        /// <summary>
        /// Family instance for inserted device
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance ParentInstance { get; set; }

        /// <summary>
        /// Name of the block device in Beyond CAD drawing
        /// </summary>
        public string CustomPartGeometry_ACAD_BlockName { get; set; }

        /// <summary>
        /// Device MagicPartType
        /// </summary>
        public string MagiPartType { get; set; }

        /// <summary>
        /// Family Type for BelviLix device 
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FamilySymbol ElementSymbol { get; set; }

        /// <summary>
        /// CommandData from external command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public UIDocument UiDoc { get; private set; }

        /// <summary>
        /// CommandData from external command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Autodesk.Revit.ApplicationServices.Application RvtApp { get; private set; }

        /// <summary>
        /// Returns the known types for serialization
        /// </summary>
        public new static List<Type> GetKnownTypes()
        {
            // Starts from the AHU model's known-type list and appends this class, so the
            // serializer can resolve both; BelviLixDevice.GetKnownTypes extends the same list once
            // more.
            List<Type> knownTypes = Models.AHU.PluginAhu.GetKnownTypes();
            knownTypes.Add(typeof(BaseBelviLixDevice));
            return knownTypes;
        }

        /// <summary>
        /// Data contract deserialization does not run constructors, so this callback resets the
        /// same defaults the constructor sets before member values are read in.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            InitializeProperties();
        }

        /// <summary>
        /// Initialize base class properties
        /// </summary>
        private void InitializeProperties()
        {
            // SystemID and UserCode are inherited members; they start as empty strings rather than
            // null.
            SystemID = string.Empty;
            UserCode = string.Empty;
            CustomPartGeometry_ACAD_BlockName = string.Empty;
            MagiPartType = string.Empty;
            ElementSymbol = null;
            Instance = null;
            ParentInstance = null;
        }

        /// <summary>
        /// Adds the UI document and application.
        /// </summary>
        /// <param name="uiDocument">The UI document.</param>
        /// <param name="application">The application.</param>
        public void AddRevitCommandData(UIDocument uiDocument, Autodesk.Revit.ApplicationServices.Application application)
        {
            // Must be called before GetPlatformVersion or any install path, because those read
            // RvtApp and UiDoc.Document directly without checking for null.
            UiDoc = uiDocument;
            RvtApp = application;
        }

        /// <summary>
        /// Returns platform name
        /// </summary>
        /// <returns>Platform name</returns>
        public override string GetPlatform()
        {
            return "Revit";
        }

        /// <summary>
        /// Returns platform version
        /// </summary>
        /// <returns></returns>
        public override string GetPlatformVersion()
        {
            // Reads the version from the Revit application set by AddRevitCommandData, so that
            // call is a precondition here.
            return RvtApp.VersionNumber;
        }

        /// <summary>
        /// Install Revit family
        /// </summary>
        /// <returns></returns>
        protected virtual bool InstallToDrw(bool move)
        {
            // The base returns false, meaning nothing was installed; a subclass may override it
            // with a real install step.
            return false;
        }

        /// <summary>
        /// Returns true once a family type exists, even when the user places no instance or the
        /// parameter writes fail. Returns false when the XML stream can't be saved, family creation
        /// fails, or the bend swap fails.
        /// </summary>
        protected bool InstallToPureRevit(string xmlData)
        {
            // Only a BelviLixDevice gets its XML rewritten; for other types the text comes back
            // unchanged.
            xmlData = ValidateXmlData(xmlData);
            InstallationInfo instance = InstallationInfo.GetInstance();
            String installationDir = instance.GetInstallationDirectory();
            double volumeFlow = 0;
            double powerWithHeatingOver = 0;
            double powerWithoutHeatingOver = 0;                          
            double airFlowOver = 0;
            double freeAreaOver = 0;
            double staticPressureEffectiveOver = 0;
            double staticPressureInletOutletOver = 0;

            //Create XML to Family Creator
            MemoryStream xmlStreamFC = new MemoryStream();
            // On failure CreateXmlForFamilyCreator has already shown the error, and no transaction
            // is open yet, so returning is enough.
            if (!CreateXmlForFamilyCreator(xmlStreamFC))
            {
                return false;
            }

            // The group wraps family creation, the bend swap and the parameter writes, and each
            // return after this point calls Assimilate, which merges the inner transactions into
            // one undo step.
            TransactionGroup txGroup = new TransactionGroup(this.UiDoc.Document, "Insert family");
            txGroup.Start();

            //Create family
            FamilySymbol newFamily = new Welvidor.RevitCommonUtils.CPluginFamilyCreator(this.RvtApp, this.UiDoc.Document, xmlStreamFC).CreateFamily();
            if (newFamily != null)
            {
                List<Element> instances = null;
                // Opened before the bend test, because IsBendSilencer places a probe instance in
                // the document and Revit only allows that inside a started transaction.
                Transaction newFamilyTrans = new Transaction(this.UiDoc.Document, "Install bend silencer");
                newFamilyTrans.Start();
                if (IsBendSilencer(newFamily))
                {
                    instances = InstallBendSilencer(RvtApp, UiDoc, newFamily);
                    if (instances == null)
                    {
                        // Rolling back undoes the probe, the temporary silencer and any deletions
                        // made before the failing step.
                        newFamilyTrans.RollBack();
                        txGroup.Assimilate();
                        return false;
                    }
                    newFamilyTrans.Commit();
                }
                else
                {
                    // The rollback also removes any probe instance IsBendSilencer left in the
                    // document; the instance creator then places the family outside this
                    // transaction.
                    newFamilyTrans.RollBack();
                    instances = new CInstanceCreator(RvtApp, UiDoc, newFamily).placeInstances();
                }
                // Null or empty means nothing was placed; no parameters are written, and the
                // method still returns true.
                if (instances != null && instances.Count > 0) // If user could place instances
                {
                    Transaction transaction2 = new Transaction(UiDoc.Document, "Set instance parameters");
                    try
                    {
                        transaction2.Start();
                        foreach (Element placedInstance in instances)
                        {
                            CElementParameters instanceParameter = new CElementParameters(placedInstance);
                            // Duct terminals get only the built-in duct flow parameter; every
                            // other category gets the shared airflow, power and pressure
                            // parameters.
                            if (placedInstance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                            {
                                instanceParameter.setValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, volumeFlow, UnitTypeId.LitersPerSecond);
                            }
                            else
                            {
                                instanceParameter.setValue(CSharedParamId.AirFlowId, volumeFlow, UnitTypeId.LitersPerSecond);                         
                                instanceParameter.setValue(CSharedParamId.MDTPowerContributedHeatingId, powerWithHeatingOver, UnitTypeId.Watts);
                                instanceParameter.setValue(CSharedParamId.MDTPowerContributedCoolingId, powerWithoutHeatingOver, UnitTypeId.Watts);
                                instanceParameter.setValue(CSharedParamId.MDTVentilationOverAirflowId, airFlowOver, UnitTypeId.LitersPerSecond);                             
                                instanceParameter.setValue(CSharedParamId.MDTVentilationFreeAreaId, freeAreaOver, UnitTypeId.LitersPerSecond);                              
                                instanceParameter.setValue(CSharedParamId.MDTAvailableFanStaticPressureId, staticPressureEffectiveOver, UnitTypeId.Pascals);                             
                                instanceParameter.setValue(CSharedParamId.MDTDamperPrimarySideBottomUpdateId, staticPressureInletOutletOver, UnitTypeId.Pascals);                            
                                instanceParameter.setValue(CSharedParamId.MDTDamperPrimarySideTopBottomId, staticPressureEffectiveOver, UnitTypeId.Pascals);                            
                                instanceParameter.setValue(CSharedParamId.MDTDamperSecondarySideBottomUpdateId, staticPressureInletOutletOver, UnitTypeId.Pascals);
                            }
                        }
                        // If a parameter write throws an InvalidOperationException, this
                        // transaction is rolled back in the handler below.
                        transaction2.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.InvalidOperationException exception)
                    {
                        // Rolls back only while the transaction is still in the Started state,
                        // since a transaction that failed to start or has already ended can't be
                        // rolled back.
                        if (transaction2.GetStatus() == TransactionStatus.Started)
                        {
                            transaction2.RollBack();
                        }
                        // The error is reported but not passed on: the family stays in the
                        // document, and the method returns true.
                        MessageBox.Show("Can't set instance parameters", CustomerData.ApplicationName, MessageBoxButton.OK);
                    }
                }
            }
            else
            {
                MessageBox.Show("Family creation failed.", CustomerData.ApplicationName , MessageBoxButton.OK);
                txGroup.Assimilate();
                return false;
            }
            txGroup.Assimilate();
            return true;
        }      

        /// <summary>
        /// Returns a list holding just the silencer, or null when any step fails; on null the
        /// caller rolls back the transaction, which also removes the temporary silencer and any
        /// deletions.
        /// </summary>
        private List<Element> InstallBendSilencer(Autodesk.Revit.ApplicationServices.Application application, UIDocument uiDocument, FamilySymbol familySymbol)
        {
            List<Element> instances = new List<Element>();

            familySymbol.Activate();
            // Placed first at a far point, (-1000, -1000, 0) in internal units, so its connectors
            // exist and can be read before it is moved onto the bend.
            FamilyInstance silencer = familySymbol.Document.Create.NewFamilyInstance(new XYZ(-1000, -1000, 0), familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural) as FamilyInstance;
            if (silencer == null)
            {
                return null;
            }
            // Regenerating updates the new instance's connector geometry before
            // GetLongerEndConnector reads it.
            familySymbol.Document.Regenerate();

            XYZ flowDir = null;
            // ReplacableElement may already hold a bend chosen earlier; when it is null,
            // GetFlowDirection asks the user to pick one and hands it back through the ref.
            FamilyInstance bend = ReplacableElement as FamilyInstance;
            if (!GetFlowDirection(UiDoc, silencer, ref bend, ref flowDir))
            {
                return null;
            }

            if (!AlignSilencer(silencer, bend, flowDir))
            {
                return null;
            }

            if (!ConnectBendSilencer(silencer, bend))
            {
                return null;
            }

            instances.Add(silencer);
            return instances;
        }

        /// <summary>
        /// Deletes the bend and then, for each neighbour duct, the first other element still
        /// attached at its end, such as a fitting between it and the bend. It then joins each duct
        /// end to the nearer silencer end and adds a transition fitting where the sizes differ.
        /// Returns false for a null bend or any exception while connecting.
        /// </summary>
        private bool ConnectBendSilencer(FamilyInstance silencer, FamilyInstance bend)
        {
            if (bend == null)
            {
                return false;
            }

            Document currDocument = silencer.Document;
            // Indexes 0 and 1 require the bend to have two end connectors.
            List<Connector> bendConnectors = BelviLixMgr.GetEndConnectors(bend);
            // Neighbours are found before the bend is deleted, since its connectors go away with
            // it.
            Connector neighbour0 = GetNeighbourDuctConnector(bendConnectors[0]);
            Connector neighbour1 = GetNeighbourDuctConnector(bendConnectors[1]);
            currDocument.Delete(bend.Id);
            if (neighbour0 != null)
            {
                foreach (Connector conn in neighbour0.AllRefs)
                {
                    if (conn.ConnectorType == ConnectorType.End && conn.Owner.Id.IntegerValue != neighbour0.Owner.Id.IntegerValue)
                    {
                        currDocument.Delete(conn.Owner.Id);
                        break;
                    }
                }
            }
            if (neighbour1 != null)
            {
                foreach (Connector conn in neighbour1.AllRefs)
                {
                    if (conn.ConnectorType == ConnectorType.End && conn.Owner.Id.IntegerValue != neighbour1.Owner.Id.IntegerValue)
                    {
                        currDocument.Delete(conn.Owner.Id);
                        break;
                    }
                }
            }
            // Regenerates after the deletions so the neighbour connectors are current before they
            // are moved and connected.
            currDocument.Regenerate();
            try
            {
                List<Connector> silencerConn = BelviLixMgr.GetEndConnectors(silencer);
                if (neighbour0 != null)
                {
                    Connector idealConn = null;
                    // Picks the silencer end nearer to this duct end; on equal distances the
                    // second end wins. Example: distances 0.2 and 0.5 feet pick end 0.
                    if (silencerConn[0].Origin.DistanceTo(neighbour0.Origin) < silencerConn[1].Origin.DistanceTo(neighbour0.Origin))
                    {
                        idealConn = silencerConn[0];
                    }
                    else
                    {
                        idealConn = silencerConn[1];
                    }
                    // Moves the duct's end onto the chosen silencer end so the two connectors
                    // coincide before ConnectTo links them.
                    neighbour0.Origin = idealConn.Origin;
                    currDocument.Regenerate();
                    idealConn.ConnectTo(neighbour0);

                    bool transByShape = false;
                    if (idealConn.Shape == ConnectorProfileType.Round)
                    {
                        // Sizes are compared after rounding to 5 decimals of internal units, so
                        // 0.3280839 and 0.3280841 both give 0.32808 and need no transition.
                        if (Math.Round(idealConn.Radius, 5) != Math.Round(neighbour0.Radius, 5))
                        {
                            transByShape = true;
                        }
                    }
                    else if (idealConn.Shape == ConnectorProfileType.Rectangular)
                    {
                        if (Math.Round(idealConn.Width, 5) != Math.Round(neighbour0.Width, 5) ||
                            Math.Round(idealConn.Height, 5) != Math.Round(neighbour0.Height, 5))
                        {
                            transByShape = true;
                        }
                    }

                    if (transByShape)
                    {
                        // Adds a transition fitting between the duct end and the silencer end
                        // because their sizes differ.
                        currDocument.Create.NewTransitionFitting(neighbour0, idealConn);
                    }
                }
                // Repeats the same choice, move, connect and size check for the second neighbour
                // duct.
                if (neighbour1 != null)
                {
                    Connector idealConn = null;
                    if (silencerConn[0].Origin.DistanceTo(neighbour1.Origin) < silencerConn[1].Origin.DistanceTo(neighbour1.Origin))
                    {
                        idealConn = silencerConn[0];
                    }
                    else
                    {
                        idealConn = silencerConn[1];
                    }
                    neighbour1.Origin = idealConn.Origin;
                    currDocument.Regenerate();
                    idealConn.ConnectTo(neighbour1);

                    bool transByShape = false;
                    if (idealConn.Shape == ConnectorProfileType.Round)
                    {
                        if (Math.Round(idealConn.Radius, 5) != Math.Round(neighbour1.Radius, 5))
                        {
                            transByShape = true;
                        }
                    }
                    else if (idealConn.Shape == ConnectorProfileType.Rectangular)
                    {
                        if (Math.Round(idealConn.Width, 5) != Math.Round(neighbour1.Width, 5) ||
                            Math.Round(idealConn.Height, 5) != Math.Round(neighbour1.Height, 5))
                        {
                            transByShape = true;
                        }
                    }

                    if (transByShape)
                    {
                        currDocument.Create.NewTransitionFitting(neighbour1, idealConn);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while moving or connecting lands here; the false result makes the
                // caller roll back the whole transaction.
                MessageBox.Show("Can't connect the silencer", CustomerData.ApplicationName, MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves the silencer to the bend's location point and turns it to the bend's end
        /// connectors. If the silencer has a longer end connector, it keeps turning until that
        /// connector's Z axis matches flowDir. Returns false if the move or first rotation fails,
        /// or if the loop gives up.
        /// </summary>
        private bool AlignSilencer(FamilyInstance silencer, FamilyInstance bend, XYZ flowDir)
        {
            if (bend == null)
            {
                return false;
            }
            LocationPoint lp = bend.Location as LocationPoint;

            if (!CInstanceCreator.moveTo(silencer, lp.Point))
            {
                return false;
            }
            XYZ handOrientation = bend.HandOrientation;
            bend.HandOrientation.CrossProduct(bend.FacingOrientation);
   
            List<Connector> conn = BelviLixMgr.GetEndConnectors(bend);
            if (!CInstanceCreator.rotateInstance(silencer, conn))
            {
                return false;
            }

            Connector longConn = BelviLixMgr.GetLongerEndConnector(silencer);

            if (longConn != null)
            {
                if (longConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(flowDir))
                {
                    return true;
                }
                // A half turn is tried first; if that does not match, quarter turns about the
                // normal of the silencer's end connectors follow.
                CInstanceCreator.rotateInstance(silencer, flowDir, Math.PI);
                Document doc = silencer.Document;
                doc.Regenerate();
                int whileCounter = 0;
                List<Connector> silencerConn = BelviLixMgr.GetEndConnectors(silencer);
                while (!longConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(flowDir))
                {
                    // The cross product of the two end connector directions is the axis normal to
                    // both. The connector list was read once before the loop.
                    XYZ rotatingAxe = silencerConn[0].CoordinateSystem.BasisZ.CrossProduct(silencerConn[1].CoordinateSystem.BasisZ);
                    CInstanceCreator.rotateInstance(silencer, rotatingAxe, Math.PI / 2);
                    doc.Regenerate();

                    // After the eleventh quarter turn without reaching flowDir the alignment gives
                    // up and returns false.
                    whileCounter++;
                    if (whileCounter > 10)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only when the user cancels the bend or duct pick. The temporary silencer is
        /// deleted then. When the silencer has no longer connector, flowDir stays null and true is
        /// returned.
        /// </summary>
        private bool GetFlowDirection(UIDocument uiDocument, FamilyInstance silencer, ref FamilyInstance bend, ref XYZ flowDir)
        {
            Connector longConn = BelviLixMgr.GetLongerEndConnector(silencer);
            if (longConn != null) // Need orientation
            {
                if (bend == null)
                {
                    BelviLix.Plugins.Revit.Selections.DuctSelection selection = new Plugins.Revit.Selections.DuctSelection(uiDocument);
                    Element sel = selection.SelectBendDuct("Select bend where device will be replaced");
                    // A picked element that is not a family instance leaves bend null, so it ends
                    // the same way as a cancel.
                    if (sel != null && sel is FamilyInstance)
                    {
                        bend = sel as FamilyInstance;
                    }
                }

                if (bend == null)
                {
                    silencer.Document.Delete(silencer.Id);
                    return false;
                }
                List<Connector> bendConnectors = BelviLixMgr.GetEndConnectors(bend);
                // These are the ducts next to the bend; the user's pick below must be one of them.
                Connector neighbour0 = GetNeighbourDuctConnector(bendConnectors[0]);
                Connector neighbour1 = GetNeighbourDuctConnector(bendConnectors[1]);
                Connector neighbour = null;
                CSelection sel2 = new CSelection(uiDocument);
                sel2.addFilter(BuiltInCategory.OST_DuctCurves);
                // Repeats until the picked duct is one of the two neighbours; any other duct shows
                // a hint and asks again.
                while (neighbour == null)
                {
                    Element se = sel2.selectElement("Select an adjacent duct to show flow direction");
                    if (se == null)
                    {
                        silencer.Document.Delete(silencer.Id);
                        return false;
                    }
                    if (neighbour0 != null && se.Id.IntegerValue == neighbour0.Owner.Id.IntegerValue)
                    {
                        neighbour = neighbour0;
                    }
                    if (neighbour1 != null && se.Id.IntegerValue == neighbour1.Owner.Id.IntegerValue)
                    {
                        neighbour = neighbour1;
                    }

                    if (neighbour == null)
                    {
                        MessageBox.Show("Please, select an adjacent duct to show flow direction", CustomerData.ApplicationName, MessageBoxButton.OK);
                    }
                    else
                    {
                        // The reversed Z axis of the picked duct's end connector becomes flowDir,
                        // which AlignSilencer compares with the silencer's longer connector.
                        flowDir = neighbour.CoordinateSystem.BasisZ.Negate();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the duct end attached to a connector: either a duct linked directly, or a duct
        /// linked at an end of a duct fitting that sits in between, as long as that duct is not the
        /// owner of the starting connector. The first match is returned, or null if none is found.
        /// </summary>
        private Connector GetNeighbourDuctConnector(Connector connector)
        {
            foreach (Connector conn in connector.AllRefs)
            {
                if (conn.ConnectorType == ConnectorType.End)
                {
                    if (conn.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves)
                    {
                        return conn;
                    }
                    else if (conn.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
                    {
                        FamilyInstance familyInstance = conn.Owner as FamilyInstance;
                        if (familyInstance != null)
                        {
                            foreach (Connector conn2 in familyInstance.MEPModel.ConnectorManager.Connectors)
                            {
                                if (conn2.ConnectorType == ConnectorType.End)
                                {
                                    foreach (Connector conn3 in conn2.AllRefs)
                                    {
                                        if (conn3.ConnectorType == ConnectorType.End &&
                                            conn3.Owner.Id.IntegerValue != connector.Owner.Id.IntegerValue &&
                                            conn3.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves)
                                        {
                                            return conn3;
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
        /// Places a probe instance and returns true only for a duct accessory whose two end
        /// connectors are not parallel. The probe is deleted only on the true path. Example:
        /// directions (1,0,0) and (-1,0,0) give a cross product of length 0, so false; (1,0,0) and
        /// (0,1,0) give length 1, so true.
        /// </summary>
        private bool IsBendSilencer(FamilySymbol familySymbol)
        {
            if (familySymbol.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctAccessory)
            {
                return false;
            }

            familySymbol.Activate();
            FamilyInstance silencer = familySymbol.Document.Create.NewFamilyInstance(new XYZ(-1000, -1000, 0), familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural) as FamilyInstance;
            if (silencer == null)
            {
                return false;
            }
            familySymbol.Document.Regenerate();

            List<Connector> connectors = BelviLixMgr.GetEndConnectors(silencer);
            if (connectors == null)
            {
                return false;
            }

            // The cross product's length is the sine of the angle between the connector
            // directions; values below 0.0001 count as parallel.
            Double lengthDiff = connectors[0].CoordinateSystem.BasisZ.CrossProduct(connectors[1].CoordinateSystem.BasisZ).GetLength();
            if (lengthDiff < 0.0001)
            {
                return false;
            }

            familySymbol.Document.Delete(silencer.Id);
            return true;
        }

        /// <summary>
        /// Creates XML to family creator
        /// </summary>
        private bool CreateXmlForFamilyCreator(MemoryStream xmlStream)
        {
            // The trailing backslash lets file names be appended directly. The database file is
            // read from the application temp path, while the dictionary and templates come from
            // the installation folder.
            string installationDir = InstallationInfo.GetInstance().GetInstallationDirectory() + "\\";
            string installationDir2 = Utils.GetApplicationTempPath(CustomerData.ApplicationName);
            string templateFolder = installationDir + "FamilyTemplates";
            CXmlParser cXmlParser = new CXmlParser();
            string productId = null;
            string className = null;
            string symbolRfaName = null;
            productId = ID;
            className = ClassName;
            // The shape property chooses the template family file for the creator; any shape other
            // than the two rectangular kinds falls to the default file.
            switch (Properties.GetPropertyValue<int>("Shape_ID"))
            {
                case (int)DeviceShape.Rectangular:
                    symbolRfaName = "mcx1130gen_r001.rfa";
                    break;
                case (int)DeviceShape.RectangularUpright:
                    symbolRfaName = "mcx1130gen_r002.rfa";
                    break;
                default:
                    symbolRfaName = "mcx1130gen_c001.rfa";
                    break;
            }
            // If the XML document can't be created, no values are inserted, but the save below
            // still runs and decides the result.
            if (cXmlParser.createXmlFile("CreateFamily"))
            {
                cXmlParser.insertStringValue("QPDClass/Name", className);
                cXmlParser.insertStringValue("ProductID", productId);
                cXmlParser.insertStringValue("QPD/Filename", installationDir2 + DatabaseFileName);
                cXmlParser.insertStringValue("DDQ/Filename", installationDir + DictionaryFileName);
                cXmlParser.insertStringValue("TemplateFolder", templateFolder);
                cXmlParser.insertStringValue("Application/Name", CustomerData.ApplicationName);
                cXmlParser.insertStringValue("SymbolRfaName", symbolRfaName);
            }
            if (!cXmlParser.saveXmlStream(xmlStream))
            {
                MessageBox.Show("Can't save XML stream:\n" + cXmlParser.errorDesc(), CustomerData.ApplicationName, MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get product data from QPD database for the request family
        /// </summary>
        private bool GetQpdProductData(string productId, string productClass)
        {
            Plugins.QPD.QPDManager qPDManager = new Plugins.QPD.QPDManager(DictionaryFileName, DatabaseFileName);
            if (!qPDManager.OpenDatabase())
            {
                MessageBox.Show("Can't open product database", CustomerData.ApplicationName, MessageBoxButton.OK);
                return false;
            }
            // A class id of zero or less skips the lookup, and the class id is read without it.
            int classId = Plugins.QPD.QPDManager.MagiQpdSrvClassId("dSilencerType");
            if (classId > 0 && !qPDManager.FetchEqualRec((uint)classId, ID))
            {
                MessageBox.Show("Can not find device in product database", CustomerData.ApplicationName, MessageBoxButton.OK);
                qPDManager.CloseDatabase();
                return false;
            }
            uint datClasCid = 0u;
            qPDManager.GetClassId(ref datClasCid);
            productClass = QpdUtils.partClassCIDToName(datClasCid.ToString());
            if (!qPDManager.CloseDatabase())
            {
                MessageBox.Show("Can not close product database", CustomerData.ApplicationName, MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For a BelviLixDevice, reads the XML into a device object and fills an empty product code
        /// from the name with colons removed (for example "AB:12" becomes "AB12"). It then sets the
        /// vendor to the current customer and serializes the object back with the same known types.
        /// </summary>
        private string ValidateXmlData(string xmlData)
        {
            if (this is BelviLixDevice)
            {
                BelviLixDevice device = XmlSerializeUtils.DeserializeObject<BelviLixDevice>(xmlData, BelviLixDevice.GetKnownTypes().ToArray());
                if (String.IsNullOrWhiteSpace(ProductCode))
                {
                    // This object's own code is filled as well, because NameContainsProductCode
                    // reads ProductCode from this instance.
                    ProductCode = Name.Replace(":", String.Empty);
                }
                if (String.IsNullOrWhiteSpace(device.ProductCode))
                {
                    device.ProductCode = device.Name.Replace(":", String.Empty);
                }
                device.Vendor = CustomerData.Customer;
                IEnumerable<FamilySymbol> symbols = new FilteredElementCollector(this.UiDoc.Document).WherePasses(new ElementClassFilter(typeof(FamilySymbol))).WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment)).Cast<FamilySymbol>().Where(NameContainsProductCode);
                xmlData = XmlSerializeUtils.SerializeObject<BelviLixDevice>(device, BelviLixDevice.GetKnownTypes().ToArray());
            }
            return xmlData;
        }

        private bool NameContainsProductCode(FamilySymbol family)
        {
            return family.Name.Contains(ProductCode);
        }
    }

    /// <summary>
    /// BelviLix device
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class BelviLixDevice : BaseBelviLixDevice
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BelviLixDevice() : base()
        {
            // Runs after the base constructor has emptied MagiPartType, so the part type ends up
            // as the customer label rather than empty.
            InitializeProperties();
        }

        /// <summary>
        /// Device vendor
        /// </summary>
        [DataMember]
        public string Vendor { get; set; }

        /// <summary>
        /// Returns the known types for serialization
        /// </summary>
        public new static List<Type> GetKnownTypes()
        {
            // Builds on the base list, so the result holds the AHU types, the base device and this
            // class.
            List<Type> knownTypes = BaseBelviLixDevice.GetKnownTypes();
            knownTypes.Add(typeof(BelviLixDevice));
            return knownTypes;
        }

        /// <summary>
        /// Initialize device properties
        /// </summary>
        public void InitializeProperties()
        {
            // With customer data the part type reads "<customer> device", so a customer named X
            // gives "X device"; without it a fixed label is used.
            if (CustomerData != null)
            {
                MagiPartType = string.Format("{0} device", CustomerData.Customer);
                return;
            }
            MagiPartType = "BelviLix Device";
        }

        /// <summary>
        /// During deserialization the base class callback runs first and empties MagiPartType; this
        /// one then sets the label again.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            InitializeProperties();
        }
    }
}
