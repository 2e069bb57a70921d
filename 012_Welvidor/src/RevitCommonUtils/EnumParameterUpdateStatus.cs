/*
 * Result codes for adding a parameter, handling shared parameter files and definitions, and
 * updating a value. Each enum gives 0 to its success or no-failure member, so an unset variable of
 * any of them reads as success, while the other codes name specific failures.
 */
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum ParameterAdditionFailure
{
    None = 0,
    DuplicateName = 1
}

    public enum ParamHandlingStatus
    {
        Success = 0,
        UnknownError = 1,
        SharedParamFileNotFound = 2,
        DuplicateSharedParam = 3,
        InvalidCharacter = 4,
        RegistryError = 5,
        InternalDefinitionFileInvalid = 6,
        InternalDefinitionNotFound = 7,
        SharedParamNotInFile = 8,
        SharedParamFileInvalid = 9,
        SharedParamFileEmpty = 10
    }

    public enum ParameterUpdateStatus
    {
        Success = 0,
        UnknownError = 1,
        IsReadOnly = 2,
        ValueCannotVaryBetweenGroups = 3
    }
}
