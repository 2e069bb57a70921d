/*
 * Checks that the template lookup finds a named template for one argument set and none for
 * another.
 */
using Welvidor.TemplateUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class TemplateCatalogueTests
    {
        [Fact]
        public void TemplateIsFoundByCategoryHostAndGeometryKind()
        {
            Assert.Equal("Metric Mechanical Equipment.rft", TemplateXMLDB.getTemplate("OST_MechanicalEquipment", 210, 0, 0).Name);
            // Only the third argument differs from the previous call, so the lookup must match on
            // it.
            Assert.Null(TemplateXMLDB.getTemplate("OST_MechanicalEquipment", 210, 1, 0));
        }
    }
}
