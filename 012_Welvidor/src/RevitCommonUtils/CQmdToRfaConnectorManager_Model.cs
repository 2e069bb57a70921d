using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaConnectorManager
    {
        /// <summary>
        /// The size parameters of the model's duct and pipe connection points.
        /// </summary>
        public static unsafe void getConnectorParameterNames(CQmodelRfa* rfa, ref List<string> ductConnectorParams, ref List<string> pipeConnectorParams)
        {
            for (CQmrConnectionPoint* cp = rfa->firstConnectionPoint; cp != null; cp = cp->next)
            {
                if (cp->sizeParameter == null)
                {
                    continue;
                }
                string name = new string(cp->sizeParameter);
                if (cp->domain == CQmrConnectionPoint.domainId.duct)
                    ductConnectorParams.Add(name);
                else if (cp->domain == CQmrConnectionPoint.domainId.pipe)
                    pipeConnectorParams.Add(name);
            }
        }

        public static unsafe bool connectorExist(CQmodelRfa* rfa, CQmrConnectionPoint* connectionPoint)
        {
            for (CQmrConnectionPoint* cp = rfa->firstConnectionPoint; cp != null; cp = cp->next)
            {
                if (cp->id == connectionPoint->id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A holder, at its position and on its host plane, for each connection point of the asked
        /// side (A and/or B).
        /// </summary>
        public unsafe List<CRfaElement> addConnectorHolders(Document familyDoc, CQmodelRfa* rfa, bool sideB, bool sideA)
        {
            List<CRfaElement> holders = new List<CRfaElement>();
            for (CQmrConnectionPoint* cp = rfa->firstConnectionPoint; cp != null; cp = cp->next)
            {
                if ((cp->sideB && !sideB) || (!cp->sideB && !sideA))
                {
                    continue;
                }
                CRfaElement holder = new CRfaElement();
                holder.qmdPrimtiveId = cp->id;
                holder.pos = new XYZ(cp->ox, cp->oy, cp->oz) / 304.8;
                holder.conctHostDsgnPlnId = cp->hostPlaneId;
                if (cp->sizeParameter != null)
                {
                    string size = new string(cp->sizeParameter);
                    if (cp->round) holder.conctDParam = size; else holder.conctWParam = size;
                }
                holders.Add(holder);
            }
            return holders;
        }

        /// <summary>
        /// A duct or pipe connector for each holder, round or rectangular as its connection point.
        /// </summary>
        public unsafe void addConnectors(Document familyDoc, CQmodelRfa* rfa, List<CRfaElement> holders, CProductFamily productFamily, bool sideB, bool sideA)
        {
            if (holders == null)
            {
                return;
            }
            foreach (CRfaElement holder in holders)
            {
                for (CQmrConnectionPoint* cp = rfa->firstConnectionPoint; cp != null; cp = cp->next)
                {
                    if (cp->id != holder.qmdPrimtiveId || productFamily.skipConnector(cp->id))
                    {
                        continue;
                    }
                    Transform frame = Transform.CreateTranslation(holder.pos);
                    frame.BasisZ = new XYZ(cp->dx, cp->dy, cp->dz).Normalize();
                    ConnectorElement connector;
                    if (cp->domain == CQmrConnectionPoint.domainId.pipe)
                    {
                        connector = ConnectorElement.CreatePipeConnector(familyDoc, PipeSystemType.UndefinedSystemType, frame);
                        connector.Radius = cp->diameter / 2 / 304.8;
                    }
                    else
                    {
                        connector = ConnectorElement.CreateDuctConnector(familyDoc, DuctSystemType.UndefinedSystemType,
                            cp->round ? ConnectorProfileType.Round : ConnectorProfileType.Rectangular, frame);
                        connector.Radius = cp->diameter / 2 / 304.8;
                        connector.Width = cp->width / 304.8;
                        connector.Height = cp->height / 304.8;
                    }
                    holder.rfaElementId = connector.Id;
                }
            }
        }

        /// <summary>
        /// Radiators get their connectors on both sides at once.
        /// </summary>
        public unsafe void handleRadiatorConnectors(Document familyDoc, CQmodelRfa* rfa, CProductFamily productFamily, Document projectDoc, Family currentFamily)
        {
            addConnectors(familyDoc, rfa, addConnectorHolders(familyDoc, rfa, true, true), productFamily, true, true);
        }
    }
}
