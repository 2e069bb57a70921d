using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Revit.AHU
{
    public partial class BaseBelviLixAhu
    {
        /// <summary>
        /// Sets connector to mechanical system.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="system">The mechanical system.</param>
        /// <returns>Returns true if success, else false</returns>
        private bool SetConnectorToMechanicalSystem(Connector connector, MechanicalSystem system)
        {
            MechanicalSystemType systemType = (MechanicalSystemType)UiDoc.Document.GetElement(system.GetTypeId());
            if ((int)systemType.SystemClassification != (int)connector.DuctSystemType)
            {
                TaskDialog.Show("Base Equipment", "Cannot set the equipment to mechanical system.");
                return false;
            }

            try
            {
                Transaction transaction = new Transaction(UiDoc.Document, "Set system");
                transaction.Start();
                ConnectorSet tempConnectors = new ConnectorSet();
                tempConnectors.Insert(connector);
                system.Add(tempConnectors);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Set system", "Cannot set the system. " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A duct found at a connection means the connection is open and belongs to the duct's
        /// system.
        /// </summary>
        /// <param name="ductElement">The duct element.</param>
        /// <param name="connection">The connection.</param>
        private void UpdateDuctConnectionData(Element ductElement, AhuConnection connection)
        {
            connection.ConnectionStatus = true;
            MEPSystem system = (ductElement as MEPCurve)?.MEPSystem;
            if (system != null)
            {
                connection.SystemID = system.UniqueId;
            }
        }
    }
}
