/*
 * Describes a shared parameter and binds it into a Revit document. The constructor captures name,
 * GUID, type, visibility, group, editability, tooltip, the ExternalDefinition and the category
 * bindings. The reported name prefers the ExternalDefinition's name over the stored one.
 * bindToAllCategories hands the project categories to bindToCategories, which binds each category
 * in turn and then, after a lookup by GUID, lets the parameter vary between groups. The private
 * helpers either create a fresh type or instance binding for one category, or extend an existing
 * binding while switching vary-across-groups off around the reinsert. Every BindingMap call here
 * is keyed on externalDefinition.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Welvidor.RevitCommonUtils
{
  public partial class CSharedParamDef : CParamDef
  {
    protected Guid m_guid;
    protected bool m_isVisible;
    protected string m_sharedParamGroup;
    protected bool m_isUserModifiable;
    protected string m_toolTip;
    protected ExternalDefinition m_externalDefinition;
    protected List<BuiltInCategory> m_validProjectCategories;

    public CSharedParamDef (string paramName,  // name of parameter
		       Guid paramGuid,  // GUID of the parameter
		       ParameterType paramType,  // type of the parameter
		       bool isVisibleParam,  // can the user see this parameter?
		       BuiltInParameterGroup paramGroup,  // group of the parameter  (= PropertiesGroup value)
		       bool isModifiableParam,  // can the user edit this parameter?
		       string paramToolTip,
		       ExternalDefinition paramExtDef,
		       List<CCategoryBinding> paramBindings)
	{
	    // This constructor does not assign m_sharedParamGroup, so it stays null until set through
	    // sharedParamGroup.
	    m_name      =  paramName;  // name of parameter
		m_guid =  paramGuid;

    m_parameterType = paramType;
    m_isVisible = isVisibleParam;
    m_group              =  paramGroup;
		m_isUserModifiable   =  isModifiableParam;

		m_toolTip            =  paramToolTip;
		m_externalDefinition = paramExtDef;
		// The bindings list is stored by reference, so later changes to the caller's list show up
		// here.
		m_categoryBinding    = paramBindings;
  }

	//----------------------------------------------------------------------------
	// Default constructor
	//----------------------------------------------------------------------------
	public CSharedParamDef ()
	{
		// Starts visible and editable, with empty strings rather than null for group and tooltip.
		m_guid               = Guid.Empty;
		m_isVisible          = true;
		m_sharedParamGroup   = String.Empty;
		m_isUserModifiable   = true;
		m_toolTip            = String.Empty;
		m_externalDefinition = null;
		m_validProjectCategories = null;
	}

	//-----------------------------------------------------------
	// Destructor
	//-----------------------------------------------------------
	private void
	dtorCSharedParamDef ()
	{
	}


	//-----------------------------------------------------------
	// Getter and setter functions
	//-----------------------------------------------------------

	//-----------------------------------------------------------
	// Name of the parameter
	//-----------------------------------------------------------
	public override string name
	{
		get
		{
			string name;
			// Once an ExternalDefinition is attached, its Name wins, so name and originalName can
			// differ; originalName always returns the stored m_name.
			if (null != m_externalDefinition)
				{
				name = m_externalDefinition.Name;
				}
			else
				{
				name = m_name;
				}
			return name;
			}
	}

	//-----------------------------------------------------------
	// Name of the parameter
	//-----------------------------------------------------------
	public string originalName
	{
				get
				{
			string name = m_name;
			return name;
		}
	}


	//-----------------------------------------------------------
	// GUID of the parameter
	//-----------------------------------------------------------
	public Guid guid
	{
		get
		{
			Guid guid = m_guid;
			return guid;
		}

		set	{
				m_guid = value;
			}
	}

	//-----------------------------------------------------------
	// Visiblity of parameter
	//-----------------------------------------------------------
	public bool isVisible
	{
		get
		{
			bool visible = m_isVisible;
			return visible;
		}

		set	{
				m_isVisible = value;
				}
	}

	//-----------------------------------------------------------
	// Shared parameter group
	//-----------------------------------------------------------
	public string sharedParamGroup
	{
		get
		{
			string paramGroup = m_sharedParamGroup;
			return paramGroup;
		}

		set	{
				m_sharedParamGroup= value;
				}
	}

	//-----------------------------------------------------------
	// User modifiable
	//-----------------------------------------------------------
	public bool isUserModifiable
	{
		get
		{
			bool userModifiable = m_isUserModifiable;
			return userModifiable;
		}

		set	{
				m_isUserModifiable = value;
				}
	}

	//-----------------------------------------------------------
	// Tool tip of the parameter
	//-----------------------------------------------------------
	public string toolTip
	{
		get
		{
			string toolTip = m_toolTip;
			return toolTip;
		}

		set	{
				m_toolTip = value;
				}
	}

	//-----------------------------------------------------------
	// External definition of the shared parameter
	//-----------------------------------------------------------
	public ExternalDefinition externalDefinition
	{
		get
		{
			ExternalDefinition externalDefinition = m_externalDefinition;
			return externalDefinition;
		}

		set	{
				m_externalDefinition = value;
			}
	}

	//-------------------------------------------------
	// Binds the parameter to a family document
	//-------------------------------------------------
	public bool
	bindToCategories (Document document, List<BuiltInCategory> builtInCategories)
	{
		SharedParameterElement sharedParameterElement = null;
		InternalDefinition definition = null;

		// Iterates over all categories to which this shared parameter
		// needs to be bound to
		foreach (BuiltInCategory builtInCategory in builtInCategories)
		{
			// Stops at the first category that fails and returns false; categories bound before it
			// stay bound.
			if (! bindToCategory (document, builtInCategory))
			{
				return false;
			}
		}

		Guid guid = this.guid;

		// This runs only after every category is bound. If no element is found or it has no
		// definition, the step is skipped and the result is still true.
		sharedParameterElement = SharedParameterElement.Lookup (document, guid);
		if (null != sharedParameterElement)
		{
			definition = sharedParameterElement.GetDefinition ();
			if (null != definition)
			{
				try
				{
					// An ArgumentException from Revit is swallowed, so a parameter that cannot be
					// set to vary still counts as bound.
					definition.SetAllowVaryBetweenGroups (document, true);
				}
				catch (Autodesk.Revit.Exceptions.ArgumentException)
				{
				}
			}
		}

		return true;
	}

	//-------------------------------------------------
	// Binds the shared parameter to all categories which have been defined
	// as part of its definition
	//-------------------------------------------------
	public bool
	bindToAllCategories (Document document)
	{
		bool success;

		// An empty category list returns true without touching the document.
		if (validProjectCategories.Count != 0)
		{
			success = bindToCategories (document, validProjectCategories);

		}
		else
		{
			success = true;
		}

		return success;
	}

	//-------------------------------------------------
	// Sort predicate for name comparison of shared parameters
	//-------------------------------------------------
	static public int
	sortByName (CSharedParamDef def1, CSharedParamDef def2)
	{
		// String.Compare uses the current culture on the reported name, so an attached
		// ExternalDefinition decides the sort position. The signature fits
		// Comparison<CSharedParamDef> for List.Sort.
		int res = String.Compare (def1.name, def2.name);

		return res;
	}

	//-------------------------------------------------------------
	// Checks, if a specific built-in category is valid project category
	//-------------------------------------------------------------
	public bool
	isValidProjectCategory (BuiltInCategory cat)
	{
		bool isValid = validProjectCategories.Contains (cat);

		return isValid;
	}

	//-------------------------------------------------
	// Binds a shared parameter to a specific category.
	//-------------------------------------------------
	private bool
		createNewBinding (Document document, Category category)
	{
		CategorySet categorySet = null;

		categorySet = document.Application.Create.NewCategorySet ();

		// The new set holds only this one category.
		categorySet.Insert (category);

		BindingMap bindingMap = document.ParameterBindings;

		bool createTypeBinding = true;

		// The binding returned for BuiltInCategory.INVALID and 0 decides the kind. If none is
		// returned, a type binding is made; otherwise isInstance true gives an instance binding.
		CParameterBinding parameterBinding = this.parameterBinding (BuiltInCategory.INVALID, 0);
		if (null != parameterBinding)
		{
			createTypeBinding = ! parameterBinding.isInstance;
		}

		if (createTypeBinding)
		{
			TypeBinding typeBinding = document.Application.Create.NewTypeBinding (categorySet);
			// A false result from BindingMap.Insert is passed back as failure; the inherited group
			// sets the parameter group of the binding.
			if (! bindingMap.Insert (externalDefinition, typeBinding, group))
			{
				return false;
			}
		}
		else
		{
			InstanceBinding instanceBinding = document.Application.Create.NewInstanceBinding (categorySet);

			if (! bindingMap.Insert (externalDefinition, instanceBinding, group))
			{
				return false;
			}
		}

		return true;
	}

	//-------------------------------------------------
	// Binds a shared parameter to a specific category.
	//-------------------------------------------------
	private bool
		addToExistingBinding (Document document,
				      Category category)
	{
		bool binding_changed = true;
		InternalDefinition definition = null;
		ElementBinding existingBinding    = null;
		SharedParameterElement sharedParameterElement = null;

		// Assumes the definition already has a binding in the document and that it is an
		// ElementBinding; the cast is unchecked.
		existingBinding =  (ElementBinding) document.ParameterBindings [externalDefinition];
		// If the category is already bound, nothing is written and the method returns true.
		if (! existingBinding.Categories.Contains (category))
		{
			// force recovery of binding
			bool varOriginalDefinition= false;
			definition = null;
			Guid guid = this.guid;

			sharedParameterElement = SharedParameterElement.Lookup (document, guid);
			if (null != sharedParameterElement)
			{
				definition = sharedParameterElement.GetDefinition ();
				if (null != definition)
				{
                    // The original setting is kept so it can be restored once ReInsert is done.
                    varOriginalDefinition= definition.VariesAcrossGroups;

					if (varOriginalDefinition == true)
					{
						definition.SetAllowVaryBetweenGroups (document, false);
					}
				}
			}

			// force recovery ende

			existingBinding.Categories.Insert (category);
			// The method returns ReInsert's result, although vary-across-groups is restored after
			// it.
			binding_changed = document.ParameterBindings.ReInsert (externalDefinition, existingBinding, group);

			// force recovery
			if ((null != definition) && (varOriginalDefinition == true))
			{
				// The flag is switched back on only when it was on before, so a parameter that
				// never varied is left unchanged.
				definition.SetAllowVaryBetweenGroups (document, true);
			}
			// force recovery ende
		}

		return binding_changed;
	}

	 [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	 protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
	 {
	   if (A_0)
	   {
	    // The finally block disposes the base class even if the cleanup hook throws.
	    try
	    {
	     // called by destructor
	     this.dtorCSharedParamDef();
	    }
	    finally
	    {
	     base.Dispose(true);
	    }
	   }
	   else
	   {
	    base.Dispose(false);
	   }
	 }
  }
}
