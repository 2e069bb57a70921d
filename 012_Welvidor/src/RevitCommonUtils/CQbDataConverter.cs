/*
 * Holds a read-only byte sequence and converts between it and hex text. ToString writes two
 * uppercase hex digits per byte, and the string constructor parses character pairs back into
 * bytes, so the two round-trip through valueStr and setValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public class CQbDataConverter
    {
        private ReadOnlyCollection<byte> m_bytes = null;

        public CQbDataConverter(IList<byte> bytes){
            // ReadOnlyCollection wraps the given list rather than copying it, so later changes to
            // that list show through bytes.
            m_bytes = new ReadOnlyCollection<byte>(bytes);
        }

        public CQbDataConverter(string hex){
            if (hex == null)
                throw new ArgumentException("Given hex was null","hex");
            m_bytes = new ReadOnlyCollection<byte>(stringToByteArrayFastest(hex));
        }


        public IList<byte> bytes
        {
            get
            {
                IList<byte> retVal = m_bytes;

                return retVal;
            }
        }

        public override string ToString()
        {
            StringBuilder builder = null;

            // Each byte becomes exactly two characters, so the capacity is twice the byte count.
            builder = new StringBuilder(m_bytes.Count << 1);

            for (int n = 0; n < m_bytes.Count; ++n)
            {
                byte b = m_bytes[n];

                builder.Append(b.ToString("X2"));
            }

            string retVal = builder.ToString();

            return retVal;
        }

        /// <summary>
        /// Each pair of characters gives one byte, high digit first: "1F" gives (1 &lt;&lt; 4) + 15
        /// = 31. An empty string gives an empty list, and odd lengths throw.
        /// </summary>
        private static List<byte> stringToByteArrayFastest(string hex)
        {
            if (hex.Length % 2 == 1)
                throw new ArgumentException("The binary key cannot have an odd number of digits","hex");

            List<byte> retVal = null;

            retVal = new List<byte>(hex.Length >> 1);

            for (int i = 0; i < hex.Length >> 1; ++i)
            {
                retVal.Add((byte)((getHexVal(hex[i << 1]) << 4) + (getHexVal(hex[(i << 1) + 1]))));
            }

            return retVal;
        }

        /// <summary>
        /// Character codes below 58 are treated as digits and have 48 subtracted ('7' gives 7);
        /// others have 55 subtracted, so 'A' (65) gives 10 and 'F' gives 15.
        /// </summary>
        private static int getHexVal([MarshalAs(UnmanagedType.U2)]char hex)
        {
            int val;
            int py_icase = hex;

            if (py_icase < 58)
                val = 48;
            else
                val = 55;

            int retVal = ((int)(hex) - val);

            return retVal;
        }
    }
}
