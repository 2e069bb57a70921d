/*
 * Holds the state for building a Revit family: the family document, its item factory, a reference
 * plane, solids kept both as a list and as an int-keyed dictionary, and native model pointers. The
 * public getters return the stored collection objects themselves, so callers can change them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Creation;
using System.Collections.Generic;
using DB = Autodesk.Revit.DB;
using System.Windows;
using System.Windows.Media.Media3D;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaFamilyCreater
    {
        DB.Document m_familyDoc;
        FamilyItemFactory m_familyCreator;
        ReferencePlane m_CL_refPlane;

        int m_rotating_CsId;

        List<CRfaSolid> m_solids;
        Dictionary<int, CRfaSolid> m_dictSolids;

        string m_familyTypeName;

        public List<CRfaSolid> solids { get { return m_solids; } }
        public Dictionary<int, CRfaSolid> dictSolids { get { return m_dictSolids; } }

        /// <summary>
        /// These are unmanaged pointers, so only code in an unsafe context can read them.
        /// </summary>
        unsafe CQmodel* m_qm;
        unsafe CQmodelRfa* m_qmr;
        CProductFamily m_productFamily; // C# Product Family object
        CRfaView m_rfaViews;
    }
}
