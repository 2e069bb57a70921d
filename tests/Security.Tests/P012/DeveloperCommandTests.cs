using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils.Developer;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class DeveloperCommandTests
    {
        [Fact]
        public void DeveloperCommandsRunAndSucceed()
        {
            var data = new ExternalCommandData(new UIApplication(new Application()));
            string message = null;
            Assert.Equal(Result.Succeeded, new SmokeTest().Execute(data, ref message, new ElementSet()));
            Assert.Equal(Result.Succeeded, new GenerateHanger().Execute(data, ref message, new ElementSet()));
        }
    }
}
