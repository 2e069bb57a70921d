/*
 * Tests three view models and one product model that sit between air devices and the user.
 * InsertProductsViewModel shows airflow in the settings unit while the device keeps litres per
 * second. ProductModel offers only the project systems that suit the device class, and keeps a
 * preselected system. AirDevicePackageViewModel validates the user code before the system choice.
 * InsertViewModel adapts its prompt to the platform name.
 */
using System;
using System.Collections.Generic;
using BelviLix.Plugins;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Converters;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Ventilation;
using Security.Tests.P005Models;
using Xunit;
using SysType = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P007
{
    public class ProductModelTests
    {
        /// <summary>
        /// Builds a device with one selected variant. The device and the variant share a single
        /// product-code list, so a row can read its code from either. The variant's airflow is in
        /// litres per second.
        /// </summary>
        private static AirDevice Device(string cls, float airFlow)
        {
            var codes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "P-" + cls } };
            var device = new AirDevice { Class = cls, ProductCodes = codes };
            device.Variants.Add(new AirDeviceVariant { Selected = "1", AirFlow = airFlow, ProductCodes = codes });
            return device;
        }

        /// <summary>
        /// One supply system and two extract systems, so filtering by class has something to drop
        /// and something to keep.
        /// </summary>
        private static readonly List<BelviLixProjectSystem> Systems = new List<BelviLixProjectSystem>
        {
            new BelviLixProjectSystem("s1", "Supply 1", SysType.SystemTypeSupply, "S1"),
            new BelviLixProjectSystem("e1", "Extract 1", SysType.SystemTypeExtract, "E1"),
            new BelviLixProjectSystem("e2", "Extract 2", SysType.SystemTypeExtract, "E2"),
        };

        [WpfFact]
        public void AirflowIsShownInTheSettingsUnitAndStoredInLitersPerSecond()
        {
            var settings = new PlatformSettings { AirFlowUnit = new FlowUnit { Value = "m3/h" } };
            // The settings ask for m3/h. The stored 10 L/s is therefore shown as 36, since 1 L/s
            // is 3.6 m3/h.
            var vm = new InsertProductsViewModel(new List<AirDevice> { Device("dSupplyType", 10) }, Systems, null, true, null, settings);
            var row = vm.ProductModels[0];

            Assert.Equal("P-dSupplyType", row.ProductCode);
            Assert.Equal("Airflow (m3/h)", vm.AirflowTitle);
            Assert.Equal(36f, row.Airflow, 3);
            // Writing 72 m3/h into the row converts back through the same factor, 72 / 3.6 = 20
            // L/s, and lands on the selected variant.
            row.Airflow = 72;
            Assert.Equal(20f, row.Product.Variants[0].AirFlow, 3);
            // An unknown unit name is refused with an exception rather than passed through
            // unconverted.
            Assert.Throws<ArgumentException>(() => UnitConverter.LitersPerSecondToTargetUnit(10, "gal/min"));
        }

        [Fact]
        public void SystemsAreFilteredByProductClassAndPreselectionWins()
        {
            // An extract-class device with the second extract system preselected.
            var row = new ProductModel { Product = Device("dExtractType", 10), Systems = Systems, PreSelectedSystems = new List<BelviLixProjectSystem> { Systems[2] } };

            var offered = row.SystemsByType;

            // Both extract systems are offered and the supply system is not. An entry with an
            // empty ID is appended last.
            Assert.Equal(new[] { "e1", "e2", "" }, offered.ConvertAll(s => s.ID));
            Assert.Same(Systems[2], row.SelectedSystem);
            // Changing the device class re-filters on the next read. A fire damper matches no
            // system, so only the empty entry remains.
            row.Product.Class = "dFireDamperType";
            Assert.Equal(new[] { "" }, row.SystemsByType.ConvertAll(s => s.ID));
        }

        [Fact]
        public void PackageNeedsUserCodeThenSystemsOfIncludedDevices()
        {
            // The package's exhaust airflow is summed from its devices. Here one exhaust device of
            // 50 gives 50.
            var package = new AirDevicePackage { Devices = new List<AirDevice> { Device("dExhaustType", 50) } };
            var vm = new AirDevicePackageViewModel(package, new List<BelviLixProjectSystem>());
            string message = null;

            Assert.Equal(50, vm.ExhaustAirflow);
            // Validation reports one problem at a time through the ref message. The empty user
            // code is reported first.
            Assert.False(vm.Validate(ref message));
            Assert.Equal("User Code is empty.", message);
            vm.UserCode = "U1";
            Assert.False(vm.Validate(ref message));
            Assert.Equal("System selection missing.", message);
            // With a user code set, choosing an exhaust system is what makes the package valid.
            vm.ExhaustSystem = new BelviLixProjectSystem("x1", "Exhaust", SysType.SysTyp_Exh, "X1");
            Assert.True(vm.Validate(ref message));
        }

        [Theory]
        [InlineData("mcaca", true, false, "user code")]
        [InlineData("McRevit", false, true, "installation level")]
        public void InsertViewAsksForWhatThePlatformNeeds(string platform, bool autoCad, bool revit, string asked)
        {
            // The platform name decides which of the two platform flags is set and what the main
            // label asks for. The airflow is kept as given.
            var vm = new InsertViewModel("App", platform, 120);
            Assert.Equal(new[] { autoCad, revit }, new[] { vm.AutoCadPlatform, vm.RevitPlatform });
            Assert.Contains(asked, vm.MainTextLabel);
            Assert.Equal(120, vm.AirFlow);
        }
    }
}
