/*
 * Holds one triangle as a fixed array of three XYZ vertices that are read and written by index;
 * indexes outside 0 to 2 throw from the array accessors.
 */
using Autodesk.Revit.DB;


namespace Welvidor.RevitCommonUtils
{
    public class MrvMeshTriangle
    {
        private XYZ[] m_MeshTriangle;
        public MrvMeshTriangle()
        {
          
            // All three slots start as null until SetVertex fills them.
            m_MeshTriangle = new XYZ[3];
        }

        public XYZ GetVertex(int index)
        {
            XYZ vertex = null;
            vertex = new XYZ();
            // Returns the stored reference, or null if that slot was never set.
            vertex = (XYZ)m_MeshTriangle.GetValue(index);
            return vertex;
        }

        public void SetVertex(int index, XYZ value)
        {
            m_MeshTriangle.SetValue(value, index);
        }

    }
}
