/*
 * Ribbon command that shows technical data of an AHU or its components. It uses a fresh
 * application object, prepares it with the command data and calls CloseStatsDB afterwards.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;

namespace BelviLix.Plugins.Revit.Dalvivia
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class ViewAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var app = new CustomerAhuPluginApplication();
      try
      {
        app.InitCommand(commandData);
        app.CommandViewData();
        app.CloseStatsDB();
      }
      catch (Exception ex)
      {
        // CommandViewData catches its own errors, so only InitCommand or CloseStatsDB failures
        // land here.
        message = ex.Message;
        app.ShowException(ex, app.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }

      return Result.Succeeded;
    }
  }
}
