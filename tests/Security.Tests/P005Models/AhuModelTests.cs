/*
 * Loads one unit, with its supply and extract connections, a document and a child component, from
 * a fixed project XML. Each test starts from a fresh copy, because the tests mutate it. The tests
 * then follow that unit through writing back to XML and comparing, through validation against
 * airflow and pressure-drop limits, and through filling configurator input from picked air-side
 * systems. They also cover copying systems onto a received unit, sharing fan pressure among
 * connections, and building gm models from a child's DXF document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using Xunit;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P005Models
{
    public class AhuModelTests
    {

        // A project with a unit, its supply and extract connections, a document, and a component
        // listed beside the unit.
        private const string ProjectXml =
            "<AhuProject><ID>p.xml</ID><Ahus>" +
            "<PluginAhu><ID>U1</ID><Name>Unit 1</Name><prop id='Size' d='Size' v='12' u='' visibility='true'/>" +
            "<Document d='Manual' documenttype='pdf'>m.pdf</Document>" +
            "<Connection><ID>c1</ID><prop id='Qv_ls' v='500'/><prop id='Dp_Pa' v='120'/><SystemTypeID>221</SystemTypeID><ConnectionType>duct</ConnectionType>" +
            "<PositionInMainPartCS><X>10</X><Y>0</Y><Z>5</Z></PositionInMainPartCS><Dimension1>400</Dimension1></Connection>" +
            "<Connection><ID>c2</ID><prop id='Qv_ls' v='480'/><prop id='Dp_Pa' v='80'/><SystemTypeID>241</SystemTypeID><ConnectionType>duct</ConnectionType></Connection>" +
            "<Width>1200</Width><Height>900</Height><Length>3000</Length><PressureRiseSupply>300</PressureRiseSupply></PluginAhu>" +
            "<PluginAhu><ID>K1</ID><ParentID>U1</ParentID><Name>Silencer</Name><IsComponent>true</IsComponent></PluginAhu></Ahus></AhuProject>";

        private static PluginAhu ReadUnit()
        {
            // Single works because K1 names U1 as its ParentID and ends up under U1's Childs,
            // leaving one top-level unit.
            return AhuProject.DeserializeAhusAndComponents(ProjectXml, AhuProject.GetKnownTypes()).Ahus.Single();
        }

        [WpfFact]
        public void AhuXmlIsReadAndWrittenBack()
        {
            var knownTypes = AhuProject.GetKnownTypes();
            // The unit's own known types are added so that its nested types can be read as well.
            knownTypes.AddRange(PluginAhu.GetKnownTypes());
            var project = AhuProject.DeserializeAhusAndComponents(ProjectXml, knownTypes);
            var unit = project.Ahus.Single();
            Assert.Equal("K1", unit.Childs.Single().ID);
            Assert.Equal(12, unit.Properties.GetPropertyValue("Size", 0));
            Assert.True(unit.Properties.GetVisibility("Size"));
            Assert.Equal(500, unit.Connections[0].Qv_ls);
            // Code 221 maps to supply air.
            Assert.Equal(EWA.ESTYPE_SUPPLYAIR, unit.Connections[0].GetSystemTypeEWA());
            Assert.Equal("pdf", unit.Documents.Single().Type);

            // Written as the family creator's parser reads a unit: prop attributes, Connection
            // and Components elements.
            string xml = unit.SerializeObject(PluginAhu.GetKnownTypes().ToArray());
            // Properties are written as prop elements with id and v attributes, which is the shape
            // the reader parses back.
            Assert.Contains("<prop id=\"Qv_ls\" v=\"500\" />", xml);
            Assert.Contains("<Components>", xml);
            var back = XmlSerializeUtils.DeserializeObject<PluginAhu>(xml, PluginAhu.GetKnownTypes().ToArray());
            // Compare is expected to hold after a full write-and-read cycle.
            Assert.True(back.Compare(unit));
            Assert.Equal(120, back.Connections[0].Dp_Pa);
            Assert.Equal("U1", back.Childs.Single().ParentID);
            // A root element of another name is rejected without an exception.
            Assert.False(XmlSerializeUtils.TryDeserialize("<Other/>", null, out PluginAhu none));
            Assert.Null(AhuProject.DeserializeAhusAndComponents(string.Empty, null));
        }

        [WpfFact]
        public void CompareNeedsSameNameDimensionsAndConnections()
        {
            // Two separate reads give equal but independent units, so changing one leaves the
            // other intact.
            var unit = ReadUnit();
            var other = ReadUnit();
            Assert.True(unit.Compare(other));
            other.Length = 3001;
            Assert.False(unit.Compare(other));
            other = ReadUnit();
            other.Connections[0].PositionInMainPartCS.X = 11;
            Assert.False(unit.Compare(other));
            other = ReadUnit();
            other.Name = "Unit 2";
            Assert.False(unit.Compare(other));
        }

        private static List<string> Validate(PluginAhu unit, bool useBelviLixParam)
        {
            // The first argument is passed as null; the bool chooses whether the optional limits
            // are also checked.
            return unit.Validate(null, useBelviLixParam);
        }

        [WpfFact]
        public void ValidateWarnsForAirflowAndPressureDropOutsideTheLimits()
        {
            var unit = ReadUnit();
                        Assert.Empty(Validate(unit, true));

            // 520 is above c1's 500 airflow and 60 is below c2's 80 pressure drop, so each
            // connection breaks one limit.
            unit.Connections[0].Properties.SetPropertyValue("AirFlowMin_ls", 520.0);
            unit.Connections[1].Properties.SetPropertyValue("DpMax_pa", 60.0);
            // With the flag off, only one of the two breaches is reported.
            Assert.Single(Validate(unit, false));
            var warnings = Validate(unit, true);
            Assert.Equal(2, warnings.Count);
            // Warnings come in connection order and begin with the unit name and the side.
            Assert.StartsWith("Unit 1: Supply air airflow", warnings[0]);
            Assert.Contains("Extract air pressure drop", warnings[1]);

            // A plugged connection is not checked.
            unit.Connections.ForEach(c => c.ConnectionStatus = false);
            Assert.Empty(Validate(unit, true));
        }

        [WpfFact]
        public void ConfiguratorInputComesFromThePickedSystems()
        {
            var airSides = new AirSides();
            // The supply side holds supply air at 100 Pa and outdoor air at 40 Pa; the extract
            // side holds one system.
            airSides.SupplyAirSide.AddSystem(new AirSideSystem { SystemType = EWA.ESTYPE_SUPPLYAIR, SystemID = "S1", AirFlow_ls = 500, PressureDrop_Pa = 100 });
            airSides.SupplyAirSide.AddSystem(new AirSideSystem { SystemType = EWA.ESTYPE_OUTSIDEAIR, SystemID = "O1", AirFlow_ls = 500, PressureDrop_Pa = 40 });
            airSides.ExtractAirSide.AddSystem(new AirSideSystem { SystemType = EWA.ESTYPE_EXTRACTAIR, SystemID = "E1", AirFlow_ls = 450, PressureDrop_Pa = 90 });

            var ahu = new PluginAhu();
            ahu.SetConfiguratorInputValues(airSides, false);
            Assert.Equal("500", ahu.Properties.GetPropertyValue("AirFlowSupply_ls", string.Empty));
            // With false, the outdoor drop is added into the supply drop (100 + 40 = 140) and the
            // outdoor drop is left at 0.
            Assert.Equal(140, ahu.Properties.GetPropertyValue("PressureDropSupply_Pa", 0.0));
            Assert.Equal(0, ahu.Properties.GetPropertyValue("PressureDropOutdoor_Pa", -1.0));
            Assert.Equal(new[] { "211", "221", "241" }, ahu.SortDuctConnections().Select(c => c.SystemTypeID));
            Assert.Equal("O1", ahu.Connections.Single(c => c.SystemTypeID == "211").SystemID);

            ahu.SetConfiguratorInputValues(airSides, true);
            // With true, the two drops stay separate at 100 and 40.
            Assert.Equal(100, ahu.Properties.GetPropertyValue("PressureDropSupply_Pa", 0.0));
            Assert.Equal(40, ahu.Properties.GetPropertyValue("PressureDropOutdoor_Pa", 0.0));
            // Calling it again keeps three connections rather than adding a second set.
            Assert.Equal(3, ahu.Connections.Count);

            // The configurator's unit takes the picked systems by connection code.
            var received = ReadUnit();
            // The child's connection has code 221, so it is expected to pick up the supply system
            // S1 as well.
            received.Childs[0].Connections.Add(new AhuConnection("k1") { SystemTypeID = "221" });
            Assert.True(received.CopyConnectionSystems(ahu));
            Assert.Equal(new[] { "S1", "E1" }, received.Connections.Select(c => c.SystemID));
            Assert.Equal("S1", received.Childs[0].Connections[0].SystemID);
            // Code 231 has no connection on the configurator unit, so the copy reports false and
            // clears that connection's SystemID to empty.
            received.Connections.Add(new AhuConnection("c3") { SystemTypeID = "231", SystemID = "X" });
            Assert.False(received.CopyConnectionSystems(ahu));
            Assert.Equal(string.Empty, received.Connections[2].SystemID);
        }

        [WpfFact]
        public void PressureDropLimitsShareTheFanPressureOfASide()
        {
            var unit = ReadUnit();
            // Code 211 counts on the supply side, so the supply drops total 120 + 30 = 150.
            unit.Connections.Add(new AhuConnection("c3") { SystemTypeID = "211", ConnectionType = "duct", Dp_Pa = 30 });
            unit.CalculateDpMinMaxLimits();
            // Supply side: fan 300 Pa, design drops 120 + 30.
            Assert.Equal(270, unit.Connections[0].Properties.GetPropertyValue("DpMax_pa", 0.0));
            Assert.Equal(180, unit.Connections[2].Properties.GetPropertyValue("DpMax_pa", 0.0));
            // Extract side without fan pressure: the design drop is the limit.
            Assert.Equal(80, unit.Connections[1].Properties.GetPropertyValue("DpMax_pa", 0.0));
            Assert.Equal(0, unit.Connections[1].Properties.GetPropertyValue("DpMin_pa", -1.0));
        }

        [WpfFact]
        public void GmModelIsMadeFromTheUnitsDxf()
        {
            // A DXF file holding one LINE entity, under a GUID name in the temp folder.
            var dxf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n0\n30\n0\n11\n2\n21\n2\n31\n2\n0\nENDSEC\n0\nEOF\n");
            try
            {
                var unit = ReadUnit();
                // Only the child gets the DXF document and converter settings; DrawLines must be
                // on for the line to become a node.
                unit.Childs[0].Documents.Add(new DocumentProperty { Type = "DXF", Content = dxf });
                unit.Childs[0].CustomerData = new CustomerData { DxfConverterSettings = new DxfConverterSettings { DrawLines = true } };
                unit.CreateGmModel();
                // The parent has no DXF, so its model stays null while the child's holds one node.
                Assert.Null(unit.GmModel.Model);
                Assert.Equal(1, unit.Childs[0].GmModel.Nodes);
                Assert.NotEmpty(Convert.FromBase64String(unit.Childs[0].GmModel.Model));

            }
            finally
            {
                File.Delete(dxf);
            }
        }
    }
}
