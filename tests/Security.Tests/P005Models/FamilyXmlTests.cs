/*
 * Serializes a unit, with connections, a child component, documents and a gm model, from this
 * library's model classes into the XML that the family creator's CPluginAhu classes read. It then
 * reads that side's output back. The subclasses below give the XML the element names the host
 * writes, and their list of known types lets each side rebuild the right derived types.
 */
using System;
using System.Linq;
using BelviLix.Plugins;
using BelviLix.Plugins.Models.AHU;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitCommonUtils.Plugins;
using Xunit;

namespace Security.Tests.P005Models
{
    // The host plug-in's unit classes, by the names its XML carries.
    public class BelviLixAhu : PluginAhu { }
    public class BelviLixAhuComponent : PluginAhu { }
    public class BelviLixAhuConnection : AhuConnection { }

    public class FamilyXmlTests
    {
        /// <summary>
        /// Only nested derived types are listed; the root type is given to the deserializer
        /// directly.
        /// </summary>
        private static readonly Type[] KnownTypes = { typeof(BelviLixAhuComponent), typeof(BelviLixAhuConnection) };

        [WpfFact]
        public void FamilyCreatorReadsTheUnitXmlAndWritesWhatTheModelReads()
        {
            var unit = new BelviLixAhu { ID = "U1", Name = "Unit 1", ProductCode = "AHU-1", Width = 1200, PressureRiseSupply = 250 };
            unit.Properties.SetPropertyValue("AirFlowSupply_ls", 500.5);
            unit.Documents.Add(new DocumentProperty { Type = "pdf", Description = "Manual", Content = "m.pdf" });
            unit.Connections.Add(new BelviLixAhuConnection { ID = "c1", SystemTypeID = "221", SystemType = "supply", ConnectionType = "duct", Qv_ls = 500 });
            unit.Childs.Add(new BelviLixAhuComponent { ID = "K1", Name = "Silencer", IsComponent = true });
            unit.GmModel = new GmModel { Model = "AAEC", Nodes = 3 };

            // Our XML is read by the family creator's classes; CPluginAhuComponent must be known
            // for the child component to be read.
            var family = CXmlSerializeUtils.DeserializeObject<CPluginAhu>(unit.SerializeObject(KnownTypes), new[] { typeof(CPluginAhuComponent) });
            Assert.Equal("Unit 1", family.name);
            Assert.Equal(500.5, family.properties.getPropertyValue("AirFlowSupply_ls", 0.0));
            Assert.Equal("221", family.connections.Single().connectionId);
            Assert.Equal("duct", family.connections[0].connectionType);
            Assert.Equal("K1", family.components.Single().id);
            Assert.Equal("pdf", family.documents[0].type);
            // The node count carries over as nNodes, and the fan pressure as pressureRiseSupply.
            Assert.Equal(3, family.gmModel.nNodes);
            Assert.Equal(250, family.pressureRiseSupply);

            // The family creator's output is read back with our known types, so the child and the
            // connection return as the derived classes checked below.
            var back = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(CXmlSerializeUtils.SerializeObject(family, new[] { typeof(CPluginAhuComponent) }), KnownTypes);
            Assert.IsType<BelviLixAhuComponent>(back.Childs.Single());
            Assert.IsType<BelviLixAhuConnection>(back.Connections.Single());
            Assert.Equal(500, back.Connections[0].Qv_ls);
            Assert.Equal("AAEC", back.GmModel.Model);
            // Compare holds after the trip through both sides' XML.
            Assert.True(back.Compare(unit));
        }
    }
}
