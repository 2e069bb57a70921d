/*
 * Abstract base for builders that produce Revit families. It shares the application, the family
 * and project documents, the current type, the product families, the type flags and a native model
 * pointer with its subclasses, which supply the creation steps as abstract members. add2DSymbol
 * records the update flags and the target family document, then delegates to its parameterless
 * overload. addTextAndLabelTwoDSymbolParameters mirrors each parameter of a 2D symbol into the
 * family together with a Yes/No visibility parameter. Booleans cross to native callers as one-byte
 * values, and explicit Dispose releases managed resources and skips finalization.
 */
using System;
using System.Collections.Generic;

using System.Runtime; 
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;

//Revit API
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

//BELVILIX RevitAPI utils
using Welvidor.SymbolUtils;
using Welvidor.SymbolUtils.Geometry;

namespace Welvidor.RevitCommonUtils
{
    public abstract partial class CFamilyBuilder:IDisposable
    {
        //Revit API
	    protected Autodesk.Revit.ApplicationServices.Application m_app;

        //Common filed
	    protected String m_templateFolder;

        //Revit API
	    protected Document m_familyDocument;      //Whole Family
	    /// <summary>
	    /// Exposed read-only through revitTypeCatalogContents.
	    /// </summary>
	    protected string m_revitTypeCatalogContents;
	    protected Document m_projectDocument;

        //BelviLix API : MagiQPD
	    protected FamilySymbol m_currentType;       //BelviLix: type
	    protected CProductFamily m_currentProductFamily;     //BelviLix: productFamily
	    protected List<CProductFamily> m_productFamilies;   //BelviLix: products Array

        //Type Flags
	    protected Boolean m_isFirstType;
        /// <summary>
        /// Set by add2DSymbol when an existing symbol is being updated; that path also clears
        /// m_isFirstType.
        /// </summary>
        protected Boolean m_isSymbolUpdate;
	    protected Boolean m_isLastType;

	    /// <summary>
	    /// Raw pointer to native memory, so members touching it need an unsafe context, and the
	    /// garbage collector does not track what it points to.
	    /// </summary>
	    protected unsafe CQbase * m_qb;

        // ATTENTION! CElectricCable::createFamily needed ( CPreDesigendTransition )
	    protected Autodesk.Revit.DB.Family m_familyInProject;

        //3.1.5.2015
        protected string m_genericNestedTemplateName;
        protected string m_genericRadialArrayTemplateName;

        private Boolean m_generateHighOrLowDetailModels; 

        #region Interface methods:
       
	    /// <summary>
	    /// The getter and setter marshal the value as one byte, the same U1 convention used on the
	    /// other Boolean members.
	    /// </summary>
	    public Boolean generateHighOrLowDetailModels
	    { 
		    [return: MarshalAs(UnmanagedType.U1)]
		    get { return m_generateHighOrLowDetailModels; }
		    [param: MarshalAs(UnmanagedType.U1)]
		    set 
            {
                m_generateHighOrLowDetailModels = value;
            }
	    }

        /// <summary>
        /// Takes the project document transaction so the implementation can work inside it; the
        /// one-byte return reports success.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
	    public abstract Boolean addType( Transaction projDocTr );

        /// <summary>
        /// Both arguments are passed by reference, so an implementation can hand back the finished
        /// family document and fill in the operation result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract Boolean createCompleteFamily( ref Document completeFamilyDocument, ref COperationResult result );

        [return: MarshalAs(UnmanagedType.U1)]
        public abstract Boolean setFamilyTypeParameters();

	    public Document familyDocument
	    {
		    get {return m_familyDocument;}
	    }

	    public string revitTypeCatalogContents
	    {
		    get { return m_revitTypeCatalogContents; }
	    }

	    public Boolean isFirstType
	    {
		    [return: MarshalAs(UnmanagedType.U1)]
		    get { return m_isFirstType; }
	    }
        #endregion

        #region other methods:

        [return: MarshalAs(UnmanagedType.U1)]
        protected abstract Boolean
        runPostHandlings();

        [return: MarshalAs(UnmanagedType.U1)]
        protected abstract unsafe Boolean 
        getUpdatedQmodel(CQmodel *qm);

        /// <summary>
        /// Adds 2Dsymbol for the given family hosting 2D elements.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean
        add2DSymbol ( 
            [MarshalAs(UnmanagedType.U1)] Boolean isSymbolUpdate,
            Document familyDocument
            )
        {
            // When isSymbolUpdate is false, both flags keep whatever values they had before this
            // call.
            if ( isSymbolUpdate )
            {                
                m_isFirstType = false;
                m_isSymbolUpdate = true;
            }

            // The parameterless overload receives no document, so the target is handed over
            // through this field.
            m_familyDocument = familyDocument;

            return add2DSymbol();
        }// end of a add2DSymbol(...)

