/*
 * Creates a family's duct and pipe connectors from the native model's connection points, a linked
 * list walked from firstConnectionPoint through next. addConnectorHolders runs first: it makes a
 * holder for each point of the chosen sides, with its position converted to feet, its host plane
 * id and its size parameter name. addConnectors then matches each holder to its point by id and
 * puts a connector on a face at that point. If the family has no such face, collarFace builds a
 * small extrusion to supply one. The connector is then sized and its id stored on the holder.
 */
using System;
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
                // Points without a size parameter add no name to either list.
                if (cp->sizeParameter == null)
                {
                    continue;
                }
                // The native text is read up to its terminating null character.
                string name = new string(cp->sizeParameter);
                // Points of any other domain are left out of both lists.
                if (cp->domain == CQmrConnectionPoint.domainId.duct)
                    ductConnectorParams.Add(name);
                else if (cp->domain == CQmrConnectionPoint.domainId.pipe)
                    pipeConnectorParams.Add(name);
            }
        }

        public static unsafe bool connectorExist(CQmodelRfa* rfa, CQmrConnectionPoint* connectionPoint)
        {
            // Linear scan that returns true at the first point with the same id, and false when
            // the list is empty.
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
                // A side B point is kept only when sideB is asked for, and any other point only
                // when sideA is. With sideB true and sideA false, only the side B points get
                // holders.
                if ((cp->sideB && !sideB) || (!cp->sideB && !sideA))
                {
                    continue;
                }
                CRfaElement holder = new CRfaElement();
                holder.qmdPrimtiveId = cp->id;
                // Coordinates are in millimetres and Revit works in feet (304.8 mm each), so 1000
                // mm becomes about 3.28 ft.
                holder.pos = new XYZ(cp->ox, cp->oy, cp->oz) / 304.8;
                holder.conctHostDsgnPlnId = cp->hostPlaneId;
                if (cp->sizeParameter != null)
                {
                    string size = new string(cp->sizeParameter);
                    // A round point's size parameter goes to the diameter slot and any other
                    // point's to the width slot; no height parameter is set here.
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
            // A null list adds nothing, and an empty one loops zero times.
            if (holders == null)
            {
                return;
            }
            foreach (CRfaElement holder in holders)
            {
                for (CQmrConnectionPoint* cp = rfa->firstConnectionPoint; cp != null; cp = cp->next)
                {
                    // The whole list is scanned for each holder. A point the product family skips
                    // leaves its holder without a connector id.
                    if (cp->id != holder.qmdPrimtiveId || productFamily.skipConnector(cp->id))
                    {
                        continue;
                    }
                    XYZ direction = new XYZ(cp->dx, cp->dy, cp->dz).Normalize();
                    // A face already in the family is preferred; collarFace runs only when none is
                    // found.
                    Reference face = CQmdToRfaUtils.connectorFace(familyDoc, holder.pos, direction) ?? collarFace(familyDoc, holder.pos, direction, cp);
                    ConnectorElement connector;
                    // Only the pipe domain gives a pipe connector. Every other domain gets a duct
                    // connector, either round or rectangular.
                    if (cp->domain == CQmrConnectionPoint.domainId.pipe)
                    {
                        connector = CQmdToRfaUtils.moveConnector(ConnectorElement.CreatePipeConnector(familyDoc, PipeSystemType.UndefinedSystemType, face), holder.pos);
                    }
                    else
                    {
                        connector = CQmdToRfaUtils.moveConnector(ConnectorElement.CreateDuctConnector(familyDoc, DuctSystemType.UndefinedSystemType,
                            cp->round ? ConnectorProfileType.Round : ConnectorProfileType.Rectangular, face), holder.pos);
                    }
                    // Pipes are always sized by diameter, and every size is converted from
                    // millimetres to feet.
                    CQmdToRfaUtils.setConnectorSize(connector, cp->round || cp->domain == CQmrConnectionPoint.domainId.pipe, cp->diameter / 304.8, cp->width / 304.8, cp->height / 304.8);
                    // addConstrainsToConectorHolders later uses this id to align the connector to
                    // its host plane.
                    holder.rfaElementId = connector.Id;
                }
            }
        }

        /// <summary>
        /// Where the model has no solid at the connection point, a collar of the point's profile,
        /// ending there, gives its connector the face the host places connectors on.
        /// </summary>
        private static unsafe Reference collarFace(Document familyDoc, XYZ origin, XYZ direction, CQmrConnectionPoint* cp)
        {
            // Pipe points are always treated as round.
            bool round = cp->round || cp->domain == CQmrConnectionPoint.domainId.pipe;
            double width = (round ? cp->diameter : cp->width) / 304.8, height = (round ? cp->diameter : cp->height) / 304.8;
            // The sketch plane sits half the height behind the point and the extrusion is half the
            // height deep, so the collar's end face lies at the point. A 100 mm diameter gives
            // about 0.164 ft back and 0.164 ft deep.
            Plane plane = Plane.CreateByNormalAndOrigin(direction, origin - direction * (height / 2));
            CurveArray loop = new CurveArray();
            if (round)
            {
                // The circle is drawn as two half arcs, which together close the loop.
                loop.Append(Arc.Create(plane, width / 2, 0, Math.PI));
                loop.Append(Arc.Create(plane, width / 2, Math.PI, 2 * Math.PI));
            }
            else
            {
                XYZ[] corners = { plane.XVec * -width / 2 + plane.YVec * -height / 2, plane.XVec * width / 2 + plane.YVec * -height / 2,
                    plane.XVec * width / 2 + plane.YVec * height / 2, plane.XVec * -width / 2 + plane.YVec * height / 2 };
                for (int i = 0; i < 4; i++)
                {
                    // (i + 1) % 4 joins the last corner back to the first, closing a rectangle
                    // centred on the plane origin.
                    loop.Append(Line.CreateBound(plane.Origin + corners[i], plane.Origin + corners[(i + 1) % 4]));
                }
            }
            CurveArrArray profile = new CurveArrArray();
            profile.Append(loop);
            familyDoc.FamilyCreate.NewExtrusion(true, profile, SketchPlane.Create(familyDoc, plane), height / 2);
            // connectorFace regenerates the document first, so the new collar's face can be found.
            return CQmdToRfaUtils.connectorFace(familyDoc, origin, direction);
        }

        /// <summary>
        /// Radiators get their connectors on both sides at once.
        /// </summary>
        public unsafe void handleRadiatorConnectors(Document familyDoc, CQmodelRfa* rfa, CProductFamily productFamily, Document projectDoc, Family currentFamily)
        {
            // Holders for both sides are built and passed straight to addConnectors.
            addConnectors(familyDoc, rfa, addConnectorHolders(familyDoc, rfa, true, true), productFamily, true, true);
        }
    }
}
