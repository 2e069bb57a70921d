/*
 * Builds a Revit family from a product's data stream, places instances of it in the open project,
 * and fills in offset, airflow, pressure drop, metadata and system membership on them. A
 * constructor stores the product settings in fields that every later step reads. Each public Add
 * method opens a TransactionGroup and starts the shared "Create family" transaction. It then
 * chooses a family name with RenameRfa, builds the family with CreateFamily or
 * CreateFamilyWithAllVariants, commits, and places instances through CreateFamilyInstance or its
 * extra-device form. A modal progress dialog runs on a second thread while the family is built.
 * Most failures come back as a false result with text in statusMsg rather than as an exception.
 */
using System;
using System.Collections.Generic;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Models;
using static BelviLix.Plugins.Models.CustomerData;
using Welvidor.RevitCommonUtils.Geometries;
using BelviLix.Plugins.QPD;
using BelviLix.Plugins.Application.ProgressBar;
using BelviLix.Plugins.McRevClient;
using System.Linq;
using System.IO;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Revit.Properties;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Plumbing;
using Welvidor.RevitAPI.Element;
using Line = Autodesk.Revit.DB.Line;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using System.Threading;
using System.Globalization;
using System.Windows;

namespace BelviLix.Plugins.Revit
{
  /// <summary>
  /// One object holds the settings of one insertion. Fields set by the constructor are read by the
  /// naming, family-building, placing and parameter methods, and the Add methods also overwrite
  /// familySymbol and the transaction field as they run.
  /// </summary>
  public class ProductToRevit
  {
    /// <summary>
    /// Family parameter that HandleDpAndFlowParams creates and links to the flow of every air
    /// connector. ValidateWorkingPoint reads it back from the placed instance.
    /// </summary>
    public const string AirflowParamName = "Flow";

    /// <summary>
    /// Family parameter that HandleDpAndFlowParams adds only when API access is not granted.
    /// ValidateWorkingPoint returns early when the instance has no parameter by this name.
    /// </summary>
    public const string DpParamName = "Ventilation Pressure Drop";

    /// <summary>
    /// Text family parameter that AddAdditionalParameters fills with a resource string when API
    /// access is not granted and the flow or the pressure drop is positive.
    /// </summary>
    public const string FlowWarningName = "Flow WARNING";

    /// <summary>
    /// Family parameter that AddDataConnectionDescriptionParam links to the description of data,
    /// water, fire protection, vent and sanitary connectors.
    /// </summary>
    public const string DataConnectorDesc = "Data Connector Description";

    private string appName;

    private Autodesk.Revit.ApplicationServices.Application app;

    private UIDocument uiDoc;

    /// <summary>
    /// Product code with illegal characters removed. It is the base of every candidate name in
    /// RenameRfa and the name that ValidateRfaFileName checks.
    /// </summary>
    private string rfaName;

    /// <summary>
    /// Name given to the created family. It starts equal to rfaName and gets a four-digit suffix
    /// when RenameRfa finds a clash.
    /// </summary>
    private string newRfaName;

    private string variantId;

    private short sizingMode;

    /// <summary>
    /// Numeric part class derived from the class name. It is compared with the classification id of
    /// each existing family type to decide whether a family with the same name counts as a clash.
    /// </summary>
    private uint partClassId;

    /// <summary>
    /// Product data handed to the family creator as its source. The constructor that takes an
    /// AirDeviceInstance does not set it.
    /// </summary>
    private MemoryStream qpdMemoryStream;

    /// <summary>
    /// Applied by SetInstanceParams to each placed instance whose kept air connectors are all
    /// unconnected.
    /// </summary>
    private float offset;

    /// <summary>
    /// Flow written to each placed instance, passed to AddAdditionalParameters by AddProduct, and
    /// used as the expected value in ValidateWorkingPoint.
    /// </summary>
    private float airFlow;

    /// <summary>
    /// Type returned through the ref argument of the most recent family creator call. With several
    /// variants, it ends up holding the type of the last variant processed.
    /// </summary>
    private FamilySymbol familySymbol;

    /// <summary>
    /// Type of the variant whose Selected value is "1". It is used for placement only when
    /// usesMultipleVariants is true.
    /// </summary>
    private FamilySymbol familySymbolOfSelectedVariant;

    private FamilyInstance mainDeviceInstance;

    /// <summary>
    /// Set only by AddProductWithAllVariants. It switches placement to
    /// familySymbolOfSelectedVariant.
    /// </summary>
    private bool usesMultipleVariants;

    /// <summary>
    /// Shared "Create family" transaction. An Add method starts it, CreateFamily passes it to the
    /// family creator and rolls it back on an unhandled error, and the Add method commits it on
    /// success.
    /// </summary>
    private Transaction transaction;

    /// <summary>
    /// Unique id of the mechanical system that matching HVAC connectors are moved into. An empty
    /// value skips SetSystems entirely.
    /// </summary>
    private string systemId;

    private string qpdClassName;

    /// <summary>
    /// Product data for the insertion. When it is null, AddProduct skips the extra parameters and
    /// SetInstanceParams skips the metadata step.
    /// </summary>
    private AirDevice device;

    /// <summary>
    /// Takes every setting as an argument. sysId defaults to empty and airDevice to null, so
    /// without them no system assignment or device metadata happens.
    /// </summary>
    public ProductToRevit(string appName, Autodesk.Revit.ApplicationServices.Application revitApp, UIDocument revitDoc, string productCodeAll, string variantId, short sizingMode, string qpdClassName, MemoryStream qpdStream, float offset, float airFlow, string sysId = "", AirDevice airDevice = null)
    {
      this.appName = appName;
      this.app = revitApp;
      this.uiDoc = revitDoc;
      rfaName = productCodeAll;
      this.variantId = variantId;
      this.sizingMode = sizingMode;
      partClassId = (uint)QpdUtils.partClassNameToId(qpdClassName);
      this.qpdClassName = qpdClassName;
      qpdMemoryStream = qpdStream;
      this.offset = offset;
      this.airFlow = airFlow;
      // The product code is cleaned before newRfaName is copied from it, so both names start out
      // equal and cleaned.
      StaticUtils.RemoveIllegalRfaCharacters(ref rfaName);
      newRfaName = rfaName;
      systemId = sysId;
      device = airDevice;
    }

    /// <summary>
    /// Reads the product code, variant id, sizing mode, offset, flow and system id from airDevice's
    /// selected variant. airDevice must be non-null, and its selected index must be a valid
    /// position in Variants, or this throws.
    /// </summary>
    public ProductToRevit(string appName, Autodesk.Revit.ApplicationServices.Application revitApp, UIDocument revitDoc, MemoryStream qpdStream, AirDevice airDevice)
    {
      this.appName = appName;
      this.app = revitApp;
      this.uiDoc = revitDoc;
      rfaName = airDevice.GetAirDeviceProductCodeAll();
      variantId = airDevice.GetSelectedVariantId();
      sizingMode = airDevice.SizingMode;
      partClassId = (uint)QpdUtils.partClassNameToId(airDevice.Class);
      qpdClassName = airDevice.Class;
      qpdMemoryStream = qpdStream;
      // Each of these three reads looks up the selected index again; the values are narrowed from
      // the variant's type to float.
      offset = (float)(airDevice.Variants[airDevice.GetSelectedVariantIndex()].Offset);
      airFlow = (float)(airDevice.Variants[airDevice.GetSelectedVariantIndex()].AirFlow);
      StaticUtils.RemoveIllegalRfaCharacters(ref rfaName);
      newRfaName = rfaName;
      systemId = airDevice.Variants[airDevice.GetSelectedVariantIndex()].SystemId;
      device = airDevice;
    }

