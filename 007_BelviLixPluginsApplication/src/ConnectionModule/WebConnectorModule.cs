using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Application.Views;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Models.Device;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using BelviLix.Plugins.Application.Download;
using System.ComponentModel;

namespace BelviLix.Plugins.Application.ConnectionModule
{
  /// <summary>
  /// This is just an abstract representation of the WebConnectorModule.
  /// It contains functionality which is common across all plugins, such as save capability.
  /// All calculator plugins have their own WebconnectorModule inheriting from this class, where actual code should be written.
  /// </summary>
  public class WebConnectorModule
  {
    protected List<Type> knownTypes;
    protected ConnectionMode connectionMode;

    private string dimensioningProgramName;

    public WebConnectorModule(string dimensioningProgramName, List<Type> knownTypes)
    {
      this.dimensioningProgramName = dimensioningProgramName;
      this.knownTypes = knownTypes;
    }

    public bool ResetPassword { get; set; }

    /// <summary>
    /// Handles calling the dimensioning programs web ui launcher, providing it pre-loaded with project information.
    /// mode parameter tells the web ui launcher what to do with the information,
    ///            New mode launches new blank product page, and
    ///            Update mode launches the now updated product provided.
    /// projectIn must have atleast one product that has AddNewToAnotherAhu flag set true.
    /// </summary>
    /// <param name="projectIn">-Project that has been created by the PluginHandler</param>
    /// <param name="customerData">-Deserialized information from the License.xml</param>
    /// <param name="mode">-ConnectionMode New or Update</param>
    /// <param name="retVal">("Out is not supported with c#3")Used for controlling, wheter plugin handler should abort.</param>
    /// <param name="specialName">-If BelviLixs OKButton was named differently, this is so we can now send HTTP Post information about it.</param>
    /// <param name="specialValue">
    /// -If BelviLixs OKButton had special valued, this is so we can now send HTTP Post information about it.
    /// -Example Arc OKButtons have ("OKUpdate" or "OKNew", depending if mode is update or not)
    /// </param>
    /// <returns></returns>
    public virtual AhuProject OpenDimensioningSoftware(AhuProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string specialName = "", string specialValue = "", bool callerIsRevitPlugin = false, string downloadExtension = ".xml")
    {
      retVal = false;

      var webApp = new WebApplicationViewModel(customerData.ApplicationName, callerIsRevitPlugin) { SessionID = customerData.SessionGuid.ToString(), DownloadUri = customerData.XMLDownloadUrl + customerData.SessionGuid + downloadExtension };

      var airFlowSupply_ls = string.Empty;
      var airFlowExtract_ls = string.Empty;
      var pressureDropSupply_Pa = string.Empty;
      var pressureDropExtract_Pa = string.Empty;
      var pressureDropOutdoor_Pa = string.Empty;
      var pressureDropExhaust_Pa = string.Empty;

      // Each value is taken from the first AHU whose property is neither empty nor "0"; later AHUs
      // only fill values still missing. With no AHUs every value stays empty.
      if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
      {
          foreach (PluginAhu ahu in projectIn.Ahus)
          {
              if (airFlowSupply_ls == "0" || airFlowSupply_ls == string.Empty)
              {
                  airFlowSupply_ls = ahu.Properties.GetPropertyValue("AirFlowSupply_ls", airFlowSupply_ls);
              }
              if (airFlowExtract_ls == "0" || airFlowExtract_ls == string.Empty)
              {
                  airFlowExtract_ls = ahu.Properties.GetPropertyValue("AirFlowExtract_ls", airFlowExtract_ls);
              }
              if (pressureDropSupply_Pa == "0" || pressureDropSupply_Pa == string.Empty)
              {
                  pressureDropSupply_Pa = ahu.Properties.GetPropertyValue("PressureDropSupply_Pa", pressureDropSupply_Pa);
              }
              if (pressureDropExtract_Pa == "0" || pressureDropExtract_Pa == string.Empty)
              {
                  pressureDropExtract_Pa = ahu.Properties.GetPropertyValue("PressureDropExtract_Pa", pressureDropExtract_Pa);
              }
              if (pressureDropOutdoor_Pa == "0" || pressureDropOutdoor_Pa == string.Empty)
              {
                  pressureDropOutdoor_Pa = ahu.Properties.GetPropertyValue("PressureDropOutdoor_Pa", pressureDropOutdoor_Pa);
              }
              if (pressureDropExhaust_Pa == "0" || pressureDropExhaust_Pa == string.Empty)
              {
                  pressureDropExhaust_Pa = ahu.Properties.GetPropertyValue("PressureDropExhaust_Pa", pressureDropExhaust_Pa);
              }
          }

      }
      webApp.AirFlowSupply_ls = airFlowSupply_ls;
      webApp.AirFlowExtract_ls = airFlowExtract_ls;
      webApp.PressureDropSupply_Pa = pressureDropSupply_Pa;
      webApp.PressureDropExtract_Pa = pressureDropExtract_Pa;
      webApp.PressureDropOutdoor_Pa = pressureDropOutdoor_Pa;
      webApp.PressureDropExhaust_Pa = pressureDropExhaust_Pa;
      webApp.SpecialName = specialName;
      webApp.SpecialValue = specialValue;

      switch (mode)
      {
        case ConnectionMode.New:
          webApp.PostAction = "new";
          break;
        case ConnectionMode.Update:
          // Update mode reads Ahus[0], so projectIn must be non-null with at least one AHU here;
          // the guard above does not protect this branch.
          webApp.ProjectID = projectIn.Ahus[0].ParentID; ;
          webApp.AhuID = projectIn.Ahus[0].ID;
          webApp.PostAction = "open";
          break;
      }

      // Recorded so GetConnectionMode reports the mode of the most recent call.
      this.connectionMode = mode;

      //Url web address to use.
      var serializedDataForServer = System.Text.Encoding.UTF8.GetString(webApp.GetPostData());
      // With no post data the bare URL is used, so no trailing '?' is appended.
      if (string.IsNullOrEmpty(serializedDataForServer))
        webApp.Address = customerData.WebApplicationUrl;
      else
        webApp.Address = customerData.WebApplicationUrl + '?' + serializedDataForServer; //Load to at BelviLix and pass parameters to web launcher

      webApp.LogOutAddress = customerData.LogOutAddress;

      string pluginUiPath = GetPluginUiPath();
      bool downloadExtensionOverrided = false;

      // When PluginUI.exe is found the selection runs in that separate process; otherwise an
      // in-process WPF window is shown.
      if (File.Exists(pluginUiPath))
      {
        string xmlTempPath = Utils.GetApplicationTempPath(customerData.ApplicationName);
        xmlTempPath = xmlTempPath + "\\" + Path.GetFileName(webApp.DownloadUri);
        // A stale file from an earlier session must not be read as this session's result.
        if (File.Exists(xmlTempPath))
        {
          File.Delete(xmlTempPath);
        }

        // "Continue" is passed only when the server does not invoke the plugin itself.
        string arguments = (customerData.ServerInvokes) ? string.Empty : "Continue";
        var procInfo = new ProcessStartInfo()
        {
          CreateNoWindow = false,
          UseShellExecute = false,
          FileName = pluginUiPath,
          WindowStyle = ProcessWindowStyle.Hidden,
          Arguments = "run \"" + webApp.Address + "\" \"" + customerData.ApplicationName + "\" \"" + arguments + "\" \"" + webApp.DownloadUri + "\" \"" + xmlTempPath + "\""
        };

        try
        {
          // Polls every 500 ms until the external UI exits; exit code 1 means the user confirmed,
          // anything else leaves retVal false.
          using (Process procInst = Process.Start(procInfo))
          {
            // Wait here until the process exits.
            while (!procInst.HasExited)
            {
              Thread.Sleep(500);
            }

            // Figure out the return value using the ExitCode
            retVal = (procInst.ExitCode == 1);
          }
        }
        catch // Somehow an exception was thrown. Continue calling the server.
        {
        }

        try
        {
          // Read xml
          string path = string.Empty;
          // Takes the first .xml file in the temp folder; an ".xml" download must also carry this
          // session's id in its name, as DownloadUri does.
          // Any pass through this loop with a non-".xml" extension marks the
          // extension as overridden, which skips the HTTP download at the end.
          foreach (var file in Directory.GetFiles(Path.GetDirectoryName(xmlTempPath)))
          {
            if (downloadExtension != ".xml" && !downloadExtensionOverrided)
              downloadExtensionOverrided = true;
            if (file.ToLower().EndsWith(".xml") && (downloadExtension != ".xml" || Path.GetFileName(file).ToLower().Contains(customerData.SessionGuid.ToString().ToLower())))
            {
              path = file;
              break;
            }
          }

          if (!string.IsNullOrEmpty(path) && File.Exists(path))
          {
            webApp.DownloadingResults = File.ReadAllText(path);
          }
        }
        catch (Exception ex)
        {

        }
      }
      else
      {
        WebApplicationView webWindow = new WebApplicationView(webApp);

        try
        {
          // ShowDialog returns null if the window closes without a result; only an explicit false
          // stops the import at this point, but empty results still stop it below.
          retVal = webWindow.ShowDialog();
          ResetPassword = webWindow.ResetPassword;
        }
        catch (Win32Exception)
        {
          return null;
        }
        //This causes memory leak on Arc after project is deselected..i.e. opened and other project is opened.
        webWindow.DataContext = null;
        webWindow = null;
      }

      // Both a cancelled dialog and an empty download end the import with null.
      if (retVal == false || string.IsNullOrEmpty(webApp.DownloadingResults))
        return null;

      var project = AhuProject.DeserializeAhusAndComponents(webApp.DownloadingResults, this.knownTypes);

      if (project != null)
        foreach (var ahu in project.Ahus)
        {
          if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
          {
            // The imported AHUs inherit the connection systems of the first source AHU.
            ahu.CopyConnectionSystems(projectIn.Ahus[0]);
          }
          ahu.CustomerData = customerData;
          ahu.Childs.ForEach(delegate (PluginAhu child) { child.CustomerData = customerData; });
          // Vendor comes from the customer data just assigned, so that assignment must stay before
          // this line.
          ahu.Vendor = ahu.CustomerData.Customer;
        }

      if (project == null)
        return null;

      foreach (var ahu in project.Ahus)
      {
        // Pressure-drop limits are recomputed for every imported AHU before it is handed back.
        ahu.CalculateDpMinMaxLimits();
      }

      var fileName = project.ID;


      //Always confirm file saving with user on AHUs
      ConfirmProjectFileSaving(Path.GetFileName(project.ID), customerData, ref fileName);

      // The confirmed file name becomes the project ID and each AHU's ParentID only when a source
      // project was supplied.
      if (project != null && projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
      {
        project.ID = fileName;
        foreach (var ahu in project.Ahus)
        {
          ahu.CopyConnectionSystems(projectIn.Ahus[0]); //Copy system connections information to imported ahu
          ahu.CustomerData = customerData;
          ahu.ParentID = fileName;
          ahu.Childs.ForEach(delegate (PluginAhu child) { child.CustomerData = customerData; });
        }
      }


      // The server is told the XML was fetched only in the default ".xml" case, or when no file
      // scan ran.
      if (!downloadExtensionOverrided)
      {
        //Must download XML file via HTTP directly from the server...afterwards webserver knows that the XML has been downloaded
        DownLoadingAssistant downLoadingAssistant = new DownLoadingAssistant();
        downLoadingAssistant.DownloadUri = customerData.XMLDownloadUrl;
        downLoadingAssistant.DownloadPath = Utils.GetApplicationTempPath(customerData.ApplicationName);
        downLoadingAssistant.Project = project;
        downLoadingAssistant.RunDownload();
      }

      return project;
    }

    public virtual DeviceProject OpenDimensioningSoftware(DeviceProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string specialName = "", string specialValue = "", bool callerIsRevitPlugin = false)
    {
      // Starts true, unlike the AHU overload; every path below assigns it from ShowDialog before
      // it is checked.
      retVal = true;

      #region CreateUrl

      var webApp = new DeviceWebApplicationViewModel(customerData.ApplicationName, callerIsRevitPlugin) { SessionID = customerData.SessionGuid.ToString(), DownloadUri = customerData.XMLDownloadUrl + customerData.SessionGuid + ".xml" };

      var shapeId = string.Empty;
      var diameter_mm = string.Empty;
      var width_mm = string.Empty;
      var height_mm = string.Empty;
      var airFlow_ls = string.Empty;
      var sound_dB = string.Empty;

      // Same first-valid rule as for AHUs: empty or "0" counts as not yet set.
      if (projectIn != null && projectIn.Devices != null && projectIn.Devices.Count > 0)
      {
        foreach (PluginDevice device in projectIn.Devices)
        {
          shapeId = GetValueIfNotYetValid(shapeId, "Shape_ID", device);
          diameter_mm = GetValueIfNotYetValid(diameter_mm, "Diameter_mm", device);
          width_mm = GetValueIfNotYetValid(width_mm, "Width_mm", device);
          height_mm = GetValueIfNotYetValid(height_mm, "Height_mm", device);
          airFlow_ls = GetValueIfNotYetValid(airFlow_ls, "AirFlow_ls", device);
          sound_dB = GetValueIfNotYetValid(sound_dB, "Sounds_dB", device);
        }
      }
      webApp.ShapeID = shapeId;
      webApp.Diameter_mm = diameter_mm;
      webApp.Width_mm = width_mm;
      webApp.Height_mm = height_mm;
      webApp.AirFlow_ls = airFlow_ls;
      webApp.Sound_dB = sound_dB;
      webApp.SpecialName = specialName;
      webApp.SpecialValue = specialValue;

      //Url web address to use.
      var serializedDataForServer = System.Text.Encoding.UTF8.GetString(webApp.GetPostData());
      if (string.IsNullOrEmpty(serializedDataForServer))
        webApp.Address = customerData.WebApplicationUrl;
      else
        webApp.Address = customerData.WebApplicationUrl + '?' + serializedDataForServer; //Load to at BelviLix and pass parameters to web launcher

      webApp.LogOutAddress = customerData.LogOutAddress;

      // Revit callers get the plain view; other hosts get the view that also collects a user code.
      if (callerIsRevitPlugin)
      {
        WebApplicationView webWindow = new WebApplicationView(webApp);

        try
        {
          retVal = webWindow.ShowDialog();
          ResetPassword = webWindow.ResetPassword;
        }
        catch (Win32Exception)
        {
          return null;
        }
        //This causes memory leak on Arc after project is deselected..i.e. opened and other project is opened.
        webWindow.DataContext = null;
        webWindow = null;
      }
      else
      {
        WebApplicationWithUserCodeView webWindow = new WebApplicationWithUserCodeView(webApp);

        try
        {
          retVal = webWindow.ShowDialog();
          ResetPassword = webWindow.ResetPassword;
        }
        catch (Win32Exception)
        {
          return null;
        }
        //This causes memory leak on Arc after project is deselected..i.e. opened and other project is opened.
        webWindow.DataContext = null;
        webWindow = null;
      }

      #endregion

      // Only an explicit false aborts; a null dialog result goes on to deserialize whatever was
      // downloaded.
      if (retVal == false)
        return null;

      var project = DeviceProject.DeserializeDevices(webApp.DownloadingResults, this.knownTypes);
      if (project != null)
        foreach (var device in project.Devices)
        {
          device.CustomerData = customerData;
          device.UserCode = webApp.UserCode;
          // Devices[0] is only read when the list is not empty.
          // The original shape ID overrides the one returned by the web tool.
          if (projectIn != null && projectIn.Devices != null && projectIn.Devices.Count > 0 && projectIn.Devices[0] != null)
          {
            device.ReplacableElement = projectIn.Devices[0].ReplacableElement;
            device.Properties.SetPropertyValue<int>("Shape_ID", projectIn.Devices[0].Properties.GetPropertyValue<int>("Shape_ID"));
          }
        }

      //Always confirm file saving with user on Devices
      if (project != null)
      {
        var fileName = project.ID;
        // The confirmed file name is not written back to the device project.
        ConfirmProjectFileSaving(Path.GetFileName(project.ID), customerData, ref fileName);
      }

      if (project != null && projectIn != null && projectIn.Devices != null && projectIn.Devices.Count > 0)
      {
        foreach (var device in project.Devices)
        {
          device.CustomerData = customerData;
        }
      }

      //Must download XML file via HTTP directly from the server...afterwards webserver knows that the XML has been downloaded
      DownLoadingAssistantForDeviceProject downLoadingAssistant = new DownLoadingAssistantForDeviceProject();
      downLoadingAssistant.DownloadUri = customerData.XMLDownloadUrl;
      downLoadingAssistant.DownloadPath = Utils.GetApplicationTempPath(customerData.ApplicationName);
      downLoadingAssistant.Project = project;
      downLoadingAssistant.RunDownload();

      return project;
    }

    /// <summary>
    /// Returns 0 and keeps projectFile unchanged unless overridden.
    /// </summary>
    public virtual int ConfirmProjectFileSaving(String projectFileName, CustomerData customerData, ref string projectFile)
    {
      // Default implementation. Dervied class should override this method.
      // Always user should save its project files with the dimensioning software.
      return 0;
    }

    public ConnectionMode GetConnectionMode()
    {
      return connectionMode;
    }

    /// <summary>
    /// Looks for PluginUI.exe next to the assembly, then up to two parent folders; returns an empty
    /// string if none is found or a lookup fails.
    /// </summary>
    protected string GetPluginUiPath()
    {
      // Parent directory of plugin dll
      string subDir = Directory.GetParent(System.Reflection.Assembly.GetAssembly(typeof(Utils)).Location).ToString();

      string fullPath = subDir + "//PluginUI.exe";
      try
      {
        if (!File.Exists(fullPath))
        {
          DirectoryInfo preDirInfo = Directory.GetParent(subDir);
          if (preDirInfo.Exists)
          {
            fullPath = preDirInfo.FullName + "//PluginUI.exe";
          }
          if (!File.Exists(fullPath))
          {
            preDirInfo = Directory.GetParent(preDirInfo.FullName);
            if (preDirInfo.Exists)
            {
              fullPath = preDirInfo.FullName + "//PluginUI.exe";
            }
            if (!File.Exists(fullPath))
            {
              // It does not exist
              return String.Empty;
            }
          }
        }

      }
      catch (Exception ex)
      {
        // It does not exist
        return String.Empty;
      }

      return fullPath;
    }

    private string GetValueIfNotYetValid(string value, string valueName, PluginDevice pluginDevice)
    {
      // "0" is treated like a missing value so that a later device can supply a real one.
      if (value == "0" || value == string.Empty)
      {
        value = pluginDevice.Properties.GetPropertyValue(valueName, value);
      }
      return value;
    }
  }
}
