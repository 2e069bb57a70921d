namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Class for specific parameter flags when updating element parameter values.
    /// </summary>
    public class CParameterUpdateOptions
    {
        private bool m_checkAllowVaryBetweenGroups;

        public CParameterUpdateOptions()
        {
            // Default false: the group variation check is opted into per update.
            checkAllowVaryBetweenGroups = false;
        }

        public bool checkAllowVaryBetweenGroups
        {
            get { return m_checkAllowVaryBetweenGroups; }
            set { m_checkAllowVaryBetweenGroups = value; }
        }
    }

}
