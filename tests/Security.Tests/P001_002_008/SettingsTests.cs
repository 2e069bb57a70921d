/*
 * Checks that the custom pressure-drop flag is stored per platform key, and traces the
 * supply/extract pressure-drop calculation through its two cases.
 */
using BelviLix.Plugins.Dalvivia.ConnectionModule;
using Xunit;

namespace Security.Tests.P001_002_008
{
    public class SettingsTests
    {
        [Fact]
        public void CustomPressureDropFlagIsKeptPerPlatform()
        {
            var settings = new RegistrySettings("mcrev");
            var before = settings.UseCustomAirPressureDropCalculations;
            try
            {
                // The flag is read back through a new instance, so it must come from storage
                // rather than from this object; the finally block puts the old value back.
                settings.UseCustomAirPressureDropCalculations = !before;
                Assert.Equal(!before, new RegistrySettings("mcrev").UseCustomAirPressureDropCalculations);
                // A different platform key is expected to read false.
                Assert.False(new RegistrySettings("P001_002_008").UseCustomAirPressureDropCalculations);
            }
            finally
            {
                settings.UseCustomAirPressureDropCalculations = before;
            }
        }

        [Fact]
        public void SmallerSideIsRaisedToTheMinimumElseBothGetTheMargin()
        {
            // All three cases fit one rule: if the smaller of arguments two and three is below the
            // first, that side rises to the first and the other rises by the same step (50→100,
            // 80→130); otherwise both grow by the fourth as a percentage (100→120, 90→108).
            var raised = CustomPressureDropCalculation.CalculatePressureDrops(100, 50, 80, 20);
            Assert.Equal((100, 130), (raised.Supply_Pa, raised.Extrat_Pa));
            raised = CustomPressureDropCalculation.CalculatePressureDrops(100, 80, 50, 20);
            Assert.Equal((130, 100), (raised.Supply_Pa, raised.Extrat_Pa));
            var margin = CustomPressureDropCalculation.CalculatePressureDrops(70, 100, 90, 20);
            Assert.Equal((120, 108), (margin.Supply_Pa, margin.Extrat_Pa));
        }
    }
}
