/*
 * Round-trips a project system through JSON and a product code through a data-contract file. It
 * also tests parsing and rewriting of semicolon-separated key=value model parameters.
 */
using System;
using System.IO;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using Newtonsoft.Json;
using Xunit;

namespace Security.Tests.P003_005
{
    public class UtilsTests
    {
        [Fact]
        public void ProjectSystemReadsBackFromJson()
        {
            // The last two constructor values do not survive JSON: Temp1 reads back as 0.
            var system = new BelviLixProjectSystem("7", "Main", MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT, "AB1", Utils.PipeSystemType.NONE, 60, 40);
            var read = JsonConvert.DeserializeObject<BelviLixProjectSystem>(JsonConvert.SerializeObject(system));
            Assert.Equal("7", read.ID);
            Assert.Equal("AB1", read.UserCode);
            Assert.Equal("Main", read.Name);
            Assert.Equal(MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT, read.SystemTypeID);
            Assert.Equal(0.0, read.Temp1);
        }

        [Fact]
        public void QModelParametersParseAndWrite()
        {
            // "bad" has no '=' and "x=1=2" has two, so both entries are dropped and return an
            // empty string.
            var p = new QModelParameters("D=100;CL=40;bad;x=1=2;");
            Assert.Equal("40", p.GetQModelParam("CL"));
            Assert.Equal(string.Empty, p.GetQModelParam("bad"));
            Assert.Equal(string.Empty, p.GetQModelParam("x"));
            p.SetQModelParam("CL", "50");
            // Only the two valid pairs are written back, in their original order, each ending with
            // ';', and CL shows its new value.
            Assert.Equal("D=100;CL=50;", p.GetQModelParams());
            // SetQModelParams replaces the whole set rather than merging, so D is gone afterwards.
            p.SetQModelParams("H=1;");
            Assert.Equal(string.Empty, p.GetQModelParam("D"));
        }

        [Fact]
        public void DataContractRoundTrip()
        {
            // GetTempFileName creates an empty file, which the serializer overwrites; the finally
            // block removes it.
            var file = Path.GetTempFileName();
            try
            {
                DataContractSerializeUtils.SerializeObject(new ProductCode { Area = "ALL", Value = "X-1" }, file);
                var read = DataContractSerializeUtils.DeserializeObject<ProductCode>(file);
                Assert.Equal("ALL", read.Area);
                Assert.Equal("X-1", read.Value);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