    /// <summary>
    /// Takes its offset from the Z coordinate of the instance position and its flow and variant
    /// from the instance itself. rfaName, newRfaName and qpdMemoryStream are left unset, while
    /// everything SetInstanceParams, SetSystems and the piping setup read is filled in.
    /// </summary>
    public ProductToRevit(string appName, Autodesk.Revit.ApplicationServices.Application revitApp, UIDocument revitDoc, AirDevice airDevice, AirDeviceInstance instance)
    {
      uiDoc = revitDoc;
      this.appName = appName;
      this.app = revitApp;
      device = airDevice;
      systemId = instance.SystemId;
      offset = (float) instance.Position.Z;
      airFlow = (float)instance.AirFlow;
      variantId = instance.VariantId;
      sizingMode = airDevice.SizingMode;
      partClassId = (uint)QpdUtils.partClassNameToId(airDevice.Class);
      qpdClassName = airDevice.Class;
    }

    /// <summary>
    /// Builds the family in its own transaction without placing anything. Every exception is
    /// swallowed, including the one raised for a false CreateFamily result, so the caller sees
    /// failure only through statusMsg and whatever familySymbol holds after the attempt.
    /// </summary>
    public FamilySymbol GetFamilySymbol(ref string statusMsg)
    {
      using (transaction = new Transaction(uiDoc.Document, "Create family"))
      {
        try
        {
          transaction.Start();
          RenameRfa();
          if (!CreateFamily(ref statusMsg))
          {
            // A false result is turned into an exception so that the same rollback path handles
            // it.
            throw new Exception();
          }
          transaction.Commit();
        }
        catch (Exception)
        {
          // CreateFamily may already have rolled the transaction back itself, so the status is
          // checked before rolling back a second time.
          if (transaction.GetStatus() == TransactionStatus.Started)
          {
            transaction.RollBack();
          }
        }
      }

      return familySymbol;
    }

    /// <summary>
    /// Runs the whole single-variant insertion inside one TransactionGroup. Assimilate merges the
    /// inner transactions into one undo step named after the product. Any exception rolls the whole
    /// group back and the method returns false.
    /// </summary>
    public bool AddProduct(ref string statusMsg)
    {
      bool isProductAdded = false;
      using (TransactionGroup tr = new TransactionGroup(this.uiDoc.Document, "Insert " + rfaName))
      {
        tr.Start();
        transaction = new Transaction(uiDoc.Document, "Create family");
        transaction.Start();

        // The dialog is shown modally on its own thread, so it stays on screen while this thread
        // builds the family. It is aborted once the family exists or when a failure reaches the
        // catch.
        Thread progressBarThread = new Thread(() =>
        {
          PluginProgressBarForm progressBarForm = new PluginProgressBarForm();
          progressBarForm.ShowDialog();
        });

        try
        {
          RenameRfa();
          progressBarThread.Start();
          if (CreateFamily(ref statusMsg))
          {
            // The family is committed into the project before AddAdditionalParameters opens it for
            // editing and loads it back.
            transaction.Commit();
            if (device != null)
            {
              AirDeviceVariant variant = device?.Variants[device.GetSelectedVariantIndex()];

              // Extra parameters are written only for a variant with a positive pressure drop. The
              // flow passed in is the airFlow field, not a value taken from the variant.
              if (variant != null && variant.PressureDrop > 0)
              {
                AddAdditionalParameters(familySymbol.Family, variant.AdditionalProperties, this.airFlow, variant.PressureDrop);
              }
            }

            progressBarThread.Abort();
            // The group is assimilated even when placement returns false. In that case the created
            // family stays in the project and the reason is in statusMsg.
            isProductAdded = CreateFamilyInstance(ref statusMsg);
          }
          else
          {
            // Sending this case to the catch rolls the group back. statusMsg already holds
            // CreateFamily's messages at this point.
            throw new System.Exception();
          }
          tr.Assimilate();
        }
        catch(Exception)
        {
          if (progressBarThread.IsAlive)
          {
            progressBarThread.Abort();
          }
          tr.RollBack();
        }
      }
      return isProductAdded;
    }

    /// <summary>
    /// Follows the AddProduct sequence but creates one type per variant. The variants are taken
    /// from the device field set by the constructor. The pressure drop and additional parameter
    /// step of AddProduct is not run here.
    /// </summary>
    public bool AddProductWithAllVariants(AirDevice device, ref string statusMsg)
    {
      // Must be set before CreateFamilyInstance runs, so that placement uses the selected
      // variant's type.
      this.usesMultipleVariants = true;
      bool isProductAdded = false;
      using (TransactionGroup tr = new TransactionGroup(this.uiDoc.Document, "Insert " + rfaName))
      {
        tr.Start();
        transaction = new Transaction(uiDoc.Document, "Create family");
        transaction.Start();

        Thread progressBarThread = new Thread(() =>
        {
          PluginProgressBarForm progressBarForm = new PluginProgressBarForm();
          progressBarForm.ShowDialog();
        });

        try
        {
          RenameRfa();
          progressBarThread.Start();
          if (CreateFamilyWithAllVariants(ref statusMsg))
          {
            transaction.Commit();
            progressBarThread.Abort();
            isProductAdded = CreateFamilyInstance(ref statusMsg);
          }
          else
          {
            throw new System.Exception();
          }
          tr.Assimilate();
        }
        catch(Exception)
        {
          if (progressBarThread.IsAlive)
          {
            progressBarThread.Abort();
          }
          tr.RollBack();
        }
      }
      return isProductAdded;
    }

    /// <summary>
    /// Builds the main family, then in a separate transaction finds or loads the connection-node
    /// family, then places the main instances with a node attached to each. minId and maxId bound
    /// the main model's port ids that decide where the node goes.
    /// </summary>
    public bool AddProductWithExtraDevice(AirDevice mainDevice, AdditionalVentilationDevice extraDevice, int minId, int maxId, ref string statusMsg)
    {
      bool isProductAdded = false;
      using (TransactionGroup tr = new TransactionGroup(this.uiDoc.Document, "Insert " + rfaName))
      {
        tr.Start();
        transaction = new Transaction(uiDoc.Document, "Create family");
        transaction.Start();

        Thread progressBarThread = new Thread(() =>
        {
          PluginProgressBarForm progressBarForm = new PluginProgressBarForm();
          progressBarForm.ShowDialog();
        });

        try
        {
          RenameRfa();

          Family extraDeviceFamily = null;

          progressBarThread.Start();
          // The progress dialog covers only family creation; it is aborted before the node family
          // is loaded.
          if (CreateFamily(ref statusMsg))
          {
            transaction.Commit();
            progressBarThread.Abort();

            using (Transaction tr2 = new Transaction(uiDoc.Document, "Load from disk"))
            {
              try
              {
                tr2.Start();

                var familyLoaded = LoadExtraDeviceFamilyFromDisk(extraDevice, ref extraDeviceFamily);
                if (!familyLoaded)
                {
                  // The message is set before the throw, so it survives the outer rollback and
                  // reaches the caller.
                  statusMsg = "Could not load connection node rfa.";
                  throw new System.Exception();
                }

                tr2.Commit();
              }
              catch (Exception)
              {
                tr2.RollBack();
                // Rethrowing sends control to the outer catch, which rolls back the group,
                // including the family that was already committed.
                throw;
              }
            }

            isProductAdded = CreateFamilyInstanceWithExtraDevice(mainDevice, extraDevice, extraDeviceFamily, minId, maxId, ref statusMsg);
          }
          else
          {
            throw new System.Exception();
          }
          tr.Assimilate();
        }
        catch(Exception)
        {
          if (progressBarThread.IsAlive)
          {
            progressBarThread.Abort();
          }
          tr.RollBack();
        }
      }
      return isProductAdded;
    }

