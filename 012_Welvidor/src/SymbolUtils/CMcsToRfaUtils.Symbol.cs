using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils
{
    public partial class CMcsToRfaUtils
    {
        /// <summary>
        /// Builds the symbol's family, adds the extra parameters, saves it as rfaName in the user's
        /// symbol folder and loads it into the project. The project transaction is committed for
        /// the load and a new one with the same name is started after it. Returns the family's
        /// first type, or null when the symbol could not be built or loaded.
        /// </summary>
        public unsafe static FamilySymbol createRfaSymbol(Document project, symbolTemplateType symbolTempType, CMcSymbolModel* mcsSymbol, string mrvContentFolder, string userSymbolFolder, double scaleFactor, string rfaName, List<int> additionalParamIds, ref Transaction projDocTr)
        {
            CSymbolParser parser = new CSymbolParser(project.Application, symbolTempType, scaleFactor, mrvContentFolder);
            Document symbolDoc = parser.createSymbol(mcsSymbol);
            if (symbolDoc == null)
            {
                return null;
            }
            if (additionalParamIds != null)
            {
                addFamilyParameters(symbolDoc, symbolTempType, additionalParamIds);
            }

            SaveAsOptions saveOptions = new SaveAsOptions();
            saveOptions.OverwriteExistingFile = true;
            symbolDoc.SaveAs(Path.Combine(userSymbolFolder, rfaName + ".rfa"), saveOptions);

            string trName = null;
            if (projDocTr != null && projDocTr.GetStatus() == TransactionStatus.Started)
            {
                trName = projDocTr.GetName();
                projDocTr.Commit();
            }
            Family family = symbolDoc.LoadFamily(project, new Welvidor.RevitCommonUtils.AutomaticFamilyLoadOptions());
            symbolDoc.Close(false);
            if (trName != null)
            {
                projDocTr = new Transaction(project, trName);
                projDocTr.Start();
            }
            if (family == null)
            {
                return null;
            }
            foreach (ElementId id in family.GetFamilySymbolIds())
            {
                return project.GetElement(id) as FamilySymbol;
            }
            return null;
        }
    }
}
