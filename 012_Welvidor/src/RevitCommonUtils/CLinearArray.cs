/*
 * Static helpers get a FamilyInstance out of a Revit LinearArray by reading an array member id,
 * loading that element as a Group and taking the last element id that group's member enumeration
 * yields. The instance part holds family-editing state: the document, the array translation, the
 * member count and optional count and total-length parameters. Private helpers use that state to
 * create or reuse length family parameters, label dimensions with them and write parameter
 * formulas. addDimInsToRefPlaneByAxisLine ties these together: it either aligns a member's model
 * line to a reference plane, or dimensions the gap, labels the dimension with a parameter and
 * drives that parameter by a formula on the member spacing parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using System.Diagnostics.Eventing;




namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// The private helpers read m_document, m_arrayTranslation and m_numberOfMembers directly with
    /// no null checks, so these must hold values before any helper is called.
    /// </summary>
    public class CLinearArray
    {
        /// <summary>
        /// Passed as the instance flag when addDimensionParameter creates a missing parameter, so
        /// it decides whether new dimension parameters are instance or type parameters.
        /// </summary>
        private bool m_isArrayInSubModel = false;

        private FamilyParameter m_numberOfMembersParameter;
        private FamilyParameter m_totalArrayLengthParameter;
        private ReferencePlane m_sourceElemHostRefPlane;
        private ReferencePlane m_sourceElemLock1RefPlane;
        private ReferencePlane m_sourceElemLock2RefPlane;
        private Document m_document;
        private Element m_sourceElement;
        /// <summary>
        /// Its length is written as the member gap value when neither a total-length nor a
        /// member-count parameter is set.
        /// </summary>
        private XYZ m_arrayTranslation;
        private ArrayAnchorMember m_arrayAnchorMember;
        /// <summary>
        /// Used in the gap formula only when no member-count parameter exists; the formula divides
        /// the total length by this count minus one.
        /// </summary>
        private int m_numberOfMembers;
        private CRfaView m_rfaViews;
        private LinearArray m_arrayInstance;
        private ElementId m_arrayInstanceId;

        public bool isArrayInSubModel
        {
            get { return m_isArrayInSubModel; }
            set { m_isArrayInSubModel = value; }
        }

        /// <summary>
        /// When this and totalArrayLengthParameter are both set, the gap formula refers to this
        /// parameter by name instead of the fixed member count.
        /// </summary>
        public FamilyParameter numberOfMembersParameter
        {
            get { return this.m_numberOfMembersParameter; }
            set { this.m_numberOfMembersParameter = value; }
        }

        public FamilyParameter totalArrayLengthParameter
        {
            get { return this.m_totalArrayLengthParameter; }
            set { this.m_totalArrayLengthParameter = value; }
        }

        public ReferencePlane sourceElemHostRefPlane
        {
            get { return this.m_sourceElemHostRefPlane; }
            set { this.m_sourceElemHostRefPlane = value; }
        }

        public ReferencePlane sourceElemLock1RefPlane
        {
            get { return this.m_sourceElemLock1RefPlane; }
            set { this.m_sourceElemLock1RefPlane = value; }
        }

        public ReferencePlane sourceElemLock2RefPlane
        {
            get { return this.m_sourceElemLock2RefPlane; }
            set { this.m_sourceElemLock2RefPlane = value; }
        }


        public ElementId arrayInstanceId
        {
            get { return this.m_arrayInstanceId; }
        }


        //该方法主要从Array对象 获取数组的第一个成员
        public static FamilyInstance getFirstMember(LinearArray arrayInstance)
        {
            ElementId tempID = null;
            Element alinksubM_element = null;
            IEnumerator<ElementId> memElementator = null;
            IEnumerator<ElementId> alinksubmElementator = null;
            ElementId alinksubm_elementID = null;
            Element arrayMemElement = null;
            Group arrayMemGroup = null;
            Autodesk.Revit.DB.FamilyInstance retufirstFimaIns = null;

            tempID = null;
            alinksubM_element = null;
            alinksubmElementator = null;
            alinksubm_elementID = null;
            arrayMemElement = null;
            arrayMemGroup = null;

            // Walks every original member id and keeps the last one enumerated. That element must
            // be a Group, because its member ids are then scanned the same way, and the last one
            // is looked up and returned as a FamilyInstance, or null when that element is missing
            // or is not a family instance.
            memElementator = arrayInstance.GetOriginalMemberIds().GetEnumerator();
            try
            {
                while (memElementator.MoveNext())
                {
                    tempID = memElementator.Current;
                    alinksubm_elementID = tempID;
                }
            }
            finally
            {
                // Disposing in finally releases the enumerator even if iteration throws.
                if (memElementator != null)
                {
                    memElementator.Dispose();
                }
            }

            arrayMemElement = arrayInstance.Document.GetElement(alinksubm_elementID);
            arrayMemGroup = arrayMemElement as Group;
            // The as-cast yields null for an element that is not a group, so this call requires
            // the array member to be a Group.
            alinksubmElementator = arrayMemGroup.GetMemberIds().GetEnumerator();
            // Reset so the id that is looked up next comes only from the group's members, not from
            // the array member id found above.
            alinksubm_elementID = null;
            try
            {
                while (alinksubmElementator.MoveNext())
                {
                    tempID = alinksubmElementator.Current;
                    alinksubm_elementID = tempID;
                }
            }
            finally
            {
                if (alinksubmElementator != null)
                {
                    alinksubmElementator.Dispose();
                }
            }

            alinksubM_element = arrayInstance.Document.GetElement(alinksubm_elementID);
            retufirstFimaIns = null;
            if (alinksubM_element != null)
            {
                retufirstFimaIns = alinksubM_element as FamilyInstance;
            }
            return retufirstFimaIns;
        }

        //该方的主要作用是从Array对象 获取数组成员的第二个
        public static FamilyInstance getSecondMember(LinearArray arrayInstance)
        {
            ElementId tempID = null;
            Element alinksubM_element = null;
            IEnumerator<ElementId> memElementator = null;
            IEnumerator<ElementId> alinksubmElementator = null;
            ElementId alinksubm_elementID = null;
            Element arrayMemElement = null;
            Group arrayMemGroup = null;
            Autodesk.Revit.DB.FamilyInstance retufirstFimaIns = null;

            tempID = null;
            alinksubM_element = null;
            alinksubmElementator = null;
            alinksubm_elementID = null;
            arrayMemElement = null;
            arrayMemGroup = null;

            // Unlike the first-member lookup, this takes only the first copied member id (if, not
            // while), then applies the same group-to-last-member step.
            memElementator = arrayInstance.GetCopiedMemberIds().GetEnumerator();
            try
            {
                if (memElementator.MoveNext())
                {
                    tempID = memElementator.Current;
                    alinksubm_elementID = tempID;
                }
            }
            finally
            {
                if (memElementator != null)
                {
                    memElementator.Dispose();
                }
            }

            arrayMemElement = arrayInstance.Document.GetElement(alinksubm_elementID);
            arrayMemGroup = arrayMemElement as Group;
            alinksubmElementator = arrayMemGroup.GetMemberIds().GetEnumerator();
            alinksubm_elementID = null;
            try
            {
                while (alinksubmElementator.MoveNext())
                {
                    tempID = alinksubmElementator.Current;
                    alinksubm_elementID = tempID;
                }
            }
            finally
            {
                if (alinksubmElementator != null)
                {
                    alinksubmElementator.Dispose();
                }
            }

            alinksubM_element = arrayInstance.Document.GetElement(alinksubm_elementID);
            retufirstFimaIns = null;
            if (alinksubM_element != null)
            {
                retufirstFimaIns = alinksubM_element as FamilyInstance;
            }
            return retufirstFimaIns;
        }

        //获取LinearArray的最后一个成员
        public static FamilyInstance getLastMember(LinearArray arrayInstance)
        {
            ICollection<ElementId> copiedMemberIds = null;
            ElementId tempID = null;
            Element alinksubM_element = null;
            IEnumerator<ElementId> memElementator = null;
            IEnumerator<ElementId> alinksubmElementator = null;
            ElementId alinksubm_elementID = null;
            Element arrayMemElement = null;
            Group arrayMemGroup = null;
            Autodesk.Revit.DB.FamilyInstance retufirstFimaIns = null;

            memElementator = null;
            tempID = null;
            alinksubM_element = null;
            alinksubmElementator = null;
            alinksubm_elementID = null;
            arrayMemElement = null;
            arrayMemGroup = null;

            // Scans all copied member ids and keeps the final one, so the result is the family
            // instance inside the last enumerated copy; with a single copy this matches
            // getSecondMember.
            copiedMemberIds = arrayInstance.GetCopiedMemberIds();
            memElementator = copiedMemberIds.GetEnumerator();
            try
            {
                while (memElementator.MoveNext())
                {
                    tempID = memElementator.Current;
                    alinksubm_elementID = tempID;
                }
            }
            finally
            {
                if (memElementator != null)
                {
                    memElementator.Dispose();
                }
            }

            arrayMemElement = arrayInstance.Document.GetElement(alinksubm_elementID);
            arrayMemGroup = arrayMemElement as Group;
            alinksubmElementator = arrayMemGroup.GetMemberIds().GetEnumerator();
            alinksubm_elementID = null;
            try
            {
                while (alinksubmElementator.MoveNext())
                {
                    tempID = alinksubmElementator.Current;
                    alinksubm_elementID = tempID;
                }
            }
            finally
            {
                if (alinksubmElementator != null)
                {
                    alinksubmElementator.Dispose();
                }
            }

            alinksubM_element = arrayInstance.Document.GetElement(alinksubm_elementID);
            retufirstFimaIns = null;
            if (alinksubM_element != null)
            {
                retufirstFimaIns = alinksubM_element as FamilyInstance;
            }
            return retufirstFimaIns;
        }




        /// <summary>
        /// Reuses an existing family parameter with this name or adds a Length parameter in the
        /// given group, then sets its value and returns the parameter. For an existing parameter
        /// the group and instance flag are ignored, so a repeat call with the same name only
        /// updates the value.
        /// </summary>
        private FamilyParameter addGeometryLengthParameter(double geometryLengthValue, string parameterName, BuiltInParameterGroup group, bool isIns)
        {
            FamilyParameter parameter = null;
            parameter = m_document.FamilyManager.get_Parameter(parameterName);
            if (parameter == null)
            {
                parameter = m_document.FamilyManager.AddParameter(parameterName, group, ParameterType.Length, isIns);
            }
            if (parameter != null)
            {
                m_document.FamilyManager.Set(parameter, geometryLengthValue);
            }
            return parameter;
        }

        /// <summary>
        /// Looks up or creates the Length parameter in the geometry group, then labels the
        /// dimension with it and sets its value. The label and value steps are skipped when the
        /// dimension is null, yet the result is true in every case.
        /// </summary>
        private bool addDimensionParameter(Dimension dim, double geometryLengthValue, string parameterName)
        {
            FamilyParameter parameter = null;
            parameter = m_document.FamilyManager.get_Parameter(parameterName);
            if (parameter == null)
            {
                parameter = m_document.FamilyManager.AddParameter(parameterName, BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, isArrayInSubModel);
            }
            if (dim != null && parameter != null)
            {
                dim.FamilyLabel = parameter;
                m_document.FamilyManager.Set(parameter, geometryLengthValue);
            }
            return true;
        }

        /// <summary>
        /// Drives a parameter by a multiple of the spacing parameter: the name "Gap" with factor
        /// 2.5 gives the formula "Gap*2.5". InvariantCulture keeps the decimal point a dot whatever
        /// the system locale. Nothing happens when the parameter does not exist, and the result is
        /// always true.
        /// </summary>
        private bool addParameterFormula(string parameterName, double distanceParameterFactor, string distanceBetweenTwoMembersParameterName)
        {
            FamilyParameter parameter = null;
            string parameterFormula = null;
            parameter = m_document.FamilyManager.get_Parameter(parameterName);
            if (parameter != null)
            {
                parameterFormula = distanceBetweenTwoMembersParameterName + "*" + Convert.ToString(distanceParameterFactor, CultureInfo.InvariantCulture);
                m_document.FamilyManager.SetFormula(parameter, parameterFormula);
            }
            return true;
        }

        /// <summary>
        /// The array parameters that exist decide how the gap parameter is driven. With both, the
        /// gap is the total length over the member-count parameter minus one. With only the total
        /// length, the fixed count is used. With neither, the gap gets a plain value. A missing gap
        /// parameter means nothing is set. Exceptions are logged through StaticUtils.traceError
        /// instead of being thrown, and the method returns true either way.
        /// </summary>
        private bool addMemberGapFormula(string parameterNameMmeberGap)
        {
            FamilyParameter parameter = null;
            Exception e;
            string parameterFormula = null;
            string alinksubM_parameter = null;

            alinksubM_parameter = null;
            e = null;
            try
            {
                parameter = m_document.FamilyManager.get_Parameter(parameterNameMmeberGap);
                if (parameter != null && totalArrayLengthParameter != null && numberOfMembersParameter != null)
                {
                    // Example: parameters "L" and "N" give "L/(N-1)", so 5 members over a length
                    // of 8 give a gap of 2.
                    parameterFormula = totalArrayLengthParameter.Definition.Name + "/(" + numberOfMembersParameter.Definition.Name + "-1)";
                    m_document.FamilyManager.SetFormula(parameter, parameterFormula);
                }
                else if (parameter != null && totalArrayLengthParameter != null && numberOfMembersParameter == null)
                {
                    // Example: 5 members with total parameter "L" give "L / 4"; n members have n-1
                    // spaces between them.
                    int lastCopiedMemberIndex = m_numberOfMembers - 1;
                    alinksubM_parameter = totalArrayLengthParameter.Definition.Name + " / " + Convert.ToString(lastCopiedMemberIndex, CultureInfo.InvariantCulture);
                    m_document.FamilyManager.SetFormula(parameter, alinksubM_parameter);
                }
                else if (parameter != null && totalArrayLengthParameter == null && numberOfMembersParameter == null)
                {
                    // With no driving parameter, the gap is set to the length of the array
                    // translation vector.
                    m_document.FamilyManager.Set(parameter, m_arrayTranslation.GetLength());
                }
            }
            catch (Exception ex)
            {
                e = ex;
                StaticUtils.traceError(m_document.Application, "CLinearArray::create() exception: " + e.Message);
            }
            return true;
        }


        /// <summary>
        /// Relates a member's model line to a reference plane by projecting the member's location
        /// point onto the plane. Within 0.002625 of the plane, the line is aligned to it. Otherwise
        /// a linear dimension runs from the point to its projection, is labeled with the
        /// orthoDistance parameter, and that parameter gets the formula distanceParameterFactor
        /// times the spacing parameter. The instance must have a point location, and both branches
        /// return true.
        /// </summary>
        private bool addDimInsToRefPlaneByAxisLine(FamilyInstance familyInstance, ReferencePlane referencePlaneArrDir, XYZ axisLineDirection, View view, double orthoDistance, string orthoDistanceParameterName, double distanceParameterFactor, string distanceBetweenTwoMembersParameterName)
        {
            XYZ pointAtFirstMemberCenter= null;
            ReferenceArray refArr   = null;
            XYZ projectImageOnFamMemRefPlane    = null;
            Line dimLine    = null;
            LocationPoint firmemberLocationPoint    = null;
            Autodesk.Revit.DB.Line outLinscopyModelLine    = null;
            Dimension resultDim = null;
            DimensionType linearDimType = null;


            firmemberLocationPoint = familyInstance.Location as LocationPoint;
            // Regenerating before geometry is read makes the instance's model lines reflect
            // earlier changes in the document.
            m_document.Regenerate();

            outLinscopyModelLine = CQmdToRfaUtils.getVisibleModelLine(familyInstance, axisLineDirection, firmemberLocationPoint.Point);
            // The dimension references the plane first and the model line second, the same pair
            // the alignment branch uses.
            refArr = new ReferenceArray();
            refArr.Append(referencePlaneArrDir.GetReference());
            refArr.Append(outLinscopyModelLine.Reference);
            pointAtFirstMemberCenter = firmemberLocationPoint.Point;
            projectImageOnFamMemRefPlane = CQmdToRfaUtils.projectToPlane(referencePlaneArrDir.GetPlane(),pointAtFirstMemberCenter);
            if (pointAtFirstMemberCenter.DistanceTo(projectImageOnFamMemRefPlane) < 0.002625)
            {
                m_document.FamilyCreate.NewAlignment(view, referencePlaneArrDir.GetReference(), outLinscopyModelLine.Reference);
            }
            else
            {
                //创建第一个成员族线性尺寸
                dimLine = Line.CreateBound(pointAtFirstMemberCenter, projectImageOnFamMemRefPlane);
                //获取默认线性尺寸类型
                linearDimType = CElementIter.findDimensionType(m_document, DimensionStyleType.Linear);
                //创建尺寸Dimension
                resultDim = m_document.FamilyCreate.NewLinearDimension(view, dimLine, refArr, linearDimType);

                
                // Regenerating again brings the new dimension up to date before it is labeled and
                // its parameter gets a formula.
                m_document.Regenerate();
                //为尺寸添加 整体长度参数
                addDimensionParameter(resultDim, orthoDistance, orthoDistanceParameterName);
                //为尺寸添加公式
                addParameterFormula(orthoDistanceParameterName, distanceParameterFactor, distanceBetweenTwoMembersParameterName);
            }
            return true;
        }


    }
}
