/*
 * Connects the shunt model to Revit. It reads shunt data from picked pipes, piping systems and
 * shunt family instances, and writes shunts back as new or replacement family instances. An insert
 * goes through AddShuntToBelviLixProject, which builds a temporary QPD database into the shunt's
 * memory stream. It then creates a family symbol from that stream inside a transaction group,
 * places instances and finally writes their parameters, XML and piping-system connections. A read
 * goes through CreateShunt, which starts from the XML stored on the element and then overwrites
 * flows, pressures and valve values from instance parameters. Initialize must run before any call
 * that touches the document, because revitDoc and RevitApp are set only there, and the fields
 * familySymbol, newRfaName and transaction are shared between ProductToBelviLix and CreateFamily
 * during one insert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application.ProgressBar;
using BelviLix.Plugins.Application.Shunt;
using BelviLix.Plugins.McRevClient;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.QPD;
using BelviLix.Plugins.Revit.Filters;
using BelviLix.Plugins.Revit.Selections;
using Welvidor.RevitAPI;
using Welvidor.RevitAPI.ExtStorage;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using BelviLixProject = BelviLix.Plugins.Models.Shunt.BelviLixProject;
using BelviLixProjectSystem = BelviLix.Plugins.BelviLixProjectSystem;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace BelviLix.Plugins.Revit.Shunt
{
    public partial class ShuntRevitService : ShuntService
    {
        /// <summary>
        /// Static and built once from a fresh GUID, so every service in the same Revit session
        /// passes the same id to the API client, while each new session gets a different one.
        /// </summary>
        private static readonly string BelviLixRevitApiClientId = Guid.NewGuid().ToString();
        /// <summary>
        /// Key in the element settings storage from which GetXmlData reads the serialized shunt.
        /// </summary>
        private const string ShuntDimensioningXml              = "ShuntDimensioningXml";
        private       UIDocument     revitDoc;
        /// <summary>
        /// Filled by CreateFamily through its ref argument, then used by both ProductToBelviLix
        /// overloads to place instances of the new symbol.
        /// </summary>
        private       FamilySymbol   familySymbol;
        private       string         rfaName;
        /// <summary>
        /// Result of RevitUtils.RenameRfa for the current insert; CreateFamily passes it on as the
        /// family file name.
        /// </summary>
        private       string         newRfaName;
        /// <summary>
        /// Reassigned by each using block in ProductToBelviLix, so CreateFamily can roll back
        /// exactly the transaction the caller started.
        /// </summary>
        private       Transaction    transaction;
        /// <summary>
        /// Replaced by a new manager on every insert in CreateTempDatabase; DeleteDB on it removes
        /// the temporary database named by the shunt.
        /// </summary>
        private       QPDManager     qpdManager = new QPDManager();
        /// <summary>
        /// Resolved once from the part class name and passed to RenameRfa on every insert.
        /// </summary>
        private       uint           partClassId;

        public ShuntRevitService(UIControlledApplication revitUiApplication)
        {
            // The client is initialized with the UI application here; BelviLixLoaded later reads
            // only the client's static ApiAccessGranted flag.
            var apiClient = new McRevApiClient(BelviLixRevitApiClientId);
            apiClient.Initialize(revitUiApplication);

            partClassId = (uint)QpdUtils.partClassNameToId("hShuntStationType");
        }

        /// <summary>
        /// Checks whether BelviLix plugin loaded by MCrevAPI client or not
        /// </summary>
        public bool BelviLixLoaded
        {
            // The flag is read again on every get, so the answer can change between calls during
            // one session.
            get
            {
                if (McRevApiClient.ApiAccessGranted==true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        protected Autodesk.Revit.ApplicationServices.Application RevitApp { get; set; }

        /// <summary>
        /// Must be called with the active application and UI document before any insert, update,
        /// selection or read, since those all go through revitDoc or RevitApp.
        /// </summary>
        public void Initialize(Autodesk.Revit.ApplicationServices.Application revitApplication, UIDocument revitUiDocument)
        {
            RevitApp = revitApplication;
            revitDoc = revitUiDocument;
        }

        /// <summary>
        /// When BelviLix is loaded, insert product as Shunt-assembly using MCrevAPI client.
        /// When BelviLix is not loaded, nothing will happen and error message will shown.
        /// </summary>
        /// <returns>Bool whether opeation succeed or not</returns>
        public override bool InsertShunt(Models.Shunt.Shunt shunt)
        {
            try
            {
                // Null location and level make AddShuntToBelviLixProject pick the overload that
                // places instances through CInstanceCreator instead of reusing an earlier
                // position.
                AddShuntToBelviLixProject(shunt,null,null);
            }
            catch (Exception error)
            {
                // The project name in the message follows BelviLixLoaded at the moment the error
                // is caught, not at the moment it was thrown.
                var ISU    = BelviLixLoaded ? "BelviLix" : "Revit";
                MessageBox.Show(
                    "Cannot insert shunt unit to " + ISU + " project." + Environment.NewLine +
                    error.Message, "Shunt unit insert operation", MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }

            // Errors are shown to the user here, and only an insert that went through returns true.
            return true;
        }

        /// <summary>
        /// For updating data of existing belviLix shunt unit.
        /// </summary>
        /// <returns></returns>
        public override bool UpdateShuntUnit(Models.Shunt.Shunt belviLixShunt, Models.Shunt.Shunt updatedShunt)
        {
            try
            {
                // Handle holds the element's UniqueId, as set in CreateShunt, and GetElement
                // accepts that string.
                var element = revitDoc.Document.GetElement(belviLixShunt.Handle);
                using (Transaction tr = new Transaction(revitDoc.Document, "Update data for shunt instance"))
                {
                    tr.Start();

                    // Only primary-circuit values, valve-configuration values and the stored XML
                    // are rewritten; type parameters and secondary-circuit parameters keep their
                    // old values.
                    SetInstancePrimaryCircuitParams(element, updatedShunt);
                    SetInstanceParamsByValveConfig(element, updatedShunt);
                    SetXmlData(element, XmlSerializeUtils.SerializeObject(updatedShunt));

                    tr.Commit();
                }

                // Any exception skips the commit, so disposing the transaction discards the
                // partial changes, and the method returns false without showing a message.
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public override bool ReplaceShuntUnit(Models.Shunt.Shunt belviLixShunt, Models.Shunt.Shunt updatedShunt)
        {
            try
            {
                // get original data of being replaced
                var element = revitDoc.Document.GetElement(belviLixShunt.Handle);
                // The old level is kept so the replacement can be created on the same level.
                var level = revitDoc.Document.GetElement(element.LevelId) as Level;

                var family = element as FamilyInstance;
                RevitFamilyInstanceLocation location = null;
                if (family != null)
                {
                    // Position and orientations are copied out before the delete, because the
                    // element can no longer be read once it has been removed.
                    var pos = (family.Location as LocationPoint).Point;
                    var facing = family.FacingOrientation;
                    var hand = family.HandOrientation;

                    // When the element is not a FamilyInstance, location stays null and
                    // AddShuntToBelviLixProject falls back to the placement path without a saved
                    // position.
                    location = new RevitFamilyInstanceLocation(pos, facing, hand);
                }

                // The old instance is deleted before the new one is placed inside one group, so a
                // failure while adding rolls the delete back as well.
                using (var tgReplace = new TransactionGroup(revitDoc.Document, "Replace shunt instance"))
                {
                    tgReplace.Start();
                    using (Transaction tr = new Transaction(revitDoc.Document, "Delete the original shunt instance"))
                    {
                        tr.Start();
                        RevitUtils.DeleteFamilyInstance(revitDoc, element.Id);

                        tr.Commit();
                    }

                    // This call runs its own transaction group inside tgReplace and rethrows on
                    // failure, so tgReplace is disposed without Assimilate and the delete is
                    // undone with it.
                    AddShuntToBelviLixProject(updatedShunt, location, level);
                    // Assimilate merges the delete and the insert into one undo entry named after
                    // the group.
                    tgReplace.Assimilate();
                }

                return true;
            }
            catch (Exception)
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Refreshes supply and return temperatures of both circuits from the project system lists,
        /// matched by the system ids already stored on the shunt.
        /// </summary>
        public override void UpdateShuntData(ref Models.Shunt.Shunt shunt,List<BelviLixProjectSystem> supplySystems,List<BelviLixProjectSystem> returnSystems)
        {
            // Primary circuit data
            var systemIds = new List<string> { ((PipeCircuitData)shunt.PrimCircuit).SystemId1, ((PipeCircuitData)shunt.PrimCircuit).SystemId2 };
            // The list is built from two ids, so ReadCircuitDataFromSystem matches the supply
            // system by the first id and the return system by the second.
            if (systemIds.Count == 2)
            {
                // ReadCircuitDataFromSystem fills temperatures only when both systems are found;
                // otherwise it returns a fresh PrimaryCircuit whose default temperatures are
                // copied over the current ones.
                var primData = ReadCircuitDataFromSystem<PrimaryCircuit>(supplySystems, returnSystems, systemIds);
                if (primData != null)
                {
                    ((PipeCircuitData)shunt.PrimCircuit).TempSupply             = ((PipeCircuitData)primData).TempSupply;
                    ((PipeCircuitData)shunt.PrimCircuit).TempReturn = ((PipeCircuitData)primData).TempReturn;
                }
            }

            // Secondary circuit data
            systemIds = new List<string> { ((PipeCircuitData)shunt.SecCircuit).SystemId1, ((PipeCircuitData)shunt.SecCircuit).SystemId2 };
            if (systemIds.Count == 2)
            {
                var secData = ReadCircuitDataFromSystem<SecondaryCircuit>(supplySystems, returnSystems, systemIds);
                if (secData != null)
                {
                    ((PipeCircuitData)shunt.SecCircuit).TempSupply = ((PipeCircuitData)secData).TempSupply;
                    // a nonzero given temperature difference gives the sec return temperature
                    // as shunt primary supply temperature minus that difference,
                    // otherwise the return temperature of the system is used
                    var isConverted1 = double.TryParse(((PipeCircuitData)shunt.SecCircuit).TempReturn, NumberStyles.Float, CultureInfo.InvariantCulture, out double tempDouble);
                    // The primary supply temperature read here is the one just updated above, so
                    // the primary block has to run first. Example: a stored difference of "20"
                    // with a primary supply of "70" gives a secondary return of "50", while a
                    // difference of "0" takes the system's return temperature.
                    var isConverted2 = double.TryParse(((PipeCircuitData)shunt.PrimCircuit).TempSupply, NumberStyles.Float, CultureInfo.InvariantCulture, out var shuntPriSupplyTemp);
                    if (isConverted1 && isConverted2)
                    {
                        ((PipeCircuitData)shunt.SecCircuit).TempReturn = Math.Abs(tempDouble) > 0.0001 ? (shuntPriSupplyTemp -tempDouble).ToString(CultureInfo.InvariantCulture) : ((PipeCircuitData)secData).TempReturn;
                    }
                    else
                    {
                        ((PipeCircuitData)shunt.SecCircuit).TempReturn = ((PipeCircuitData)secData).TempReturn;
                    }
                }
            }
        }

        public override void UpdateShuntPressureReq(ref Models.Shunt.Shunt shunt, double? primaryPressure)
        {
            // The shunt's current driving pressure is subtracted from the given primary pressure
            // and clamped at zero. Example: primary 30000 with a current value of 12000 gives
            // 18000, and a current value of 35000 gives 0; a null primary pressure counts as 0.
            shunt.PrimCircuit.DrivingPressure_Pa = Math.Max((primaryPressure ?? 0) - shunt.PrimCircuit.DrivingPressure_Pa, 0.0);
        }

        public override PrimaryCircuit ReadPrimaryCircuitDataFromSystem(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems, List<string> systemIds)
        {
            // Uses the same lookup as UpdateShuntData, so the ids list decides whether the
            // one-system or two-system branch is taken.
            return ReadCircuitDataFromSystem<PrimaryCircuit>(supplySystems, returnSystems, systemIds);
        }

        /// <summary>
        /// The user picks the supply pipe first and the return pipe second; the return pick builds
        /// the result from both entries of pipeData, so the order of the list matters.
        /// </summary>
        public override SecondaryCircuit ReadSecCircuitPipeData(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems)
        {
            var pipeData      = new List<PipeSelectionData>
            {
                new PipeSelectionData("Select the SUPPLY pipe in the secondary system to be connected to the shunt unit", "Shunt secondary supply pipe selection"),
                new PipeSelectionData("Select the RETURN pipe in the secondary system to be connected to the shunt unit", "Shunt secondary return pipe selection"),
            };
            var secData       = new SecondaryCircuit();
            var pipeSelection = new PipeSelection(revitDoc);
            foreach (var data in pipeData)
            {
                // The filter type depends on the prompt text containing "SUPPLY", so rewording a
                // prompt changes which pipe system the picker accepts.
                var systemType = data.Prompt.Contains("SUPPLY") ? PipeSystemType.SupplyHydronic : PipeSystemType.ReturnHydronic;

                var pipeElement = pipeSelection.SelectSingle(data.Caption, data.Prompt, systemType);
                if (pipeElement == null)
                {
                    // A cancelled pick ends the whole read with null, discarding whatever the
                    // supply pick already gathered.
                    return null;
                }

                // A picked element that is not a Pipe is passed over without a message; if that
                // happens on the return pick, secData comes back with its default values.
                if (pipeElement is Pipe pipe)
                {
                    data.Pressure = pipe.GetPipingTotalPressureDrop(out _);
                    foreach (Connector conn in pipe.ConnectorManager.Connectors)
                    {
                        // Only the first end connector that belongs to a system supplies the
                        // temperature and system id; the break stops the search there.
                        if (conn.ConnectorType == ConnectorType.End && conn.MEPSystem != null)
                        {
                            var typeId     = conn.MEPSystem.GetTypeId().IntegerValue;
                            var pipeSystem = (PipingSystemType)revitDoc.Document.GetElement(new ElementId(typeId));
                            // The fluid temperature of the system type is stored in Revit internal
                            // units and is converted to degrees Celsius here.
                            data.Temperature = UnitUtils.ConvertFromInternalUnits(pipeSystem.FluidTemperature, UnitTypeId.Celsius);  // in degree
                            data.SystemID    = conn.MEPSystem.Id.ToString();
                            break;
                        }
                    }

                    if (data.Prompt.Contains("SUPPLY"))
                    {
                        // The supply pipe is checked on its own pressure drop and flow before the
                        // return pipe is picked.
                        CheckSecCircuitBalancing(data.Pressure, pipe.GetPipingFlow(out _));
                    }
                    else
                    {
                        // The secondary flow is taken from the return pipe only.
                        secData.Flow_ls = pipe.GetPipingFlow(out _);
                        secData.SystemId1 = pipeData[0].SystemID;
                        secData.SystemId2 = pipeData[1].SystemID;

                        secData.TempSupply = pipeData[0].Temperature.ToString(CultureInfo.InvariantCulture);
                        secData.TempReturn = pipeData[1].Temperature.ToString(CultureInfo.InvariantCulture);

                        // Both pipes' total pressure drops are read the same way and differenced.
                        // Example: supply 12000 and return 9000 give 3000, and swapping them gives
                        // the same result because of Math.Abs.
                        secData.PressureDrop_pa = Math.Abs(pipeData[0].Pressure - pipeData[1].Pressure);
                        CheckSecCircuitBalancing(secData.PressureDrop_pa, secData.Flow_ls);
                    }
                }
            }
            return secData;
        }

        /// <summary>
        /// Returns the difference between the total pressure drops of a picked primary supply pipe
        /// and return pipe, or null when a pick is cancelled or a pressure drop cannot be read.
        /// </summary>
        public override double? ReadPrimCircuitPipeData(List<BelviLixProjectSystem> systems)
        {
            var   msgCaption  = "Primary circuit pipe selection";
            var   msgType     = MessageBoxButton.OK;
            var   msgBoxImage = MessageBoxImage.Error;
            var   pipeData    = new List<PipeSelectionData>
            {
                new PipeSelectionData("Select the outermost part of SUPPLY pipe in the primary circuit"),
                new PipeSelectionData("Select the outermost part of RETURN pipe in the primary circuit")
            };
            var   sel         = new PipeSelection(revitDoc);
            foreach (var data in pipeData)
            {
                var pt         = data.Prompt.Contains("SUPPLY") ? PipeSystemType.SupplyHydronic : PipeSystemType.ReturnHydronic;
                var test       = sel.SelectSingle(data.Caption, data.Prompt, pt);
                if (test == null)
                {
                    return null;
                }

                var pipe = test as Pipe;
                new CElementParameters(pipe);
                if (pipe != null)
                {
                    try
                    {
                        // A false success flag is turned into an exception so that it reaches the
                        // same message and null result as a failing call.
                        data.Pressure = pipe.GetPipingTotalPressureDrop(out var test1);
                        if (!test1)
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Selected element is not a supply or return pipe\r\nor element has no defined system.", msgCaption, msgType, msgBoxImage);
                        // After a failed read no pressure is returned.
                        return null;
                    }
                }
            }


            // Example: 25000 on the supply pipe and 21000 on the return pipe give 4000; a pick
            // that is not a Pipe keeps its default Pressure in this difference.
            return Math.Abs(pipeData[0].Pressure - pipeData[1].Pressure);
        }

        public override Models.Shunt.Shunt ShuntSelection(string prompt)
        {
            var selectionService = new DeviceSelection(revitDoc);
            // ShuntFilter limits the pick to shunt elements; a null result means nothing was
            // picked, and the method then returns null.
            var shuntElement     = selectionService.SelectDevice(prompt, new ShuntFilter());

            if (shuntElement != null)
            {
                return CreateShunt(shuntElement);
            }

            return null;
        }

        public override List<Models.Shunt.Shunt> ShuntSelections(string prompt)
        {
            var selectionService = new DeviceSelection(revitDoc);
            var shuntElements    = selectionService.SelectDevices(prompt, new ShuntFilter());

            // The null-conditional passes a null selection through as a null list instead of an
            // empty one.
            return shuntElements?.Select(CreateShunt).ToList();
        }

        private void AddShuntToBelviLixProject(Models.Shunt.Shunt shunt,RevitFamilyInstanceLocation location,Level level)
        {
            // The temporary database is built before the load check, so both branches below delete
            // it again.
            CreateTempDatabase(ref shunt);

            if (BelviLixLoaded)
            {
                // A saved position is only used when both location and level are present; anything
                // else falls back to placing through CInstanceCreator.
                if (location != null && level != null)
                {
                    ProductToBelviLix(shunt, location, level);
                }
                else
                {
                    ProductToBelviLix(shunt);
                }
            }
            else
            {
                qpdManager.DeleteDB(shunt.QpdFileName);
                throw new Exception( "BelviLix is not loaded. Open BelviLix project and try again.");
            }

            // When ProductToBelviLix throws, it deletes the database itself before rethrowing, so
            // this line is reached only after a normal return.
            qpdManager.DeleteDB(shunt.QpdFileName);
        }

        private Models.Shunt.Shunt CreateShunt(Element shuntFamilyInstance)
        {
            // These empty parts are the fallback when the element carries no stored XML.
            var shunt = new Models.Shunt.Shunt
            {
                PrimCircuit = new PrimaryCircuit(),
                SecCircuit  = new SecondaryCircuit(),
                CValve      = new ControlValve(),
                BValve      = new BalancingValve()
            };

            // GetXmlData shows a message and returns an empty string when nothing is stored, which
            // keeps the defaults above.
            var shuntXml = GetXmlData(shuntFamilyInstance);
            if (!string.IsNullOrEmpty(shuntXml))
            {
                shunt = XmlSerializeUtils.DeserializeObject<Models.Shunt.Shunt>(shuntXml);
            }

            shunt.Handle = shuntFamilyInstance.UniqueId;
            // System ids are read from the instance's connectors, so they replace any ids that
            // came from the stored XML.
            GetSystemIdsForShunt(ref shunt, shuntFamilyInstance);

            // Primary circuit
            shunt.PrimCircuit.Flow_ls            = shuntFamilyInstance.GetPrimaryFlow(out var hasValue); // Bof.flow_ls
            shunt.PrimCircuit.DrivingPressure_Pa = shuntFamilyInstance.GetPrimaryDrivingPressure(out _);

            // Secondary circuit
            shunt.SecCircuit.Flow_ls        = shuntFamilyInstance.GetSecondaryFlow(out _);
            shunt.SecCircuit.PressureDrop_pa= shuntFamilyInstance.GetSecondaryPressureDrop(out _);
            // The secondary TempReturn field holds the given temperature difference rather than a
            // temperature; UpdateShuntData later turns it into a return temperature.
            shunt.SecCircuit.TempReturn     = shuntFamilyInstance.GetGivenTemperatureDifference(out _).ToString(CultureInfo.InvariantCulture);

            if (shuntFamilyInstance is FamilyInstance)
            {
                var configuration          = shuntFamilyInstance.GetValveConfiguration(out _);   // Bof.valve_ty
                // A stored configuration of 0 is read as type 3, the reverse of SetTypeParams,
                // which writes type 3 as 0. Example: parameter 0 gives Type 3, which is written
                // back as 0.
                shunt.CValve.Type          = configuration == 0 ? 3 : configuration;
                
                shunt.CValve.Position      = (short)shuntFamilyInstance.GetControlValveLocation(out _); // Bof.pos_code
            }

            // Types other than 1, 2 and 3 read no valve values, leaving those from the XML or the
            // defaults.
            switch (shunt.CValve.Type)
            {
                case 1:
                    GetInstanceParamsForAdjustableControlValveShunt(shuntFamilyInstance, ref shunt);
                    break;
                case 2:
                    GetInstanceParamsForPressureIndependentControlValveShunt(shuntFamilyInstance, ref shunt);
                    break;
                case 3:
                    GetInstanceParamsForControlAndBalancingValveShunt(shuntFamilyInstance, ref shunt);
                    break;
            }

            return shunt;
        }

        /// <summary>
        /// Fills temperatures only when T is a PipeCircuitData. With two ids, the supply comes from
        /// supplySystems and the return from returnSystems, each using Temp1. With any other count,
        /// a single supply system gives Temp1 as supply and Temp2 as return, and SystemId2 is set
        /// to "0". An empty id list throws on systemIds[0].
        /// </summary>
        private T ReadCircuitDataFromSystem<T>(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems, IReadOnlyList<string> systemIds) where T : class, new()
        {
            var circuitData = new T();
            var cultureInfo = CultureInfo.InvariantCulture;
            if (systemIds.Count == 2)
            {
                // Get supply and return systems from lists by ID found in pipes connected to shunt
                var supplySystem = supplySystems.Find(system => system.ID == systemIds[0]);
                var returnSystem = returnSystems.Find(system => system.ID == systemIds[1]);

                if (circuitData is PipeCircuitData data && supplySystem != null && returnSystem != null)
                {
                    data.SystemId1 = supplySystem.ID;
                    data.SystemId2 = returnSystem.ID;
                    data.TempSupply = supplySystem.Temp1.ToString(cultureInfo);
                    data.TempReturn = returnSystem.Temp1.ToString(cultureInfo);
                }
            }
            else
            {
                // Get supply system from list by ID found in pipes connected to shunt
                var supplySystem = supplySystems.Find(system => system.ID == systemIds[0]);

                if (circuitData is PipeCircuitData data1 && supplySystem != null)
                {
                    data1.SystemId1  = supplySystem.ID;
                    data1.SystemId2  = "0";
                    data1.TempSupply = supplySystem.Temp1.ToString(cultureInfo);
                    data1.TempReturn = supplySystem.Temp2.ToString(cultureInfo);
                }
            }

            return circuitData;
        }

        /// <summary>
        /// The ref parameter lets the manager fill the shunt, including the memory stream that
        /// CreateFamily later passes as SourceQb; the database is closed before the family is
        /// built.
        /// </summary>
        private void CreateTempDatabase(ref Models.Shunt.Shunt shunt)
        {
            // A new manager on every call keeps state from an earlier insert from being reused.
            qpdManager = new QPDManager();
            qpdManager.OpenTempDb(ref shunt);
            qpdManager.CreateShuntRecords(shunt);
            qpdManager.GetDatabaseStream(ref shunt);
            qpdManager.CloseDB();
        }

        private void ProductToBelviLix(Models.Shunt.Shunt product)
        {
            using (var tg = new TransactionGroup(revitDoc.Document, "Insert " + product.ProductCode))
            {
                tg.Start();

                // The progress form runs its own modal loop on a separate thread, so the family
                // build on the Revit thread does not wait for it to close.
                var progressThread = new Thread(() =>
                {
                    var progressBar = new PluginProgressBarForm();
                    progressBar.ShowDialog();
                });

                try
                {
                    // Assigning the field rather than a local lets CreateFamily roll back this
                    // same transaction on failure.
                    using (transaction = new Transaction(revitDoc.Document, "Create family symbol"))
                    {
                        transaction.Start();
                        rfaName = product.ProductID;
                        newRfaName = RevitUtils.RenameRfa(revitDoc, rfaName, partClassId);
                        // The progress thread starts only after the transaction and the file
                        // rename, right before the longest step.
                        progressThread.Start();
                        // A failed creation ends here without an exception, unlike the located
                        // overload, which throws; CreateFamily has already rolled back the
                        // transaction.
                        if (CreateFamily(product))
                        {
                            // The family symbol is committed before placement, so instances are
                            // placed after the symbol is stored in the document.
                            transaction.Commit();
                            progressThread.Abort();

                            var creator = new CInstanceCreator(RevitApp, revitDoc, familySymbol);
                            var elements = creator.placeInstances(true);
                            // A null result means nothing was placed; no parameters are written,
                            // but the group is still assimilated.
                            if (elements != null)
                            {
                                using (transaction = new Transaction(revitDoc.Document, "Set instance parameters"))
                                {
                                    transaction.Start();
                                    // Parameters and XML are written before the connectors are
                                    // added to piping systems, all in one transaction.
                                    SetParametersForShunts(product, elements);
                                    SetSystemsForShuntPrimary(product, elements);

                                    transaction.Commit();
                                }
                            }
                        }
                        else
                        {
                            progressThread.Abort();
                        }
                    }

                    // Assimilate merges family creation, placement and parameter writing into one
                    // undo entry.
                    tg.Assimilate();
                }
                catch (Exception)
                {
                    if (progressThread.IsAlive)
                    {
                        progressThread.Abort();
                    }

                    // Any exception undoes the whole group, including a committed family symbol,
                    // and is passed on to the caller, which reports it.
                    tg.RollBack();
                    qpdManager.DeleteDB(product.QpdFileName);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates the family, places one instance at the saved point and orientation and writes
        /// its data, all inside one transaction, so there is no separate placement step.
        /// </summary>
        private void ProductToBelviLix(Models.Shunt.Shunt product,RevitFamilyInstanceLocation location, Level level)
        {
            using (var tg = new TransactionGroup(revitDoc.Document, "Insert " + product.ProductCode))
            {
                tg.Start();

                var progressThread = new Thread(() =>
                {
                    var progressBar = new PluginProgressBarForm();
                    progressBar.ShowDialog();
                });

                try
                {
                    //Create new family with same data as before
                    using (transaction = new Transaction(revitDoc.Document, "Create family"))
                    {
                        transaction.Start();
                        rfaName = product.ProductID;
                        newRfaName = RevitUtils.RenameRfa(revitDoc, rfaName, partClassId);
                        progressThread.Start();
                        if (CreateFamily(product))
                        {
                            progressThread.Abort();
                            //Create new family instance 
                            var creationData = new List<FamilyInstanceCreationData>
                            {
                                new FamilyInstanceCreationData(location.Location, familySymbol, level, StructuralType.NonStructural),
                            };
                            // NewFamilyInstances2 returns the ids of the created instances; with
                            // one creation entry, First gives the new instance.
                            var instanceId = revitDoc.Document.Create.NewFamilyInstances2(creationData).First();
                            // The document is regenerated before the new instance is read back and
                            // rotated.
                            revitDoc.Document.Regenerate();
                            if (revitDoc.Document.GetElement(instanceId) is FamilyInstance elem)
                            {
                                //copy the old instance location and rotation to new instance
                                CInstanceCreator.rotateInstance(elem, location.HandOrientation, location.Normal);
                                //copy the old instance data to new instance
                                var element = new List<Element> {elem};
                                SetParametersForShunts(product, element);
                                SetSystemsForShuntPrimary(product, element);
                            }

                            transaction.Commit();
                        }
                        else
                        {
                            // Throwing here sends control to the catch, which rolls back the group
                            // and deletes the temporary database.
                            throw new Exception("Family creation failed.");
                        }
                    }

                    tg.Assimilate();
                }
                catch (Exception)
                {
                    if (progressThread.IsAlive)
                    {
                        progressThread.Abort();
                    }

                    tg.RollBack();
                    qpdManager.DeleteDB(product.QpdFileName);
                    throw;
                }
            }
        }

        /// <summary>
        /// Type parameters are written once through the first element's symbol; instance parameters
        /// and the XML are written on every element, with the XML serialized once and shared.
        /// </summary>
        private void SetParametersForShunts(Models.Shunt.Shunt product, List<Element> elements)
        {
            //Set type parameters only for first element. Needs to be done with transaction.
            if (elements[0] is FamilyInstance familyInstance)
            {
                SetTypeParams(familyInstance.Symbol, product);
            }

            elements.ForEach(delegate (Element e) { SetInstanceParams(e, product); });

            string xmlData = XmlSerializeUtils.SerializeObject(product);
            elements.ForEach(delegate (Element e) { SetXmlData(e, xmlData); });
        }

        private void SetSystemsForShuntPrimary(Models.Shunt.Shunt product, List<Element> elements)
        {
            // The four systems are looked up by the ids stored on the product. Single throws when
            // no piping system has the id, for example for the "0" that ReadCircuitDataFromSystem
            // stores as a missing return id, and the exception reaches the caller's rollback.
            var systemCollecton = new FilteredElementCollector(revitDoc.Document).OfClass(typeof(PipingSystem));
            var priSupplySystem = systemCollecton.Single(system => system.Id.IntegerValue == Convert.ToInt32(((PipeCircuitData)product.PrimCircuit).SystemId1)) as PipingSystem;
            var priReturnSystem = systemCollecton.Single(system => system.Id.IntegerValue == Convert.ToInt32(((PipeCircuitData)product.PrimCircuit).SystemId2)) as PipingSystem;
            var secSupplySystem = systemCollecton.Single(system => system.Id.IntegerValue == Convert.ToInt32(((PipeCircuitData)product.SecCircuit).SystemId1)) as PipingSystem;
            var secReturnSystem = systemCollecton.Single(system => system.Id.IntegerValue == Convert.ToInt32(((PipeCircuitData)product.SecCircuit).SystemId2)) as PipingSystem;

            foreach (var e in elements)
            {
                var familyInstance = e as FamilyInstance;
                if (familyInstance != null && familyInstance.MEPModel.ConnectorManager != null)
                {
                    // Each connector is added to the system that matches both its pipe system type
                    // and its primary or secondary flag; connectors without ConnectorInfo, or with
                    // other system types, are left alone.
                    foreach (Connector connector in familyInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        var connectordata = ConnectorInfo.Get(connector);
                        if (connectordata != null)
                        {
                            // A one-connector set is built because PipingSystem.Add takes a
                            // ConnectorSet.
                            var connectorSet = new ConnectorSet();
                            connectorSet.Insert(connector);

                            switch (connector.PipeSystemType)     // Use pipe system type as it's already defined
                            {
                                case PipeSystemType.SupplyHydronic:
                                    if (connectordata.isPrimaryCircuit)
                                    {
                                        priSupplySystem?.Add(connectorSet);
                                    }
                                    else if (connectordata.isSecondaryCircuit)
                                    {
                                        secSupplySystem?.Add(connectorSet);
                                    }

                                    // continue and break have the same effect here, since nothing
                                    // follows the switch in the loop body.
                                    continue;
                                case PipeSystemType.ReturnHydronic:
                                    if (connectordata.isPrimaryCircuit)
                                    {
                                        priReturnSystem?.Add(connectorSet);
                                    }
                                    else if (connectordata.isSecondaryCircuit)
                                    {
                                        secReturnSystem?.Add(connectorSet);
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Supply connectors set SystemId1 and return connectors set SystemId2; a connector not
        /// flagged as primary goes to the secondary circuit. Only End, Curve and Physical piping
        /// connectors with ConnectorInfo are read.
        /// </summary>
        private void GetSystemIdsForShunt(ref Models.Shunt.Shunt product, Element element)
        {
            #region Transaction
            using (var trRoot = new Transaction(revitDoc.Document, "Get systems"))
            {
                trRoot.Start();
                if (element is FamilyInstance familyInstance && familyInstance.MEPModel.ConnectorManager != null)
                {
                    foreach (Connector connector in familyInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        if ((connector.ConnectorType == ConnectorType.End ||
                             connector.ConnectorType == ConnectorType.Curve ||
                             connector.ConnectorType == ConnectorType.Physical) &&
                            connector.Domain == Domain.DomainPiping)
                        {
                            var connectordata = ConnectorInfo.Get(connector);
                            if (connectordata == null)
                            {
                                continue;
                            }

                            if (connector.PipeSystemType == PipeSystemType.SupplyHydronic)
                            {
                                if (connectordata.isPrimaryCircuit)
                                {
                                    ((PipeCircuitData)product.PrimCircuit).SystemId1 = connector.MEPSystem.Id.ToString();
                                }
                                else
                                {
                                    ((PipeCircuitData)product.SecCircuit).SystemId1 = connector.MEPSystem.Id.ToString();
                                }
                            }
                            else if (connector.PipeSystemType == PipeSystemType.ReturnHydronic)
                            {
                                if (connectordata.isPrimaryCircuit)
                                {
                                    ((PipeCircuitData)product.PrimCircuit).SystemId2 = connector.MEPSystem.Id.ToString();
                                }
                                else
                                {
                                    ((PipeCircuitData)product.SecCircuit).SystemId2 = connector.MEPSystem.Id.ToString();
                                }
                            }
                        }
                    }
                }
                trRoot.Commit();
            }
            #endregion
        }

        /// <summary>
        /// These values are type parameters, so they apply to every instance of the symbol.
        /// Example: Type 3 is written as 0, while 1 and 2 are written unchanged.
        /// </summary>
        private void SetTypeParams(Element element, Models.Shunt.Shunt shunt)
        {
            // 0 is same as 3-way
            element.SetValveConfiguration(shunt.CValve.Type == 3 ? 0 : shunt.CValve.Type);
            element.SetControlValveLocation(shunt.CValve.Position);
        }

        /// <summary>
        /// Order: secondary flow and pressure drop first, then primary values, then the values that
        /// depend on the valve type.
        /// </summary>
        private void SetInstanceParams(Element element, Models.Shunt.Shunt shunt)
        {
            SetInstanceSecondaryCircuitParams(element, shunt);
            SetInstancePrimaryCircuitParams(element, shunt);

            SetInstanceParamsByValveConfig(element, shunt);
        }

        private void SetInstanceSecondaryCircuitParams(Element element, Models.Shunt.Shunt shunt)
        {
            element.SetSecondaryFlow(shunt.SecCircuit.Flow_ls); // Bof.flow_ls
            element.SetSecondaryPressureDrop(shunt.SecCircuit.PressureDrop_pa);
        }

        private void SetInstancePrimaryCircuitParams(Element element, Models.Shunt.Shunt shunt)
        {
            element.SetPrimaryFlow(shunt.PrimCircuit.Flow_ls);
            element.SetPrimaryPressureDrop(shunt.PrimCircuit.DrivingPressure_Pa);
        }

        private void SetInstanceParamsByValveConfig(Element element, Models.Shunt.Shunt shunt)
        {
            // Types 0 and 3 share one branch; any other value writes no valve parameters.
            switch (shunt.CValve.Type)
            {
                case 0: // 3-way shunt
                case 3:
                    SetInstanceParamsForControlAndBalancingValveShunt(element, shunt);
                    break;
                case 1: // 2-way shunt
                    SetInstanceParamsForAdjustableControlValveShunt(element, shunt);
                    break;
                case 2: // PI control valve
                    SetInstanceParamsForPressureIndependentControlValveShunt(element, shunt);
                    break;
            }
        }

        /// <summary>
        /// Writes the control valve KVS and pressure drop. When a balancing valve exists, it also
        /// writes its minimum and maximum Kv, and pressure drops computed from each Kv with the
        /// primary flow, given in kilopascals.
        /// </summary>
        private void SetInstanceParamsForControlAndBalancingValveShunt(Element element, Models.Shunt.Shunt shunt)
        {
            element.SetControlValveKv(shunt.CValve.KVS);
            element.SetControlValvePressureDrop(shunt.CValve.PressureDrop_Pa);

            if (shunt.BValve != null)
            {
                element.SetAdjustableValveKvForMinPressureDrop(shunt.BValve.KvForMinDp);
                var mindp = shunt.BValve.CalcMinPressureDropWithKv(((PipeCircuitData)shunt.PrimCircuit).Flow_ls);
                element.SetAdjustableValveMinPressureDrop(mindp, UnitTypeId.Kilopascals);  // mindp ref to bof/gmin
                element.SetAdjustableValveKvForMaxPressureDrop(shunt.BValve.KvForMaxDp);
                var maxdp = shunt.BValve.CalcMaxPressureDropWithKv(((PipeCircuitData)shunt.PrimCircuit).Flow_ls);
                element.SetAdjustableValveMaxPressureDrop(maxdp, UnitTypeId.Kilopascals);  // maxdp ref to bof/gmax
            }
        }

        private void SetInstanceParamsForAdjustableControlValveShunt(Element element, Models.Shunt.Shunt shunt)
        {
            // For this type, KVSMin and KVSMax of the control valve fill the adjustable-valve Kv
            // slots for minimum and maximum pressure drop.
            element.SetControlValveKv(shunt.CValve.KV);
            element.SetAdjustableValveKvForMinPressureDrop(shunt.CValve.KVSMin);
            element.SetAdjustableValveKvForMaxPressureDrop(shunt.CValve.KVSMax);
        }

        private void SetInstanceParamsForPressureIndependentControlValveShunt(Element element, Models.Shunt.Shunt shunt)
        {
            // The control valve pressure drop is written as 0; only the minimum and maximum
            // differential pressures of the valve are kept.
            element.SetControlValvePressureDrop(0.0);
            element.SetAdjustableValveMinPressureDrop(shunt.CValve.DPMin_Pa);
            element.SetAdjustableValveMaxPressureDrop(shunt.CValve.DPMax_Pa);
        }

        private void GetInstanceParamsForControlAndBalancingValveShunt(Element instance, ref Models.Shunt.Shunt shunt)
        {
            // Reading back covers only the control valve pressure drop and one Kv value;
            // balancing-valve values come only from the stored XML.
            shunt.CValve.PressureDrop_Pa = instance.GetControlValvePressureDrop(out _);
            shunt.CValve.KVS = instance.GetControlValveKv(out _);
        }

        private void GetInstanceParamsForAdjustableControlValveShunt(Element instance, ref Models.Shunt.Shunt shunt)
        {
            shunt.CValve.PressureDrop_Pa = instance.GetControlValvePressureDrop(out _);
            shunt.CValve.KV = instance.GetControlValveKv(out _);
        }

        private void GetInstanceParamsForPressureIndependentControlValveShunt(Element instance, ref Models.Shunt.Shunt shunt)
        {
            shunt.CValve.PressureDrop_Pa = instance.GetControlValvePressureDrop(out _);
        }

        /// <summary>
        /// Builds the family symbol from the shunt's memory stream inside the caller's transaction
        /// and returns false only on a SpecificError result, any other result counting as success.
        /// </summary>
        private bool CreateFamily(Models.Shunt.Shunt shunt)
        {
            var isSuccess = false;
            

            // Family templates are read from a FamilyTemplates folder next to the executing
            // assembly.
            var templatePath = $@"{Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)}\{"FamilyTemplates"}";
            var settings     = new CFamilyCreator(RevitApp, revitDoc.Document, templatePath);
            var td           = new CProductDataSettings
            {
                SourceQb = shunt.QpdMemoryStream,
                ProductID = shunt.ProductID,
                VariantID = shunt.ProductID,
                SizingMode = shunt.SizingMode,
                RfaName = newRfaName
            };

            var md = settings.CreateFamily(td, transaction, ref familySymbol);
            if (md.result == COperationResult.ResultType.SpecificError)
            {
                // After this rollback the caller's transaction is no longer started, so the caller
                // must not commit it; both callers skip the commit on a false result.
                transaction.RollBack();
            }
            else
            {
                isSuccess = true;
            }

            return isSuccess;
        }

        private string GetXmlData(Element element)
        {
            // The XML comes from the element settings schema under the ShuntDimensioningXml key.
            var settings = new ElementSettings(element, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));
            var xmlData  = settings.GetValue(ShuntDimensioningXml);

            if (string.IsNullOrEmpty(xmlData))
            {
                // A missing or empty value shows a message and returns an empty string, so
                // CreateShunt keeps its default parts.
                MessageBox.Show($"Cannot get xml data for shunt");
                return string.Empty;
            }

            return xmlData;
        }
    }
}
