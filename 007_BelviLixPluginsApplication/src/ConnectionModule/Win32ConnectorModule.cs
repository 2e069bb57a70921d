using BelviLix.Plugins.Application.Models;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Application.ConnectionModule
{
  /// <summary>
  /// This is just an abstract representation of the Win32ConnectorModule.
  /// It contains functionality which is common across all plugins, such as save capability.
  /// All calculator plugins have their own Win32ConnectorModule inheriting from this class, where actual code should be written.
  /// </summary>
  public abstract class Win32ConnectorModule
  {
    private List<Type> knownTypes;
    private string dimensioningProgramName = string.Empty;

    public Win32ConnectorModule(string dimensioningProgramName, List<Type> knownTypes)
    {
      this.dimensioningProgramName = dimensioningProgramName;
      this.knownTypes = knownTypes;
    }

    /// <summary>
    /// Handles calling the dimensioning programs application, providing it pre-loaded with project information.
    /// mode parameter tells the application what to do with the information,
    ///            New mode launches new blank product page, and
    ///            Update mode launches the now updated product provided.
    /// projectIn must have atleast one product if mode is Update, or if mode is New or NewNotHidden, then projectIn must have one along with AddNewToAnotherAhu flag set true.
    /// </summary>
    /// <param name="projectIn">-Project that has been created by the PluginHandler</param>
    /// <param name="customerData">-Deserialized information from the License.xml</param>
    /// <param name="mode">-ConnectionMode New, NewNotHidden, or Update</param>
    /// <param name="retVal">("Out is not supported with c#3")Used for controlling, wheter plugin handler should abort.</param>
    /// <param name="exeName">-Filename of the application used for connection. Must be in the same directory as plugin</param>
    /// <returns></returns>
    public virtual AhuProject OpenDimensioningSoftware(AhuProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string exeName)
    {
      retVal = false;

      if (!File.Exists(exeName))
      {
        MessageBox.Show("Cannot find " + this.dimensioningProgramName + ". Make sure newest version of " + this.dimensioningProgramName + " is installed.", customerData.GetApplicationNameVersion());
        return null;
      }

      // The unique name keeps concurrent or repeated runs from reading each other's output.
      var tempXmlPath = Utils.GetApplicationTempPath(customerData.ApplicationName) + Guid.NewGuid().ToString() + ".xml";

      #region Filename and Arguments

      string arguments = GetArgumentsForDimensioningProgram(projectIn, mode, tempXmlPath);
      #endregion Filename and Arguments

      //Shell call to executable
      Win32Application shellCall = new Win32Application(exeName);
      var ret = shellCall.Run(arguments);

      // Exit code 0 means success; the XML is still converted whatever the exit code was.
      retVal = (ret == 0);

      // The conversion gets tempXmlPath even if the program wrote no file there.
      AhuProject project = AhuProject.ConvertXmlToProject(tempXmlPath, projectIn, this.knownTypes, customerData);

      if (project != null)
      {
        foreach (var ahu in project.Ahus)
        {
          ahu.CalculateDpMinMaxLimits();
        }
      }

      return project;
    }

    /// <summary>
    /// Derived modules build the command line; it must tell the program to write its result to
    /// xmlFileName.
    /// </summary>
    protected abstract string GetArgumentsForDimensioningProgram(AhuProject projectIn, ConnectionMode mode, string xmlFileName);
  }
}
