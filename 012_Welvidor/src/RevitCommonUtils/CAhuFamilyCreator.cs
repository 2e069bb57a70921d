/*
 * Holds plain data for an AHU block and its duct connections, plus a helper that formats two
 * dimensions as a three-field string. CAHUData keeps descriptive strings, a list of
 * CAHUConnectionData and a native CGmModel pointer, and disposing it hands that pointer to
 * CModelsLib.MDL_Rel. CAHUConnectionData stores every connection value as a string and turns
 * position_mm into an XYZ on demand through CAhuFamilyCreator.convertStringToXYZ.
 * CAhuFamilyCreator's Dispose only forwards to its destroy method.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using Welvidor.RevitAPI.Unit;

namespace Welvidor.RevitCommonUtils
{
    public partial class CAhuFamilyCreator : CAhuFamilyCreatorBase, IDisposable
    {
        private string m_xmlFilePath;
        private CXmlParser m_xmlParser;

        /// <summary>
        /// Formats each dimension with StaticUtils.DoubleToString and joins them with commas,
        /// adding a literal 0 as the third field. For dimensions a and b the result has the shape
        /// a,b,0.
        /// </summary>
        public static string convertDimensionsToString(double dimension1, double dimension2)
        {
            return (StaticUtils.DoubleToString(dimension1) + "," + StaticUtils.DoubleToString(dimension2) + "," + "0");
        }

        #region IDisposable Support
        /// <summary>
        /// Only the explicit path (disposing true) calls destroy; a call with false releases
        /// nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.destroy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// Data record for one unit. Its only unmanaged resource is m_gmModel, which Dispose releases;
    /// the connection list is not disposed along with it.
    /// </summary>
    public class CAHUData : IDisposable
    {
        protected string m_appName;
        protected string m_blockId;
        protected string m_qpdClass;
        protected string m_productId;
        protected string m_productCode;
        protected string m_description;
        protected string m_unitSize;
        protected string m_soundSurrounding;
        protected string m_hexType;
        /// <summary>
        /// Unmanaged model pointer, null when no model is attached. The gmModel property only reads
        /// it, so only code that can reach this protected field can attach a model.
        /// </summary>
        protected unsafe CGmModel* m_gmModel;
        protected List<CAHUConnectionData> m_ductConnections;

        /// <summary>
        /// Starts every string as empty rather than null and the connection list as a new empty
        /// list, so readers need no null checks until a caller assigns null.
        /// </summary>
        public unsafe CAHUData()
        {
            m_appName = "";
            m_blockId = "";
            m_qpdClass = "";
            m_productId = "";
            m_productCode = "";
            m_description = "";
            m_unitSize = "";
            m_soundSurrounding = "";
            m_hexType = "";

            m_gmModel = null;
            m_ductConnections = new List<CAHUConnectionData>();
        }

        public string appName { get { return m_appName; } set { m_appName = value; } }

        public string blockId { get { return m_blockId; } set { m_blockId = value; } }

        public string qpdClass { get { return m_qpdClass; } set { m_qpdClass = value; } }

        public string productId { get { return m_productId; } set { m_productId = value; } }

        public string productCode { get { return m_productCode; } set { m_productCode = value; } }

        public string description { get { return m_description; } set { m_description = value; } }

        public string unitSize { get { return m_unitSize; } set { m_unitSize = value; } }

        public string soundSurrounding { get { return m_soundSurrounding; } set { m_soundSurrounding = value; } }

        public string hexType { get { return m_hexType; } set { m_hexType = value; } }

        public unsafe CGmModel* gmModel { get { return m_gmModel; } }

        public List<CAHUConnectionData> ductConnections { get { return m_ductConnections; } set { m_ductConnections = value; } }

        private void destroy()
        {
            this.internalDestroy();
        }

        /// <summary>
        /// Both Dispose paths end here. The null check skips MDL_Rel when no model was attached,
        /// and the field keeps its value after the call.
        /// </summary>
        unsafe private void internalDestroy()
        {
            if (m_gmModel != null)
            {
                CGmModel* gmModelPtr = m_gmModel;
                CModelsLib.MDL_Rel(gmModelPtr, 1);
            }
        }

        #region IDisposable Support
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // True goes through destroy and false calls internalDestroy directly, so the native
            // model is released whichever way disposal is entered.
            if (disposing)
            {
                this.destroy();
            }
            else
            {
                this.internalDestroy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// Per-connection record that keeps every value, including the numeric ones, as a string;
    /// Dispose has nothing to release.
    /// </summary>
    public class CAHUConnectionData : IDisposable
    {

        protected string m_connectionId;
        protected string m_systemType;
        protected string m_dimension_mm;
        protected string m_position_mm;
        protected string m_direction;
        protected string m_normal;
        protected string m_flow_ls;
        protected string m_pressureDrop_pa;
        protected string m_soundGeneration;
        protected string m_soundAttenuation;

        public CAHUConnectionData()
        {
            m_connectionId = "";
            m_systemType = "";
            m_dimension_mm = "";
            m_position_mm = "";
            m_direction = "";
            m_normal = "";
            // Flow and pressure drop start as 0.00 rather than empty, unlike the other fields.
            m_flow_ls = "0.00";
            m_pressureDrop_pa = "0.00";
            m_soundGeneration = "";
            m_soundAttenuation = "";
        }

        public string connectionId { get { return m_connectionId; } set { m_connectionId = value; } }

        public string systemType { get { return m_systemType; } set { m_systemType = value; } }

        public string dimension_mm { get { return m_dimension_mm; } set { m_dimension_mm = value; } }

        public string position_mm { get { return m_position_mm; } set { m_position_mm = value; } }

        public XYZ positionXYZ_mm
        {
            get
            {
                XYZ position = null;
                // Parsed anew on each read from the current position_mm. Returns null when
                // convertStringToXYZ reports failure, so callers must check for null before using
                // the point.
                return (CAhuFamilyCreator.convertStringToXYZ(m_position_mm, ref position) ? position : null);
            }
        }

        public string direction { get { return m_direction; } set { m_direction = value; } }

        public string normal { get { return m_normal; } set { m_normal = value; } }

        public string flow_ls { get { return m_flow_ls; } set { m_flow_ls = value; } }

        public string pressureDrop_pa { get { return m_pressureDrop_pa; } set { m_pressureDrop_pa = value; } }

        public string soundGeneration { get { return m_soundGeneration; } set { m_soundGeneration = value; } }

        public string soundAttenuation { get { return m_soundAttenuation; } set { m_soundAttenuation = value; } }

        private void destroy()
        {
            //do nothing
        }

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.destroy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
