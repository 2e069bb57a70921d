/*
 * Forwards geometry model builds to the product database, turning the native product id and
 * parameter values into managed strings. The short overload passes no parameter values and no
 * forced conversion.
 */
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class CGmModelBuilder
    {
        /// <summary>
        /// Builds the product's geometry model from the product database; false without one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool buildGmModel(HWND__* hwndOwner, CQpd.partClassId pcId, char* productId, sbyte* paramValues, CGmModel* gm,
            [MarshalAs(UnmanagedType.U1)] bool catMode, [MarshalAs(UnmanagedType.U1)] bool forceCATConversion)
        {
            // Without a database or a product id nothing is built and false is returned; a null
            // parameter pointer is passed on as null.
            if (m_qb == null || productId == null)
            {
                return false;
            }
            return m_qb->buildGmModel(pcId, new string(productId), paramValues != null ? new string(paramValues) : null, gm, catMode, forceCATConversion);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool buildGmModel(HWND__* hwndOwner, CQpd.partClassId pcId, char* productId, CGmModel* gm, [MarshalAs(UnmanagedType.U1)] bool catMode)
        {
            return buildGmModel(hwndOwner, pcId, productId, null, gm, catMode, false);
        }
    }
}
