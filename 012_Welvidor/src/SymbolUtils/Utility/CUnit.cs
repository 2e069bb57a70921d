/*
 * Converts lengths between millimetres and feet, Revit's internal length unit, and exposes a fixed
 * value of pi.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;

namespace Welvidor.SymbolUtils.Utility
{
    class CUnit
    {
        static double m_pi;  //  πを返す

        /// <summary>
        /// mm 単位を feet 単位に変換
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        public static double mmTofeet(double mm)
        {
            double dRet = 0.0;

            // Rounds to two decimals before converting: 0.256 mm becomes "0.26", then 0.26 ×
            // 0.00328083989501312 ≈ 0.000853 feet. Formatting and parsing both use the current
            // culture, so the text round trip keeps the value.
            string sRet = string.Format("{0:0.##}", mm);
            dRet = Convert.ToDouble(sRet);
            dRet *= 0.00328083989501312;

            return dRet;
        }

        public static XYZ mmTofeetXYZ(XYZ mmXYZ)
        {
            XYZ feetXYZ;
            double mm_x = mmXYZ.X;
            double mm_y = mmXYZ.Y;
            double mm_z = mmXYZ.Z;

            feetXYZ = new XYZ(mmTofeet(mm_x), mmTofeet(mm_y), mmTofeet(mm_z));
            return feetXYZ;
        }

        public static XYZ feetTommXYZ(XYZ feetXYZ)
        {
            XYZ mmXYZ;
            double feet_x = feetXYZ.X;
            double feet_y = feetXYZ.Y;
            double feet_z = feetXYZ.Z;

            // No rounding here, so feetTommXYZ(mmTofeetXYZ(p)) gives back p's coordinates rounded
            // to two decimals, within floating-point error.
            mmXYZ = new XYZ(feet_x * 304.799999536704, feet_y * 304.799999536704, feet_z * 304.799999536704);
            return mmXYZ;
        }

        public static double pi
        {
            get 
            {
                m_pi = 3.14159265358979;
                return m_pi;
            }
        }
    }
}
