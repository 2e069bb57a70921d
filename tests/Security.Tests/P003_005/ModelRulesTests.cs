/*
 * Checks rules of the plug-in's data models using plain objects and no host: when room settings
 * agree, how a primary flow follows temperatures, a balancing valve's pressure drops, which limits
 * a control valve writes to XML, and an air device's variant, collar length and model source.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Models.Ventilation;
using Xunit;

namespace Security.Tests.P003_005
{
    public class ModelRulesTests
    {
        /// <summary>
        /// Rooms made here are compared by their number of people and their type id.
        /// </summary>
        private static RoomSettings Room(double people, string type) =>
            new RoomSettings { NumberOfPeople = people, Type = new RoomType { Id = type, Name = type } };

        [Fact]
        public void RoomSettingsValidateGivesCommonSettingsOrNull()
        {
            var first = Room(2, "office");
            // An empty list gives null, and a list that fully agrees with the first gives that
            // same instance back; one room with 3 people, or one of type "hall", gives null.
            Assert.Null(first.Validate(new List<RoomSettings>()));
            Assert.Same(first, first.Validate(new List<RoomSettings> { first, Room(2, "office") }));
            Assert.Null(first.Validate(new List<RoomSettings> { first, Room(2, "office"), Room(3, "office") }));
            Assert.Null(first.Validate(new List<RoomSettings> { first, Room(2, "hall") }));
        }

        [Fact]
        public void PrimaryFlowFollowsTemperatureRatio()
        {
            var primary = new PrimaryCircuit { TempSupply = "80", TempReturn = "60" };
            primary.CalculateFlow(new SecondaryCircuit { Flow_ls = 2, TempSupply = "50", TempReturn = "60" });
            // The primary span from 80 to 60 is 20 and the secondary span from 50 to 60 is 10, so
            // 2 l/s × 10 / 20 gives the expected 1.0.
            Assert.Equal(1.0, primary.Flow_ls, 9);
            // Equal primary temperatures give no ratio: the flow stays as it was.
            primary.TempReturn = "80";
            primary.CalculateFlow(new SecondaryCircuit { Flow_ls = 2, TempSupply = "50", TempReturn = "60" });
            Assert.Equal(1.0, primary.Flow_ls, 9);
        }

        [Fact]
        public void BalancingValvePressureDrops()
        {
            var valve = new BalancingValve { KV = 2.0 };
            Assert.Equal(81.0, valve.CalcMinPressureDropWithKv(0.5), 9);
            Assert.Equal(System.Math.Pow(18 / 1.9, 2), valve.CalcMaxPressureDropWithKv(0.5), 9);
            // A valve whose KV was never set gives a maximum drop of 0.
            Assert.Equal(0.0, new BalancingValve().CalcMaxPressureDropWithKv(0.5));
        }

        [Fact]
        public void ControlValveWritesOnlyTheLimitsOfItsType()
        {
            // Only Type is set, so any limit element in the output follows from the type alone.
            string Xml(int type)
            {
                var w = new StringWriter();
                new XmlSerializer(typeof(ControlValve)).Serialize(w, new ControlValve { Type = type });
                return w.ToString();
            }
            Assert.Contains("dp_min", Xml((int)ValveType.VotronicWith2Wayvalve));
            Assert.DoesNotContain("kvs_min", Xml((int)ValveType.VotronicWith2Wayvalve));
            Assert.Contains("kvs_max", Xml((int)ValveType.VotronicWith3Wayvalve));
            Assert.DoesNotContain("dp_max", Xml((int)ValveType.VotronicWith3Wayvalve));
        }

        private static AirDevice Device(string modelParams)
        {
            var device = new AirDevice();
            device.Variants.Add(new AirDeviceVariant { ID = "a", UserCode = "A" });
            device.Variants.Add(new AirDeviceVariant { ID = "b", UserCode = "B", GeometryModelParams = modelParams });
            return device;
        }

        [Fact]
        public void AirDeviceSelectsVariantAndReadsCollarLength()
        {
            var device = Device("D=100;CL=40;");
            // Before any selection the index is -1 and the collar length is 0.
            Assert.Equal(-1, device.GetSelectedVariantIndex());
            Assert.Equal(0u, device.GetCollarLengthFromQmodelParams());
            device.SetSelectedVariantWithIndex(0);
            // The later selection replaces the earlier one, and the parameters "D=100;CL=40;" give
            // a collar length of 40.
            device.SetSelectedVariantWithIndex(1);
            Assert.Equal("B", device.GetSelectedVariantUserCode());
            Assert.Same(device.Variants[0], device.GetVariantById("a"));
            Assert.Equal(40u, device.GetCollarLengthFromQmodelParams());

            // Without the closing semicolon the CL value is not read, so the result is 0.
            var open = Device("D=100;CL=40");
            open.SetSelectedVariantWithIndex(1);
            Assert.Equal(0u, open.GetCollarLengthFromQmodelParams());
        }

        [Fact]
        public void AirDeviceModelSourcePriority()
        {
            var device = new AirDevice();
            Assert.Equal(ModelSource.LocalFile, device.GetModelSource());
            device.GeometryModel64bitEncoded = "AAAA";
            Assert.Equal(ModelSource.Base64Model, device.GetModelSource());
            // A byte array wins over the base64 string, which is still set, and that string wins
            // over the local file.
            device.QModel = new byte[] { 1 };
            Assert.Equal(ModelSource.ByteArray, device.GetModelSource());
        }
    }
}
