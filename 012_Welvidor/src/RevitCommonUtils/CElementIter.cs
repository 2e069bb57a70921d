/*
 * Static lookup helpers that query a Revit document through FilteredElementCollector with category
 * and class filters. They return family symbols, families, instances, element types, duct systems,
 * connectors, dimension types and views that match a name, a product parameter or a geometric
 * condition. Several helpers build on each other: the category-based findFamily goes through
 * findFamilies and findFamilySymbols, the product lookups resolve a family first and then scan its
 * symbols' parameters, and both getView overloads start from elements(). No state is shared, so
 * each call builds its own collector and calls may come in any order.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

using Welvidor.RevitAPI.Element;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Holds only static methods and no fields; every lookup returns the first match in collector
    /// order, or null or an empty list when nothing matches.
    /// </summary>
    public class CElementIter
    {
      
     
        // FamilySymbol パラメータ反復

        public static FamilySymbol findFamilySymbol(Document document, BuiltInCategory category,  string familyName, string symbolName) {

	        // Returns the first symbol of the category whose type name and family name both match,
	        // or null when none does.
	        FamilySymbol symbol = null;
	        ElementCategoryFilter categoryFilter = null;
	        ElementClassFilter elementFilter = null;
	        LogicalAndFilter filter = null;
	        FilteredElementCollector collector = null;
          IList<Element> elements = null;

	        categoryFilter = new ElementCategoryFilter(category);
	        elementFilter = new ElementClassFilter(typeof(FamilySymbol));
	        // Requiring both category and class keeps only FamilySymbol types of that category,
	        // which is what makes the unchecked cast below hold.
	        filter = new LogicalAndFilter(categoryFilter, elementFilter);
	        collector = new FilteredElementCollector(document);
	        collector.WherePasses(filter);

          elements = collector.ToElements();
          using (IEnumerator<Element> elementRef = elements.GetEnumerator())
          {
            while (elementRef.MoveNext())
            {
              Element element = elementRef.Current;
              symbol = (FamilySymbol)element;

              // Both names are compared ignoring case, so a request for "pipe-1" in family "tee"
              // matches a symbol "Pipe-1" of family "Tee"; with duplicates the first one the
              // collector yields wins.
              if (symbol.Name.Equals(symbolName, StringComparison.OrdinalIgnoreCase) && symbol.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
              {
                return symbol;
              }
            }
          };
	        return null;
        }


        /// <summary>
        /// Families are found through the symbols of the category, so a family that has no symbol
        /// in that category is never returned here.
        /// </summary>
        public static Family findFamily(Document document, BuiltInCategory category, string familyName) {

	        Family family = null;


	        List<Family> families = findFamilies(document, category);

	        foreach (Family f in families)
	        {

	          family = f;
	          // Case-insensitive comparison; the first family from findFamilies that matches is
	          // returned.
	          if (family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase)) {
		          return family;
	          }
	        }
	        return null;
        }

        // FamilySymbol & Family パラメータ反復

        public static Family findFamily(Document document, String familyName) {

	        // Unlike the category overload, this scans every Family in the document regardless of
	        // category and returns the first case-insensitive name match.
	        ElementClassFilter filter = null;
	        FilteredElementCollector collector = null;
          IList<Element> elements = null;
          Element element = null;
          Family family = null;

	        filter = new ElementClassFilter(typeof(Family));
	        collector = new FilteredElementCollector(document);
	        collector.WherePasses(filter);

          elements = collector.ToElements();
          using (IEnumerator<Element> elementRef = elements.GetEnumerator())
          {
            while (elementRef.MoveNext())
            {
              element = elementRef.Current;
              family = (Family)element;
              if (family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
              {
                return family;
              }
            }
          }
	        return null;
        }

        /// <summary>
        /// Collapses the category's symbols to their distinct families, so a family with three
        /// symbols contributes one entry.
        /// </summary>
        public static List<Family> findFamilies(Document document, BuiltInCategory category) {

	        FamilySymbol symbol = null;
            Dictionary<string, Family> familyContainer = null;

	        List<FamilySymbol> symbols = findFamilySymbols(document, category);

	        familyContainer = new Dictionary<string, Family>();

	        foreach (FamilySymbol f in symbols)  {

	          symbol = (FamilySymbol)f;

	          // Checking the key first avoids the exception Dictionary.Add throws for a family
	          // already reached through an earlier symbol; keys use the default case-sensitive
	          // comparer, so the first family seen for an exact name is kept.
	          if (symbol != null && !familyContainer.ContainsKey(symbol.Family.Name)) {
		        familyContainer.Add(symbol.Family.Name, symbol.Family);
	          }
	        }

	        return new List<Family>(familyContainer.Values);
        }

        /// <summary>
        /// Collects every family whose name matches ignoring case, not just the first, and returns
        /// an empty list when none matches.
        /// </summary>
        public static List<Family> findFamilies(Document document, string familyName) {

	        ElementClassFilter filter = null;
	        FilteredElementCollector collector = null;
	        List<Family> families = null;
          IList<Element> elements = null;

	        filter = new ElementClassFilter(typeof(Family));
	        collector = new FilteredElementCollector(document);
	        collector.WherePasses(filter);

            elements = collector.ToElements();
	        families = new List<Family>();
          
          // The using statement covers the whole while loop, so the enumerator is disposed once
          // the scan ends.
          using (IEnumerator<Element> elementRef = elements.GetEnumerator())
	        while (elementRef.MoveNext())  {

	          Element element = elementRef.Current;
	          if (element.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase)) {
		          families.Add((Family)element);
	          }
	        }

	        return families;
        }

        /// <summary>
        /// All symbols of the category without any name filter; the class filter guarantees each
        /// element casts to FamilySymbol.
        /// </summary>
        public static List<FamilySymbol> findFamilySymbols(Document document, BuiltInCategory category) {

	        ElementCategoryFilter categoryFilter = null;
	        ElementClassFilter elementFilter = null;
	        LogicalAndFilter filter = null;
	        FilteredElementCollector collector = null;
	        List<FamilySymbol> symbols = null;
	        IList<Element> elements = null;

	        categoryFilter = new ElementCategoryFilter(category);
	        elementFilter = new ElementClassFilter(typeof(FamilySymbol));
	        filter = new LogicalAndFilter(categoryFilter, elementFilter);
	        collector = new FilteredElementCollector(document);

            collector.WherePasses(filter);
	        elements = collector.ToElements();
            symbols = new List<FamilySymbol>();

          using (IEnumerator<Element> elementRef = elements.GetEnumerator())
          {
            while (elementRef.MoveNext())
            {
              Element element = elementRef.Current;
              symbols.Add((FamilySymbol)element);
            }
          }

          return symbols;
        }

        /// <summary>
        /// Same as the category overload but across every category in the document.
        /// </summary>
        public static List<FamilySymbol> findFamilySymbols(Document document)
        {

            ElementClassFilter filter = null;
            FilteredElementCollector collector = null;
            List<FamilySymbol> symbols = null;
            IList<Element> elements = null;

          filter = new ElementClassFilter(typeof(FamilySymbol));
            collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);

            elements = collector.ToElements();
            symbols = new List<FamilySymbol>();

          using (IEnumerator<Element> elementRef = elements.GetEnumerator())
          {
            while (elementRef.MoveNext())
            {
              Element element = elementRef.Current;
              symbols.Add((FamilySymbol)element);
            }
          }

          return symbols;
        }

        // Elements パラメータ反復

        public static List<Element> findElementInstances(Document document, BuiltInCategory category) {

            // Gathers elements of the category that have a type assigned; the category filter
            // alone also yields elements with no type, which the GetTypeId check drops.
            ElementCategoryFilter filter = null;
            FilteredElementCollector collector = null;
            IList<Element> elements = null;

            filter = new ElementCategoryFilter(category);
            collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            elements = collector.ToElements();

            List<Element> symbols = new List<Element>();

            using (IEnumerator<Element> elementRef = elements.GetEnumerator())
            {
                while (elementRef.MoveNext()) {

                    Element element = elementRef.Current;

                    if (element.GetTypeId() != ElementId.InvalidElementId) {
                        symbols.Add(element);
                    }
                }
            }

            return symbols;
        }



        /// <summary>
        /// Same filter and type check as findElementInstances, but stops at the first qualifying
        /// element and returns null when there is none.
        /// </summary>
        public static Element firstElementInstance(Document document, BuiltInCategory category) {

            ElementCategoryFilter filter = null;
            FilteredElementCollector collector = null;
            IList<Element> elements = null;

            filter = new ElementCategoryFilter(category);
            collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            elements = collector.ToElements();

            List<Element> symbols = new List<Element>();

            using (IEnumerator<Element> elementRef = elements.GetEnumerator())
            {
                while (elementRef.MoveNext())
                {

                    Element element = elementRef.Current;

                    if (element.GetTypeId() != ElementId.InvalidElementId)
                    {
                        return element;
                    }
                }
            }

            return null;
        }
        

        /// <summary>
        /// Gives null for a document that is not a family document, and an empty list for a family
        /// document without connectors, so callers must handle both.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> findFamilyConnectors(Document document)
        {
            ElementCategoryFilter filter = null;
            FilteredElementCollector collector = null;
            IList<Element> elements = null;
            List<Autodesk.Revit.DB.Element> connectors = null;

            if (document.IsFamilyDocument) {
                filter = new ElementCategoryFilter(BuiltInCategory.OST_ConnectorElem);
                collector = new FilteredElementCollector(document);
                collector.WherePasses(filter);

                elements = collector.ToElements();
                connectors = new List<Autodesk.Revit.DB.Element>();

                using (IEnumerator<Element> elementRef = elements.GetEnumerator())
                {
                  while (elementRef.MoveNext())
                  {
                    Element element = elementRef.Current;
                    connectors.Add(element);
                  }
                }
            }
            
            return connectors;
        }

        //  Element がコネクターであり、電気ドメイン以外のコネクタを得る
        public static List<Autodesk.Revit.DB.Element> findNonElectricalFamilyConnectors(Document document) {

	        // A null from findFamilyConnectors, meaning a project document, is passed straight
	        // through instead of becoming an empty list.
	        List<Autodesk.Revit.DB.Element> connectors = null;
	        List<Element> ducts = null;
            Autodesk.Revit.DB.Element duct = null;
            Autodesk.Revit.DB.ConnectorElement connectorElement = null;
            ducts = findFamilyConnectors(document);
	        if (ducts == null) {
		        return null;
	        }

	        connectors = new List<Autodesk.Revit.DB.Element>();

	        foreach (Autodesk.Revit.DB.Element e in ducts)
	        {
	          duct = e;
	          // The cast relies on every element in the connector category being a
	          // ConnectorElement.
	          connectorElement = (Autodesk.Revit.DB.ConnectorElement)duct;
	          // Keeps connectors of every domain other than electrical, including undefined ones.
	          if (connectorElement.Domain != Domain.DomainElectrical) {
		        connectors.Add(duct);
	          }
	        }
	        return connectors;
        }

        /// <summary>
        /// Unlike findElementInstances, no type check is applied, so both types and instances of
        /// the category come back.
        /// </summary>
        public static List<Element> elements(Document document, ElementId categoryElementId) {

            ElementCategoryFilter filter = null;
            FilteredElementCollector collector = null;
            List<Element> elements = null;

            filter = new ElementCategoryFilter(categoryElementId);
            collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            elements = (List<Element>) collector.ToElements();

            return elements;
        }

        /// <summary>
        /// BuiltInCategory counterpart of the ElementId overload, with the same unfiltered result.
        /// </summary>
        public static List<Element> elements(Document document, BuiltInCategory category) {

	        ElementCategoryFilter filter = null;
	        FilteredElementCollector collector = null;
	        List<Element> elements = null;

	        filter = new ElementCategoryFilter(category);
	        collector = new FilteredElementCollector(document);
	        collector.WherePasses(filter);
	        elements = (List<Element>) collector.ToElements();

	        return elements;
        }

    /// <summary>
    /// Filters the category's types by case-insensitive name and keeps every match, so several
    /// same-named types all appear.
    /// </summary>
    public static List<ElementType> elementTypes(Document document, BuiltInCategory category, string elementTypeName) {

        List<ElementType> elementTypes = null;
        List<ElementType> elementTypes2 = null;

        elementTypes = CElementIter.elementTypes(document, category);
        elementTypes2 = new List<ElementType>();

	    foreach (ElementType e in elementTypes)
	    {
	      ElementType element = e;
	      if (element.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase)) {
		      elementTypes2.Add(element);
	      }
	    }

        return elementTypes2;
    }

    // Element Type に対する反復

    public static List<ElementType> elementTypes(Document document, BuiltInCategory category) {

        // WhereElementIsElementType restricts the result to types, so the cast to ElementType is
        // valid for each element.
        FilteredElementCollector collector = null;
        IList<Element> elements = null;
        List<ElementType> elementTypes = null;
        collector = new FilteredElementCollector(document);

        collector.WhereElementIsElementType()
	                .WherePasses(new ElementCategoryFilter(category));

        elements = collector.ToElements();
        elementTypes = new List<ElementType>();


        using (IEnumerator<Element> elementRef = elements.GetEnumerator())
        {
          while (elementRef.MoveNext())
          {
            Element element = elementRef.Current;
            elementTypes.Add((ElementType)element);
          }
        }

        return elementTypes;
    }


        /// <summary>
        /// Returns the first type of the category, or null when FirstElement finds none.
        /// </summary>
        public static ElementType firstElementType(Document document, BuiltInCategory category) {

        FilteredElementCollector collector = null;
        Element element = null;
        collector = new FilteredElementCollector(document);

        collector.WhereElementIsElementType()
	                .WherePasses(new ElementCategoryFilter(category));

	    element = collector.FirstElement();
	    return (element != null) ? (ElementType)element : (ElementType)null;
    }

    // MechanicalSystem に対する反復

    public static List<MechanicalSystem> mechanicalSystems(Document document, DuctSystemType systemType) {

        // Takes every MechanicalSystem in the document and keeps those whose SystemType equals the
        // requested one.
        FilteredElementCollector collector = null;
        IList<Element> elements = null;
        List<MechanicalSystem> sysList = null;
            int i = 0;
            MechanicalSystem system = null;

        collector = new FilteredElementCollector(document);

        collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));

        elements = collector.ToElements();
        sysList = new List<MechanicalSystem>();

        for (i = 0; i < elements.Count; i++) {
            system = (MechanicalSystem)elements[i];
            if (system != null && system.SystemType == systemType) {
                sysList.Add(system);
            }
        }

        return sysList;
    }

    // Mechanical System Type に対する反復

    public static MechanicalSystem mechanicalSystem(Document document, DuctSystemType systemType, string sysName) {

	    // Unlike most lookups here, the name comparison is exact and case-sensitive; the first
	    // system of the given type with that name is returned.
	    List<MechanicalSystem> systems = null;
	    MechanicalSystem system = null;

	    systems = mechanicalSystems(document, systemType);

	    foreach (MechanicalSystem s in systems)
	    {
	      system = s;
	      if (system.Name.Equals(sysName)) {
		      return system;
	      }
	    }

	    return null;
    }

        /// <summary>
        /// Looks for a duct system type by case-insensitive name and returns the first candidate
        /// that is a MechanicalSystemType.
        /// </summary>
        public static MechanicalSystemType mechanicalSystemType(Document document, string systemTypeName) {

            MechanicalSystemType systemType = null;
            List<ElementType> types = null;

          systemType = null;
            types = elementTypes(document, BuiltInCategory.OST_DuctSystem, systemTypeName);

            if (types.Count > 0) {
                foreach (ElementType eleTyp in types)
                {
                  ElementType type = eleTyp;
                    // A failed cast is swallowed and leaves systemType null, so the loop moves on
                    // to the next same-named type instead of returning it.
                    try
                    {
                        systemType = (MechanicalSystemType)type;
                    }
                    catch (InvalidCastException)
                    {
                    }

                    if (systemType != null) {
                        return systemType;
                    }
                }
            }

            return null;
        }
        

        /// <summary>
        /// Picks the symbol whose ProductCode shared parameter equals productCode exactly and whose
        /// MC_R1 value, read in millimetres, equals half of connectionSize.
        /// </summary>
        public static FamilySymbol productFamilySymbol(Document document, Family family,  string productCode, double connectionSize) {

	        FamilySymbol familySymbol = null;
            CElementParameters elementParams = null;
            double size = 0.0;

            List<FamilySymbol> symbols = FamilyExtension.Symbols(family);

	        using (IEnumerator<FamilySymbol> symbolRef = symbols.GetEnumerator())
	        while (symbolRef.MoveNext()) {

	          familySymbol = symbolRef.Current;

	          elementParams = new CElementParameters(familySymbol);

	          // The finally block disposes the parameter wrapper on every exit from the body,
	          // including each continue and the return.
	          try {
                    string productCode2 = null;
                    if (!elementParams.tryGetValue(CSharedParamId.ProductCode, ref productCode2)) {
                continue;
	            }

	          if (!productCode2.Equals(productCode)) {
		          continue;
	          }

	          // Resetting before each read stops a value read from an earlier symbol from carrying
	          // over into this comparison.
	          size = 0.0;
	          elementParams.tryGetValue("MC_R1", ref size, UnitTypeId.Millimeters);

	          size = Math.Round(size, 1);

	          // Rounded MC_R1 must equal connectionSize / 2 exactly: connectionSize 50 matches a
	          // raw 24.96, which rounds to 25.0, but connectionSize 25.05 gives 12.525, which no
	          // value rounded to one decimal can equal.
	          if (size != connectionSize / 2) {
		          continue;
	          }

	          return familySymbol;

	        } finally {
		          elementParams.Dispose();
	        }
	        }

	        return null;
        }

        /// <summary>
        /// Resolves the family by category and case-insensitive name, then runs the size-based
        /// search; null when the family is missing.
        /// </summary>
        public static FamilySymbol productFamilySymbol(Document document, BuiltInCategory category,  string familyName, string productCode, double connectionSize) {

	        Family family = null;
	        family = findFamily(document, category, familyName);

	        return (family == null) ? (FamilySymbol)null : productFamilySymbol(document, family, productCode, connectionSize);
        }

    // 製品IDに対応するFamilySymbol検索

    public static FamilySymbol productFamilySymbol(Document document, Family family, string productId) {
	    // Matches on the ProductId parameter from CParamId, not the ProductCode shared parameter
	    // used by the size-based overload, and compares it exactly.
	    FamilySymbol familySymbol = null;
	    CElementParameters elementParams = null;
	    string productId2 = null;
	    bool success = false;

	    List<FamilySymbol> symbols = FamilyExtension.Symbols(family);

        foreach(FamilySymbol symbolRef in symbols)
        {
	      familySymbol = symbolRef;
	      productId2 = null;
	      elementParams = new CElementParameters(familySymbol);
          try
          {
            // The result is captured inside the try so the wrapper is disposed before the
            // comparison runs.
            success = elementParams.tryGetValue<string>(CParamId.ProductId, ref productId2);
          }
          finally
          {
            elementParams.Dispose();
          };
	      // success is tested first so productId2 is only compared when the read reported a value.
	      if (success && productId2.Equals(productId)) {
		    return familySymbol;
	      }
        }

	    return null;
    }

    /// <summary>
    /// Differs from the size-based overload only by its parameter list; a call with a single string
    /// after the family name resolves here.
    /// </summary>
    public static FamilySymbol productFamilySymbol(Document document, BuiltInCategory category, string familyName, string productId) {

	    Family family = null;
	    family = findFamily(document, category, familyName);

	    return (family == null) ? (FamilySymbol)null : productFamilySymbol(document, family, productId);
    }

    /// <summary>
    /// Searches typed instances of the category and compares names with ==, which is exact and
    /// case-sensitive, unlike the family lookups.
    /// </summary>
    public static List<Element> findElements(Document document, BuiltInCategory category, string elementName) {

	    Element element = null;
	    List<Element> outputElements = null;
	    List<Element> elements = null;

	    elements = findElementInstances(document, category);
	    outputElements = new List<Element>();

	    foreach (Element e in elements)
	    {
	      element = e;
	      if (element.Name == elementName) {
		      outputElements.Add(element);
	      }
	    }

	    return outputElements;
    }

    /// <summary>
    /// Returns all elements of the given class, dropping any whose Id is InvalidElementId.
    /// </summary>
    public static List<Element> findElements(Document document, Type type) {

        ElementClassFilter filter = null;
        FilteredElementCollector collector = null;
        IList<Element> elements = null;
        List<Element> outputSymbols = null;

        filter = new ElementClassFilter(type);
        collector = new FilteredElementCollector(document);
        collector.WherePasses(filter);
        elements = collector.ToElements();
        outputSymbols = new List<Element>();

        using (IEnumerator<Element> elementRef = elements.GetEnumerator())
	    while (elementRef.MoveNext()) {

	      Element element = elementRef.Current;

	      if (element.Id != ElementId.InvalidElementId) {
		      outputSymbols.Add(element);
	      }
	    }

	    return outputSymbols;
    }

    // DimensionType 

    public static DimensionType findDimensionType(Document familyDoc, DimensionStyleType dimensionStyleType) {

	    // Returns the first DimensionType with the given style type in whatever document is
	    // passed, or null.
	    DimensionType dimType = null;
	    List<Element> elements = null;
	    DimensionType dimType2 = null;

	    elements = findElements(familyDoc, typeof(DimensionType));

	    dimType = null;

	    foreach (Element e in elements)
	    {
	      dimType2 = (DimensionType)e;
	      dimType = dimType2;
	      if (dimType.StyleType == dimensionStyleType) {
		      return dimType;
	      }
	    }

	    return null;
    }
        /// <summary>
        /// Scans the Views category for the first typed view that has a sketch plane with a plane
        /// and the requested ViewType; views without a sketch plane are skipped.
        /// </summary>
        public static View getView(Document document, ViewType viewType) {

        View view = null;
        List<Element> elements = null;
        Element element = null;

        elements = CElementIter.elements(document, BuiltInCategory.OST_Views);

	    foreach (Element e in elements)
	    {
	      element = e;
	      if (element.GetTypeId() != ElementId.InvalidElementId) {
		      view = (View)element;
		      if (view.SketchPlane == null || view.SketchPlane.GetPlane() == null || view.ViewType != viewType) {
			    continue;
		      }
		      return view;
	      }
	    }

        return null;
    }

    /// <summary>
    /// Finds the first typed view whose sketch plane is parallel to viewDirection and contains
    /// pointOnViewPlane.
    /// </summary>
    public static View getView(Document document, XYZ viewDirection, XYZ pointOnViewPlane) {

	    View view = null;
	    List<Element> elements = null;
        Element element = null;

	    elements = CElementIter.elements(document, BuiltInCategory.OST_Views);

	    foreach (Element e in elements)
	    {
	      element = e;
	      if (element.GetTypeId() != ElementId.InvalidElementId) {
		      view = (View)element;
		      if (view.SketchPlane == null || view.SketchPlane.GetPlane() == null) {
			    continue;
		      }
		      // A cross-product length under 1e-5 accepts opposite normals too: normal (0,0,1)
		      // against direction (0,0,-1) gives a zero vector and matches. Because viewDirection
		      // is not normalized, the effective angle tolerance shrinks as its length grows. The
		      // distance test accepts points within 1e-4 of the plane, in the document's internal
		      // length units.
		      if (Math.Abs(view.SketchPlane.GetPlane().Normal.CrossProduct(viewDirection).GetLength()) < 0.000010 && Math.Abs(StaticUtils.distanceTo(pointOnViewPlane, view.SketchPlane.GetPlane())) < 0.0001) {
			    return view;
		      }
	      }
	    }

	    return null;
    }
  }
}
