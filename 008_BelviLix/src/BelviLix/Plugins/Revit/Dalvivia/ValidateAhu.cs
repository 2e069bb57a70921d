/*
 * Ribbon command that checks a selected AHU against the airflows of its connected ductworks. It
 * runs in ReadOnly transaction mode, and the validation only shows dialogs.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DalviTor.RevitApplication;

namespace BelviLix.Plugins.Revit.Dalvivia
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class ValidateAhu : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var app = new CustomerAhuPluginApplication();
            try
            {
                app.InitCommand(commandData);
                app.CommandValidateAhu();
                app.CloseStatsDB();
            }
            catch (System.Exception ex)
            {
                // CommandValidateAhu catches and shows its own errors, so only failures in
                // InitCommand or CloseStatsDB make this command return Failed.
                message = ex.Message;
                app.ShowException(ex, app.CustomerData.GetApplicationNameVersion());
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
