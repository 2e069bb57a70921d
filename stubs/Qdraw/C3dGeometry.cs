// Stand-in for the geometry-model library Qdraw: the picture geometry a drawing control shows.
// It only keeps the model it is given; there is no renderer here.
namespace Qdraw
{
    public enum viewMode
    {
    }

    public class C3dGeometry
    {
        public C3dGmodel PictureModel { get; private set; }

        public void setPictureModel(C3dGmodel model)
        {
            PictureModel = model;
        }
    }
}
