/*
 * Inserts a generated hood family into the open Revit model and hooks it into a duct system. The
 * constructor stores the part settings and maps the part class name to a connector flow direction
 * and duct system type. AddHoodDevice opens a transaction group, calls CreateFamily to build a
 * family symbol from an XML description, then places one instance in its own transaction. The
 * placed instance is rotated, given its offset and air flow, and its matching HVAC connectors are
 * added to a mechanical system. CreateFamily must run first, because it fills the shared
 * familySymbol field that placement reads.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using BelviLix.Plugins.Revit.CreateFamily;
using Welvidor.RevitCommonUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BelviLix.Plugins.Revit.Hood
{
  public class HoodToRevit
  {
    /// <summary>
    /// Starts as a copy of familyId and is then stripped of characters illegal in an RFA name; it
    /// serves as both the family file name and the undo label.
    /// </summary>
    private readonly string rfaName;
    private readonly string familyId;
    private readonly float topOffset;
    private readonly double airFlow;
    private readonly int systemId;
    private readonly FlowDirectionType flowDirectionType;
    private readonly DuctSystemType ductSystemType;
    private readonly string partClassName;
    private readonly string qpdFileName;
    private readonly string qmodelParameters;
    private Autodesk.Revit.ApplicationServices.Application revitApp;
    private Autodesk.Revit.UI.UIDocument uiDoc;
    private FamilySymbol familySymbol;

    public HoodToRevit(Autodesk.Revit.ApplicationServices.Application revitApp, Autodesk.Revit.UI.UIDocument revitUiDoc, string familyId, string qpdClassName, string qpdFileName, string qmodelParameters, float topOffset, double airFlow, int systemId)
    {
      this.revitApp = revitApp;
      uiDoc = revitUiDoc;
      rfaName = familyId;
      this.familyId = familyId;
      partClassName = qpdClassName;
      this.qpdFileName = qpdFileName;
      this.qmodelParameters = qmodelParameters;
      this.topOffset = topOffset;
      this.airFlow = airFlow;
      this.systemId = systemId;
      StaticUtils.RemoveIllegalRfaCharacters(ref rfaName);
      // Any class name other than these two leaves both fields at their enum defaults, and
      // SetInstanceSystem then filters connectors by those defaults.
      switch (qpdClassName)
      {
        case "dExtractType":
          flowDirectionType = FlowDirectionType.Out;
          ductSystemType = DuctSystemType.ReturnAir;
          break;
        case "dSupplyType":
          flowDirectionType = FlowDirectionType.In;
          ductSystemType = DuctSystemType.SupplyAir;
          break;
      }
    }

    public bool AddHoodDevice(ref string statusMsg, RevitFamilyInstanceLocation location, Autodesk.Revit.DB.Level level, out ElementId elementId, out ElementId categoryId)
    {
      bool result = false;
      elementId = null;
      categoryId = null;
      // Assimilate merges the family build and the placement into one undo step.
      using (TransactionGroup transactionGroup = new TransactionGroup(uiDoc.Document, "Insert " + rfaName))
      {
        transactionGroup.Start();
        try
        {
          if (CreateFamily(ref statusMsg))
          {
            using (Transaction transaction = new Transaction(uiDoc.Document, "Create family instance"))
            {
              transaction.Start();
              result = CreateFamilyInstance(ref statusMsg, location, level, out elementId, out categoryId);
              // An uncommitted transaction is rolled back when disposed, so a failed placement is
              // discarded, yet the group is still assimilated below.
              if (result)
                transaction.Commit();
            }
          }
          else
            throw new Exception("Family creation failed");
          transactionGroup.Assimilate();
        }
        catch (Exception)
        {
          // The exception is swallowed, and result stays false, so callers learn of failure only
          // through the return value and statusMsg.
          transactionGroup.RollBack();
        }
      }
      return result;
    }

    private void SetInstanceParams(Element instance)
    {
      // A false return raises an exception that CreateFamilyInstance catches and turns into its
      // failure message.
      if (!instance.SetOffset(topOffset, null))
        throw new Exception();
      if (!instance.SetAirFlow(airFlow, null))
        throw new Exception();
    }

    private bool CreateFamilyInstance(ref string statusMsg, RevitFamilyInstanceLocation location, Autodesk.Revit.DB.Level level, out ElementId elementId, out ElementId categoryId)
    {
      bool flag = false;
      elementId = null;
      categoryId = null;
      try
      {
        if (familySymbol != null)
        {
          List<FamilyInstanceCreationData> instanceCreationData = new List<FamilyInstanceCreationData>()
          {
            new FamilyInstanceCreationData(location.Location, familySymbol, level, StructuralType.NonStructural)
          };
          // Only one creation record is passed, so First yields the id of the single new instance;
          // Regenerate updates the model before the instance is rotated.
          elementId = uiDoc.Document.Create.NewFamilyInstances2(instanceCreationData).First();
          uiDoc.Document.Regenerate();
          // If the element is not a FamilyInstance, no rotation or parameters are applied, but the
          // method still reports success.
          if (uiDoc.Document.GetElement(elementId) is FamilyInstance instance)
          {
            CInstanceCreator.rotateInstance(instance, location.HandOrientation, location.Normal);
            categoryId = instance.Category.Id;
            SetInstanceParams(instance);
            SetInstanceSystem(instance);
          }
          flag = true;
        }
        else
          statusMsg = "Family symbol is null.";
      }
      catch (Exception)
      {
        statusMsg = "Family instance creation failed.";
      }
      return flag;
    }

    private void SetInstanceSystem(FamilyInstance instance)
    {
      FilteredElementCollector elementCollector = new FilteredElementCollector(uiDoc.Document).OfClass(typeof (MechanicalSystem));
      MechanicalSystem mechanicalSystem = (MechanicalSystem) null;
      // A systemId of 0 means no system; connectors are still gathered but not added anywhere.
      // Single throws when zero or several systems match, and CreateFamilyInstance catches that
      // throw.
      if (this.systemId != 0)
      {
        if (!(elementCollector.Single<Element>((Func<Element, bool>) (system => system.Id.IntegerValue == systemId)) is MechanicalSystem mechanicalSystem1))
          return;
        mechanicalSystem = mechanicalSystem1;
      }
      ConnectorSet connectors = new ConnectorSet();
      // A family without a connector manager is left unconnected.
      if (instance.MEPModel.ConnectorManager == null)
        return;
      foreach (Connector connector in instance.MEPModel.ConnectorManager.Connectors)
      {
        // For example, dExtractType keeps only HVAC connectors with direction Out and system type
        // ReturnAir.
        if (connector.Domain == Domain.DomainHvac && connector.Direction == flowDirectionType && connector.DuctSystemType == ductSystemType)
          connectors.Insert(connector);
      }
      mechanicalSystem?.Add(connectors);
    }

    private bool CreateFamily(ref string statusMsg)
    {
      bool flag = false;
      // The template folder and the ddq file are expected beside the plugin assembly.
      string directoryName = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      string folderPath = directoryName + "\\FamilyTemplates";
      string path = directoryName + "\\MagiQPD.ddq";
      string s = XmlSerializeUtils.SerializeObject<CreateFamily.CreateFamily>(new CreateFamily.CreateFamily()
      {
        QpdClass = new QpdClass()
        {
          Name = partClassName
        },
        DdqFile = new DdqFile()
        {
          FileName = path
        },
        QpdFile = new QpdFile()
        {
          FileName = this.qpdFileName
        },
        ProductId = familyId,
        TemplateFolder = folderPath,
        QmodelParams = qmodelParameters,
        RfaName = rfaName
      }, (Type[]) null);
      // The XML is encoded as UTF-8, so non-ASCII characters in the names or parameters are kept
      // intact.
      System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(s));
      CPluginFamilyCreator familyCreator = new CPluginFamilyCreator(revitApp, uiDoc.Document, (System.IO.Stream) stream);
      // Stores the symbol that CreateFamilyInstance places; a null result makes AddHoodDevice
      // throw and roll back the group.
      familySymbol = familyCreator.CreateFamily();
      if (familySymbol != null)
        flag = true;
      return flag;
    }
  }
}
