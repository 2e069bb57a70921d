/*
 * Records parameter updates while monitoring is switched on. CParameterMonitorItem pairs a Revit
 * Parameter with its update status, a description and the Document of the element that owns it.
 * CParameterUpdateMonitor is one shared instance, created on the first call to instance(). start
 * clears earlier items, stores options and enables collection; stop disables collection and clears
 * the items again. While monitorOnlyErrors is true, which is its default, items whose status is
 * Success are not kept.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
	public class CParameterMonitorItem
	{
		private Document m_document;
		private Parameter m_parameter;
		private ParameterUpdateStatus m_status;
		private string m_description;

		public CParameterMonitorItem(Parameter parameter, ParameterUpdateStatus status, string description)
		{
			this.parameter = parameter;
			// The document is taken from the parameter's element, so the parameter must be
			// non-null and must belong to an element.
			document = parameter.Element.Document;
			this.status = status;
			this.description = description;
		}

		public Document document
		{
			get
			{
				Document val2;
				val2 = m_document;
				return val2;
			}

			set
			{
				m_document = value;
			}
		}
        
		public Parameter parameter
		{
			get
			{
				Parameter val = m_parameter;
				return val;
			}

			set
			{
				m_parameter = value;
			}
		}

		public ParameterUpdateStatus status
		{
			get
			{
				ParameterUpdateStatus val = m_status;
				return val;
			}

			set
			{
				m_status = value;
			}
		}

		public string description
		{
			get
			{
				string val = m_description;
				return val;
			}
			set
			{
				m_description = value;
			}
		}

	}



	public class CParameterUpdateMonitor
	{
		private static CParameterUpdateMonitor sm_instance;
		private CParameterUpdateOptions m_options;
		private bool m_isEnabled;
		private bool m_monitorOnlyErrors;
		private List<CParameterMonitorItem> m_items;

		#region Static methods

		public static CParameterUpdateMonitor instance()
		{
			if (sm_instance == null)
			{
				sm_instance = new CParameterUpdateMonitor();
			}
			CParameterUpdateMonitor val2;
			val2 = sm_instance;
			return val2;
		}

		#endregion

		public bool isEnabled
		{
			get
			{
				bool val = m_isEnabled;
				return val;
			}
		}

		public bool monitorOnlyErrors
		{
			get
			{
				bool val = m_monitorOnlyErrors;
				return val;
			}

			set
			{
				m_monitorOnlyErrors = value;
			}
		}
        
		public CParameterUpdateOptions options
		{
			get
			{
				CParameterUpdateOptions val = m_options;
				return val;
			}

		}

		public List<CParameterMonitorItem> items
		{
			get
			{
				List<CParameterMonitorItem> val = m_items;
				return val;
			}
		}


		public void start(CParameterUpdateOptions options)
		{
			reset();
			m_options = options;
			m_isEnabled = true;
		}

		public void start()
		{
			reset();
			m_options = new CParameterUpdateOptions();
			m_isEnabled = true;
		}

		/// <summary>
		/// Stopping clears the collected items, so items must be read before stop is called.
		/// </summary>
		public void stop()
		{
			m_isEnabled = false;
			reset();
		}


		public void reset()
		{
			m_items.Clear();
		}


		/// <summary>
		/// Returns whether the item was stored. Example: when enabled with monitorOnlyErrors true,
		/// a Success item returns false and is dropped, and an item with any other status is added.
		/// When disabled, nothing is added.
		/// </summary>
		public bool checkAndAddItem(CParameterMonitorItem item)
		{
			bool result;
			if (m_isEnabled)
			{
				if ((m_monitorOnlyErrors == true) && (item.status == ParameterUpdateStatus.Success))
				{
					result = false;
				}
				else
				{
					m_items.Add(item);
					result = true;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		private CParameterUpdateMonitor()
		{
			m_isEnabled = false;
			m_monitorOnlyErrors = true;
			m_items = new List<CParameterMonitorItem>();
		}

	}
}