    /// <summary>
    /// Chooses the connection-node file by class and by D2. A D2 of zero selects the round file and
    /// any other value the rectangular one. For example, class "dExtractType" with D2 of 0 gives
    /// "MC_ConnectionNode_Return_Air_Round.rfa". Any class other than the two listed returns an
    /// empty string.
    /// </summary>
    public string GetExtraDeviceRfaFileName(AdditionalVentilationDevice device)
    {
      string extraDeviceRfaName = "";

      bool isRoundInstance = false;

      if (device.AirDeviceDimData.D2 == 0)
      {
        isRoundInstance = true;
      }

      switch (device.Class)
      {
        case "dSupplyType":
          extraDeviceRfaName = isRoundInstance ? "MC_ConnectionNode_Supply_Air_Round.rfa" : "MC_ConnectionNode_Supply_Air_Rectangular.rfa";
          break;
        case "dExtractType":
          extraDeviceRfaName = isRoundInstance ? "MC_ConnectionNode_Return_Air_Round.rfa" : "MC_ConnectionNode_Return_Air_Rectangular.rfa";
          break;
      }

      return extraDeviceRfaName;
    }

    /// <summary>
    /// Opens the family for editing and, in one family transaction, writes the visible additional
    /// properties, the flow and pressure parameters and the optional data connector description. It
    /// then loads the edited family back into the project. Any exception ends the method silently,
    /// and edits reach the project only through that final LoadFamily call.
    /// </summary>
    public void AddAdditionalParameters(Family family, List<KeyValueItem> additionalProperties, double airflow, double pressureDrop)
    {
      try
      {
        Autodesk.Revit.DB.Document famDoc = this.uiDoc.Document.EditFamily(family);

        using (Transaction tr = new Transaction(famDoc, string.Format("Set additional params for family {0}",
          family.Name)))
        {
          tr.Start();

          if (additionalProperties != null)
          {
            foreach (KeyValueItem item in additionalProperties)
            {
              if (item.Visible)
              {
                // An existing parameter with the item's name is reused. Otherwise a text instance
                // parameter is added with no parameter group.
                FamilyParameter param = famDoc.FamilyManager.get_Parameter(item.Item);

                if(param == null)
                {
                  param = famDoc.FamilyManager.AddParameter(item.Item, BuiltInParameterGroup.INVALID, ParameterType.Text, true);
                }

                // Values are always written as text, and items marked not visible are not written
                // at all.
                famDoc.FamilyManager.Set(param, item.Value);
              }
            }
          }

          // A positive value in either argument triggers both flow and pressure handling. With a
          // pressure drop of 0 and a flow of 50, the pressure parameter is still set, to the
          // converted value of zero, when API access is not granted.
          if (pressureDrop > 0 || airflow > 0)
          {
            HandleDpAndFlowParams(famDoc, airflow, pressureDrop);
            
            if (!McRevApiClient.ApiAccessGranted)
            {
              FamilyParameter flowWarning = famDoc.FamilyManager.get_Parameter(FlowWarningName);
              if (flowWarning == null)
              {
                flowWarning = famDoc.FamilyManager.AddParameter(FlowWarningName, BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW,
                  ParameterType.Text, true);
              }

              famDoc.FamilyManager.Set(flowWarning, Resources.FlowWarning);
            }
          }

          if (device != null)
          {
            // The description comes from the device field's selected variant, and an empty or null
            // description adds nothing.
            string dataConnectorDescription = device.Variants[device.GetSelectedVariantIndex()].DataConnectorDescription;
            
            if (!string.IsNullOrEmpty(dataConnectorDescription))
            {
              AddDataConnectionDescriptionParam(famDoc, dataConnectorDescription);
            }
          }

          tr.Commit();
        }

        // FamilyLoadOptions decides how the reload treats the family that already exists in the
        // project.
        famDoc.LoadFamily(this.uiDoc.Document, new FamilyLoadOptions());
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Copies each property value to the first instance parameter with the same name, and names the
    /// instance lacks are skipped. On any exception a message box is shown and the transaction is
    /// disposed without a commit, so none of the values are kept. A null list ends the same way.
    /// </summary>
    public void UpdateAdditionalParamsToInstance(FamilyInstance instance, List<KeyValueItem> additionalProperties)
    {
      try
      {
        using (Transaction tr = new Transaction(this.uiDoc.Document, "update additional parameters"))
        {   
          tr.Start();
          CElementParameters param = new CElementParameters(instance);
          foreach (KeyValueItem item in additionalProperties)
          {
            IList<Autodesk.Revit.DB.Parameter> paramlist = instance.GetParameters(item.Item);
            if (paramlist.Count > 0)
            {
              paramlist[0].Set(item.Value);
            }
          }
          tr.Commit();
        }
      }
      catch (Exception)
      {
        MessageBox.Show("Failed to update additional instance parameters.", CustomerSpecificData.ApplicationName);
      }
    }

    /// <summary>
    /// Builds the family from the product stream using the FamilyTemplates folder next to the
    /// plugin assembly. Both the product id and the variant id are set to variantId. Only an
    /// unhandled execution error counts as failure: the shared transaction is rolled back and each
    /// message is appended to statusMsg as "objectId: description" on its own line. Every other
    /// result type returns true.
    /// </summary>
    public bool CreateFamily(ref string statusMsg)
    {
      bool familyCreated = false;

      string templatePath = string.Format("{0}\\{1}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "FamilyTemplates");
      var familyCreator = new CFamilyCreator(app, uiDoc.Document, templatePath);

      var productDataSettings = new CProductDataSettings
      {
        SourceQb = qpdMemoryStream,
        ProductID = variantId,
        VariantID = variantId,
        SizingMode = sizingMode,
        RfaName = newRfaName.TrimEnd(' ')
      };

      var result = familyCreator.CreateFamily(productDataSettings, transaction, ref familySymbol);

      if(result.result == COperationResult.ResultType.unhandledExecutionError)
      {
        transaction.RollBack();
        foreach (COperationResultMessage resultMsg in result)
        {
          statusMsg += resultMsg.objectId + ": " + resultMsg.description + System.Environment.NewLine;
        }
      }
      else
      {
        familyCreated = true;
      }

      return familyCreated;
    }

    /// <summary>
    /// Reuses a project family whose name equals the node file name without ".rfa", compared
    /// case-insensitively. Otherwise it loads the file from the ConnectionNodes folder next to the
    /// assembly as a duct terminal. For example, "MC_ConnectionNode_Supply_Air_Round.rfa" matches
    /// an existing family named "mc_connectionnode_supply_air_round". An empty file name makes
    /// Substring throw, and the caller then rolls the insertion back.
    /// </summary>
    public bool LoadExtraDeviceFamilyFromDisk(AdditionalVentilationDevice extraDevice, ref Family additionalDeviceFamily)
    {
      bool familyLoaded = false;
      var additionalDeviceRfaName = GetExtraDeviceRfaFileName(extraDevice);
      var additionalDeviceRfaNameWithoutExtension = additionalDeviceRfaName.Substring(0, additionalDeviceRfaName.Length - ".rfa".Length);
      var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ConnectionNodes" + "\\" + additionalDeviceRfaName;

      var families = new FilteredElementCollector(uiDoc.Document).WherePasses(new ElementClassFilter(typeof(Family))).Cast<Family>().Where(
        delegate (Family family) { return family.Name.ToLower().Equals(additionalDeviceRfaNameWithoutExtension.ToLower()); }).ToList();

      // When several families match, the first one found is used.
      if (families.Any())
      {
        additionalDeviceFamily = families.First();
      }
      else
      {
        additionalDeviceFamily = StaticUtils.loadFamilyFromDisk(uiDoc.Document, BuiltInCategory.OST_DuctTerminal, path);
      }

      if (additionalDeviceFamily != null)
      {
        familyLoaded = true;
      }

      return familyLoaded;
    }

    /// <summary>
    /// Calls the family creator once for each variant of the device field, with the same family
    /// name each time, and stops at the first unhandled error. The type created for the variant
    /// whose Selected value is "1" is remembered for placement. The error check after the loop
    /// looks only at the last result, which after a break is the failing one. With no variants the
    /// result stays null, and reading it throws into the caller's catch.
    /// </summary>
    public bool CreateFamilyWithAllVariants(ref string statusMsg)
    {
      bool familyCreated = false;

      string templatePath = string.Format("{0}\\{1}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "FamilyTemplates");
      var familyCreator = new CFamilyCreator(app, uiDoc.Document, templatePath);

      COperationResult result = null;
      foreach (AirDeviceVariant variant in device.Variants)
      {
        var productDataSettings = new CProductDataSettings
        {
          SourceQb = qpdMemoryStream,
          ProductID = variant.ID,
          VariantID = variant.ID,
          SizingMode = sizingMode,
          RfaName = newRfaName.TrimEnd(' ')
        };

        result = familyCreator.CreateFamily(productDataSettings, transaction, ref familySymbol);

        if (result.result == COperationResult.ResultType.unhandledExecutionError)
          break;
        if (variant.Selected.Equals("1"))
          familySymbolOfSelectedVariant = familySymbol;
      }

      if (result.result == COperationResult.ResultType.unhandledExecutionError)
      {
        transaction.RollBack();
        foreach (COperationResultMessage resultMsg in result)
        {
          statusMsg += resultMsg.objectId + ": " + resultMsg.description + System.Environment.NewLine;
        }
      }
      else
      {
        familyCreated = true;
      }

      return familyCreated;
    }

    /// <summary>
    /// For each family instance, sorts its HVAC connectors, sets offset and flow, and for two or
    /// more HVAC connectors sets the fitting loss method and checks the working point. Beam devices
    /// also get pipe flows and powers, and the serialized device is then stored as family metadata.
    /// Elements that are not family instances are skipped. Any failure throws out of the method
    /// with the transaction uncommitted, so no instance keeps its values.
    /// </summary>
    public void SetInstanceParams(List<Element> instances, AirDevice device, ClimateBeamInstance beamInst = null)
    {
      using (Transaction transaction = new Transaction(uiDoc.Document, "Set instance parameters"))
      {
        transaction.Start();
        foreach (var instance in instances.Where(e => e is FamilyInstance).Cast<FamilyInstance>())
        {
          if (instance != null)
          {
            // ductsystemsCount counts every HVAC connector. The connectors list keeps only those
            // in an undefined, exhaust, supply or return system.
            int ductsystemsCount = 0;
            List<Connector> connectors = new List<Connector>();
            foreach (Connector lookupConnector in instance.MEPModel.ConnectorManager.Connectors)
            {
              if (lookupConnector.Domain == Domain.DomainHvac)
              {
                ductsystemsCount++;
                if (lookupConnector.DuctSystemType == DuctSystemType.UndefinedSystemType || lookupConnector.DuctSystemType == DuctSystemType.ExhaustAir ||
                    lookupConnector.DuctSystemType == DuctSystemType.SupplyAir || lookupConnector.DuctSystemType == DuctSystemType.ReturnAir)
                {
                  connectors.Add(lookupConnector);
                }
              }
            }

            // This condition guards only the SetOffset check below. Instances with any kept
            // connector already connected keep their offset. An empty connectors list passes,
            // because TrueForAll returns true for an empty list.
            if (connectors.TrueForAll(c => c.IsConnected != true))
            if (!instance.SetOffset(offset))
            {
              throw new Exception();
            }
            
            // An instance with no HVAC connector at all throws, which abandons the values set on
            // every instance in this call.
            if (ductsystemsCount > 0)
            {
              if (!instance.SetAirFlow(airFlow))
              {
                throw new Exception();
              }

              if (ductsystemsCount >= 2)
              {
                // The fourth entry of the pressure-drop service's loss methods is applied by its
                // id. A list with fewer than four entries throws.
                var lossMethods = RevitUtils.GetLossMethods(Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices.DuctFittingAndAccessoryPressureDropService);
                if (!instance.SetDuctFittingLossMethod(lossMethods[3].id.ToString()))
                {
                  throw new Exception();
                }

                // The working point is checked only when every kept connector is connected, so an
                // unconnected device never triggers the flow warning.
                if (connectors.TrueForAll(c => c.IsConnected == true))
                {
                  ValidateWorkingPoint(instance);
                }
              }
            }
            else
            {
              throw new Exception();
            }

            // Without a beam instance, pipe values come from the device's variant. With one, they
            // come from the instance's own systems and powers.
            if (device != null && device.Class.Equals("CoolingBeamType"))
            {
              if (beamInst == null)
              {
                HandlePowerAndPipeFlowParams(instance, device);
              }
              else
              {
                HandlePowerAndPipeFlowParams(instance, beamInst);
              }
            }
          }
          else
          {
            throw new Exception();
          }

          if (device != null)
          {
            // Classes not listed leave metaData as string.Empty, and that value is still written
            // to the family.
            string metaData = string.Empty;
            switch (device.Class)
            {
              case "dSupplyType":
              case "dExtractType":
              case "dExhaustType":
              case "dOutdoorType":
                metaData = device.SerializeObject();
                break;
              case "dFlowDamperType":
                // The cast picks the SerializeObject of the derived type. A device whose runtime
                // type does not match its class throws here.
                metaData = ((FlowDamper)device).SerializeObject();
                break;
              case "dFireDamperType":
                metaData = ((FireDamper)device).SerializeObject();
                break;
              case "dSilencerType":
                metaData = ((Silencer)device).SerializeObject();
                break;
              case "CoolingBeamType":
                metaData = ((ClimateBeam)device).SerializeObject();
                break;
            }

            // Metadata is stored on the family rather than the instance, so every instance of the
            // family shares it. It is rewritten once per instance in the loop.
            RevitUtils.SetElementMetaData(instance.Symbol.Family, CustomerSpecificData.XRecordVariableName, metaData);

            // The variant is looked up by the variantId field, not by the selected index. An id
            // missing from the device makes this line throw.
            string productAdditionalParams = ((device.GetVariantById(variantId))).AdditionalProperties.SerializeObject();
            string additionalParamsRecordName = RevitUtils.GetElementDataKeyForAdditionalParams();
            RevitUtils.SetElementMetaData(instance.Symbol.Family, additionalParamsRecordName, productAdditionalParams);
          }
        }

        transaction.Commit();
      }
    }

    /// <summary>
    /// Writes the serialized extra device to the node family's metadata once for each instance.
    /// Classes other than the four listed store an empty string.
    /// </summary>
    public void SetExtraDeviceInstanceParams(List<FamilyInstance> instances, AdditionalVentilationDevice device)
    {
      using (Transaction transaction = new Transaction(uiDoc.Document, "Set instance parameters"))
      {
        transaction.Start();
        foreach (var instance in instances)
        {
          if (device != null)
          {
            string metaData = string.Empty;
            switch (device.Class)
            {
              case "dSupplyType":
              case "dExtractType":
              case "dExhaustType":
              case "dOutdoorType":
                metaData = device.SerializeObject();
                break;
            }

            RevitUtils.SetElementMetaData(instance.Symbol.Family, CustomerSpecificData.XRecordVariableName, metaData);
          }
        }

        transaction.Commit();
      }
    }

    /// <summary>
    /// Makes sure the flow parameter exists, and the pressure-drop parameter too when API access is
    /// not granted. It links them to every air connector of the family and then writes both values
    /// converted from L/s and Pa into internal units. A connector with any other classification is
    /// left unlinked.
    /// </summary>
    private void HandleDpAndFlowParams(Autodesk.Revit.DB.Document familyDocument, double airflow, double pressureDrop)
    {
      FamilyParameter dpParam = familyDocument.FamilyManager.get_Parameter(ProductToRevit.DpParamName);
      FamilyParameter airflowParam = familyDocument.FamilyManager.get_Parameter(ProductToRevit.AirflowParamName);

      if (!McRevApiClient.ApiAccessGranted)
      {
        if (dpParam == null)
        {
          dpParam = familyDocument.FamilyManager.AddParameter(ProductToRevit.DpParamName, BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW,
            ParameterType.HVACPressure, true);
        }
      }

      // The flow parameter is created whatever the access state, so the flow link and value are
      // written in every case.
      if (airflowParam == null)
      {
        airflowParam = familyDocument.FamilyManager.AddParameter(ProductToRevit.AirflowParamName, BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW,
          ParameterType.HVACAirflow, true);
      }

      foreach (ConnectorElement item in ElementIter.Elements(familyDocument, BuiltInCategory.OST_ConnectorElem))
      {
        if (item.SystemClassification == MEPSystemClassification.SupplyAir ||
            item.SystemClassification == MEPSystemClassification.ExhaustAir ||
            item.SystemClassification == MEPSystemClassification.ReturnAir ||
            item.SystemClassification == MEPSystemClassification.OtherAir ||
            item.SystemClassification == MEPSystemClassification.UndefinedSystemClassification)
        {
          // The flow configuration value is set on each matched connector before its parameters
          // are linked.
          item.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_CONFIGURATION_PARAM).Set(4);

          if (!McRevApiClient.ApiAccessGranted)
          {
            var loss = item.get_Parameter(BuiltInParameter.RBS_DUCT_VELOCITY_PRESSUE_DROP);
            // The pressure link is made only when API access is not granted, which is the only
            // case in which dpParam is created above.
            familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(loss, dpParam);
          }

          var airFlow = item.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM);
          familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(airFlow, airflowParam);
        }
      }

      if (!McRevApiClient.ApiAccessGranted)
      {
        double pressureDropFt = UnitUtils.ConvertToInternalUnits(pressureDrop, UnitTypeId.Pascals);
        familyDocument.FamilyManager.Set(dpParam, pressureDropFt);
      }

      var airflowFt = UnitUtils.ConvertToInternalUnits(airflow, UnitTypeId.LitersPerSecond);
      familyDocument.FamilyManager.Set(airflowParam, airflowFt);
    }

    /// <summary>
    /// Ignores the airDevice argument and reads the device field's variant by variantId. A missing
    /// or non-beam variant throws. Each pipe flow is computed only when both the supply and the
    /// return system exist, and otherwise stays 0. Both powers are written in every case.
    /// </summary>
    private void HandlePowerAndPipeFlowParams(FamilyInstance familyInstance, AirDevice airDevice)
    {
      ClimateBeamVariant beamVariant = (ClimateBeamVariant)device?.GetVariantById(variantId);

      double pipeCoolingFlow = 0;
      double pipeHeatingFlow = 0;

      if (beamVariant.CoolingSystem != null && beamVariant.CoolingRetSystem != null)
      {
        var density = beamVariant.CoolingSystem.FluidDensity;
        pipeCoolingFlow = CalculateFlowFromPowerAndTemperaturesForWaterSystem(beamVariant.CoolingPower,
          density, beamVariant.CoolingSystem.Temp1, beamVariant.CoolingRetSystem.Temp1);
      }
      
      if (beamVariant.HeatingSystem != null && beamVariant.HeatingRetSystem != null)
      {
        var density = beamVariant.HeatingSystem.FluidDensity;
        pipeHeatingFlow = CalculateFlowFromPowerAndTemperaturesForWaterSystem(beamVariant.HeatingPower,
          density, beamVariant.HeatingSystem.Temp1, beamVariant.HeatingRetSystem.Temp1);
      }

      familyInstance.SetPipingCoolingFlow(pipeCoolingFlow);
      familyInstance.SetPipingHeatingFlow(pipeHeatingFlow);
      familyInstance.SetPipingCoolingPower(beamVariant.CoolingPower);
      familyInstance.SetPipingHeatingPower(beamVariant.HeatingPower);
    }

    /// <summary>
    /// Does the same as the variant-based overload, but with the systems and powers stored on the
    /// placed beam instance.
    /// </summary>
    private void HandlePowerAndPipeFlowParams(FamilyInstance familyInstance, ClimateBeamInstance beamInst)
    {
      double pipeCoolingFlow = 0;
      double pipeHeatingFlow = 0;

      if (beamInst.CoolingSystem != null && beamInst.CoolinRetSystem != null)
      {
        var density = beamInst.CoolingSystem.FluidDensity;
        pipeCoolingFlow = CalculateFlowFromPowerAndTemperaturesForWaterSystem(beamInst.CoolingPower,
          density, beamInst.CoolingSystem.Temp1, beamInst.CoolinRetSystem.Temp1);
      }
      
      if (beamInst.HeatingSystem != null && beamInst.HeatingRetSystem != null)
      {
        var density = beamInst.HeatingSystem.FluidDensity;
        pipeHeatingFlow = CalculateFlowFromPowerAndTemperaturesForWaterSystem(beamInst.HeatingPower,
          density, beamInst.HeatingSystem.Temp1, beamInst.HeatingRetSystem.Temp1);
      }
      
      familyInstance.SetPipingCoolingFlow(pipeCoolingFlow);
      familyInstance.SetPipingHeatingFlow(pipeHeatingFlow);
      familyInstance.SetPipingCoolingPower(beamInst.CoolingPower);
      familyInstance.SetPipingHeatingPower(beamInst.HeatingPower);
    }

    /// <summary>
    /// Creates the description parameter in the data group if missing, links it to the description
    /// of every connector with a data, water, fire protection, vent or sanitary classification, and
    /// sets its value. Air connectors are not linked.
    /// </summary>
    public void AddDataConnectionDescriptionParam(Autodesk.Revit.DB.Document familyDocument, string description)
    {
      FamilyParameter dataConnectorDescriptionParam = familyDocument.FamilyManager.get_Parameter(ProductToRevit.DataConnectorDesc);
      if (dataConnectorDescriptionParam == null)
      {
        dataConnectorDescriptionParam = familyDocument.FamilyManager.AddParameter(ProductToRevit.DataConnectorDesc, BuiltInParameterGroup.PG_DATA,
          ParameterType.Text, true);
      }

      foreach (ConnectorElement item in ElementIter.Elements(familyDocument, BuiltInCategory.OST_ConnectorElem))
      {
        if (item.SystemClassification == MEPSystemClassification.DataCircuit ||
            item.SystemClassification == MEPSystemClassification.FireProtectWet ||
            item.SystemClassification == MEPSystemClassification.DomesticHotWater ||
            item.SystemClassification == MEPSystemClassification.DomesticColdWater ||
            item.SystemClassification == MEPSystemClassification.FireProtectDry ||
            item.SystemClassification == MEPSystemClassification.Vent ||
            item.SystemClassification == MEPSystemClassification.Sanitary)
        {
          var connectorDef = item.get_Parameter(BuiltInParameter.CONNECTOR_DESCRIPTION);
          familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(connectorDef, dataConnectorDescriptionParam);
        }
      }

      familyDocument.FamilyManager.Set(dataConnectorDescriptionParam, description);
    }

    /// <summary>
    /// Compares the flow read back from the instance with the airFlow field after rounding both to
    /// whole L/s, and shows a warning when they differ. The check is skipped when the pressure-drop
    /// parameter is absent, when it is zero or below, or when no flow parameter is found.
    /// Math.Round rounds halves to even: instance 100.5 gives 100 and field 99.6 gives 100, so no
    /// warning is shown.
    /// </summary>
    private void ValidateWorkingPoint(Element instance)
    {
      bool foundPressureLoss;
      double pressureLoss = instance.GetNamedParameter(DpParamName, out foundPressureLoss, UnitTypeId.Pascals);
      if (!foundPressureLoss)
        return;

      bool foundFlow;
      double airFlowFromInstance = instance.GetNamedParameter(AirflowParamName, out foundFlow, UnitTypeId.LitersPerSecond);
      if ((pressureLoss > 0.0) && foundFlow)
      {
        int airFlowInt = (int) Math.Round(airFlowFromInstance, 0);
        int expectedFlowInt = (int) Math.Round(airFlow, 0);
        if (airFlowInt != expectedFlowInt)
        {
          MessageBox.Show(Resources.WorkingPointWarning, Resources.WarningText, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
        }
      }
    }

    /// <summary>
    /// Places instances of the chosen type and then sets their parameters, system and beam piping.
    /// It returns true whenever familySymbol is set, even when placement returns null. Exceptions
    /// are caught and reported only as "Family instance creation failed.".
    /// </summary>
    private bool CreateFamilyInstance(ref string statusMsg)
    {
      bool familyInstanceCreated = false;
      try
      {
        if (familySymbol != null)
        {
          List<Element> placeInstances = (usesMultipleVariants 
                        ? new CInstanceCreator(app, uiDoc, familySymbolOfSelectedVariant) 
                        : new CInstanceCreator(app, uiDoc, familySymbol)).placeInstances();

          if (placeInstances != null)
          {
            SetInstanceParams(placeInstances, device);

            // Supply and outdoor classes use inward connectors in a supply system, extract and
            // exhaust classes outward ones in a return system, and beams are treated like supply.
            // Other classes keep bidirectional and undefined, so only connectors with exactly
            // those values are moved.
            if (!string.IsNullOrEmpty(systemId))
            {
              FlowDirectionType flowDirectionType = FlowDirectionType.Bidirectional;
              DuctSystemType sysType = DuctSystemType.UndefinedSystemType;
              switch (this.qpdClassName)
              {
                case "dExtractType":
                case "dExhaustType":
                  flowDirectionType = FlowDirectionType.Out;
                  sysType = DuctSystemType.ReturnAir;
                  break;
                case "dSupplyType":
                case "dOutdoorType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
                case "CoolingBeamType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
              }

              this.SetSystems(placeInstances, sysType, flowDirectionType);
            }

            if (this.qpdClassName == "CoolingBeamType")
            {
              // The device field must be a ClimateBeam here, or the cast throws into the catch.
              SetClimateBeamPipingSystems(placeInstances, (ClimateBeam) device);
            }
          }
          familyInstanceCreated = true;
        }
        else
        {
          statusMsg = "Family symbol is null.";
        }
      }
      catch (Exception)
      {
        statusMsg = "Family instance creation failed.";
      }

      return familyInstanceCreated;
    }

    /// <summary>
    /// Places the main instances and, for each one, a connection node at a port of the device
    /// model. Each node is turned to face the port and grouped with its device in an assembly. Then
    /// the parameters and systems of the devices and of the nodes are set. Failures in the node
    /// steps only overwrite statusMsg, and the loop goes on to the next device.
    /// </summary>
    private bool CreateFamilyInstanceWithExtraDevice(AirDevice mainDevice, AdditionalVentilationDevice extraDevice, Family extraDeviceFamily, int minId, int maxId, ref string statusMsg)
    {
      bool familyInstanceCreated = false;
      try
      {
        if (familySymbol != null)
        {
          List<Element> placedInstances = (usesMultipleVariants ? new CInstanceCreator(app, uiDoc, familySymbolOfSelectedVariant) : new CInstanceCreator(app, uiDoc, familySymbol)).placeInstances();

          var variantIndex = mainDevice.GetSelectedVariantIndex();
          var geometryParams = mainDevice.Variants[variantIndex].GeometryModelParams;
          List<ConnectionPort> connectionPorts;

          // The device's model bytes are read with the selected variant's geometry parameters to
          // list its connection ports.
          using (MemoryStream memoryStream = new MemoryStream(mainDevice.QModel))
          {
            QmodelService qmodelService = new QmodelService(memoryStream, geometryParams);
            connectionPorts = qmodelService.GetConnectionPorts();
          }

          BelviLixConnectionStub connStub = new BelviLixConnectionStub();

          foreach (ConnectionPort point in connectionPorts)
          {
            // Only ports whose id lies strictly between minId and maxId are used. When several
            // match, the last one wins. When none match, the stub keeps whatever a new stub holds.
            if (point.ID > minId && point.ID < maxId)
            {
              connStub.Position = point.Position;
              connStub.Direction = point.Direction;
              connStub.Normal = point.Normal;
            }
          }

          var extraDeviceFamilySymbol = extraDeviceFamily.LookupSymbol();
          var newFamilyInstances = new List<FamilyInstance>();
          
          foreach (FamilyInstance deviceInstance in placedInstances)
          {
            var intIds = new List<ElementId>();
            intIds.Add(deviceInstance.Id);

            FamilyInstance additionalFamilyInstance = null;

            using (Transaction tr2 = new Transaction(uiDoc.Document, "Add connection"))
            {
              tr2.Start();

              try
              {
                var originLocation = deviceInstance.Location as LocationPoint;
                var origin = originLocation.Point;

                // The port position is in millimetres relative to the device. It is converted to
                // internal units and added to the device origin without applying the device's
                // rotation, which is applied separately below.
                var position = new XYZ(UnitUtils.ConvertToInternalUnits(connStub.Position.X, UnitTypeId.Millimeters),
                  UnitUtils.ConvertToInternalUnits(connStub.Position.Y, UnitTypeId.Millimeters),
                  UnitUtils.ConvertToInternalUnits(connStub.Position.Z, UnitTypeId.Millimeters));
                var endPoint = new XYZ(origin.X + position.X, origin.Y + position.Y, origin.Z + position.Z);
                var instanceLocation = new RevitFamilyInstanceLocation(origin, deviceInstance.FacingOrientation, deviceInstance.HandOrientation);
                var level = uiDoc.Document.GetElement(deviceInstance.LevelId) as Level;

                // The node is placed on the device's level. Its id joins the device id in intIds
                // so both go into the same assembly.
                additionalFamilyInstance = uiDoc.Document.NewFamilyInstance(endPoint, extraDeviceFamilySymbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                intIds.Add(additionalFamilyInstance.Id);
                newFamilyInstances.Add(additionalFamilyInstance);
                tr2.Commit();
              }
              catch
              {
                tr2.RollBack();
                statusMsg = "Extra connection creation failed.";
              }
            }

            if (additionalFamilyInstance != null)
            {
              var rotationElement = (deviceInstance.Location as LocationPoint);
              var rotationOriginalPoint = rotationElement.Point;

              using (Transaction tr3 = new Transaction(uiDoc.Document, "Rotate extra connection"))
              {
                try
                {
                  tr3.Start();
                  // The node, which faces -X, is first turned counter-clockwise in plan from -X to the
                  // port direction. It is then rotated about the device origin by the device's own
                  // rotation.
                  var angle = (XYZ.BasisX * -1).AngleOnPlaneTo(connStub.Direction.ToXYZ(), XYZ.BasisZ);

                  // For example, a port direction of +Y gives an angle of 3π/2 from -X, and a port
                  // direction of +X gives π.
                  CInstanceCreator.rotateInstance(additionalFamilyInstance, XYZ.BasisZ, angle);

                  var line = Line.CreateUnbound(new XYZ(rotationOriginalPoint.X, rotationOriginalPoint.Y, rotationOriginalPoint.Z), XYZ.BasisZ);
                  ElementTransformUtils.RotateElement(additionalFamilyInstance.Document, additionalFamilyInstance.Id, line, rotationElement.Rotation);
                  tr3.Commit();
                }
                catch (Exception)
                {
                  tr3.RollBack();
                  statusMsg = "Rotation failed.";
                }
              }

              // Only supply and extract nodes get a specific direction and system. Other classes
              // keep bidirectional and undefined, and these values only filter which connectors
              // receive flow.
              FlowDirectionType flowDirectionType = FlowDirectionType.Bidirectional;
              DuctSystemType sysType = DuctSystemType.UndefinedSystemType;
              switch (extraDevice.Class)
              {
                case "dExtractType":
                  flowDirectionType = FlowDirectionType.Out;
                  sysType = DuctSystemType.ReturnAir;
                  break;
                case "dSupplyType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
              }

              // A false result here only sets the message; the assembly is still created.
              bool containsFlowData = this.SetExtraDeviceInstanceFlowAndSystem(additionalFamilyInstance, flowDirectionType, sysType, extraDevice);
              if (!containsFlowData)
              {
                statusMsg = "Extra connection flow setting failed.";
              }

              using (Transaction tr4 = new Transaction(uiDoc.Document, "Create assembly"))
              {
                try
                {
                  tr4.Start();
                  // The device is first in intIds, so the assembly takes the device's category.
                  var firstInstance = this.uiDoc.Document.GetElement(intIds.First());
                  var category = firstInstance.Category.Id;
                  AssemblyInstance.Create(uiDoc.Document, intIds, category);
                  tr4.Commit();
                }
                catch (Exception)
                {
                  tr4.RollBack();
                  statusMsg = "Assembly creation failed.";
                }
              }
            }
          }

          if (placedInstances != null)
          {
            // Device parameters are set only after all nodes are placed and assembled. A throw
            // here skips the node parameters and systems below.
            SetInstanceParams(placedInstances, device);

            if (!string.IsNullOrEmpty(systemId))
            {
              FlowDirectionType flowDirectionType = FlowDirectionType.Bidirectional;
              DuctSystemType sysType = DuctSystemType.UndefinedSystemType;
              switch (this.qpdClassName)
              {
                case "dExtractType":
                case "dExhaustType":
                  flowDirectionType = FlowDirectionType.Out;
                  sysType = DuctSystemType.ReturnAir;
                  break;
                case "dSupplyType":
                case "dOutdoorType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
                case "CoolingBeamType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
              }

              this.SetSystems(placedInstances, sysType, flowDirectionType);
            }

            if (this.qpdClassName == "CoolingBeamType")
            {
              SetClimateBeamPipingSystems(placedInstances, (ClimateBeam)mainDevice);
            }
          }

          // The node systems use the main product's class rather than the node's class, so a
          // supply product moves the inward supply connectors of its nodes into the same system.
          if (newFamilyInstances != null)
          {
            SetExtraDeviceInstanceParams(newFamilyInstances, extraDevice);

            if (!string.IsNullOrEmpty(systemId))
            {
              FlowDirectionType flowDirectionType = FlowDirectionType.Bidirectional;
              DuctSystemType sysType = DuctSystemType.UndefinedSystemType;
              switch (this.qpdClassName)
              {
                case "dExtractType":
                case "dExhaustType":
                  flowDirectionType = FlowDirectionType.Out;
                  sysType = DuctSystemType.ReturnAir;
                  break;
                case "dSupplyType":
                case "dOutdoorType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
                case "CoolingBeamType":
                  flowDirectionType = FlowDirectionType.In;
                  sysType = DuctSystemType.SupplyAir;
                  break;
              }

              List<Element> newInstances = new List<Element>();

              foreach (var newInstance in newFamilyInstances)
              {
                newInstances.Add(newInstance);
              }
              this.SetSystems(newInstances, sysType, flowDirectionType);
            }
          }
          familyInstanceCreated = true;
        }
        else
        {
          statusMsg = "Family symbol is null.";
        }
      }
      catch (Exception)
      {
        statusMsg = "Family instance creation failed.";
      }

      return familyInstanceCreated;
    }

    /// <summary>
    /// For each family instance, moves every HVAC connector with the given direction and system
    /// type out of its current system and into the system with systemId. An id that matches no
    /// system, or more than one, throws, and the whole transaction is left uncommitted.
    /// </summary>
    public void SetSystems(IEnumerable<Element> instances, DuctSystemType sysType, FlowDirectionType flowDirection)
    {
      using (Transaction tr = new Transaction(this.uiDoc.Document, "Set Systems"))
      {
        tr.Start();
        foreach (var instance in instances.Where(i => i is FamilyInstance).Cast<FamilyInstance>())
        {
          var hvacConnectors = instance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Where(connector =>
              connector.Domain == Domain.DomainHvac &&
              connector.Direction == flowDirection &&
                  connector.DuctSystemType == sysType
          ).ToList();

          hvacConnectors.ForEach(connector =>
          {
            ConnectorSet set = new ConnectorSet();
            set.Insert(connector);

            // The connector is removed from its current system before being added, so it ends in
            // exactly one system.
            if (connector.MEPSystem != null && connector.MEPSystem.UniqueId != String.Empty)
            {
              GetSystem(connector.MEPSystem.UniqueId).Remove(set);
            }

            GetSystem(this.systemId).Add(set);
          });
        }
        tr.Commit();
      }
    }

    /// <summary>
    /// Changes nothing unless the variant has all four systems. The variant is found with the
    /// device field's selected index, applied to the list of climateBeamDevice.
    /// </summary>
    public void SetClimateBeamPipingSystems(IEnumerable<Element> instances, ClimateBeam climateBeamDevice)
    {
      var beamVariant = (climateBeamDevice?.Variants[device.GetSelectedVariantIndex()] as ClimateBeamVariant);

      if (beamVariant == null || beamVariant.HeatingSystem == null || beamVariant.CoolingSystem == null ||
          beamVariant.HeatingRetSystem == null || beamVariant.CoolingRetSystem == null)
      {
        return;
      }

      SetBeamPipeSystems(instances, beamVariant.CoolingSystem?.ID, beamVariant.CoolingRetSystem?.ID, beamVariant.HeatingSystem?.ID, beamVariant.HeatingRetSystem?.ID);
    }

    /// <summary>
    /// Unlike the variant overload, missing systems are not checked here. Their ids pass on as
    /// null.
    /// </summary>
    public void SetClimateBeamPipingSystems(IEnumerable<Element> instances, ClimateBeamInstance inst)
    {
      SetBeamPipeSystems(instances, inst.CoolingSystem?.ID, inst.CoolinRetSystem?.ID, inst.HeatingSystem?.ID, inst.HeatingRetSystem?.ID);
    }

    /// <summary>
    /// Maps each piping connector to one of the four system ids by its description and moves it
    /// into that system. Connectors with any other description are left as they are. A null id
    /// passes the empty-string check, and the lookup then throws, leaving the transaction
    /// uncommitted.
    /// </summary>
    private void SetBeamPipeSystems(IEnumerable<Element> instances, string coolingSysId, string coolingRetSysId,
      string heatSysId, string heatRetSysId)
    {
      using (Transaction tr = new Transaction(this.uiDoc.Document, "Set piping Systems"))
      {
        tr.Start();
        foreach (var instance in instances.Where(i => i is FamilyInstance).Cast<FamilyInstance>())
        {
          var pipingConnectors = instance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Where(connector =>
              connector.Domain == Domain.DomainPiping

          ).ToList();

          pipingConnectors.ForEach(connector =>
          {
            var descr = connector.Description;
            string sysId = string.Empty;
            switch (descr)
            {
              case "331":
                sysId = heatSysId;
                break;
              case "341":
                sysId = coolingSysId;
                break;
              case "361":
                sysId = heatRetSysId;
                break;
              case "371":
                sysId = coolingRetSysId;
                break;
            }

            if (sysId != String.Empty)
            {
              ConnectorSet set = new ConnectorSet();
              set.Insert(connector);

              if (connector.MEPSystem != null && connector.MEPSystem.UniqueId != String.Empty)
              {
                this.GetMepSystem(connector.MEPSystem.UniqueId).Remove(set);
              }

              this.GetMepSystem(sysId).Add(set);
            }
          });
        }
        tr.Commit();
      }
    }

    /// <summary>
    /// Single requires exactly one matching mechanical system, and throws InvalidOperationException
    /// when none or several match.
    /// </summary>
    private MechanicalSystem GetSystem(string sysId)
    {
      return new FilteredElementCollector(this.uiDoc.Document).WherePasses(new ElementClassFilter(typeof(MechanicalSystem))).
        ToElements().Cast<MechanicalSystem>().Single(system => system.UniqueId == sysId);
    }

    /// <summary>
    /// Looks up any MEP system, including piping systems, by unique id, with the same exactly-one
    /// rule as GetSystem.
    /// </summary>
    private MEPSystem GetMepSystem(string sysId)
    {
      return new FilteredElementCollector(this.uiDoc.Document).WherePasses(new ElementClassFilter(typeof(MEPSystem))).
        ToElements().Cast<MEPSystem>().Single(system => system.UniqueId.ToString() == sysId);
    }

    /// <summary>
    /// Keeps rfaName when ValidateRfaFileName accepts it. Otherwise it tries numbered names until
    /// one is unused or belongs to a family with a type of the same class. IsRfaNameUnique really
    /// means "keep searching". For example, "ABC" clashing with another class tries "ABC_0001", and
    /// if no family has that name, "ABC_0001" is used.
    /// </summary>
    private void RenameRfa()
        {
          if (!ValidateRfaFileName())
          {
            bool IsRfaNameUnique = true;
            int renameIterator = 1;
            while (IsRfaNameUnique)
            {
              // Only the first try sees rfaName itself in newRfaName; later tries end in a digit.
              // So for "ABC_" the tries are "ABC_0001", then "ABC__0002", and so on.
              if (newRfaName.Substring(newRfaName.Length - 1) == "_")
              {
                newRfaName = string.Format("{0}{1}", rfaName, renameIterator.ToString("0000"));
              }
              else
              {
                newRfaName = string.Format("{0}_{1}", rfaName, renameIterator.ToString("0000"));
              }
              renameIterator++;

              IEnumerable<Family> families = new FilteredElementCollector(uiDoc.Document)
              .WherePasses(new ElementClassFilter(typeof(Family))).Cast<Family>().Where(
                  family => family.Name.ToLower().Equals(newRfaName.ToLower()));

              if (families != null && families.Any())
              {
                foreach (var family in families)
                {
                  foreach (ElementId id in family.GetFamilySymbolIds())
                  {
                    CElementParameters idParams = new CElementParameters(uiDoc.Document.GetElement(id));

                    // classID stays 0 when the type has no classification value, so such a type
                    // matches only a partClassId of 0.
                    int classID = 0;
                    idParams.tryGetValue(CParamId.ClassificationClassIdentifier, ref classID);

                    if (classID == partClassId)
                    {
                      IsRfaNameUnique = false;
                    }
                  }
                }
              }
              else
              {
                IsRfaNameUnique = false;
              }
            }
          }
        }

        /// <summary>
        /// Returns true when no family is named rfaName, compared case-insensitively, or when every
        /// type of such families has the same class id as this product. It returns false at the
        /// first type with a different id, including a type that has no classification value.
        /// </summary>
        private bool ValidateRfaFileName()
        {
          IEnumerable<Family> families = new FilteredElementCollector(uiDoc.Document)
              .WherePasses(new ElementClassFilter(typeof (Family)))
              .Cast<Family>()
              .Where(family => family.Name.ToLower().Equals(rfaName.ToLower()));

          if (families != null && families.Any())
          {
            foreach (var family in families)
            {
              foreach (ElementId id in family.GetFamilySymbolIds())
              {
                CElementParameters idParams = new CElementParameters(uiDoc.Document.GetElement(id));

                int classID = 0;
                idParams.tryGetValue(CParamId.ClassificationClassIdentifier, ref classID);

                if (classID != partClassId)
                {
                  return false;
                }
              }
            }
          }

          return true;
        }
        
    /// <summary>
    /// Assigns the extra device's flow to every HVAC connector with the given direction and system
    /// type and a preset flow configuration. System membership is not changed here. It returns true
    /// whenever the transaction commits, even if no connector matched.
    /// </summary>
    private bool SetExtraDeviceInstanceFlowAndSystem(FamilyInstance instance ,FlowDirectionType flowDirectionType, DuctSystemType ductSystemType, AdditionalVentilationDevice extraDevice)
    {
      bool hadFlowData = false;
      using (Transaction tr = new Transaction(uiDoc.Document, "Set flow"))
      {
        try
        {
          tr.Start();

          if (instance.MEPModel.ConnectorManager != null)
          {
            foreach (Connector cntr in instance.MEPModel.ConnectorManager.Connectors)
            {
              if (cntr.Domain == Domain.DomainHvac
                  && cntr.Direction == flowDirectionType
                  && cntr.DuctSystemType == ductSystemType
                  && cntr.AssignedDuctFlowConfiguration == DuctFlowConfigurationType.Preset)
              {
                var currentThread = Thread.CurrentThread;
                var currentCulture = currentThread.CurrentCulture;
                // The thread culture is switched to en-US around the assignment and restored in
                // the finally block, even on the early return.
                currentThread.CurrentCulture = new CultureInfo("en-US");
                try
                {
                  try
                  {
                    cntr.AssignedFlow =
                      UnitUtils.ConvertToInternalUnits(extraDevice.AirFlow, UnitTypeId.LitersPerSecond);
                  }
                  catch (System.InvalidOperationException)
                  {
                    // Returning here leaves the transaction uncommitted when it is disposed, so
                    // flows already assigned to earlier connectors are not kept.
                    return hadFlowData;
                  }

                }
                finally
                {
                  currentThread.CurrentCulture = currentCulture;
                }
                
              }
            }
          }

          tr.Commit();
          return true;
        }
        catch
        {
          tr.RollBack();
          return false;
        }
      }
    }

    /// <summary>
    /// Returns |power / (density × 4.2 × ΔT)|, where ΔT is the inlet temperature minus the outlet
    /// temperature. The absolute value lets heating and cooling use the same formula. For example,
    /// power 1000, density 1000, 14 in and 17 out give ΔT = -3 and 1000 / 12600 ≈ 0.0794. Equal
    /// temperatures make the divisor zero, giving infinity, or NaN when the power is also zero.
    /// </summary>
    private double CalculateFlowFromPowerAndTemperaturesForWaterSystem(double power, double density, double temperatureIn, double temperatureOut)
    {
      double deltaT = temperatureIn - temperatureOut;
      double heatCapacity = 4.2; //KJ/(kg·K) - Fluid Heat Capacity
      return Math.Abs(power / (density * heatCapacity * deltaT));
    }
  }
}
