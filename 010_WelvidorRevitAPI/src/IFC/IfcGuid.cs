using System;
using System.Text;

namespace Welvidor.RevitAPI.IFC
{
    /// <summary>
    /// The IFC GlobalId of an element: the GUID the host gives it in IFC export, written in the
    /// 22-character compressed IFC form.
    /// </summary>
    public static class IfcGuid
    {
        private const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        public static string IfcGUID(Autodesk.Revit.DB.Element element)
        {
            return Compress(Autodesk.Revit.DB.ExportUtils.GetExportId(element.Document, element.Id));
        }

        /// <summary>
        /// Writes the 128 bits of the GUID (in its string order) as 22 base-64 digits: 2 bits first,
        /// then 21 groups of 6 bits.
        /// </summary>
        public static string Compress(Guid guid)
        {
            var hex = guid.ToString("N");
            var result = new StringBuilder(22);
            // The first digit takes the top 2 bits, the rest six bits each.
            var value = System.Numerics.BigInteger.Parse("0" + hex, System.Globalization.NumberStyles.HexNumber);
            for (int i = 21; i >= 0; i--)
            {
                result.Insert(0, Alphabet[(int)(value % 64)]);
                value /= 64;
            }
            return result.ToString();
        }
    }
}
