using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
    public partial class CSimpleParameter
    {
        public override StorageType storageType
        {
            get
            {
                return m_storageType;
            }
        }

        /// <summary>
        /// Stores the text as a number when it reads as one (an integer, else a double in the
        /// given unit), otherwise as a string.
        /// </summary>
        public override bool setValueString(string value, ForgeTypeId unit)
        {
            int i = 0;
            double d = 0;
            if (value == null)
            {
                return false;
            }
            if (int.TryParse(value, out i))
            {
                return set(i);
            }
            if (StaticUtils.StringToDouble(value, ref d))
            {
                return unit != null ? set(d, unit) : set(d);
            }
            return set(value);
        }
    }
}
