using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Media3D;

namespace Welvidor.RevitCommonUtils.Geometries
{
    /// <summary>
    /// Reads a product model (the product data stream of a variant) through the model engine.
    /// </summary>
    public class QmodelService
    {
        private readonly byte[] productData;

        /// <summary>
        /// The model comes as the engine builds it from the product data; the variant's geometry
        /// parameters are those it was stored with.
        /// </summary>
        public QmodelService(Stream modelStream, string modelParameters)
        {
            using (var memoryStream = new MemoryStream())
            {
                modelStream.CopyTo(memoryStream);
                productData = memoryStream.ToArray();
            }
        }

        /// <summary>
        /// The model's connection points in model order; none when the engine has no model for
        /// the data.
        /// </summary>
        public unsafe List<ConnectionPort> GetConnectionPorts()
        {
            var ports = new List<ConnectionPort>();
            CQmodel* qmodel = QmodelNative.buildFromProductData(productData);
            if (qmodel == null || qmodel->rfa == null)
            {
                return ports;
            }

            for (CQmrConnectionPoint* point = MSC.getFirstConnectionPoint(qmodel->rfa); point != null; point = MSC.getNextConnectionPoint(point))
            {
                ports.Add(new ConnectionPort
                {
                    ID = MSC.getConnectorId(point),
                    Position = new Point3D(point->ox, point->oy, point->oz),
                    Direction = new Vector3D(point->dx, point->dy, point->dz)
                });
            }
            return ports;
        }
    }
}
