using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Various extensions to MEP System
    /// </summary>
    public static class MEPSystemExtension
    {
        /// <summary>
        /// Getting the Elements in the System
        /// </summary>
        /// <param name="system">MEP System instance</param>
        /// <returns>System's Elements</returns>
        /// <remarks>
        /// An InvalidOperationException raised while enumerating the system's elements is caught,
        /// and the elements collected so far are returned.
        /// </remarks>
        public static List<Autodesk.Revit.DB.Element> ElementList(this MEPSystem system)
        {
            if (system == null) { throw new System.ArgumentNullException(nameof(system)); }
            List<Autodesk.Revit.DB.Element> systemList = new List<Autodesk.Revit.DB.Element>();
            // An empty system returns an empty list without enumerating Elements.
            if (!system.IsEmpty)
            {
                try
                {
                    foreach (Autodesk.Revit.DB.Element item in system.Elements)
                    {
                        systemList.Add(item);
                    }
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException) { }
            }
            return systemList;
        }
    }
}
