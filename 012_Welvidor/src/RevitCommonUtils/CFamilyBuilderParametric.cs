/*
 * Adds disposal to the parametric family builder. Explicit disposal releases this class's managed
 * resources and then runs the base class disposal, even if the first step throws; the other path
 * only forwards false to the base.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Creation;
using System.Windows;
using System.Windows.Forms;

//Revit Test2011
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils 
{
    public partial class CFamilyBuilderParametric : CFamilyBuilder
    {
		private List<string> m_connectorLocationTbl;


        //IDisposable
        [HandleProcessCorruptedStateExceptions] //required for .NET 4
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if ( disposing )
            {
                try
                {
                    DisposeMgdResources();
                }
                finally
                {
                    // Sits inside finally so the base cleanup still runs when DisposeMgdResources
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false); //call base class
            }
        }
    }//End of a CFamilyBuilderParametric
}//End of a namespace Welvidor::RevitCommonUtils
