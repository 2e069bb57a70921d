using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    internal partial class CQmdToRfaConstrainsManager
    {
        public unsafe CQmdToRfaConstrainsManager(Document familyDoc, CRfaView rfaViews, CRfaRefrencePlane rfaRefPlanes, Int32 rotating_CsId,
            CQbase* qb, CProductFamily productFamily, CQmd2013ToRfa qmdRfa)
            : this(familyDoc, rfaViews, rfaRefPlanes, rotating_CsId)
        {
            m_qb = qb;
            m_productFamily = productFamily;
            m_qmdRfa = qmdRfa;
        }

        public CQmdToRfaConstrainsManager(Document familyDoc, CRfaView rfaViews, CRfaRefrencePlane rfaRefPlanes, Int32 rotating_CsId)
        {
            m_familyDoc = familyDoc;
            m_rfaViews = rfaViews;
            m_rfaRefPlanes = rfaRefPlanes;
            m_rotating_CsId = rotating_CsId;
            isSubModel = false;
        }

        /// <summary>
        /// An alignment locking the two references together; null (and traced) when the host refuses.
        /// </summary>
        public Dimension addAligment(View view, Reference reference1, Reference reference2)
        {
            try
            {
                return m_familyDoc.FamilyCreate.NewAlignment(view, reference1, reference2);
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligment, exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A design plane driven by an offset variable gets a dimension from the centre plane
        /// parallel to it, labelled with that variable's family parameter.
        /// </summary>
        public unsafe void addDimToRefPlanes(CQmodelRfa* rfa)
        {
            for (CQmrDsgPlane* plane = rfa->firstDsgPlane; plane != null; plane = plane->next)
            {
                if (plane->offsetVariableName() == null)
                {
                    continue;
                }
                FamilyParameter parameter = m_familyDoc.FamilyManager.get_Parameter(new string(plane->offsetVariableName()));
                ReferencePlane refPlane = m_rfaRefPlanes.getRefrencePlane(plane->id.ToString());
                ReferencePlane basePlane = parallelCenterPlane(refPlane);
                if (parameter == null || refPlane == null || basePlane == null)
                {
                    continue;
                }
                ReferenceArray references = new ReferenceArray();
                references.Append(basePlane.GetReference());
                references.Append(refPlane.GetReference());
                addDimRefToRef2(m_rfaViews.planView, references, basePlane.BubbleEnd, refPlane.BubbleEnd, parameter, false);
            }
        }

        private ReferencePlane parallelCenterPlane(ReferencePlane refPlane)
        {
            if (refPlane == null)
            {
                return null;
            }
            foreach (ReferencePlane center in new[] { m_rfaRefPlanes.frontBack, m_rfaRefPlanes.leftRight, m_rfaRefPlanes.xyPlane })
            {
                if (center != null && center.Normal.CrossProduct(refPlane.Normal).IsZeroLength())
                {
                    return center;
                }
            }
            return null;
        }

        /// <summary>
        /// Each connector holder is aligned to the design plane it is hosted on.
        /// </summary>
        public unsafe void addConstrainsToConectorHolders(CQmodelRfa* rfa, List<CRfaElement> connectorHolders)
        {
            if (connectorHolders == null)
            {
                return;
            }
            foreach (CRfaElement holder in connectorHolders)
            {
                Element element = holder.rfaElementId != null ? m_familyDoc.GetElement(holder.rfaElementId) : null;
                ReferencePlane hostPlane = m_rfaRefPlanes.getRefrencePlane(holder.conctHostDsgnPlnId.ToString());
                if (element != null && hostPlane != null)
                {
                    addAligment(m_rfaViews.planView, hostPlane.GetReference(), new Reference(element));
                }
            }
        }

        /// <summary>
        /// In a rotated (copy array) profile each end point of the line is dimensioned to the
        /// line's own reference plane instead of being aligned to it.
        /// </summary>
        public void addDimToLinesEndPointsOnCA(View vW_Profile, ModelCurve sktCv, CRfaCurve rfaCv)
        {
            ReferencePlane refPlane = rfaCv.getReferenceId() > 0 ? m_rfaRefPlanes.getRefrencePlane(rfaCv.getReferenceId().ToString()) : null;
            if (refPlane == null)
            {
                return;
            }
            Plane plane = refPlane.GetPlane();
            for (int i = 0; i < 2; i++)
            {
                XYZ endPoint = sktCv.GeometryCurve.GetEndPoint(i);
                XYZ onPlane = endPoint - plane.Normal.Multiply(plane.Normal.DotProduct(endPoint - plane.Origin));
                ReferenceArray references = new ReferenceArray();
                references.Append(sktCv.GeometryCurve.GetEndPointReference(i));
                references.Append(refPlane.GetReference());
                addDimRefToRef2(vW_Profile, references, endPoint, onPlane, false);
            }
        }
    }

    partial class CRfaSketch
    {
        /// <summary>
        /// Links each curve of a loop to the curves before and after it (closed loops wrap around).
        /// </summary>
        public void setRfaCurveNeighbours()
        {
            foreach (List<CRfaCurve> loop in m_curveLstList)
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    bool closed = m_curveLoopType == CurveLoopType.Closed;
                    int previous = i > 0 ? i - 1 : (closed ? loop.Count - 1 : -1);
                    int next = i < loop.Count - 1 ? i + 1 : (closed ? 0 : -1);
                    loop[i].neighbourP0 = previous >= 0 ? loop[previous] : null;
                    loop[i].neighbourP0Index = previous;
                    loop[i].neighbourP1 = next >= 0 ? loop[next] : null;
                    loop[i].neighbourP1Index = next;
                }
            }
        }
    }

    partial class CQmdToRfaUtils
    {
        /// <summary>
        /// The planar face of the form's geometry that lies in the plane through the point with
        /// the normal; null when it has none.
        /// </summary>
        public static PlanarFace planarFaceFromSolid(Element form, XYZ origin, XYZ normal)
        {
            Options options = form.Document.Application.Create.NewGeometryOptions();
            options.ComputeReferences = true;
            GeometryElement geometry = form.get_Geometry(options);
            if (geometry == null)
            {
                return null;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                Solid solid = geometryObject as Solid;
                if (solid == null)
                {
                    continue;
                }
                foreach (Face face in solid.Faces)
                {
                    PlanarFace planarFace = face as PlanarFace;
                    if (planarFace != null && planarFace.FaceNormal.CrossProduct(normal).IsZeroLength()
                        && Math.Abs(planarFace.FaceNormal.DotProduct(origin - planarFace.Origin)) < 1e-6)
                    {
                        return planarFace;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The planar face of the family's forms that the connection point lies on, facing along
        /// its direction: the host places connectors on faces only. Null when there is none.
        /// </summary>
        public static Reference connectorFace(Document familyDoc, XYZ origin, XYZ direction)
        {
            familyDoc.Regenerate();
            foreach (Element form in new FilteredElementCollector(familyDoc).OfClass(typeof(GenericForm)))
            {
                PlanarFace face = planarFaceFromSolid(form, origin, direction);
                if (face != null && face.Project(origin) != null)
                {
                    return face.Reference;
                }
            }
            return null;
        }

        /// <summary>
        /// The connector, made at its face's centre, moved along the face to the point.
        /// </summary>
        public static ConnectorElement moveConnector(ConnectorElement connector, XYZ origin)
        {
            ElementTransformUtils.MoveElement(connector.Document, connector.Id, origin - connector.Origin);
            return connector;
        }

        /// <summary>
        /// The connector's size (feet) by its parameters: a round one's diameter, else its width and height.
        /// </summary>
        public static void setConnectorSize(ConnectorElement connector, bool round, double diameter, double width, double height)
        {
            if (round)
            {
                connector.get_Parameter(BuiltInParameter.CONNECTOR_RADIUS).Set(diameter / 2);
                return;
            }
            connector.get_Parameter(BuiltInParameter.CONNECTOR_WIDTH).Set(width);
            connector.get_Parameter(BuiltInParameter.CONNECTOR_HEIGHT).Set(height);
        }
    }
}
