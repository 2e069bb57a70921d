using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
namespace Welvidor.RevitAPI.Electrical
{
    /// <summary>
    /// Class representing object with methods over electrical elements.
    /// </summary>
    public static class ElectricalUtils
    {
        /// <summary>
        /// Circuits fed by this panel; a non-family element or missing MEP model gives an empty
        /// list.
        /// </summary>
        public static List<ElectricalSystem> AssignedElectricalSystems(Autodesk.Revit.DB.Element panelElem)
        {
            return(panelElem as FamilyInstance)?.MEPModel?.AssignedElectricalSystems?.Cast<ElectricalSystem>()?.ToList() ?? new List<ElectricalSystem>();
        }
        /// <summary>
        /// Get electrical systems, connected to a family instance of any discipline (mechanical, electrical)
        /// </summary>
        /// <param name="element">Revit element. The element must be FamilyInstance and service electrical equipment.
        /// Electrical Circuit element will be return by using the element</param>
        /// <returns>Electrical System of Revit</returns>
        public static ElectricalSystem GetElectricalSystem(Autodesk.Revit.DB.Element element)
        {
            if(element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            // An electrical system is returned as is; for a family instance the first connected
            // circuit is taken, otherwise null.
            return element as ElectricalSystem ??
                   ((element as FamilyInstance)?.
                   MEPModel?.
                   ElectricalSystems?.
                   Cast<ElectricalSystem>()?.
                   FirstOrDefault());
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the model or its systems are missing.
        /// </summary>
        public static IEnumerable<ElectricalSystem> GetAllElectricalSystems(this MEPModel mm)
        {
            return mm?.ElectricalSystems?.Cast<ElectricalSystem>();
        }

        /// <summary>
        /// Circuits connected to the element that it does not feed itself, i.e. the circuits
        /// supplying it.
        /// </summary>
        public static List<ElectricalSystem> SuperiorElectricalSystems(Autodesk.Revit.DB.Element panelElem, bool includeOnlyPowerCircuits)
        {
            IEnumerable<ElectricalSystem> assignedCircuits = (panelElem as FamilyInstance)?.MEPModel?.AssignedElectricalSystems?.Cast<ElectricalSystem>();
            var electricalSystems = new List<ElectricalSystem>();
            (((panelElem as FamilyInstance)?.MEPModel?.ElectricalSystems?.Cast<ElectricalSystem>())?.
            ToList())?.ForEach(c =>
            {
                 // When there are no assigned circuits, every connected circuit counts as
                 // superior.
                 if ((!assignedCircuits?.Contains(c) ?? true))
                 {
                     // With the flag set, only power circuits are kept; otherwise every system
                     // type is kept.
                     if(includeOnlyPowerCircuits)
                     {
                         if (c.SystemType == ElectricalSystemType.PowerCircuit)
                         {
                             electricalSystems.Add(c);
                         }
                     }
                     else
                     {
                         electricalSystems.Add(c);
                     }
                 }
            }
            );
            return electricalSystems;
        }
    }
}
