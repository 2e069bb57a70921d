/*
 * Gathers product parameter definitions into a name-keyed SortedDictionary of CFamilyParamDef for
 * a type catalog, maps unit and spec ids to catalog header strings, and writes the finished
 * catalog text to disk. The collect helpers take that dictionary by ref and always return true,
 * and most hand the work to other classes. The geometry and data steps read
 * familyDocumentWithFirstType, which the constructor sets to null, so it has to be assigned before
 * they run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitCommonUtils
{
	/// <summary>
	/// Bundles one parameter definition with its unit, spec and default value string for
	/// collectProductParameters.
	/// </summary>
	public class CTypeCatalogProductData
	{
		public CTypeCatalogProductData(CParamDef paramDefinitionIn, ForgeTypeId unitIn, ForgeTypeId specIn, string defaultValueStrIn)
		{
			paramDefinition = paramDefinitionIn;
			unit = unitIn;
			spec = specIn;
			defaultValueStr = defaultValueStrIn;
		}

		public CParamDef paramDefinition { get; set; }
		public ForgeTypeId unit { get; set; }
		public ForgeTypeId spec { get; set; }
		public string defaultValueStr { get; set; }
	}

	public class CTypeCatalogCreator
	{
		public CTypeCatalogCreator(Autodesk.Revit.ApplicationServices.Application application)
		{
			m_application = application;
			m_hasMaterialOverrideByQpd = false;
			familyDocumentWithFirstType = null;
		}

		public Document familyDocumentWithFirstType { get; set; }

		private Autodesk.Revit.ApplicationServices.Application m_application;

		private List<CProductFamily> m_productFamilySet;

		private unsafe CQbase* m_qb;

		private SortedDictionary<string, string> m_parameterValueSet;

		private bool m_hasMaterialOverrideByQpd;

		private List<string> m_radiatorConnectorLocationTable;

		//   / Save the generated file to the specified path
		public static bool save(string typeCatalog, string typeCatalogfilePath)
		{
#pragma warning disable IDISP014 // Use a single instance of IDisposable.
			StreamWriter textWriter = null;
#pragma warning restore IDISP014 // Use a single instance of IDisposable.
			Stream fileStream = null;
			textWriter = null;
			bool isSuccess = true;
			try
			{
				// FileMode.Create overwrites any existing file, and Encoding.Unicode writes UTF-16
				// little-endian text; any exception while opening or writing is swallowed and
				// reported only as a false return.
				fileStream = new FileStream(typeCatalogfilePath, FileMode.Create);
				textWriter = new StreamWriter(fileStream, Encoding.Unicode);
				textWriter.Write(typeCatalog);
			}
			catch (Exception)
			{
				isSuccess = false;
			}
			finally
			{
				if (textWriter != null)
				{
					// Closing the writer flushes the text and also closes the FileStream it wraps.
					textWriter.Close();
				}
			}

			return isSuccess;
		}

		internal static bool collectProductParameters(CQpd.partClassId partClassId, CTypeCatalogProductData typeCatalogData,
														ref SortedDictionary<string, CFamilyParamDef> paramSet)
		{
			// paramDefinition must be a CFamilyParamDef: any other type gives null here and the
			// next line throws. The same object is changed in place, so each call with it appends
			// another part class binding.
			CFamilyParamDef paramInfo = typeCatalogData.paramDefinition as CFamilyParamDef;
			paramInfo.unitTypeId = typeCatalogData.unit;
			paramInfo.specTypeId = typeCatalogData.spec;

			CPartClassBinding partClassBind = new CPartClassBinding((int)partClassId, false, false,
				typeCatalogData.defaultValueStr, "");
			paramInfo.partClassBindings.Add(partClassBind);

			// Add to parameter set
			if (!paramSet.ContainsKey(paramInfo.name))
			{
				// Either branch leaves paramInfo stored under its name, so a later definition with
				// the same name replaces the earlier entry rather than being merged with it.
				paramSet.Add(paramInfo.name, paramInfo);
			}
			else
			{
				paramSet[paramInfo.name] = paramInfo;
			}

			return true;
		}


		private unsafe bool collectProductGeometryParameters(CQmodel* qm, CProductFamily productFamily,
												ref SortedDictionary<string, CFamilyParamDef> paramSet)
		{
			CQmd2013ToRfa qmdToRfa = new CQmd2013ToRfa();

			CQmd2013ToRfa.getQmodelParameterSet(familyDocumentWithFirstType, qm, false, productFamily, paramSet, m_radiatorConnectorLocationTable);
			return true;
		}



		private bool collectProductDataParameters(CProductFamily productFamily, ref SortedDictionary<string, CFamilyParamDef> paramSet)
		{
			// The family keeps a reference to paramSet itself, so later changes to the dictionary
			// show through typeCatalogDataSet.
			productFamily.typeCatalogDataSet = paramSet;
			// Throws if familyDocumentWithFirstType is still null.
			productFamily.setFamilyTypeParameters(familyDocumentWithFirstType, familyDocumentWithFirstType.FamilyManager.CurrentType);

			return true;
		}

		private unsafe bool collectProductQpdMaterials(Document familyDocument, CProductFamily productFamily,
												ref SortedDictionary<string, CFamilyParamDef> paramSet)
		{
			CQmdRfaMaterialSet.addQPDMaterialsForTypeCatalog(familyDocument, productFamily, m_qb, ref paramSet);
			return true;
		}



		private bool collect2DSymbolParameters(Document familyDocument, CProductFamily productFamily,
												ref SortedDictionary<string, CFamilyParamDef> paramSet)
		{
			CFamilyBuilder.setRfaParameters(familyDocument, productFamily, ref paramSet);
			return true;
		}

		private string headerUnitType(ForgeTypeId spec)
		{
			string unitTypeStr = string.Empty;

			if (spec != null)
			{
				unitTypeStr = UnitUtils.GetTypeCatalogStringForSpec(spec);
				// A spec whose catalog string is NUMBER is written as OTHER, as is a null spec, so
				// this header never carries NUMBER.
				if (unitTypeStr == "NUMBER")
					unitTypeStr = "OTHER";
			}
			else
			{
				unitTypeStr = "OTHER";
			}
			return unitTypeStr;
		}

		private string headerDisplayUnitType(ForgeTypeId unit)
		{
			string displayUnitTypeStr = string.Empty;

			if (unit != null)
			{
				displayUnitTypeStr = UnitUtils.GetTypeCatalogStringForUnit(unit);
				// GENERAL becomes an empty string, the same result as a null unit, so a general
				// unit leaves the display unit part of the header blank.
				if (displayUnitTypeStr == "GENERAL")
					displayUnitTypeStr = string.Empty;
			}

			return displayUnitTypeStr;
		}
	}
}
