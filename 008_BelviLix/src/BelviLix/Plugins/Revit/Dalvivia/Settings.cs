/*
 * Ribbon command that opens the plugin settings dialog. It runs in ReadOnly transaction mode and,
 * unlike the other commands, never calls CloseStatsDB.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;

namespace BelviLix.Plugins.Revit.Dalvivia
{
  [Transaction(TransactionMode.ReadOnly)]
  [Regeneration(RegenerationOption.Manual)]
  public class Settings : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var app = new CustomerAhuPluginApplication();
      try
      {
        app.InitCommand(commandData);
                app.CommandSetting();
      }
      catch (System.Exception ex)
      {
        // CommandSetting only catches its registry write, so any other error it raises arrives
        // here and fails the command.
        message = ex.Message;
        app.ShowException(ex, app.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }
  }
}
