using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// A warehouse class for snippets with general utility functions that are frequently needed in Revit.
    /// </summary>
    public partial class StaticUtils
    {

        #region // Math operations

        /// <summary>
        /// Converts the given string into a double presenting a parameter floating point value. 
        /// </summary>
        public static bool StringToDouble(string systemString, ref double value)
        {
            // As you might have noticed, all parameter values of all elements are stored as floating point
            // values inside Revit, also in case of strings like "Width". The parameters only 
            // get formatted depending on their unit notation (string, meter, millimeter) right before
            // their display in a GUI.
            //
            // This formatting doesn't work with the use of commas instead of dots as a delimiter for 
            // decimals which occurs when the Revit GUI language setting is "German" instead of 
            // "English (United States)". A process involving the reading of some numeric value from 
            // the GUI into a parameter (i.e. placing a Window into a wall where Width, Height and such
            // get defined must convert these GUI strings into doubles. 
            // 
            // For this reason, the following utility function was introduced, that lets the message
            // "input string not in correct format" vanish when using a German Revit language.

            string tempString = null;
            // The out value is reset to 0.0 first, so a failed parse returns false with value 0.0,
            // not with whatever the caller passed in.
            value = 0.0;

            // Every comma becomes a dot before parsing, so "2,5" and "2.5" both give 2.5. A
            // thousands separator is read as a decimal point too: "1,000" becomes "1.000", which
            // is 1.0, and "1.234,5" becomes "1.234.5", which fails. systemString must not be null,
            // because Replace is called outside the try.
            tempString = systemString.Replace(",", ".");

            try
            {
                // Parsing with the invariant culture makes the result independent of the Windows
                // regional setting, since the comma has already been replaced.
                value = System.Convert.ToDouble(tempString, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.FormatException)
            {
                // Text that is not a number, including an empty string after the replacement, ends
                // up here and returns false.
                return false;
            }
            catch (System.OverflowException)
            {
                // Values beyond the double range end up here and also return false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the given string into a double presenting a parameter floating point value. 
        /// In an error case we return -1.0.
        /// </summary>
        public static double StringToDouble(string systemString)
        {
            // As you might have noticed, all parameter values of all elements are stored as floating point
            // values inside Revit, also in case of strings like "Width". The parameters only 
            // get formatted depending on their unit notation (string, meter, millimeter) right before
            // their display in a GUI.
            //
            // This formatting doesn't work with the use of commas instead of dots as a delimiter for 
            // decimals which occurs when the Revit GUI language setting is "German" instead of 
            // "English (United States)". A process involving the reading of some numeric value from 
            // the GUI into a parameter (i.e. placing a Window into a wall where Width, Height and such
            // get defined must convert these GUI strings into doubles. 
            // 
            // For this reason, the following utility function was introduced, that lets the message
            // "input string not in correct format" vanish when using a German Revit language.

            string tempString = null;
            // The same comma-to-dot rule applies as in the ref overload. Here a parse or overflow
            // failure is reported only through the returned -1.0.
            double result = 0.0;

            // systemString must not be null, because Replace runs outside the try. "1,000" is read
            // as 1.0, as in the overload above.
            tempString = systemString.Replace(",", ".");

            try
            {
                result = System.Convert.ToDouble(tempString, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.FormatException)
            {
                // A string that cannot be parsed returns -1.0.
                return -1.0;
            }
            catch (System.OverflowException)
            {
                // An out-of-range value also returns -1.0.
                return -1.0;
            }
            return result;
        }
     

        /// <summary>
        /// As you might have noticed, all parameter values of all elements are stored as floating point
        /// values inside Revit, also in case of strings like "Width". The parameters only 
        /// get formatted depending on their unit notation (string, meter, millimeter) right before
        /// their display in a GUI.
        /// 
        /// This formatting doesn't work with the use of commas instead of dots as a delimiter for 
        /// decimals which occurs when the Revit GUI language setting is "German" instead of 
        /// "English (United States)". A process involving the reading of some numeric value from 
        /// the GUI into a parameter (i.e. placing a Window into a wall where Width, Height and such
        /// get defined must convert these GUI strings into doubles. 
        /// 
        /// For this reason, the following utility function was introduced, that lets the message
        /// "input string not in correct format" vanish when using a German Revit language.
        /// </summary>
        public static string DoubleToString(double doubleValue)
        {
            // The invariant culture always writes a dot as the decimal separator, e.g. 2.5 becomes
            // "2.5" on a German system too. The output can therefore be read back by
            // StringToDouble.
            string systemString = System.Convert.ToString(doubleValue, System.Globalization.CultureInfo.InvariantCulture);
            return systemString;
        }

        #endregion

        #region // Element parameter access

        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. The following 4 snippets are intended to
        /// read out parameter values using such an enumeration entry as parameter ID. A parameter value of type 
        /// Double, Integer or String is understood, as a value of Element type (Revit doesn't distinguish between 
        /// Element 1 and ElementId 1) type is  elementID. 
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref ElementId elemID, BuiltInParameter paramID)
        {
            Parameter param = null;

            // get_Parameter returns null when the element has no such built-in parameter. That
            // case returns false and leaves elemID unchanged.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                // AsElementId is called whatever the parameter's storage type, so the caller must
                // pick the overload that matches the parameter.
                elemID = param.AsElementId();
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. The following 4 snippets are intended to
        /// read out parameter values using such an enumeration entry as parameter ID. A parameter value of type 
        /// Double, Integer or String is understood, as there is no problem to usingthe above snippet as a substitution
        /// read to these. As 1 is both an element and an ElementId in Revit, just the type of the parameterID
        /// argument must be changed.
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref double dvar, BuiltInParameter paramID)
        {
            Parameter param = null;

            // When the parameter is missing, false is returned and dvar keeps the caller's value.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                // AsDouble returns Revit's internal value, not the value formatted for display in
                // the GUI.
                dvar = param.AsDouble();
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. The following 4 snippets are intended to
        /// read out parameter values using such an enumeration entry as parameter ID. A parameter value of type 
        /// Double, Integer or String is understood, as there is no problem to usingthe above snippet as a substitution
        /// read to these. As 1 is both an element and an ElementId in Revit, just the type of the parameterID
        /// argument must be changed.
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref int ivar, BuiltInParameter paramID)
        {
            Parameter param = null;

            // When the parameter is missing, false is returned and ivar keeps the caller's value.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                ivar = param.AsInteger();
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. The following 4 snippets are intended to
        /// read out parameter values using such an enumeration entry as parameter ID. A parameter value of type 
        /// Double, Integer or String is understood, as there is no problem to usingthe above snippet as a substitution
        /// read to these. As 1 is both an element and an ElementId in Revit, just the type of the parameterID
        /// argument must be changed.
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref string paramValue, BuiltInParameter paramID)
        {
            Parameter param = null;

            // When the parameter is missing, false is returned and paramValue keeps the caller's
            // value.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                // A null string value is returned as "", so a found parameter never yields null to
                // the caller.
                paramValue = (param.AsString() != null ? param.AsString() : "");
                return true;
            }
        }
        
        
        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using .Revit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a Revit .Revit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::setParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool setParameter(Element element, double paramValue, BuiltInParameter paramID)
        {
            Parameter param = null;

            // Returns false for a missing parameter. Otherwise the result of Parameter.Set is
            // passed through, which is false when Revit rejects the value, e.g. on a read-only
            // parameter. Set must run inside an open Revit transaction.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                return param.Set(paramValue);
            }
        }

        
        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using .Revit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a Revit .Revit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::setParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool setParameter(Element element, int paramValue, BuiltInParameter paramID)
        {
            Parameter param = null;

            // Same contract as the double overload: false for a missing parameter, otherwise the
            // result of Set. A transaction must be open.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                return param.Set(paramValue);
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using Revit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a Revit .Revit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::setParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool setParameter(Element element, string paramValue, BuiltInParameter paramID)
        {
            Parameter param = null;

            // Same contract as the double overload: false for a missing parameter, otherwise the
            // result of Set. A transaction must be open.
            param = element.get_Parameter(paramID);
            if (param == null)
            {
                return false;
            }
            else
            {
                return param.Set(paramValue);
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref ElementId elemID, string paramName)
        {
            Parameter param = null;

            // LookupParameter matches the name shown in the dialog, so the result depends on the
            // name and language that Revit displays. Of several parameters with the same name,
            // only one is returned.
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                elemID = param.AsElementId();
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref double dvar, string paramName)
        {
            Parameter param = null;

            // Lookup is by display name. When the parameter is missing, false is returned and dvar
            // stays unchanged.
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                dvar = param.AsDouble();
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref int ivar, string paramName)
        {
            Parameter param = null;

            // Lookup is by display name. When the parameter is missing, false is returned and ivar
            // stays unchanged.
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                ivar = param.AsInteger();
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::getParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool getParameter(Element element, ref string paramValue, string paramName)
        {
            Parameter param = null;

            // Lookup is by display name. When the parameter is missing, paramValue stays
            // unchanged; when found, a null string value becomes "".
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                paramValue = (param.AsString() != null ? param.AsString() : "");
                return true;
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::setParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool setParameter(Element element, double paramValue, string paramName)
        {
            Parameter param = null;

            // Lookup is by display name. The result of Set is passed through, and a transaction
            // must be open.
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                return param.Set(paramValue);
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::setParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool setParameter(Element element, int paramValue, string paramName)
        {
            Parameter param = null;

            // Lookup is by display name. The result of Set is passed through, and a transaction
            // must be open.
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                return param.Set(paramValue);
            }
        }


        /// <summary>
        /// The public interface to elements is mostly BuiltInParameter based. Using StaticUtils::setParameter() is not
        /// possible with user actions when using WelvidorRevit.DB.AddIn BuiltInParameters - i.e. BuiltInParameter.PLUMBINGSIZE is
        /// only valid for wiring elements, BuiltInParameter.PHASE_CREATED is not a RW field. Elements might be only changed
        /// parameter-wise using Parameter names that are used in the dialog when doing it manually.
        /// Why are all these useful BuiltInParameter that are listed in the public reference guide
        /// to Revit BuiltInParameters not accessible
        /// by a WelvidorRevit.DB.AddIn? This fundamental question could promile per se a standalone editor for Revit 
        /// family Webinstances for QPD-Web CLOUD. 
        /// </summary>
        [Obsolete("StaticUtils::setParameter is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool setParameter(Element element, string paramValue, string paramName)
        {
            Parameter param = null;

            // Lookup is by display name. The result of Set is passed through, and a transaction
            // must be open.
            param = element.LookupParameter(paramName);
            if (param == null)
            {
                return false;
            }
            else
            {
                return param.Set(paramValue);
            }
        }

        /// <summary>
        /// Tests if a parameter exists on that element.
        /// </summary>
        [Obsolete("StaticUtils::parameterExists is obsolete in MCREV 2015.4, please use CElementParameter instead.")]
        public static bool parameterExists(Element element, string paramName)
        {
            // This only tests that the name resolves on the element. It says nothing about whether
            // the value is set or writable.
            return element.LookupParameter(paramName) != null;
        }

        #endregion

        #region // File handling

        /// <summary>
        /// Get the location of the Windows Temp directory, write this location into a string,
        /// return this string. We throw a MessageBox and return a null string in case of a provlem.
        /// </summary>
        public static string getTempPath()
        {
            string szTempFileName = null;
            Exception exc = null;

            szTempFileName = null;

            try
            {
                // The path returned by Path.GetTempPath ends with a directory separator, so a file
                // name can be appended directly.
                szTempFileName = Path.GetTempPath();
                return szTempFileName;
            }
            catch (System.Exception ex)
            {
                exc = ex;
                // The message box blocks the calling thread until the user confirms, so this must
                // run on a thread that may show UI.
                MessageBox.Show(exc.Message, "File handling error", MessageBoxButtons.OK);
                return null;
            }
        }


        /// <summary>
        /// Get the name of a temporary file in the Windows temp directory and return a string containing the file path.
        /// We throw a MessageBox and return a null string in case of a provlem.
        /// </summary>
        public static string getTempFileName()
        {
            string szTempFileName = null;
            Exception exc = null;

            szTempFileName = null;

            try
            {
                // get a file name in the already existing Windows temp directory
                szTempFileName = Path.GetTempFileName();

                // remove the temporary file: it is already generated (but not opened),
                // this way we only keep its name for later use
                File.Delete(szTempFileName);

                return szTempFileName;
            }
            catch (System.Exception ex)
            {
                exc = ex;
                MessageBox.Show(exc.Message, "File handling error", MessageBoxButtons.OK);
                return null;
            }
        }


        /// <summary>
        /// A simple disk file deleter. Pass a full system file name and this method tries to delete the file 
        /// (but not its path). We throw a MessageBox and return false in case of a provlem.
        /// </summary>
        public static bool deleteDiskFile(string filePath)
        {
            Exception exc = null;

            try
            {
                // File.Delete does not throw when the file is missing, so a path that does not
                // exist still returns true. Any other failure shows a message box for this single
                // file.
                File.Delete(filePath);
            }
            catch (System.Exception ex)
            {
                exc = ex;
                MessageBox.Show(exc.Message, "File handling error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }


        /// <summary>
        /// A simple disk directory cleaner. Pass a full system directory name and this method tries to erase any file 
        /// fihin that directory (but not its path).
        /// </summary>
        public static bool deleteAllFilesInDirectory(string folderPath)
        {
            // File deletion success
            bool allDeleteRes = true;

            // Exit if directory does not exist
            if (string.IsNullOrEmpty(folderPath))
            {
                // Null or empty paths return false before Directory.Exists is called.
                return false;
            }

            if (!Directory.Exists(folderPath))
            {
                return false;
            }

            // remove the files found in the directory
            string[] files = Directory.GetFiles(folderPath);
            foreach (string file in files)
            {
                // Because && short-circuits, once one deletion has failed, deleteDiskFile is no
                // longer called for the remaining files, and the result stays false.
                allDeleteRes = allDeleteRes && deleteDiskFile(file);
            }

            // An existing empty directory returns true.
            return allDeleteRes;
        }

        #endregion

        #region // Registry access

        /// <summary>
        /// Read the given key from the Windows registry and return it. We throw a MessageBox and return false in case of a provlem.
        /// </summary>
        public static bool readStringFromRegistry(string keyName, string valueName, ref string value)
        {
            string result = null;
            Exception exc = null;

            try
            {
                result = null;
                // Registry.GetValue returns null when the value name does not exist, and that case
                // returns false without a message. A value that exists but is not a string makes
                // the cast throw, which goes to the catch below.
                result = (string)Registry.GetValue(keyName, valueName, null);

                if (result != null)
                {
                    // value is written only on success. On every false path it keeps the caller's
                    // content.
                    value = result;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                exc = ex;
                MessageBox.Show(exc.Message, "Windows registry handling error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }
                

        /// <summary>
        /// Write a string into a given key from the Windows registry. We throw a MessageBox and return false in case of a provlem.
        /// </summary>
        public static bool writeStringToRegistry(string keyName, string valueName, string value)
        {
            Exception exc = null;

            try
            {
                // Registry.SetValue creates the key when it is missing and stores the string as a
                // string value. keyName must begin with a valid root such as HKEY_CURRENT_USER,
                // otherwise it throws and a message box is shown.
                Registry.SetValue(keyName, valueName, value);
            }
            catch (System.Exception ex)
            {
                exc = ex;
                MessageBox.Show(exc.Message, "Windows registry handling error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }


        #endregion

        #region // Plugin status

        /// <summary>
        /// Find the plugin version.
        /// </summary>
        public static string getPluginVersion(object caller)
        {
            string version = null;

            // Starting with "" means a missing assembly file returns "" rather than null.
            version = "";

            try
            {
                // The version comes from the assembly file of the caller's runtime type, not from
                // this library's own assembly.
                version = FileVersionInfo.GetVersionInfo(caller.GetType().Assembly.Location).FileVersion;
                version = version.Remove(version.LastIndexOf("."));
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }
            catch (System.ArgumentNullException)
            {
            }
            
            return version;
        }

        #endregion

        #region // Conversions between .NET GDI+ and System.Windows.Media

        /// <summary>
        /// The .NET 3.0 GUI System uses the WPF format to handle pixmaps resp. bitmaps, so this file converts the standard format into the .NET 
        /// Framework format. As of the status of development of the QM-Tool GUI, not all cases are considered, just the case of a 
        /// PNG  are used to raise the visual quality (pictures B1 and B2, see the Visual Design document). If bad 
        /// comes to wors, we might face .ico files that migh be used for representing icons.
        /// </summary>
        public static ImageSource GetEmbeddedImage(Assembly assembly, string imageName)
        {
            Stream myStream = null;
            ImageSource result;
            PngBitmapDecoder decoder2 = null;
            System.Drawing.Bitmap drawingBitmap = null;

            // WPF.Imaging uses System.Windows.Media structures that are useless for manipulation. So if we face
            // such an iage, we have to use GDI+ and convert it to System.Windows.Media.

            myStream = assembly.GetManifestResourceStream(imageName);

            // The test looks for ".bmp" anywhere in the lower-cased resource name, not only at its
            // end. Every other name is decoded as PNG.
            if (imageName.ToLower().Contains(".bmp"))
            {
                drawingBitmap = new System.Drawing.Bitmap(myStream);
                System.Windows.Int32Rect r = System.Windows.Int32Rect.Empty;
                // GDI+ loads the bitmap, and its HBITMAP is converted into a WPF BitmapSource.
                // Int32Rect.Empty takes the whole image.
                result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(drawingBitmap.GetHbitmap(), IntPtr.Zero, r, BitmapSizeOptions.FromEmptyOptions());
            }
            else
            {
                // Only PNG data decodes on this path; other formats make the decoder throw.
                // imageName must be the full manifest resource name, including the namespace
                // prefix.
                decoder2 = new PngBitmapDecoder(myStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                // Only the first frame of the PNG is returned.
                result = decoder2.Frames[0];
            }

            return result;
        }

        #endregion

        #region // String common functions

        /// <summary>
        /// We need a way to increase the number at the end of a string by 1. This is used to create a new, 
        /// incremental family name when we create new instances during transfer of a homogenenous amount
        /// of FamilyIns into another document. 
        /// </summary>
        public static string increaseNumberEndOfStr(string stringWithNumber)
        {
            string strOut = null;
            Match m = null;
            int i;
            // The pattern matches only digits at the very end of the string, so "Door9A" is
            // returned unchanged.
            const string regex = @"\d+$";

            m = null;
            strOut = null;

            m = Regex.Match(stringWithNumber, regex);
            if (m.Success)
            {
                // Leading zeros are lost: "Wall007" becomes "Wall8". If the digits are too long
                // for an int, TryParse gives 0 and the suffix becomes 1.
                int.TryParse(m.Value, out i);
                i++;

                // The text before the match is kept as it is, e.g. "Door9" becomes "Door" + 10 =
                // "Door10".
                strOut = stringWithNumber.Substring(0, m.Index);
                strOut += i;

                return strOut;
            }

            // A string without trailing digits comes back unchanged, not with a 1 appended.
            return stringWithNumber;
        }

        #endregion

        #region // Revit Planes spatial calculations

        /// <summary>
        /// Computes the (signed) distance from this plane to the provided point.
        /// </summary>
        public static double distanceTo(XYZ point, Plane plane)
        {
            double a = plane.Normal.X;
            double b = plane.Normal.Y;
            double c = plane.Normal.Z;
            // d puts the plane in the form a·x + b·y + c·z + d = 0, with the origin on the plane.
            double d = -(plane.Normal.X * plane.Origin.X
                            + plane.Normal.Y * plane.Origin.Y
                            + plane.Normal.Z * plane.Origin.Z);
            // Dividing by the normal's length makes the result correct even for a normal that is
            // not unit length. The sign is positive on the side the normal points to. Example:
            // normal (0,0,1), origin (0,0,2), point (5,5,5) gives (5 − 2) / 1 = 3.
            return (a * point.X + b * point.Y + c * point.Z + d)
                            / Math.Sqrt(a * a + b * b + c * c);
        }

        #endregion

        /// <summary>
        /// Validate a Revit view type against instance placement categories detail components and generic annotations.
        /// </summary>
        public static bool isValidViewForInstance(Autodesk.Revit.DB.View view, BuiltInCategory bultInCategory)
        {
            bool valid;
            switch (bultInCategory)
            {
                // Detail components are accepted in plan, section, elevation, ceiling plan and
                // detail views, but not on sheets.
                case BuiltInCategory.OST_DetailComponents:
                    valid = ((view.ViewType == ViewType.FloorPlan)
                         || (view.ViewType == ViewType.Section)
                         || (view.ViewType == ViewType.Elevation)
                         || (view.ViewType == ViewType.CeilingPlan)
                         || (view.ViewType == ViewType.Detail)
                         );
                    break;
                // Generic annotations are accepted on drawing sheets, but not in detail views.
                case BuiltInCategory.OST_GenericAnnotation:
                    valid = ((view.ViewType == ViewType.FloorPlan)
                        || (view.ViewType == ViewType.Section)
                        || (view.ViewType == ViewType.Elevation)
                        || (view.ViewType == ViewType.CeilingPlan)
                        || (view.ViewType == ViewType.DrawingSheet)
                        );
                    break;

                default:
                    // Any other category is reported as not valid in any view.
                    return false;
            }

            return valid;
        }

        /// <summary>
        /// Validate a valid QPD parameter name (no first numeral).
        /// </summary>
        public static bool isValidQmdParameterName(string paramStr)
        {
            int i;
            // Whitespace-only names are rejected, along with null and empty ones.
            if (string.IsNullOrEmpty(paramStr) || string.IsNullOrWhiteSpace(paramStr))
            {
                return false;
            }

            // Only the first character is tested: "3Door" is rejected and "Door3" is accepted. A
            // leading "-" or "+" alone does not parse as an int, so it passes.
            return !int.TryParse(paramStr.Substring(0, 1), out i);
        }

        /// <summary>
        /// Gibt zurück, ob man sich im Kühlfall befindet oder im Heizfall.
        /// </summary>
        public static unsafe bool getFunctionType(int functionId, bool* isCooling, bool* isHeating)
        {

            // Both pointers must point to writable bools. At most one of the two flags is ever set
            // to true.
            switch (functionId)
            {
                // These four function IDs set the heating flag.
                case (int)EFctSec.FURNITURE_EXTERNAL_STATIONARY_HEATING_TYPE:
                case (int)EFctSec.FURNITURE_EXTERNAL_STATIONARY_HEATING_INSTANCE:
                case (int)EFctSec.STATIONARY_HEATING_TYPE:
                case (int)EFctSec.STATIONARY_HEATING_INSTANCE:
                    *isHeating = true;
                    *isCooling = false;
                    break;
                // These four function IDs set the cooling flag.
                case (int)EFctSec.FURNITURE_EXTERNAL_STATIONARY_COOLING_TYPE:
                case (int)EFctSec.FURNITURE_EXTERNAL_STATIONARY_COOLING_INSTANCE:
                case (int)EFctSec.STATIONARY_COOLING_TYPE:
                case (int)EFctSec.STATIONARY_COOLING_INSTANCE:
                    *isHeating = false;
                    *isCooling = true;
                    break;
                default:
                    *isHeating = false;
                    *isCooling = false;
                    break;

            }
            // The result is true for every functionId.
            return true;
        }

        /// <summary>
        /// Bestimmung eines Material aus einem Element mit einem Solid.
        /// </summary>
        public static Material findSolidMaterial(Document doc, Solid solid)
        {
            if (solid == null)
            {
                return null;
            }

            // The material is found through the solid's graphics style and its category, not
            // through the element's own material parameters.
            var gs = doc.GetElement(solid.GraphicsStyleId);
            if (gs == null)
            {
                return null;
            }

            // GetElement can return an element that is not a GraphicsStyle, and that case also
            // yields null.
            var gsCat = gs as GraphicsStyle;
            if (gsCat == null)
            {
                return null;
            }

            Category myCat = gsCat.GraphicsStyleCategory;
            if (myCat == null)
            {
                return null;
            }

            // The category's material can itself be null, so callers must handle null from every
            // path of this method.
            return myCat.Material;
        }


        /// <summary>
        /// Reads connector information from families.
        /// </summary>
        public static CConnectorInfoArray familyConnectorData(Family family)
        {
            CConnectorInfoArray result = null;
            string settingsString= null;
            CFamilySettings settings = null;

            settings = new CFamilySettings(family);
            // The connector data are stored as an XML string in the family's settings under
            // QpdConnectorInfo.
            settingsString = settings.GetValue(CFamilySettingNames.QpdConnectorInfo);

             result = null;
            // A missing or empty setting returns null instead of an empty array.
            if (!string.IsNullOrEmpty(settingsString))
            {
                result = CXmlSerializeUtils.DeserializeObject<CConnectorInfoArray>(settingsString, null);
            }
            return result;
        }
    }
}
