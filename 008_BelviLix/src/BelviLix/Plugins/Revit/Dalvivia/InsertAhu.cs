/*
 * Ribbon command that inserts a new AHU. It builds a fresh application object, prepares it with
 * the command data, runs the insert and then calls CloseStatsDB.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;

namespace BelviLix.Plugins.Revit.Dalvivia
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class InsertAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var app = new CustomerAhuPluginApplication();
      try
      {
        app.InitCommand(commandData);
        app.CommandInsertAhu();
        app.CloseStatsDB();
      }
      catch (System.Exception ex)
      {
        // CommandInsertAhu catches and shows its own errors, so this catch sees only failures from
        // InitCommand or CloseStatsDB.
        message = ex.Message;
        app.ShowException(ex, app.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }
  }
}
