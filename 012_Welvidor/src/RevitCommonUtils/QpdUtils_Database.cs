using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class QpdUtils
    {
        /// <summary>
        /// Opens the product database from its data dictionary (ddq) and data (qpd) files.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool openQb(CQbase* qb, string ddqFileName, string qpdFileName, bool readOnly)
        {
            return qb != null && qb->open(ddqFileName, qpdFileName, readOnly);
        }

        /// <summary>
        /// The data blocks of the keys' products, one after the other: 1 when the database holds
        /// data for every product (and qbData holds it), 0 when one is missing.
        /// </summary>
        public static unsafe int getProductQbData(CQbase* qb, string ddqFileName, List<CQbProductKey> productKeys, short qmodelMaxVersionId, ref CQbDataConverter qbData)
        {
            List<byte> data = new List<byte>();
            foreach (CQbProductKey key in productKeys)
            {
                byte[] block = qb->productData(key.id);
                if (block == null)
                {
                    return 0;
                }
                data.AddRange(block);
            }
            qbData = new CQbDataConverter(data);
            return 1;
        }
    }
}
