using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CSharedParameter
    {
        /// <summary>
        /// Wraps a shared parameter found on an element; its definition holds the parameter's guid.
        /// </summary>
        public CSharedParameter(Parameter parameter)
            : base(parameter)
        {
            CSharedParamDef definition = new CSharedParamDef();
            if (parameter != null)
            {
                definition.guid = parameter.GUID;
            }
            m_definition = definition;
        }
    }
}