        [return: MarshalAs (UnmanagedType.U1)]
        public static Boolean 
        addTextAndLabelTwoDSymbolParameters ( 
            Document productFamily, 
            FamilySymbol twoDSymbol, 
            int partClassId, 
            symbolTemplateType symbolType )
        {    
            Category category = null;		
		    category = productFamily.OwnerFamily.FamilyCategory;   
		    // The category id's integer is cast straight to BuiltInCategory, which matches an enum
		    // member only for built-in categories.
		    BuiltInCategory builtInCategory = ( BuiltInCategory ) category.Id.IntegerValue;
            foreach ( Autodesk.Revit.DB.Parameter offeredParam in twoDSymbol.Parameters )
            {
		        FamilyParameter productFamilyParam	= null;
                // Each symbol parameter gets a matching family parameter from CTextAttribute2D;
                // when that returns null, the parameter is skipped silently.
                productFamilyParam	= CTextAttribute2D.createAssosiateFamilyParameter ( productFamily, offeredParam.Definition.Name, builtInCategory, partClassId, symbolType );
                if ( offeredParam != null && productFamilyParam != null )
				{
					try
					{
						// Only string and double values are copied. Other storage types get no
						// value set here but are still associated below.
						if ( offeredParam.StorageType == StorageType.String )
						{
							productFamily.FamilyManager.Set ( productFamilyParam, offeredParam.AsString() );
						} // end of a if ( offeredParam.StorageType == StorageType.String )											
						else if ( offeredParam.StorageType == StorageType.Double )
						{
							productFamily.FamilyManager.Set ( productFamilyParam, offeredParam.AsDouble() );
						} // end of a else if ( offeredParam.StorageType == StorageType.Double )
											
						// Association ties the symbol's parameter to the family parameter, so the
						// family value drives it.
						productFamily.FamilyManager.AssociateElementParameterToFamilyParameter		 ( offeredParam, productFamilyParam );
						// For a symbol parameter named Size, the companion parameter is Size
						// Visibility.
						string visibilityName = offeredParam.Definition.Name + " Visibility";
						FamilyParameter visibilityParam = productFamily.FamilyManager.get_Parameter( visibilityName );
						// Created only when missing, as a Yes/No in the text group that is
						// instance or type to match its main parameter, so repeated runs reuse it.
						if ( visibilityParam == null )
						{
							visibilityParam = productFamily.FamilyManager.AddParameter	     ( 
								 visibilityName, BuiltInParameterGroup.PG_TEXT, ParameterType.YesNo, 
								 productFamilyParam.IsInstance                                                          );
						}
						Autodesk.Revit.DB.Parameter offeredLabel_Param	     =	      null;
						offeredLabel_Param     = twoDSymbol.LookupParameter ( visibilityName );
						// The visibility link is made only if the symbol itself has a parameter
						// with that same name.
						if ( offeredLabel_Param != null && visibilityParam != null )
						{
							productFamily.FamilyManager.AssociateElementParameterToFamilyParameter	     ( 
								 offeredLabel_Param, visibilityParam );
						} // end of a if ( offeredLabel_Param != null && visibilityParam != null )
					} //End of a try
					catch ( Exception ex )
					{
                        // The first failure ends the loop: it is journaled, shown to the user and
                        // reported as false, while parameters already processed keep their
                        // changes.
                        productFamily.Application.WriteJournalComment ( "CFamilyBuilder::addTextAndLabelTwoDSymbolParameters/Set 2D family parameters:\n" + ex.ToString(), false );
                        MessageBox.Show("Error: association of 2D and 3D parameters.", "BelviLix Notice:", MessageBoxButtons.OK);
						return false;
					} //End of a catch ( Exception ex )
				} //End of a if ( offeredParam != null && productFamilyParam != null )
			} // end of a foreach ( offeredParam in twoDSymbol.Parameters )
		    // Also true when the symbol has no parameters or every one was skipped.
		    return true;
        } // End of a addTextAndLabelTwoDSymbolParameters(...)

	//IDisposable
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
	{
		// With disposing false this base does nothing, so only explicit disposal reaches
		// DisposeMgdResources.
		if(disposing)
        {
			DisposeMgdResources();
        }
	}
	 
	// usage: rd.Dispose();
	public void Dispose()
	{
		//1st true indicates that managed resources can be disposed
		Dispose(true);

		//because cleanup is already explicitly done, take this off the finalization queue.
		System.GC.SuppressFinalize(this);
	}
	#endregion
    }
}
