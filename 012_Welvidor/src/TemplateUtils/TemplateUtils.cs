/*
 * Defines the XML shape of a template database for XmlSerializer: a TemplateDataBase root holding
 * lists of parameter definitions, templates, nested templates and radial array templates, each
 * able to carry bindings to built-in categories and part class ids. Binding classes write their
 * values as attributes, while the other classes write child elements and wrap their lists in named
 * array elements. Each class pairs a convenience constructor with the parameterless one
 * XmlSerializer needs; marking that one Obsolete as an error keeps ordinary code from calling it,
 * while serialization, which goes through reflection, still can.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Welvidor.TemplateUtils
{
	/// <summary>
	/// Ties a definition to a built-in category by name, with a default value and connector holder;
	/// all three are written as attributes of one BuiltInCategory element.
	/// </summary>
	[Serializable()]
	[XmlType("BuiltInCategory")]
	public class CBuiltInCategoryBinding
	{
		private string m_builtInCategory;
		private string m_defaultValue;
		private string m_connectorHolder;

		[XmlAttribute("BuiltInCategory")]
		public string BuiltInCategory
		{
			get
			{
				return(m_builtInCategory);
			}
			set
			{
				m_builtInCategory = value;
			}
		}

		[XmlAttribute("DefaultValue")]
		public string DefaultValue
		{
			get
			{
				return(m_defaultValue);
			}
			set
			{
				m_defaultValue = value;
			}
		}

		[XmlAttribute("ConnectorHolder")]
		public string ConnectorHolder
		{
			get
			{
				return(m_connectorHolder);
			}
			set
			{
				m_connectorHolder = value;
			}
		}

		/// <summary>
		/// Leaves ConnectorHolder null, and XmlSerializer omits a null attribute, so the element
		/// then has no ConnectorHolder attribute.
		/// </summary>
		public CBuiltInCategoryBinding(string builtInCategory, string defaultValue)
		{
			m_builtInCategory = builtInCategory;
			m_defaultValue = defaultValue;
		}

		[Obsolete("For XML Serialization Only", true)]
		public CBuiltInCategoryBinding()
		{
		}
	}

	/// <summary>
	/// Same shape as the category binding but keyed by an integer part class id; being an int,
	/// PartClassId is always written, as 0 when unset.
	/// </summary>
	[Serializable()]
	[XmlType("PartClassId")]
	public class CPartClassIdBinding
	{
		private int m_partClassId;
		private string m_defaultValue;
		private string m_connectorHolder;

		[XmlAttribute("PartClassId")]
		public int PartClassID
		{
			get
			{
				return(m_partClassId);
			}
			set
			{
				m_partClassId = value;
			}
		}

		[XmlAttribute("DefaultValue")]
		public string DefaultValue
		{
			get
			{
				return(m_defaultValue);
			}
			set
			{
				m_defaultValue = value;
			}
		}

		[XmlAttribute("ConnectorHolder")]
		public string ConnectorHolder
		{
			get
			{
				return(m_connectorHolder);
			}
			set
			{
				m_connectorHolder = value;
			}
		}

		public CPartClassIdBinding(int partClassId, string defaultValue)
		{
			m_partClassId = partClassId;
			m_defaultValue = defaultValue;
		}

		[Obsolete("For XML Serialization Only", true)]
		public CPartClassIdBinding()
		{
		}
	}

	/// <summary>
	/// Describes one parameter: Name and BuiltInParameter become child elements, DefaultValue is
	/// written as a nil element when null, and the two binding lists sit under BuiltInCategories
	/// and PartClassIds wrappers.
	/// </summary>
	[Serializable()]
	[XmlType("Parameter")]
	public class CXMLParameterDef
	{
		private string m_name;
		private string m_builtInParameter;
		private string m_storageType;
		private string m_defaultValue;

		private List<CBuiltInCategoryBinding> m_cateList;
		private List<CPartClassIdBinding> m_partClassList;

		public string Name
		{
			get
			{
				return(m_name);
			}
			set
			{
				m_name = value;
			}
		}

		public string BuiltInParameter
		{
			get
			{
				return(m_builtInParameter);
			}
			set
			{
				m_builtInParameter = value;
			}
		}

		[XmlElement("DefaultValue", IsNullable=true)]
		public string DefaultValue
		{
			get
			{
				return(m_defaultValue);
			}
			set
			{
				m_defaultValue = value;
			}
		}

		/// <summary>
		/// Copies only Name and BuiltInParameter and starts with empty binding lists, so
		/// DefaultValue and the source's bindings are not carried over.
		/// </summary>
		public CXMLParameterDef(CXMLParameterDef value)
		{
			m_name = value.Name;
			m_builtInParameter = value.BuiltInParameter;

			m_partClassList = new List<CPartClassIdBinding>();
			m_cateList = new List<CBuiltInCategoryBinding>();
		}

		/// <summary>
		/// Leaves both binding lists null; with IsNullable set on the arrays they serialize as nil
		/// wrapper elements until lists are assigned.
		/// </summary>
		public CXMLParameterDef(string name, string builtInParameter, string storageType)
		{
			m_name = name;
			m_builtInParameter = builtInParameter;
			m_storageType = storageType;
		}

		[Obsolete("For XML Serialization Only", true)]
		public CXMLParameterDef()
		{
		}

		[XmlArrayItem("BuiltInCategory", IsNullable=true)]
		[XmlArray("BuiltInCategories", IsNullable=true)]
		public List<CBuiltInCategoryBinding> CateList
		{
			get
			{
				return(m_cateList);
			}
			set
			{
				m_cateList = value;
			}
		}

		[XmlArray("PartClassIds", IsNullable=true)]
		[XmlArrayItem("PartClassId", IsNullable=true)]
		public List<CPartClassIdBinding> PartClassList
		{
			get
			{
				return(m_partClassList);
			}
			set
			{
				m_partClassList = value;
			}
		}
	}

	/// <summary>
	/// Describes one template by name, with integer host and geometry types written as child
	/// elements, an optional ConnectorHolder element, and its category and part class bindings.
	/// </summary>
	[Serializable()]
	[XmlType("Template")]
	public class CTemplate
	{
		private string m_name;
		private int m_hostType;
		private int m_geomType;
		private string m_connectorHolder;

		private List<CBuiltInCategoryBinding> m_cateList;
		private List<CPartClassIdBinding> m_partClassList;

		public string Name
		{
			get
			{
				return(m_name);
			}
			set
			{
				m_name = value;
			}
		}

		public int HostType
		{
			get
			{
				return(m_hostType);
			}
			set
			{
				m_hostType = value;
			}
		}

		public int GeomType
		{
			get
			{
				return(m_geomType);
			}
			set
			{
				m_geomType = value;
			}
		}

		[XmlElement("ConnectorHolder", IsNullable=true)]
		public string ConnectorHolder
		{
			get
			{
				return(m_connectorHolder);
			}
			set
			{
				m_connectorHolder = value;
			}
		}

		/// <summary>
		/// As with the parameter constructor, the binding lists and ConnectorHolder stay null here.
		/// </summary>
		public CTemplate(string name, int hostType, int geomType)
		{
			m_name = name;
			m_hostType = hostType;
			m_geomType = geomType;
		}

		[Obsolete("For XML Serialization Only", true)]
		public CTemplate()
		{
		}

		[XmlArrayItem("BuiltInCategory", IsNullable=true)]
		[XmlArray("BuiltInCategories", IsNullable=true)]
		public List<CBuiltInCategoryBinding> CateList
		{
			get
			{
				return(m_cateList);
			}
			set
			{
				m_cateList = value;
			}
		}

		[XmlArray("PartClassIds", IsNullable=true)]
		[XmlArrayItem("PartClassId", IsNullable=true)]
		public List<CPartClassIdBinding> PartClassList
		{
			get
			{
				return(m_partClassList);
			}
			set
			{
				m_partClassList = value;
			}
		}
	}

	/// <summary>
	/// A nested template carries only a name and the two binding lists; CRadialArrayTemplate below
	/// has the same shape under a different XML type name.
	/// </summary>
	[Serializable()]
	[XmlType("NestedTemplate")]
	public class CNestedTemplate
	{
		private string m_name;
		
		private List<CBuiltInCategoryBinding> m_cateList;
		private List<CPartClassIdBinding> m_partClassList;

		public string Name
		{
			get
			{
				return(m_name);
			}
			set
			{
				m_name = value;
			}
		}

		public CNestedTemplate(string name)
		{
			m_name = name;
		}

		[Obsolete("For XML Serialization Only", true)]
		public CNestedTemplate()
		{
		}

		[XmlArrayItem("BuiltInCategory", IsNullable=true)]
		[XmlArray("BuiltInCategories", IsNullable=true)]
		public List<CBuiltInCategoryBinding> CateList
		{
			get
			{
				return(m_cateList);
			}
			set
			{
				m_cateList = value;
			}
		}
		
		[XmlArray("PartClassIds", IsNullable=true)]
		[XmlArrayItem("PartClassId", IsNullable=true)]
		public List<CPartClassIdBinding> PartClassList
		{
			get
			{
				return(m_partClassList);
			}
			set
			{
				m_partClassList = value;
			}
		}
	}

 	[Serializable()]
	[XmlType("RadialArrayTemplate")]
	public class CRadialArrayTemplate
	{
		private string m_name;
		
		private List<CBuiltInCategoryBinding> m_cateList;
		private List<CPartClassIdBinding> m_partClassList;

		public string Name
		{
			get
			{
				return(m_name);
			}
			set
			{
				m_name = value;
			}
		}

		public CRadialArrayTemplate(string name)
		{
			m_name = name;
		}

		[Obsolete("For XML Serialization Only", true)]
		public CRadialArrayTemplate()
		{
		}

		[XmlArrayItem("BuiltInCategory", IsNullable=true)]
		[XmlArray("BuiltInCategories", IsNullable=true)]
		public List<CBuiltInCategoryBinding> CateList
		{
			get
			{
				return(m_cateList);
			}
			set
			{
				m_cateList = value;
			}
		}
		
		[XmlArrayItem("PartClassId", IsNullable=true)]
		[XmlArray("PartClassIds", IsNullable=true)]
		public List<CPartClassIdBinding> PartClassList
		{		
			get
			{
				return(m_partClassList);
			}
			set
			{
				m_partClassList = value;
			}
		}
	}

	/// <summary>
	/// Root element of the XML file; every list starts null and is filled by deserialization or by
	/// assignment.
	/// </summary>
	[Serializable()]
	[XmlRoot("TemplateDataBase")]
	public class TemplateDataBase
	{
		private List<CXMLParameterDef> m_parameterList;
		private List<CTemplate> m_templateList;
		private List<CNestedTemplate> m_nestedTemplateList;
		private List<CRadialArrayTemplate> m_radialArrayTemplateList;

		[XmlArrayItem("Parameter", IsNullable=true)]
		[XmlArray("Parameters", IsNullable=true)]
		public List<CXMLParameterDef> Parameters
		{
			get
			{
				return(m_parameterList);
			}
			set
			{
				m_parameterList = value;
			}
		}

		[XmlArrayItem("Template", IsNullable=true)]
		[XmlArray("Templates", IsNullable=true)]
		public List<CTemplate> Templates
		{
			get
			{
				return(m_templateList);
			}
			set
			{
				m_templateList = value;
			}
		}

		[XmlArray("NestedTemplates", IsNullable=true)]
		[XmlArrayItem("NestedTemplate", IsNullable=true)]
		public List<CNestedTemplate> NestedTemplates
		{
			get
			{
				return(m_nestedTemplateList);
			}
			set
			{
				m_nestedTemplateList = value;
			}
		}
				
		/// <summary>
		/// Has no XmlArray attribute, so its wrapper element takes the property name, and a null
		/// list is left out rather than written as nil.
		/// </summary>
		public List<CRadialArrayTemplate> RadialArrayTemplates
		{
			get
			{
				return(m_radialArrayTemplateList);
			}
			set
			{
				m_radialArrayTemplateList = value;
			}
		}
	}
}
