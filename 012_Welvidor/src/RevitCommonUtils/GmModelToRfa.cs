/*
 * Holds a Revit application and family document, two connector lists exposed through getters, and
 * two native objects reached through raw pointers. Dispose frees both native objects through
 * NativeModule and clears the pointers, so a repeated Dispose frees nothing twice. calTriangle is
 * a helper for triangle geometry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
	public class GmModelToRfa:IDisposable
    {
        private Application m_revit;
		private Document m_familyDocument;
	    private	List<CMagiConnector> m_conList;
	    private	List<CMagiConnector> m_conList_Dim;
        private unsafe CGmModel * m_gmModel;
        private unsafe CReadQmd* m_qmd;

	    private unsafe void DisposeNativeResources()
	    {
		    // Pointers are set to null afterwards, so a second call deletes nothing.
		    if( m_gmModel != null )
            {
                NativeModule.DeleteGmModel(m_gmModel, 1u);
                m_gmModel = null;
            }

            if( m_qmd != null )
            {
                NativeModule.DeleteReadQmd(m_qmd, 1u);
                m_qmd = null;
            }
	    }
 
        /// <summary>
        /// Returns the list itself, so callers can change its contents.
        /// </summary>
        public List<CMagiConnector> ConList
        {
            get {
                //Gets m_conList
                return m_conList;
            }
        }

        public List<CMagiConnector> ConList_Dim
        {
            get {
                //Gets m_conList_Dim
		        return m_conList_Dim;
            }
        }

	    /// <summary>
	    /// From side lengths AB, AC and BC, m is the distance from A to the foot of the altitude
	    /// from C on AB, n is the rest of AB, and hc is that altitude. For example, sides 4, √5 and
	    /// √13 of A(0,0), B(4,0), C(1,2) give m 1, n 3 and hc 2.
	    /// </summary>
	    private unsafe void  calTriangle(double lab, double lac, double lbc, double *m, double *n, double *hc)
	    {
            *m = (lac * lac - lbc * lbc + lab * lab) / (2.0 * lab);
            *n = System.Math.Abs(lab - *m);
            *hc = System.Math.Sqrt(lac * lac - *m * *m);
	    }        

        //IDisposable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if ( disposing )
            {
                //Dispose managed resources.
                DisposeNativeResources();
            }
        }

        public void Dispose()
        {
            //true indicates that managed resources can be disposed
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }

    }//End of a GmModelToRfa
}//End of a namespace Welvidor.RevitCommonUtils
