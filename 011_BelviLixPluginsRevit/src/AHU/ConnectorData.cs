using Autodesk.Revit.DB;
using PipeSystemType = BelviLix.Plugins.Utils.PipeSystemType;

namespace BelviLix.Plugins.Revit.AHU
{
    /// <summary>
    /// A unit's connector with the connection it was matched to: a duct connector carries the
    /// connection's system type id, a pipe connector the system type and pipe system type.
    /// </summary>
    public class ConnectorData
    {
        public ConnectorData(string systemTypeId, Connector connector)
        {
            SystemTypeID = systemTypeId;
            SystemType = MagiDefines.EWA_SystemType.UnknownSystem;
            PipeSystemType = PipeSystemType.PipeSystemTypeUndefined;
            Connector = connector;
        }

        public ConnectorData(MagiDefines.EWA_SystemType systemType, PipeSystemType pipeSystemType, Connector connector)
        {
            SystemTypeID = string.Empty;
            SystemType = systemType;
            PipeSystemType = pipeSystemType;
            Connector = connector;
        }

        public Connector Connector { get; }

        public string SystemTypeID { get; }

        public MagiDefines.EWA_SystemType SystemType { get; }

        public PipeSystemType PipeSystemType { get; }
    }
}
