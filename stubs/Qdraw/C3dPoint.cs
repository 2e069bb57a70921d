// Stand-in for the geometry-model library Qdraw (the maker's own, not to be had here): a 3D point.
namespace Qdraw
{
    public class C3dPoint
    {
        public double x;
        public double y;
        public double z;
    }

    public class C3dVector
    {
        public double dx;
        public double dy;
        public double dz;
    }
}
