/*
 * Opens a Revit family from a file path or from a Family element, passes it with a
 * COperationResult to the document-level ValidateFamily and, when a log path was given, appends
 * the result to the log. ValidateParameters records an error for each required product parameter
 * the family lacks. Documents opened here are closed without saving in a finally block, so they
 * are released even when validation throws.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using System;
using Semaphore = System.Threading.Semaphore;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
	public partial class RFAValidationManager
	{
		public QmodelGeometryBuildFalg qGeometryLevelForConversion { get; set; }

		#region constructor & deconstructor
		/// <summary>
		/// Both app and logFilePath must be non-null; this constructor turns logging on.
		/// </summary>
		public RFAValidationManager(Autodesk.Revit.ApplicationServices.Application app, string logFilePath)
		{
			m_app = app;

			if (app == null)
			{
				throw new ArgumentNullException("app");
			}

			if (logFilePath == null)
			{
				throw new ArgumentNullException("logFilePath");
			}

			m_log = new RFAValidationLog(logFilePath);
		}

		/// <summary>
		/// No log is kept with this constructor, so results are only returned.
		/// </summary>
		public RFAValidationManager(Autodesk.Revit.ApplicationServices.Application app)
		{
			m_app = app;

			if (app == null)
			{
				throw new ArgumentNullException("app");
			}

			m_log = null;
		}
		#endregion

		#region public methods
		public COperationResult ValidateFamily(string RFAPath)
		{
			if (RFAPath == null)
			{
				throw new ArgumentNullException("RFAPath");
			}

			COperationResult result = new COperationResult();
			Document revitDocument = null;
			try
			{
				// A null document is reported as an error message instead of throwing, and that
				// failure is not written to the log.
				revitDocument = m_app.OpenDocumentFile(RFAPath);

				if (revitDocument != null)
				{
					ValidateFamily(revitDocument, ref result);
					if (m_log != null)
					{
						m_log.appendResult(RFAPath, result);
					}
				}
				else
				{
					result.addMessage(COperationResultMessage.MessageType.Error, RFAPath, "Document open failed");
				}
			}
			finally
			{
				if (revitDocument != null)
				{
					// Close(false) discards any changes made while validating.
					revitDocument.Close(false);
					revitDocument?.Dispose();
				}
			}
			return result;
		}

		public COperationResult ValidateFamily(Family family)
		{
			if (family == null)
			{
				throw new ArgumentNullException("family");
			}

			COperationResult result = new COperationResult();
			Document familyDocument = null;
			try
			{
				Document document = null;
				// A Family that already lives in a family document is validated in place and left
				// open; otherwise EditFamily opens a separate family document, and only that one
				// is tracked for closing.
				if (family.Document.IsFamilyDocument)
				{
					document = family.Document;
				}
				else
				{
					document = family.Document.EditFamily(family);
					familyDocument = document;
				}

				if (document != null)
				{
					ValidateFamily(document, ref result);
					if (m_log != null)
					{
						m_log.appendResult(family.Name, result);
					}
				}
				else
				{
					result.addMessage(COperationResultMessage.MessageType.Error, family.Name, "Edit family failed");
				}
			}
			finally
			{
				if (familyDocument != null)
				{
					familyDocument.Close(false);
					familyDocument?.Dispose();
				}
			}
			return result;
		}
		#endregion

		#region 
		/// <summary>
		/// Looks up four required parameters by name through the CParamDefs instance and adds one
		/// Error message per missing one, with the parameter name as object id. It checks all four
		/// rather than stopping at the first, so a document missing every one yields four messages
		/// in the order PartTypeId, ProductId, VersionID, ProductCode.
		/// </summary>
		private void ValidateParameters(Document familyDocument, ref COperationResult result)
		{
			CParamDefs paramDefs = null;
			FamilyParameter partTypeIDParameter = null;
			FamilyParameter productIDParameter = null;
			FamilyParameter versionIdIdParameter = null;
			FamilyParameter productCodeParameter = null;

			paramDefs = CParamDefs.instance(m_app);

			partTypeIDParameter = familyDocument.FamilyManager.get_Parameter(paramDefs.definition(CParamId.PartTypeId).name);

			if (partTypeIDParameter == null)
			{
				result.addMessage(COperationResultMessage.MessageType.Error, paramDefs.definition(CParamId.PartTypeId).name, "Parameter missing");
			}

			productIDParameter = familyDocument.FamilyManager.get_Parameter(paramDefs.definition(CParamId.ProductId).name);

			if (productIDParameter == null)
			{
				result.addMessage(COperationResultMessage.MessageType.Error, paramDefs.definition(CParamId.ProductId).name, "Parameter missing");
			}

			versionIdIdParameter = familyDocument.FamilyManager.get_Parameter(paramDefs.definition(CParamId.VersionID).name);

			if (versionIdIdParameter == null)
			{
				result.addMessage(COperationResultMessage.MessageType.Error, paramDefs.definition(CParamId.VersionID).name, "Parameter missing");
			}

			productCodeParameter = familyDocument.FamilyManager.get_Parameter(paramDefs.definition(CSharedParamId.ProductCode).name);

			if (productCodeParameter == null)
			{
				result.addMessage(COperationResultMessage.MessageType.Error, paramDefs.definition(CSharedParamId.ProductCode).name, "Parameter missing");
			}
		}
		#endregion

		#region private members
		private Autodesk.Revit.ApplicationServices.Application m_app;
		private RFAValidationLog m_log;
		#endregion
	}
}
