/*
 * Ribbon command that imports an AHU from a saved file. It builds a fresh
 * CustomerAhuPluginApplication, prepares it with the command data, runs the import and then calls
 * CloseStatsDB.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;

namespace BelviLix.Plugins.Revit.Dalvivia
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class ImportAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var app = new CustomerAhuPluginApplication();
      try
      {
        app.InitCommand(commandData);
        app.CommandImportAhu();
        app.CloseStatsDB();
      }
      catch (System.Exception ex)
      {
        // Only errors from InitCommand or CloseStatsDB reach this catch, because CommandImportAhu
        // catches and shows its own.
        message = ex.Message;
        app.ShowException(ex, app.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }
  }
}
