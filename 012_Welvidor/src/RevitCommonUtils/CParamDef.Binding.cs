using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParamDef
    {
        /// <summary>
        /// The binding of a part class when one is given (above 0) and bound, else that of the
        /// category; with neither given, the first binding of either kind.
        /// </summary>
        public CParameterBinding parameterBinding(BuiltInCategory category, int partClassId)
        {
            CParameterBinding binding = null;
            if (partClassId > 0)
            {
                binding = partClassBinding(partClassId);
            }
            if (binding == null)
            {
                binding = categoryBinding(category);
            }
            if (binding == null && partClassId <= 0 && category == BuiltInCategory.INVALID)
            {
                binding = partClassBinding(0);
            }
            return binding;
        }
    }
}
