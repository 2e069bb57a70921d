/*
 * Defines the serializable Revit air handling unit, its external duct components and its duct
 * connections. The unit and its components share Childs, Instance, UiDoc and RvtApp. Children must
 * receive Revit command data through AddRevitCommandData before they are removed. The unit
 * compares itself with another unit by name, by whether its components still exist, and by
 * dimensions and connections. It can gather its children's element ids and check that every open
 * duct connection has a duct. A component places one family instance and keeps its element id.
 */
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Models.AHU;
using System.Windows;
using System.Windows.Media.Media3D;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace BelviLix.Plugins.Revit
{
  /// <summary>
  /// A struct, so a default value holds an empty Guid and a null name.
  /// </summary>
  public struct LossMethod
  {
    public Guid id;
    public string name;
  }
}

namespace BelviLix.Plugins.Revit.AHU
{
  [DataContract]
  [KnownType("GetKnownTypes")]
  public class BelviLixAhu : BaseBelviLixAhu
  {
    public BelviLixAhu()
    {
      InitializeProperties();
    }

    /// <summary>
    /// The KnownType attribute refers to this method by name. It hides the base method and adds to
    /// the base list, so the serializer can resolve unit and component objects held in Childs.
    /// </summary>
    public new static List<Type> GetKnownTypes()
    {
      var list = BaseBelviLixAhu.GetKnownTypes();

      list.Add(typeof(BelviLixAhu));
      list.Add(typeof(BelviLixAhuComponent));

      return list;
    }

    public void InitializeProperties()
    {
      if (CustomerData != null)
      {
        MagiPartType = string.Format("{0} AHU", CustomerData.Customer);
      }
      else
      {
        MagiPartType = "BelviLix Air Handling Unit";
      }
    }

    /// <summary>
    /// DataContractSerializer skips constructors, so the part type label is set here instead.
    /// </summary>
    [System.Runtime.Serialization.OnDeserializing]
    private void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
    {
      InitializeProperties();
    }

    public override bool Install()
    {
      return InstallToDrw(true);
    }

    /// <summary>
    /// Marks both this unit and copyFrom as PARENT_UPDATED and unselected. It then hands this
    /// unit's document and application to every child of copyFrom. A missing Instance only shows a
    /// warning and does not stop the method.
    /// </summary>
    public override void UpdateData(PluginAhu copyFrom)
    {
      //Set child data and selection status
      UpdateAction = UpdateActions.PARENT_UPDATED;
      Selected = false;
      copyFrom.UpdateAction = UpdateAction;
      copyFrom.Selected = false;

      //Add command data
      copyFrom.Childs.ForEach(c => ((BaseBelviLixAhu)c).AddRevitCommandData(UiDoc, RvtApp));

      //Check updated element status
      if (Instance == null)
        MessageBox.Show("Can not get the air handling unit instance from Revit.",
        "Update air handling unit data", MessageBoxButton.OK);

      return;
    }

    /// <summary>
    /// If any child has no Instance, the units match only when ahu is DELETED. For example, with
    /// three children and one Instance null, an UPDATED ahu gives false, while a DELETED ahu goes
    /// on to the dimension check.
    /// </summary>
    public override bool Compare(PluginAhu ahu)
    {
      //Check main unit name
      if (Name != ahu.Name)
        return false;

      //Check component count
      if ((ahu.Childs.Cast<BelviLixAhuComponent>().Where(c => c.Instance == null).ToList().Count() != 0)
        && ahu.UpdateAction != UpdateActions.DELETED)
        //Available comparison when all the components exist
        return false;
      
      //Check dimensions
      if (!CompareMainDimensions(ahu))
        return false;

      //Check connections
      if (!CompareConnections(ahu))
        return false;

      return true;
    }

    /// <summary>
    /// Throws when Instance is null. Children whose ID is the empty string, or whose ComponentId is
    /// null, are left out; a null ID still passes the first filter.
    /// </summary>
    public void SetComponentIds()
    {
      if (Instance == null)
        throw new Exception("Cannot find ahu instance when setting component ids to ahu.");

      var componentIds = Childs.Where(c => c.ID != string.Empty)
          .Cast<BelviLixAhuComponent>().
          Where(d => d.ComponentId != null)
          .Select(c => c.ComponentId).ToList();
      SetComponentIdsToAhuInstance(Instance, componentIds);
    }

    /// <summary>
    /// Walks backwards, so RemoveAt never shifts an index still to be visited. With four children,
    /// index 3 goes first. When onlyManualUpdated is false, every child is removed. A failed Remove
    /// throws, and children already removed stay out of Childs.
    /// </summary>
    public void RemoveChildren(UIDocument uiDocument,  RevitApplication application, bool onlyManualUpdated = false)
    {
      for (int i = Childs.Count - 1; i >= 0; i--)
      {
        var comp = (BelviLixAhuComponent)Childs[i];

        if ((onlyManualUpdated && comp.UpdateAction == UpdateActions.UPDATED_MANUALLY)
            || !onlyManualUpdated)
        {
          comp.AddRevitCommandData(uiDocument, application);

          if (comp.Remove())
            Childs.RemoveAt(i);
          else
            throw new Exception("Failed to remove external duct component from the drawing.");
        }
      }
    }

