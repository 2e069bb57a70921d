/*
 * Ribbon command that sends a selected AHU back to the dimensioning software and applies the
 * returned data. Each run creates its own application object, prepares it with the command data
 * and then calls CloseStatsDB.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;

namespace BelviLix.Plugins.Revit.Dalvivia
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class UpdateAhu : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var app = new CustomerAhuPluginApplication();
            try
            {
                app.InitCommand(commandData);
                app.CommandUpdateAhu();
                app.CloseStatsDB();
            }
            catch (System.Exception ex)
            {
                // CommandUpdateAhu catches and shows its own errors, so Result.Failed comes only
                // from InitCommand or CloseStatsDB.
                message = ex.Message;
                app.ShowException(ex, app.CustomerData.GetApplicationNameVersion());
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
