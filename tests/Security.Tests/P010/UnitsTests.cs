/*
 * Checks the unit conversion and formatting helpers from the emulation namespace, which the
 * aliases put in place of the Revit classes of the same names. Formatting uses the format options
 * set on a document's units.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Xunit;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitFormatUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitFormatUtils;

namespace Security.Tests.P010
{
    public class UnitsTests
    {
        [Fact]
        public void ConvertsThroughTheLegacyUnits()
        {
            // Internal length is in feet, so 304.8 mm is exactly 1.0.
            Assert.Equal(1.0, UnitUtils.ConvertToInternalUnits(304.8, UnitTypeId.Millimeters), 9);
            // A temperature converted in and back out must return the same 20.
            Assert.Equal(20.0, UnitUtils.ConvertFromInternalUnits(UnitUtils.ConvertToInternalUnits(20, UnitTypeId.Celsius), UnitTypeId.Celsius), 9);
            // 1 L/s is 0.001 m³/s; times 3600 s/h that gives 3.6 m³/h.
            Assert.Equal(3.6, UnitUtils.Convert(1, UnitTypeId.LitersPerSecond, UnitTypeId.CubicMetersPerHour), 9);
        }

        [Fact]
        public void FormatsWithTheDocumentsUnits()
        {
            var units = new Document(new Application(), "P").GetUnits();
            var fo = units.GetFormatOptions(SpecTypeId.Length).SetUnitTypeId(UnitTypeId.Meters);
            units.SetFormatOptions(SpecTypeId.Length, fo);

            Assert.Same(UnitTypeId.Meters, units.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());
            // 1.5 / 0.3048 ft is 1.5 m. With meters set for length, the text must match 1.5 with
            // two decimals as formatted in the current culture.
            Assert.Equal((1.5).ToString("F2"), UnitFormatUtils.Format(units, SpecTypeId.Length, 1.5 / 0.3048, false));
        }
    }
}