    /// <summary>
    /// Statuses are updated inside the loop before they are counted. The result is true when the
    /// number of duct connections with status true equals the number of ducts found. For example,
    /// two true duct connections and one duct found give false. Two connectors with the same
    /// SystemTypeID match the same connection and may add its duct twice.
    /// </summary>
    public bool IsConnectedToDucts()
    {
      List<Element> connectedDucts = new List<Element>();
      foreach (ConnectorData connData in GetConnectors(Instance, this))
      {
        AhuConnection conn = Connections.FirstOrDefault(c => c.SystemTypeID == connData.SystemTypeID);
        if (conn != null)
        {
          Element duct = GetDuct(conn);

          if (duct != null)
            connectedDucts.Add(duct);

          UpdateConnectionStatus(connData, conn);
        }
      }

      if (Connections.Where(conn => conn.ConnectionType == "duct"
          && conn.ConnectionStatus == true).Count() == connectedDucts.Count())
        return true;

      return false;
    }

    public bool IsCalculated()
    {
      return ValidatePressureDropValues();
    }

    /// <summary>
    /// The move flag is not used here.
    /// </summary>
    protected override bool InstallToDrw(bool move)
    {
      return InstallToPureRevit(this);
    }

  }

  [DataContract]
  [KnownType("GetKnownTypes")]
  public class BelviLixAhuComponent : BaseBelviLixAhu
  {
    public BelviLixAhuComponent()
    {
      InitializeProperties();
      ComponentId = null;
    }

    /// <summary>
    /// Has no DataMember and is XmlIgnored, so it is null after deserialization until InstallToDrw
    /// sets it again.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ElementId ComponentId { get; set; }

    public new static List<Type> GetKnownTypes()
    {
      var list = BaseBelviLixAhu.GetKnownTypes();

      list.Add(typeof(BelviLixAhuComponent));

      return list;
    }

    public override bool Install()
    {
      return InstallToDrw(true);
    }

    /// <summary>
    /// copyFrom must be a BelviLixAhuComponent, or the cast throws.
    /// </summary>
    public override void UpdateData(PluginAhu copyFrom)
    {
      //Save element on copyFrom object
      ((BelviLixAhuComponent)copyFrom).Instance = Instance;
    }

    /// <summary>
    /// Returns true even when move is false or nothing was placed. Only the first placed element is
    /// used, and it is cast to FamilyInstance.
    /// </summary>
    protected override bool InstallToDrw(bool move)
    {
      if (move)
      {
        List<Element> components = new List<Element>();
        var instanceCreator = new Welvidor.RevitCommonUtils.CInstanceCreator(this.RvtApp, this.UiDoc, this.ElementSymbol);
        components.AddRange(instanceCreator.placeInstances(true));

        if (components.Count > 0)
        {
          var inst = (FamilyInstance)components[0];
          SetDuctComponentParameters(inst, this);
          ComponentId = inst.Id;
        }
      }
      return true;
    }

    [System.Runtime.Serialization.OnDeserializing]
    private void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
    {
      InitializeProperties();
    }

    /// <summary>
    /// The generic label is overwritten when CustomerData exists.
    /// </summary>
    private void InitializeProperties()
    {
      MagiPartType = "BelviLix Component";
      if (CustomerData != null)
      {
        MagiPartType = string.Format("{0} Component", CustomerData.Customer);
      }

      IsComponent = true;
    }
  }
  [DataContract]
  [KnownType("GetKnownTypes")]
  public class BelviLixAhuConnection : RevitAhuConnection, IBelviLixConnectionStub
  {
    public BelviLixAhuConnection() { }

    public BelviLixAhuConnection(string id,
      string system_type,
      // Diameter or Width
      double dim1,
      // Invalid or Height
      double dim2,
      // Midpoint Position
      Point3D pos_mp,
      // Midpoint Direction
      Vector3D dir_mp,
      // Midpoint Normal
      Vector3D nor_mp,
      string connection_type) : base( id, system_type, dim1, dim2, pos_mp, dir_mp, nor_mp, connection_type ) { }

    /// <summary>
    /// 0 for circular connections, 1 for all others.
    /// </summary>
    public int ShapeID => IsCircular() ? 0 : 1;

    public static List<Type> GetKnownTypes()
    {
      return new List<Type> { typeof( BelviLixAhuConnection ) };
    }

    /// <summary>
    /// These explicit interface members pass the base class values through unchanged.
    /// </summary>
    double IBelviLixConnectionStub.Diameter => Diameter;

    double IBelviLixConnectionStub.Width => Width;

    double IBelviLixConnectionStub.Height => Height;
  }
}
