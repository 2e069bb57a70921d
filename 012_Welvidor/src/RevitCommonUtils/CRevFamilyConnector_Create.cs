using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CRevFamilyConnector
    {
        /// <summary>
        /// A connector fixed in the family at the origin, on the face there that points in the
        /// direction; duct and pipe connectors by discipline and system type.
        /// </summary>
        private bool createStaticConnector()
        {
            if (m_mepDiscipline != CMepDiscipline.MECHANICAL)
            {
                return false;
            }
            Reference face = CQmdToRfaUtils.connectorFace(m_familyDocument, m_origin, m_direction.Normalize());
            if (m_pipeSize > 0)
            {
                m_connectorElement = CQmdToRfaUtils.moveConnector(ConnectorElement.CreatePipeConnector(m_familyDocument, m_pSystemType, face), m_origin);
                CQmdToRfaUtils.setConnectorSize(m_connectorElement, true, m_pipeSize, 0, 0);
            }
            else
            {
                m_connectorElement = CQmdToRfaUtils.moveConnector(ConnectorElement.CreateDuctConnector(m_familyDocument, m_dSystemType, ConnectorProfileType.Round, face), m_origin);
            }
            rectConnectorRotation();
            return m_connectorElement != null;
        }

        /// <summary>
        /// A connector that moves with its holder: placed at the holder instance's location.
        /// </summary>
        private bool createMovingConnector()
        {
            LocationPoint location = m_holderInstance != null ? m_holderInstance.Location as LocationPoint : null;
            if (location != null)
            {
                m_origin = location.Point;
            }
            return createStaticConnector();
        }

        /// <summary>
        /// Turns the connector about its own axis by the rotation worked out for it.
        /// </summary>
        private void rotate()
        {
            Line axis = Line.CreateUnbound(m_connectorElement.CoordinateSystem.Origin, m_connectorElement.CoordinateSystem.BasisZ);
            ElementTransformUtils.RotateElement(m_familyDocument, m_connectorElement.Id, axis, m_rotation);
        }
    }

    partial class CRfaSolid
    {
        /// <summary>
        /// The solid's subcategory: by the existence parameter's name, or by the product.
        /// </summary>
        private void getSubcategory(CSubCategoryDefintionMethod method, string name)
        {
            if (method == CSubCategoryDefintionMethod.BY_QMD_EXISTENCE_PARAM || method == CSubCategoryDefintionMethod.BY_PRODUCT)
            {
                subCategory = CQmd2013ToRfa.subCategoryByName(m_familyDoc, name);
            }
        }

        /// <summary>
        /// A solid of a local model belongs to the detailed level's subcategory unless it has one.
        /// </summary>
        private void getLODSubcategory()
        {
            if (subCategory == null)
            {
                subCategory = CQmd2013ToRfa.subCategoryByName(m_familyDoc, CMcProductLODDefinitions.SubCategoryNameForLOD(Mcad200ProductAPI.LODLevel.LOD350));
            }
        }
    }

    partial class CRfaView
    {
        /// <summary>
        /// The family's reference level plan, left and front elevations and 3D view, by name and type.
        /// </summary>
        private void getViews()
        {
            foreach (Element element in new FilteredElementCollector(m_familyDoc).OfClass(typeof(Autodesk.Revit.DB.View)))
            {
                Autodesk.Revit.DB.View view = (Autodesk.Revit.DB.View)element;
                if (view.ViewType == ViewType.FloorPlan && view.Name == "Ref. Level")
                    m_refLevlVw = view;
                else if (view.ViewType == ViewType.Elevation && view.Name == "Left")
                    m_leftVw = view;
                else if (view.ViewType == ViewType.Elevation && view.Name == "Front")
                    m_frontVw = view;
                else if (view.ViewType == ViewType.ThreeD)
                    m_3dVw = view;
            }
        }
    }

    public partial class QMDBase
    {
        /// <summary>
        /// The subcategory the primitives' model curves go to.
        /// </summary>
        protected const string k_main_subcategory = "magi3D";
    }
}
