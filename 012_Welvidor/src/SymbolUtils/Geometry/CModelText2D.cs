/*
 * Collects requests for 2D model text and later turns them into Revit ModelText elements in a
 * family document. Each newModelText overload checks its inputs, shifts the given position up or
 * down by a fraction of the text height, converts millimetres to feet through CUnit, and adds a
 * ModelTextCreationData to an internal list. The static createModelTexts takes such a list and a
 * sketch plane. For each entry it makes a text type, places the text at the stored origin and,
 * when a tag is given, ties the element to family parameters named after that tag. Callers read
 * modelTextDataList from an instance and pass it to createModelTexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Welvidor.SymbolUtils.Utility;
using Welvidor.SymbolUtils.Creation;

using Autodesk.Revit.DB;
namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// Builds up text placement data in millimetres and creates the matching family elements in one
    /// batch through the static method.
    /// </summary>
    class CModelText2D
    {
        private Document m_familyDocument;
        /// <summary>
        /// Filled only by the newModelText overloads, in call order; createModelTexts later walks
        /// it in that same order.
        /// </summary>
        private List<ModelTextCreationData> m_modelTextList;

        public CModelText2D( )
        {
            m_modelTextList = new List<ModelTextCreationData>();

        }

        /// <summary>
        /// Returns the field itself rather than a copy, so later newModelText calls show up in a
        /// list the caller already holds.
        /// </summary>
        public List<ModelTextCreationData> modelTextDataList
        {
            get
            {
                return m_modelTextList;
            }
        }
        /// <summary>
        /// Takes position and height in millimetres. Returns false and adds nothing when text,
        /// position or either direction is null. Height is not checked, so zero or negative values
        /// pass through.
        /// </summary>
        public bool newModelText(string text, string tag, double height,
                                  XYZ position, XYZ directionX, XYZ directionY,
                                  textAlignmentFlag textAlignFlag, DataType dType)
        {
            bool functionReturnValue = false;

            XYZ posLocation = null;
            HorizontalAlign halign;
            ModelTextCreationData modeltext = null;
            CUnit cUnit = new CUnit();

            modeltext = null;

            if (text != null && position != null && directionX != null && directionY != null)
            {
                double yOffset;
                double xOffset;
                yOffset = 0.0; xOffset = 0.0;

                short iTextAlignment;
                iTextAlignment = ((short)textAlignFlag);
                halign = HorizontalAlign.Center;
                // The left, right or centre part of the flag picks the horizontal alignment, and
                // any flag not listed falls back to Center. xOffset stays 0 on every path, so only
                // the vertical position is adjusted.
                switch (textAlignFlag)
                {
                    case (textAlignmentFlag.Left_Top):
                    case (textAlignmentFlag.Left_Middle):
                    case (textAlignmentFlag.Left_Bottom):
                    case (textAlignmentFlag.Left_Baseline):
                        {
                            halign = HorizontalAlign.Left;
                            break;
                        }
                    case (textAlignmentFlag.Right_Top):
                    case (textAlignmentFlag.Right_Middle):
                    case (textAlignmentFlag.Right_Bottom):
                    case (textAlignmentFlag.Right_Baseline):
                        {
                            halign = HorizontalAlign.Right;
                            break;
                        }
                    case (textAlignmentFlag.Center_Top):
                    case (textAlignmentFlag.Center_Middle):
                    case (textAlignmentFlag.Center_Bottom):
                    case (textAlignmentFlag.Center_Baseline):
                        {
                            halign = HorizontalAlign.Center;
                            break;
                        }
                    default:
                        {
                            halign = HorizontalAlign.Center;
                            xOffset = 0.0;
                            break;
                        }
                }

                // Moves the stored point by a fraction of the height. Middle raises it by a third
                // of the height, Top leaves it as is, Baseline lowers it by half and Bottom lowers
                // it by the full height. Flags not listed here leave yOffset at 0.
                switch (textAlignFlag)
                {
                    case (textAlignmentFlag.Left_Middle):
                    case (textAlignmentFlag.Center_Middle):
                    case (textAlignmentFlag.Right_Middle):
                        {
                            yOffset = 1.0 / 3.0 * height;
                            break;
                        }
                    case (textAlignmentFlag.Left_Top):
                    case (textAlignmentFlag.Center_Top):
                    case (textAlignmentFlag.Right_Top):
                        {
                            break;
                        }
                    case (textAlignmentFlag.Left_Baseline):
                    case (textAlignmentFlag.Center_Baseline):
                    case (textAlignmentFlag.Right_Baseline):
                        {
                            yOffset = -0.5 * height;
                            break;
                        }
                    case (textAlignmentFlag.Left_Bottom):
                    case (textAlignmentFlag.Center_Bottom):
                    case (textAlignmentFlag.Right_Bottom):
                        {
                            yOffset = -1.0 * height;
                            break;
                        }
                }
                // The offset is added in millimetres before the conversion, so it must be in the
                // same unit as position. For example, position (10,20,0) with height 3 and a
                // Middle flag is stored as (10,21,0) mm converted to feet. Directions are passed
                // through without conversion.
                modeltext = new ModelTextCreationData(CUnit.mmTofeetXYZ(new XYZ(position.X + xOffset, position.Y + yOffset, position.Z)), directionX, directionY,
                                                                      CUnit.mmTofeet(height), halign, text, tag, dType);
                // On success the new entry is added to the shared list and the method reports
                // true.
                if (modeltext != null)
                {
                    modelTextDataList.Add(modeltext);
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }
            }
            else
            {
                functionReturnValue = false;
            }
            return functionReturnValue;
        }
        /// <summary>
        /// Same as the aligned overload but always centred, with the point raised by four fifths of
        /// the height. For example, height 5 mm moves y up by 4 mm before the conversion to feet.
        /// </summary>
        public bool newModelText(string text, string tag, double height, XYZ position, XYZ directionX, XYZ directionY, DataType dType)
        {
            bool functionReturnValue = false;

            XYZ posLocation = null;
            ModelTextCreationData modeltext = null;
            CUnit cUnit = new CUnit();

            modeltext = null;
            if (text != null && position != null && directionX != null && directionY != null)
            {
                modeltext = new ModelTextCreationData(CUnit.mmTofeetXYZ(new XYZ(position.X, position.Y + 4.0 * height / 5.0, position.Z)), directionX, directionY,
                                                                      CUnit.mmTofeet(height), HorizontalAlign.Center, text, tag, dType);
                if (modeltext != null)
                {
                    modelTextDataList.Add(modeltext);
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }
            }
            else
            {
                functionReturnValue = false;
            }
            return functionReturnValue;
        }
        /// <summary>
        /// Returns false, changing nothing, when the sketch plane, document or list is null, when
        /// the list is empty, or when the document has no usable default model text type. Otherwise
        /// it returns true after processing every entry. Revit needs an open transaction on
        /// familyDocument for these changes, and none is started here.
        /// </summary>
        public static bool createModelTexts(Document familyDocument, List<ModelTextCreationData> modelTextDataList, SketchPlane sktchPln)
        {
            ModelTextCreationData modeltext = null;
            ModelTextType modeltextType;
            ModelText modelText1 = null;
            bool functionReturnValue = false;

            modeltext = null;
            modelText1 = null;
            modeltextType = null;
            if (sktchPln == null)
            {
                functionReturnValue = false;
            }
            else if (familyDocument == null)
            {
                functionReturnValue = false;
            }
            else if (modelTextDataList == null)
            {
                functionReturnValue = false;
            }
            else if (modelTextDataList.Count < 1)
            {
                functionReturnValue = false;
            }
            else
            {
                ElementId typeIdModelText1 = null;
                Element elt1 = null;
                string cStyleTitle = null;
                Exception ex1 = null;
                Category famCat1;
                CategoryNameMap subCatMap;
                Category magi2DSubCat;
                XYZ ptTo;
                XYZ ptFrom;
                Parameter fp1 = null;
                Parameter fp2 = null;
                FamilyParameter newParam1;
                FamilyParameter visibilityParam1;
                short inc1;
                bool incflag;

                cStyleTitle = null; ex1 = null;
                modeltextType = null;
                // The default model text type is the starting point. It is renamed for the first
                // entry, and each later entry gets a duplicate of the most recent type.
                typeIdModelText1 = familyDocument.GetDefaultElementTypeId(Autodesk.Revit.DB.ElementTypeGroup.ModelTextType);
                if (typeIdModelText1 != ElementId.InvalidElementId)
                {
                    elt1 = familyDocument.GetElement(typeIdModelText1);
                    if (elt1 != null)
                        modeltextType = (ModelTextType)elt1;
                    else
                    {
                        functionReturnValue = false;
                        return functionReturnValue;
                    }
                }
                else
                {
                    functionReturnValue = false;
                    return functionReturnValue;
                }
                // One-based counter that keeps the generated type names apart, for example
                // "standard 1 …" and then "standard 2 …".
                inc1 = 1;
                incflag = false;
                if (modelTextDataList.Count > 0 && sktchPln != null)
                {
                    foreach (ModelTextCreationData modeltextdata1 in modelTextDataList)
                    {
                        if (modeltextType != null)
                        {
                            double pheight;
                            // textSize is stored in feet, and multiplying by 304.8 (millimetres
                            // per foot) turns it back into millimetres for the type name, rounded
                            // to one decimal. For example, a 2.5 mm text gives "standard 2 2.5 mm"
                            // when it is the second entry.
                            pheight = Math.Round(modeltextdata1.textSize * 304.8, 1);
                            if (inc1 == 1)
                            {
                                // Only the first entry renames the default type in place. Every
                                // later entry duplicates the current type under a new name and
                                // then works on that copy.
                                modeltextType.Name = "standard " + inc1 + " " + pheight + " mm";
                            }
                            else
                            {
                                modeltextType = (ModelTextType)modeltextType.Duplicate("standard " + inc1 + " " + pheight + " mm");
                            }
                            // Each type gets the entry's size in feet and a fixed Consolas font,
                            // so every entry ends up with its own type even when sizes repeat.
                            modeltextType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(modeltextdata1.textSize);
                            modeltextType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Consolas");
                            inc1 = (short)(inc1 + 1);
                        }
                        // The last argument is the text depth, 1 mm converted to feet.
                        modelText1 = familyDocument.FamilyCreate.NewModelText(modeltextdata1.text, modeltextType, sktchPln, modeltextdata1.origin, modeltextdata1.horizontalAlign, CUnit.mmTofeet(1.0));
                        if (modelText1 != null)
                        {
                            LocationPoint lpt;
                            XYZ ptTo1, ptFrom1;
                            // The created element's location point may differ from the requested
                            // origin, so it is moved by the difference. For example, a text placed
                            // at (1,0,0) with origin (1.2,0,0) is moved by (0.2,0,0).
                            lpt = (LocationPoint)modelText1.Location;
                            ptTo1 = lpt.Point;
                            ptFrom1 = modeltextdata1.origin.Subtract(ptTo1);
                            ElementTransformUtils.MoveElement(familyDocument, modelText1.Id, ptFrom1);
                            // A null or empty tag skips all parameter binding for this element.
                            if (!String.IsNullOrEmpty(modeltextdata1.tag))
                            {
                                ParameterType pyType;
                                BuiltInParameterGroup bipGrp;
                                pyType = ParameterType.Text;
                                bipGrp = BuiltInParameterGroup.INVALID;
                                // Property and Distance entries ask for a Length parameter, and
                                // every other data type asks for Text. All of them go in the
                                // PG_DATA group.
                                switch (modeltextdata1.dataType)
                                {
                                    case (DataType.Property):
                                        {
                                            pyType = ParameterType.Length;
                                            bipGrp = BuiltInParameterGroup.PG_DATA;
                                            break;
                                        }
                                    case (DataType.Distance):
                                        {
                                            pyType = ParameterType.Length;
                                            bipGrp = BuiltInParameterGroup.PG_DATA;
                                            break;
                                        }
                                    default:
                                        {
                                            pyType = ParameterType.Text;
                                            bipGrp = BuiltInParameterGroup.PG_DATA;
                                            break;
                                        }
                                }
                                // A parameter that already exists with this tag name is reused, so
                                // entries that share a tag share one family parameter. Only a Text
                                // parameter is bound below, so Length parameters are created but
                                // left unassociated.
                                newParam1 = familyDocument.FamilyManager.get_Parameter(modeltextdata1.tag);
                                if (newParam1 == null)
                                    newParam1 = familyDocument.FamilyManager.AddParameter(modeltextdata1.tag, bipGrp, pyType, false);
                                fp2 = modelText1.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
                                if (newParam1 != null && fp2 != null && newParam1.Definition.ParameterType == ParameterType.Text)
                                {
                                    // The family parameter's value is the entry's text when the
                                    // element reports non-null text, and the tag otherwise. It is
                                    // then associated with the element's comments parameter.
                                    if (modelText1.Text != null)
                                    {
                                        familyDocument.FamilyManager.Set(newParam1, modeltextdata1.text);
                                    }
                                    else
                                    {
                                        familyDocument.FamilyManager.Set(newParam1, modeltextdata1.tag);
                                    }
                                    familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(fp2, newParam1);
                                }
                                // A yes/no parameter named after the tag plus " Visibility" is
                                // looked up or created in the PG_SEGMENTS_FITTINGS group. Repeated
                                // tags share a single switch.
                                visibilityParam1 = familyDocument.FamilyManager.get_Parameter(modeltextdata1.tag + " Visibility");
                                if (visibilityParam1 == null)
                                {
                                    visibilityParam1 = familyDocument.FamilyManager.AddParameter(modeltextdata1.tag + " Visibility",
                                                                          BuiltInParameterGroup.PG_SEGMENTS_FITTINGS, ParameterType.YesNo, false);
                                }
                                // The element's IS_VISIBLE_PARAM parameter is tied to the yes/no
                                // switch.
                                fp1 = modelText1.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM);
                                if (fp1 != null && visibilityParam1 != null)
                                {
                                    familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(fp1, visibilityParam1);
                                }
                            }

                            // Any exception from looking up or assigning the "magi2D" subcategory
                            // is caught and kept only in local variables. The loop continues, and
                            // the text keeps the subcategory it already had.
                            try
                            {
                                famCat1 = familyDocument.OwnerFamily.FamilyCategory;
                                subCatMap = famCat1.SubCategories;
                                magi2DSubCat = subCatMap["magi2D"];
                                modelText1.Subcategory = magi2DSubCat;

                            }
                            catch (Exception ex2)
                            {
                                ex1 = ex2;
                                cStyleTitle = ex1.ToString();
                            }

                            incflag = true;
                        }
                    }
                }
                // Reached after the loop whether or not each NewModelText call returned an
                // element, so true does not mean every entry was created.
                functionReturnValue = true;
            }
            return functionReturnValue;
        }
    }
}
