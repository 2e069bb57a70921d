using BelviLix.Plugins.Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Text;

namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// Holds one vendor's configuration for the plugin. A single shared instance lives in
    /// CustomerSpecificData and is created by CreateCustomerData.
    /// </summary>
    public class CustomerData
    {
        //  Customer specific information for current application
        public string ApplicationName { get; set; }

        //  Application sketch xrecord ApplicationName
        //  * Used more like an identifier, because BelviLix
        //  * won't create this ApplicationName, need to
        //  * ask it from BelviLix by 'new BelviLixRecordID(ApplicationName);'
        //  * with given xrecord ApplicationName
        public string XRecordApplicationName { get; set; }

        //  Application sketch xrecord variable name
        //  * This also used more like identifier to make
        //  * difference between your application's and
        //  * another application's variable with same xrecord
        //  * ApplicationName
        public string XRecordVariableName { get; set; }

        //  Specify does application create xrecords for sketches it
        //  inserts, this is mandatory if application modifies them !!
        //-----------------------------------------------------------
        public bool StoreProductMetaData { get; set; }

        // Specify xml download url for QDP xml file.
        //  -----------------------------------------------------------
        public string XMLDownloadUrl { get; set; }

        // Specify the rest api url.
        //  -----------------------------------------------------------
        public string ApiUrl { get; set; }

        // Specify the web application url.
        //  -----------------------------------------------------------
        public string WebApplicationUrl { get; set; }

        // Specify an log out address.
        //  -----------------------------------------------------------        
        public string LogOutAddress { get; set; }

        public bool ServerInvokes { get; set; }

        //  The real customer name, text is sometimes
        //  used as a file name, avoid using spaces !!
        //-----------------------------------------------------------
        public string Customer { get; set; }

        // Manufactorer id, according to dvv numbers. May be empty. If not set then productdb has priority.
        //------------------------------------------------------------
        public string ManufacturerId { get; set; }

        // Manufactorer name, according to dvv. May be empty. If not set then productdb has priority.
        //------------------------------------------------------------
        public string ManufacturerName { get; set; }

        //  The real customer specific module name, may
        //  contain spaces, e.quot;
        //  \"Abb SpiralPipe\" tells text to
        //  context and should be used with customer.
        //-----------------------------------------------------------
        public string ModuleName { get; set; }

        // QPD database filename
        //------------------------------------------------------------
        public string QpdDBFilename { get; set; }

        /// <summary>
        /// Session id that can be passed to ie.
        /// </summary>
        public Guid SessionGuid { get; set; }

        //  Application specific .cuix filename, if customization
        //  is supported (It always should be), then specify
        //  .cuix file only as PLAIN filename without any path
        //  informatio etc.
        //-----------------------------------------------------------
        public string Application_CUIX_Filename { get; set; }

        /// <summary>
        /// Matched case-insensitively against a product class by IsDBProductSupportedByPlugin. An
        /// empty list means no database product is supported.
        /// </summary>
        public System.Collections.Generic.List<string> SupportedProductClasses { get; set; } = new System.Collections.Generic.List<string>();
        public bool AddToMCDataSet { get; set; } = true;

        // RegistryFolder specifies a path where reg customdata are in the registry.

        public string RegistryFolder { get; set; }

        public Image Logo { get; set; }
        public string ArrowRightExhaust { get; set; }
        public string ArrowRightExtract { get; set; }
        public string ArrowRightOutdoor { get; set; }
        public string ArrowRightSupply { get; set; }

        /// <summary>
        /// Null means no color is configured for that system type. The other properties here stay
        /// unset until assigned.
        /// </summary>
        public System.Windows.Media.Color? SupplySystemColor { get; set; }
        public System.Windows.Media.Color? OutdoorSystemColor { get; set; }
        public System.Windows.Media.Color? ExtractSystemColor { get; set; }
        public System.Windows.Media.Color? ExhaustSystemColor { get; set; }

        /// <summary>
        /// This key is opened under HKEY_LOCAL_MACHINE. Both registry URL lookups return their
        /// fallback when it is blank.
        /// </summary>
        public string PluginRegistryKey { get; set; }
        public string ConfiguratorWebAppUrlRegValue { get; set; }
        public string ConfiguratorApiUrlRegValue { get; set; }

        /// <summary>
        /// The public constructor sets the string identifiers to empty rather than null, but leaves
        /// the arrow image names unset.
        /// </summary>
        public CustomerData()
        {
            ApplicationName = string.Empty;
            XRecordApplicationName = string.Empty;
            XRecordVariableName = string.Empty;
            Customer = string.Empty;
            Application_CUIX_Filename = string.Empty;
            Commands = new List<CommandData>();
            DxfConverterSettings = new DxfConverterSettings();
        }

        /// <summary>
        /// Only CreateCustomerData uses this constructor. Unlike the public one, it fills in the
        /// default arrow image file names.
        /// </summary>
        private CustomerData(string customer, string applicationName)
        {
            ApplicationName = applicationName;
            Customer = customer;
            Commands = new List<CommandData>();
            DxfConverterSettings = new DxfConverterSettings();
            // Default values at the moment
            ArrowRightSupply = "arrow_right_supply.png";
            ArrowRightOutdoor = "arrow_right_outdoor.png";
            ArrowRightExtract = "arrow_right_extract.png";
            ArrowRightExhaust = "arrow_right_exhaust.png";
        }

        // CUSTOMER INSTANCE, allocated at the very beginning
        // * with 'CreateCustomerData'
        public static CustomerData CustomerSpecificData { get; private set; }
        public List<CommandData> Commands { get; private set; }
        public DxfConverterSettings DxfConverterSettings { get; set; }

        /// <summary>
        /// Filename extension that is being used to exclude QP3 model loading.
        /// </summary>
        public string QPDExcludeApplicationValue { get; set; }
        public string PluginVersion { get; set; }

        #region public methods

        // Use this call to create customer specific master data at
        // * beginning of client's application.
        //-----------------------------------------------------------------------
        public static CustomerData CreateCustomerData(string customer, string applicationName)
        {
            return CreateCustomerData(customer, applicationName, string.Empty, string.Empty, string.Empty);
        }

        //  Detailed call to initialize customer data. Do not use this call without all parameters.
        //
        //  xrecordApplicationName, user should check that name is not already in use !!
        //      * Other applications can use name they want, point is that there
        //      * should only one such variable per application XRecordApplicationName !!
        //  xrecordVariableName, see above
        //  cuixFilename, application must specify .cuix filename, cuix file(s) will be installed
        //      * by client to standard folders.
        //-----------------------------------------------------------------------
        public static CustomerData CreateCustomerData(string customer, string applicationName, string xrecordApplicationName,
                                                      string xrecordVariableName, string cuixFilename)
        {
            // The instance is created only on the first call. Later calls return the same object
            // and ignore their arguments, even when the arguments differ.
            if (CustomerSpecificData == null)
            {
                CustomerSpecificData = new CustomerData(customer, applicationName)
                {
                    Application_CUIX_Filename = cuixFilename,
                    XRecordApplicationName = xrecordApplicationName,
                    XRecordVariableName = xrecordVariableName
                };
            }

            return CustomerSpecificData;
        }
        #endregion

        #region protected class methods

        /// <summary>
        /// Looks for the .cuix file in this order: CommonApplicationData\Customer\ApplicationName,
        /// then CommonApplicationData\ApplicationName, then ProgramFiles\ApplicationName. If none
        /// exists, it falls back to the folder above the installation directory, and that path is
        /// returned without checking that it exists.
        /// </summary>
        public string GetCUIXFilePath()
        {
            var images = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            images = Path.Combine(images, Customer + "\\" + ApplicationName + "\\" + Application_CUIX_Filename);

            if (!File.Exists(images))
            {
                images = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                images = Path.Combine(images, ApplicationName + "\\" + Application_CUIX_Filename);

                if (!File.Exists(images))
                {
                    images = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    images = Path.Combine(images, ApplicationName + "\\" + Application_CUIX_Filename);

                    if (!File.Exists(images))
                    {
                        //Needed for debugging
                        images = GetDebugModeCuixFilePath(Application_CUIX_Filename);
                    }
                }
            }
            return images;
        }

        /// <summary>
        /// Creates %LOCALAPPDATA%\ApplicationName if it is missing. Any failure is rethrown as
        /// ApplicationException, keeping only the message. A null or empty filename returns just
        /// the folder path.
        /// </summary>
        public string GetApplicationLocalDataFilePath(string filename)
        {
            var builder = new StringBuilder();
            builder.Append(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            builder.Append("\\");
            builder.Append(ApplicationName);

            try
            {
                if (Directory.Exists(builder.ToString()) == false)
                {
                    Directory.CreateDirectory(builder.ToString());
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message);
            }

            if (string.IsNullOrEmpty(filename) == false)
            {
                builder.Append("\\");
                builder.Append(filename);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Unlike the local data variant, a failure to create the folder returns an empty string
        /// instead of throwing. The temp path already ends with a separator, so ApplicationName is
        /// appended directly.
        /// </summary>
        public string GetApplicationTempFilePath(string fileName)
        {
            var tempPath = Path.GetTempPath() + ApplicationName;

            try
            {
                if (Directory.Exists(tempPath) == false)
                {
                    Directory.CreateDirectory(tempPath);
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }

            return tempPath + "\\" + fileName;
        }

        /// <summary>
        /// Deletes only the files that can be opened exclusively. It covers the top folder and its
        /// immediate subfolders, not deeper ones, and it never removes the folders themselves.
        /// </summary>
        public void ApplicationTempFilesClear()
        {
            var dirHoldingTempFiles = System.IO.Path.GetTempPath() + this.ApplicationName;

            if (Directory.Exists(dirHoldingTempFiles))
            {
                foreach (var f in Directory.GetDirectories(dirHoldingTempFiles))
                {
                    DeleteAllUnlockedFiles(f);
                }

                DeleteAllUnlockedFiles(dirHoldingTempFiles);
            }
        }

        public string GetApplicationNameVersion()
        {
            var version = InstallationInfo.GetInstance().GetApplicationVersion();
            return $"{ApplicationName} {version.Major}.{version.Minor}.{version.Build}";
        }

        /// <summary>
        /// Reads ConfiguratorWebAppUrlRegValue from HKLM\PluginRegistryKey. A missing, blank or
        /// unreadable value, or any exception, returns the caller's configuratorUrl unchanged.
        /// </summary>
        public string GetConfiguratorUrl(string configuratorUrl)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(PluginRegistryKey) && !string.IsNullOrWhiteSpace(ConfiguratorWebAppUrlRegValue))
                {
                    using (var reg = Registry.LocalMachine.OpenSubKey(PluginRegistryKey))
                    {
                        if (reg != null)
                        {
                            var value = reg.GetValue(ConfiguratorWebAppUrlRegValue);
                            if (value != null)
                            {
                                // A registry value that is not a string throws here. The catch
                                // below then turns that into the fallback.
                                string valueString = (string)value;

                                if (!string.IsNullOrWhiteSpace(valueString))
                                {
                                    configuratorUrl = valueString;
                                }

                                return configuratorUrl;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return configuratorUrl;
            }

            return configuratorUrl;
        }

        /// <summary>
        /// Falls back to "en-EN" only when the registry read throws. A missing or blank value
        /// returns an empty string instead.
        /// </summary>
        public string GetUiLanguageCode(string regPath, string regValue)
        {
            var uiLangCode = string.Empty;

            try
            {
                uiLangCode = GetStringRegistryValue(regPath, regValue);
            }
            catch (Exception)
            {
                return "en-EN";
            }

            return uiLangCode;
        }

        /// <summary>
        /// Reads a string value from HKLM. Blank arguments, a missing key or a missing value give
        /// an empty string. A value that is not a string throws to the caller.
        /// </summary>
        public string GetStringRegistryValue(string regPath, string regValueField)
        {
            string uiLangCode = string.Empty;

            if (!string.IsNullOrWhiteSpace(regPath) && !string.IsNullOrWhiteSpace(regValueField))
            {
                using (var reg = Registry.LocalMachine.OpenSubKey(regPath))
                {
                    if (reg != null)
                    {
                        var value = reg.GetValue(regValueField);
                        if (value != null)
                        {
                            uiLangCode = (string)value;

                            if (!string.IsNullOrWhiteSpace(uiLangCode))
                            {
                                return uiLangCode;
                            }
                        }
                    }
                }
            }

            return uiLangCode;
        }

        /// <summary>
        /// Same lookup rules as GetConfiguratorUrl, but uses ConfiguratorApiUrlRegValue.
        /// </summary>
        public string GetApiUrl(string apiUrl)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(PluginRegistryKey) && !string.IsNullOrWhiteSpace(ConfiguratorApiUrlRegValue))
                {
                    using (var reg = Registry.LocalMachine.OpenSubKey(PluginRegistryKey))
                    {
                        if (reg != null)
                        {
                            var value = reg.GetValue(ConfiguratorApiUrlRegValue);
                            if (value != null)
                            {
                                string valueString = (string)value;

                                if (!string.IsNullOrWhiteSpace(valueString))
                                {
                                    apiUrl = valueString;
                                }

                                return apiUrl;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return apiUrl;
            }

            return apiUrl;
        }

        /// <summary>
        /// The manufacturer must match exactly, including case. The class name is compared ignoring
        /// case under the current culture.
        /// </summary>
        public bool IsDBProductSupportedByPlugin(string manufacturer, string className)
        {
            if (ManufacturerName == manufacturer)
            {
                if (SupportedProductClasses.Exists(qpdClass => qpdClass.Equals(className, StringComparison.CurrentCultureIgnoreCase)))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        public bool SupportMcDatabaseProducts { get; set; }

        #region Private Helper Methods
        /// <summary>
        /// Treats any IOException from an exclusive read/write open as locked. Other exceptions,
        /// such as access denied, propagate to the caller.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                stream?.Close();
            }
            return false;
        }

        private string GetDebugModeCuixFilePath(string filename)
        {
            return InstallationInfo.GetInstance().GetInstallationDirectory() + "\\..\\" + filename;
        }

        private void DeleteAllUnlockedFiles(string dir)
        {
            foreach (var file in Directory.GetFiles(dir))
            {
                var fi = new FileInfo(file);
                if (!IsFileLocked(fi))
                {
                    File.Delete(file);
                }
            }
        }
        #endregion
    }
}
