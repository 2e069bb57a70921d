using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Windows.Forms;
namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Class for managing element - and family parameter setting objects.
    /// </summary>
    public class CSchemaFactory
    {
        #region CLASS-IMPLEMENTATION

        /// <summary>
        /// The guid for the element attachment settings schema
        /// </summary>
        public static Guid SchemaId_ElementSettings = new Guid("4142A05D-4095-4108-A86A-27180E33A2C8");
        #endregion CLASS-IMPLEMENTATION
    }
}
