/*
 * Creates a family's reference planes and solids from the native model. The constructor keeps the
 * family document, its FamilyCreate object, the views, the rotating coordinate system id and the
 * product family, and starts empty solid collections. addRefPlanesFromQmdRfa adds a reference
 * plane, named by id, for each design plane. createSolids turns each native solid into a CRfaSolid
 * subtype chosen by its type, and keeps the ones it creates both in a list and in a dictionary
 * keyed by native id.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using DB = Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaFamilyCreater
    {
        public CQmdToRfaFamilyCreater(DB.Document familyDoc, CRfaView rfaViews, int rotating_CsId, CProductFamily productFamily)
        {
            m_familyDoc = familyDoc;
            m_familyCreator = familyDoc.FamilyCreate;
            m_rfaViews = rfaViews;
            m_rotating_CsId = rotating_CsId;
            m_productFamily = productFamily;
            m_solids = new List<CRfaSolid>();
            m_dictSolids = new Dictionary<int, CRfaSolid>();
        }

        /// <summary>
        /// A reference plane for each design plane of the model, named by the plane's id, unless
        /// the family has it already.
        /// </summary>
        public unsafe void addRefPlanesFromQmdRfa(CQmodelRfa* qmdRfaMdl)
        {
            m_qmr = qmdRfaMdl;
            for (CQmrDsgPlane* plane = qmdRfaMdl->firstDsgPlane; plane != null; plane = plane->next)
            {
                string name = plane->id.ToString();
                bool exists = false;
                foreach (Element element in new FilteredElementCollector(m_familyDoc).OfClass(typeof(ReferencePlane)))
                {
                    // Every reference plane is checked by name, with no early exit. A plane that
                    // already carries this id as its name is not added again.
                    exists = exists || element.Name == name;
                }
                if (exists)
                {
                    continue;
                }
                // Millimetres to feet.
                XYZ origin = new XYZ(plane->ox, plane->oy, plane->oz) / 304.8;
                XYZ normal = new XYZ(plane->nx, plane->ny, plane->nz).Normalize();
                // Picks a direction lying in the plane: the normal crossed with Z, or with X when
                // the normal is nearly vertical (|Z| of 0.9 or more). Normal (0,0,1) gives along
                // (0,1,0) and cut vector (-1,0,0); both lie in the plane, so the new plane's
                // normal runs along the model's.
                XYZ along = normal.CrossProduct(System.Math.Abs(normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).Normalize();
                ReferencePlane referencePlane = m_familyCreator.NewReferencePlane(origin, origin + along, normal.CrossProduct(along), m_rfaViews.planView);
                // The id given as the name is what the duplicate check above matches.
                referencePlane.Name = name;
            }
        }

        /// <summary>
        /// Builds the model's solids in the family, each in its own transaction, by their kind.
        /// </summary>
        public unsafe void createSolids(CQmodelRfa* qmdRfaMdl, string uniqueSubmodelId)
        {
            m_qmr = qmdRfaMdl;
            for (CQmrSolid* sd = qmdRfaMdl->firstSolid; sd != null; sd = sd->next)
            {
                // One transaction per solid, so a failure rolls back only that solid.
                using (Transaction transaction = new Transaction(m_familyDoc, "Solid " + sd->id))
                {
                    transaction.Start();
                    CRfaSolid solid = newSolid(qmdRfaMdl, sd);
                    if (solid != null && solid.create())
                    {
                        // The solid is set up and recorded only after create succeeds. A null
                        // solid from an unknown type, or a failed create, is rolled back instead.
                        solid.qmdId = sd->id;
                        solid.setSubcategoryToElement();
                        solid.mappedVisibleParam();
                        m_solids.Add(solid);
                        // A repeated id replaces the dictionary entry, while the list keeps both
                        // solids.
                        m_dictSolids[sd->id] = solid;
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.RollBack();
                    }
                }
            }
        }

        private unsafe CRfaSolid newSolid(CQmodelRfa* qmdRfaMdl, CQmrSolid* sd)
        {
            switch (sd->type)
            {
                case CQmrSolid.solidTypeId.extrusion:
                    return new CRfaExtrusions(m_familyDoc, qmdRfaMdl, sd, m_rotating_CsId);
                case CQmrSolid.solidTypeId.blend:
                    return new CRfaBlend(m_familyDoc, qmdRfaMdl, sd, m_rotating_CsId);
                case CQmrSolid.solidTypeId.revolve:
                    return new CRfaRevolution(m_familyDoc, qmdRfaMdl, sd, m_rotating_CsId);
                case CQmrSolid.solidTypeId.sweep:
                    return new CRfaSweep(m_familyDoc, qmdRfaMdl, sd, m_rotating_CsId);
                case CQmrSolid.solidTypeId.sweptBlend:
                    return new CRfaSweptBlend(m_familyDoc, qmdRfaMdl, sd, m_rotating_CsId);
                // Any other solid type gives null, which createSolids rolls back.
                default:
                    return null;
            }
        }
    }
}
