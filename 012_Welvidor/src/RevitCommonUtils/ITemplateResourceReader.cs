/*
 * Contract for a template resource reader. It exposes the family category, the template and
 * connector holder names, and three string-keyed dictionaries of family, built-in and shared
 * parameter definitions, plus methods to load parameters and report validity.
 */
using System.Collections.Generic;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Interface for reading revit family creation resource templates
    /// </summary>
    public interface ITemplateResourceReader
    {
        string FamilyCategory { get;}
        string GenaricTemplateName { get; }
        string ConnectorHolder { get; }
        Dictionary<string,CFamilyParamDef> FamilyParams { get; }
        Dictionary<string, CParamDef> BuiltInParameters { get; }
        Dictionary<string, CSharedParamDef> FamilySharedParameters { get; }
        string GenericNestedTemplateName { get; }
        string GenericRadialArrayTemplateName { get; }
        bool loadParametersToProperties();
        bool isValid();
    }
}
