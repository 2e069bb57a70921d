/*
 * Gives typed access to a resource set embedded in this assembly and returns two of its string
 * entries as text readers. The ResourceManager is created on first use and cached in a static
 * field for all later lookups. Culture, when set, is passed to every lookup; while it is null the
 * resource manager falls back to the current UI culture. Each access to TemplateXML or
 * ParameterDefinitionsXML builds a new StringReader positioned at the start of the text.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
[System.Diagnostics.DebuggerNonUserCode()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class CResourcesXMLManger {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public CResourcesXMLManger() {
		}
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    // The base name must match the name of the embedded resources, or lookups fail
                    // with MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RevitCommonUtils.COnDemandTemplateResource", typeof(CResourcesXMLManger).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static System.IO.StringReader TemplateXML {
            get {
                Object obj = null;
                TextReader txtReader = null;
                // GetObject returns null for a missing entry, and the StringReader constructor
                // then throws ArgumentNullException, so the entry name must exist in the
                // resources.
                obj = ResourceManager.GetObject("TemplatesXML", resourceCulture);
                txtReader = new StringReader((string)obj);
                return (StringReader)txtReader;
            }
        }

        public static System.IO.TextReader ParameterDefinitionsXML {
            get {
                Object obj = null;
                TextReader txtReader = null;
                obj = ResourceManager.GetObject("ParameterDefinitions", resourceCulture);
                txtReader = new StringReader((string)obj);
                return txtReader;
            }
        }

    }
}
