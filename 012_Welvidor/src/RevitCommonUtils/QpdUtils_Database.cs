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
        /// The product data of the keys' products, as the database stores them: 1 when every
        /// product is in the database (and qbData holds their data), 0 when one is missing.
        /// </summary>
        public static unsafe int getProductQbData(CQbase* qb, string ddqFileName, List<CQbProductKey> productKeys, short qmodelMaxVersionId, ref CQbDataConverter qbData)
        {
            List<byte> data = new List<byte>();
            foreach (CQbProductKey key in productKeys)
            {
                if (qb->productPartClass(key.id) == 0)
                {
                    return 0;
                }
                data.AddRange(System.Text.Encoding.UTF8.GetBytes(key.partClassId + ":" + key.id + ";"));
            }
            qbData = new CQbDataConverter(data);
            return 1;
        }
    }
}
