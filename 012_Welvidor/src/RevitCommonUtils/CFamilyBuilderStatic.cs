using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Forms;

//Revit Test2011
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyBuilderStatic : CFamilyBuilder
    {
	    //attention! file doesn't follow the axxepted rules
	    protected Document m_genericDocument;
        protected GmModelToRfa m_gmModelToRfa;        

        #region CFamilyBuilder overrides:

        [return: MarshalAs(UnmanagedType.U1)]
        public override Boolean
        createCompleteFamily( ref Document completeFamilyDocument, ref COperationResult result )
        {
            Boolean result1 = false;              
            return result1;
        }// end of a createCompleteFamily(...)


        [return: MarshalAs (UnmanagedType.U1)]
        public override Boolean 
        setFamilyTypeParameters()
        {    
            Boolean result = false;            
            return result;
        }// end of a Boolean setFamilyTypeParameters()

        [return: MarshalAs (UnmanagedType.U1)]
        protected override unsafe Boolean 
        getUpdatedQmodel(CQmodel *qm)
        {
            Boolean result	=	false;           
            return result;       
        }//end of a Boolean getUpdatedQmodel()

        #endregion //CFamilyBuilder overrides:

	    //IDisposable
        [HandleProcessCorruptedStateExceptions] //required for .NET 4
	    protected override void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
	    {
		    if( disposing )
		    {
                // The finally makes sure the base cleanup runs even if this class's cleanup
                // throws.
                try
                {
			        DisposeMgdResources();	
                }
                finally
                {
                    base.Dispose(true); 
                }
            }
		    else
		    {
                base.Dispose(false); //call base class
		    }
	    }//End of a Dispose(...)

    }// end of a CFamilyBuilderStatic

}//end of a namespace Welvidor::RevitCommonUtils
