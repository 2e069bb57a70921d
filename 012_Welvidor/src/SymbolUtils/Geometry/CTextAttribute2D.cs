/*
 * Builds and edits text attributes for two-dimensional symbol families in Revit. Instances collect
 * CTextAttribute records through the newTextAttribute overloads. These convert positions and
 * heights from millimetres to feet and split a combined alignment flag into separate horizontal
 * and vertical text flags. Static helpers map two-letter attribute codes to shared or built-in
 * parameters and create matching family parameters. editSmartLabels turns a list of attributes
 * into text elements inside an annotation label family, each tied to a yes/no visibility
 * parameter. The two update methods open label families from a project, call editSmartLabels, then
 * load the results back with the new visibility parameters set to 0.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;
using System.Windows;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitAPI.Element;

namespace Welvidor.SymbolUtils.Geometry
{
 /// <summary>
 /// Holds one instance field, the attribute list; the parameter, label and offset helpers are
 /// static and work only on the documents and values passed to them.
 /// </summary>
 public class CTextAttribute2D
 {
    /// <summary>
    /// Attributes appended by the newTextAttribute overloads in call order; the constructor creates
    /// it empty.
    /// </summary>
    List<CTextAttribute> m_textAttributeList;
    /// <summary>
    /// Resolves a two-letter attribute code to a family parameter, creating one when needed. Codes
    /// in the table below select a shared parameter id. PD, LS and BC instead fetch a built-in
    /// family parameter, and any other code leaves the id at its zero default. Exceptions are
    /// traced, and whatever fParam holds at that moment is returned, so callers must allow for
    /// null.
    /// </summary>
    public static FamilyParameter  createAssosiateFamilyParameter(Document document, string name,BuiltInCategory category, int partClassId,symbolTemplateType symbolType)
     {
      FamilyParameter fParam = null;
      try
      {
        bool isInstance = false;
        // Starts at the enum's zero value; the later (int)assosId checks treat zero or below as
        // having no shared parameter.
        CSharedParamId assosId = new CSharedParamId();
		if (name.Equals("SC"))
        {
        assosId = CSharedParamId.SystemCode;
        }
        else
         if (name.Equals("PC"))
         {
        assosId = CSharedParamId.UserCode;
        }
        else
         if (name.Equals("PP"))
         {
        assosId = CSharedParamId.ProductCode;
        }
        else
         if (name.Equals("PD"))
         {
        // PD takes a built-in parameter but does not read its instance flag, so on the static
        // generic path Symbol_PD is created as a type parameter.
        fParam =document.FamilyManager.get_Parameter(BuiltInParameter.WINDOW_RISER_HEIGHT);
        }
        else
        if (name.Equals("P1"))
        {
        assosId = CSharedParamId.Pv_1;
        }
        else
         if (name.Equals("P2"))
         {
        assosId = CSharedParamId.Pv_2;
        }
        else
         if (name.Equals("P3"))
         {
        assosId = CSharedParamId.Pv_3;
        }
        else
         if (name.Equals("P4"))
         {
        assosId = CSharedParamId.Pv_4;
        }
        else
         if (name.Equals("P5"))
         {
        assosId = CSharedParamId.Pv_5;
        }
        else
        if (name.Equals("IC"))
        {
        assosId = CSharedParamId.installationcode;
        }
        else
         if (name.Equals("IP"))
         {
        assosId = CSharedParamId.IPClass;
        }
        else
         if (name.Equals("EX"))
         {
        assosId = CSharedParamId.EXEClass;
        }
        else
         if (name.Equals("R1"))
         {
        assosId = CSharedParamId.RI_1;
        }
        else
         if (name.Equals("X2"))
         {
        assosId = CSharedParamId.RI_2;
        }
        else
         if (name.Equals("X3"))
         {
        assosId = CSharedParamId.RI_3;
        }
        else
         if (name.Equals("X4"))
         {
        assosId = CSharedParamId.RI_4;
        }
         else
         if (name.Equals("R2"))
         {
        assosId = CSharedParamId.RI_format;
        }
         else
         if (name.Equals("R3"))
         {
        assosId = CSharedParamId.RI_group;
        }
        else
         if (name.Equals("GN"))
         {
        assosId = CSharedParamId.Circuit_number;
        }
        else
        if (name.Equals("DL"))
        {
        assosId = CSharedParamId.length;
        }
        else
         if (name.Equals("DW"))
         {
        assosId = CSharedParamId.width;
        }
        else
         if (name.Equals("DH"))
         {
        assosId = CSharedParamId.height;
        }
        else
         if (name.Equals("DI"))
         {
        assosId = CSharedParamId.Object_ID;
        }
        else
        if (name.Equals("O1"))
        {
        assosId = CSharedParamId.ov1;
        }
        else
         if (name.Equals("O2"))
         {
        assosId = CSharedParamId.ov2;
        }
        else
         if (name.Equals("O3"))
         {
        assosId = CSharedParamId.ov3;
        }
        else
         if (name.Equals("O4"))
         {
        assosId = CSharedParamId.ov4;
        }
        else
        if (name.Equals("NC"))
        {
        assosId = CSharedParamId.NationalCode;
        }
        else
        if (name.Equals("LS"))
        {
         fParam = document.FamilyManager.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
         isInstance= fParam.IsInstance;
        }
        else
        if (name.Equals("BC"))
        {
         fParam = document.FamilyManager.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
         // For part class id 508, BC is forced to an instance parameter whatever the built-in
         // parameter reports.
         if (partClassId == 508)
         {
           isInstance = true;
         }
         else
         {
          isInstance= fParam.IsInstance;
         }
        }
        
        // Static generic symbols get a plain family parameter named Symbol_<code> whose group,
        // type and instance flag copy either the built-in parameter or the shared definition.
        // Other symbol types get the shared parameter itself through CParameterManager.
        if (symbolType == symbolTemplateType.StaticGenaric)
        {
        BuiltInParameterGroup group = new BuiltInParameterGroup();
        ParameterType ty= new ParameterType();
        // A built-in match supplies the group and type. Without one, a code with no shared id is
        // unsupported, for example an unknown code, or PD when the built-in parameter is absent.
        if (fParam != null)
         {
          group = fParam.Definition.ParameterGroup;
          ty = fParam.Definition.ParameterType;
         }
        else
        if ( (int)assosId <= 0) 
        {
          StaticUtils.traceError(document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Attribute not support");
          return null;
        }
         string familyParameterName = "Symbol_" + name;
         // An existing parameter with this name is reused only when its definition matches; see
         // the comparison below.
         fParam = document.FamilyManager.get_Parameter(familyParameterName);
         // For shared codes the definition's group, type and binding override any built-in values.
         // PD, LS and BC keep the zero id and skip this block.
         if ((int)assosId > 0)
         {
         if (!document.IsFamilyDocument)
         {
          StaticUtils.traceError(document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Allowed only for family documents");
          return null;
         }
	     CParamDefs defs = CParamDefs.instance(document.Application);
         CSharedParamDef def = defs.definition(assosId);
         if (def == null)
          {
           StaticUtils.traceError(document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Parameter definition not found");
           return null;
          }
         // When there is no binding for this category and part class id, the call ends with null
         // and no trace.
         CParameterBinding pBinding = def.parameterBinding(category, partClassId);
         if (pBinding == null)
         {
          return null;
         }
         // The shared parameter file is switched to the default path so the definition is read
         // from it. The previous path stored in spFile is put back once the type is read.
         string spFile = document.Application.SharedParametersFilename;
         document.Application.SharedParametersFilename = CParamDefs.instance(document.Application).defaultSharedParamFilePath;
         group = def.group;
         isInstance = pBinding.isInstance;
         ty = def.externalDefinition.ParameterType;
         document.Application.SharedParametersFilename = spFile;
         }
         if (fParam != null)
         {
          // All three of group, instance flag and type must match. A parameter with the same name
          // but another definition is neither changed nor replaced; null is returned instead.
          if ((fParam.Definition.ParameterGroup == group) && (fParam.IsInstance == isInstance) &&  (fParam.Definition.ParameterType == ty))
          {
          return fParam;
          }
          else
          {
          fParam = null;
          StaticUtils.traceError(document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Parameter found with defrent definition");
         }
         }
        else
        {
          // Example: code DL becomes a new Symbol_DL parameter with the group and type of the
          // length definition and the instance flag of its binding.
          fParam=document.FamilyManager.AddParameter(familyParameterName,group, ty, isInstance);
        }
       }
       else
       {
         // The using block disposes the manager after the add. For PD, LS and BC no shared
         // parameter is added, so the built-in parameter found above is returned as is.
         CParameterManager manager = new CParameterManager(document);
		 using (manager)
		 {
        if ((int)assosId > 0)
        {
        fParam = manager.addSharedFamilyParameter(assosId,category, partClassId);
        }
       }
      }
     }
     catch (Exception excp)
      {
        // The call returns the value fParam held when the exception was thrown, which may be null.
        StaticUtils.traceError(document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + excp.Message);
	  }
        return fParam;
      }

      //---------------------
    public static int  getAssosiateSharedParameter(string name)
     {
         // Uses the same code table as createAssosiateFamilyParameter without PD, LS and BC; those
         // and unknown codes return zero, the enum default. For example, "P3" returns
         // (int)CSharedParamId.Pv_3. Both tables must change together when a code is added.
         CSharedParamId assosId = new CSharedParamId();
    if (name.Equals("SC"))
    {
     assosId = CSharedParamId.SystemCode;
    }
    else
    if (name.Equals("PC"))
    {
     assosId = CSharedParamId.UserCode;
    }
    else
    if (name.Equals("PP"))
    {
     assosId = CSharedParamId.ProductCode;
    }
    else
    if (name.Equals("P1"))
    {
     assosId = CSharedParamId.Pv_1;
    }
    else
    if (name.Equals("P2"))
    {
     assosId = CSharedParamId.Pv_2;
    }
    else
    if (name.Equals("P3"))
    {
     assosId = CSharedParamId.Pv_3;
    }
    else
    if (name.Equals("P4"))
    {
     assosId = CSharedParamId.Pv_4;
    }
    else
    if (name.Equals("P5"))
    {
     assosId = CSharedParamId.Pv_5;
    }
    else
    if (name.Equals("IC"))
    {
     assosId = CSharedParamId.installationcode;
    }
    else
    if (name.Equals("IP"))
    {
     assosId = CSharedParamId.IPClass;
    }
    else
    if (name.Equals("EX"))
    {
     assosId = CSharedParamId.EXEClass;
    }
    else
    if (name.Equals("R1"))
    {
     assosId = CSharedParamId.RI_1;
    }
    else
    if (name.Equals("X2"))
    {
     assosId = CSharedParamId.RI_2;
    }
    else
    if (name.Equals("X3"))
    {
     assosId = CSharedParamId.RI_3;
    }
    else
    if (name.Equals("X4"))
    {
     assosId = CSharedParamId.RI_4;
    }
    else
    if (name.Equals("R2"))
    {
     assosId = CSharedParamId.RI_format;
    }
    else
    if (name.Equals("R3"))
    {
     assosId = CSharedParamId.RI_group;
    }
    else
    if (name.Equals("GN"))
    {
     assosId = CSharedParamId.Circuit_number;
    }
    else
    if (name.Equals("DL"))
    {
     assosId = CSharedParamId.length;
    }
    else
    if (name.Equals("DW"))
    {
     assosId = CSharedParamId.width;
    }
    else
    if (name.Equals("DH"))
    {
     assosId = CSharedParamId.height;
    }
    else
    if (name.Equals("DI"))
    {
     assosId = CSharedParamId.Object_ID;
    }
    else
    if (name.Equals("O1"))
    {
     assosId = CSharedParamId.ov1;
    }
    else
    if (name.Equals("O2"))
    {
     assosId = CSharedParamId.ov2;
    }
    else
    if (name.Equals("O3"))
    {
     assosId = CSharedParamId.ov3;
    }
    else
    if (name.Equals("O4"))
    {
     assosId = CSharedParamId.ov4;
    }
    else
    if (name.Equals("NC"))
    {
     assosId = CSharedParamId.NationalCode;
    }
      
    return (int)assosId;
  }
      //---------------------
    public static int  getAssosiateBuiltInParameter(string name)
     {

        // Complements getAssosiateSharedParameter: only PD, LS and BC map here, to the integer of
        // their built-in parameter, and any other code returns -1.
        if (name.Equals("PD"))
        {
        return (int)BuiltInParameter.WINDOW_RISER_HEIGHT;
        }
        else
        if (name.Equals("LS"))
        {
        return (int)BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS;
        }
        else
        if (name.Equals("BC"))
        {
        return (int)BuiltInParameter.ELEM_TYPE_PARAM;
        }
        else
        {

        return (int)(-1);
      }
     }
      //---------------------- 
  internal CTextAttribute2D()
     {
      // Attributes are added afterwards only through the newTextAttribute overloads.
      m_textAttributeList = new List<CTextAttribute>();
     }
      //-----------------------
  internal List<CTextAttribute> textAttributeList
    {
      // Returns the field itself rather than a copy, so callers see later additions and may change
      // the list.
      get {return m_textAttributeList;}
    }
      //----------------------- 
  internal bool newTextAttribute(string text,
                                 string tag,
                                 double height,
                                 XYZ  position,
                                 XYZ  directionX,
                                 XYZ directionY,
                                 textAlignmentFlag textAlignFlag,
                                 DataType dType,
                                 BuiltInParameterGroup group,
                                 bool isInstance)
   {
   // Checks that no reference argument is null, maps the alignment flag to Revit horizontal and
   // vertical flags, and appends a new attribute. Only the position and height are converted from
   // millimetres to feet; the direction vectors are passed through unchanged. If any reference
   // argument is null, it returns false and adds nothing.
   TextAlignFlags hAlign;
   TextAlignFlags vAlign;
   CTextAttribute tAttribute = null;
   CUnit unit=new CUnit();
   if ((text != null) && (tag != null) && (position != null) && (directionX != null) && (directionY != null))
    {
	 // Offsets added to the position before conversion; nothing in this method moves them off
	 // zero, so text sits exactly at the given position.
	 double xFactor=0;
     double yFactor=0;
	 int nnn = text.Length;
     hAlign = 0;
	 vAlign = 0;
     // The horizontal flag follows the column of the combined flag. Among the label flags,
     // labelRightBottomAlign maps to left, labelRightAlign to centre and labelLeftBottomAlign to
     // right. For example, topRightAlign gives right here and top below.
     switch(textAlignFlag)
	 {
	  case textAlignmentFlag.bottomLeftAlign:
	  case textAlignmentFlag.labelRightBottomAlign:
	  case textAlignmentFlag.middleLeftAlign:
	  case textAlignmentFlag.topLeftAlign:
	   {
	    hAlign = TextAlignFlags.TEF_ALIGN_LEFT;
	   }
       break;
	  case textAlignmentFlag.bottomCenterAlign:
	  case textAlignmentFlag.labelRightAlign:
	  case textAlignmentFlag.middleCenterAlign:
	  case textAlignmentFlag.topCenterAlign:
	   {
	    hAlign = TextAlignFlags.TEF_ALIGN_CENTER;
	   }
       break;
	  case textAlignmentFlag.bottomRightAlign:
	  case textAlignmentFlag.labelLeftBottomAlign:
	  case textAlignmentFlag.middleRightAlign:
	  case textAlignmentFlag.topRightAlign:
	   {
	    hAlign = TextAlignFlags.TEF_ALIGN_RIGHT;
	   }
	   break;
	  // overRotation and any unlisted flag both centre horizontally.
	  default:
		  {
          if (textAlignFlag == textAlignmentFlag.overRotation)
          {
           hAlign = TextAlignFlags.TEF_ALIGN_CENTER;
          }
          else
          {
          hAlign = TextAlignFlags.TEF_ALIGN_CENTER;
          xFactor = 0;
          }
      }
	   break;
     }
	   // The vertical flag follows the row: all three label flags align to the bottom, while
	   // overRotation and any unlisted flag align to the middle.
	   switch(textAlignFlag)
	   {
	    case textAlignmentFlag.bottomLeftAlign:
	    case textAlignmentFlag.bottomCenterAlign:
	    case textAlignmentFlag.bottomRightAlign:
		 {
		   vAlign = TextAlignFlags.TEF_ALIGN_BOTTOM;
		 }
         break;
        case textAlignmentFlag.labelRightBottomAlign:
        case textAlignmentFlag.labelRightAlign:
        case textAlignmentFlag.labelLeftBottomAlign:
		 {
		   vAlign = TextAlignFlags.TEF_ALIGN_BOTTOM;
		 }
         break;
	    case textAlignmentFlag.middleLeftAlign:
	    case textAlignmentFlag.middleCenterAlign:
	    case textAlignmentFlag.middleRightAlign:
		 {
		   vAlign = TextAlignFlags.TEF_ALIGN_MIDDLE;
		 }
         break;
	    case textAlignmentFlag.topLeftAlign:
	    case textAlignmentFlag.topCenterAlign:
	    case textAlignmentFlag.topRightAlign:
		 {
		   vAlign = TextAlignFlags.TEF_ALIGN_TOP;
		 }
		 break;
	    default:
		  {
		  if (textAlignFlag == textAlignmentFlag.overRotation)
		   {
		    vAlign =TextAlignFlags.TEF_ALIGN_MIDDLE ;
		   }
		  else
		   {
		    vAlign =TextAlignFlags.TEF_ALIGN_MIDDLE ;
		  }
		 }
		break;
	   }
	  
	    // transformation by position relativ to sysmbol origin
        // only creation of symbols geometry 
                tAttribute = new CTextAttribute(  CUnit.mmTofeetXYZ(new XYZ(position.X+xFactor,position.Y+yFactor,  position.Z)),
	                                                                directionX,
	                                                                directionY,
				                                                    CUnit.mmTofeet(height),
				                                                    hAlign,
				                                                    vAlign,
				                                                    text,
				                                                    tag,
				                                                    dType,
				                                                    textAlignFlag,
				                                                    group,
				                                                    isInstance);
                        if (tAttribute != null)
                        {
                        m_textAttributeList.Add(tAttribute);
                        return true;
                       }
                       else
                       {
                        return false;
                       }
                      }
   else
   {
    return false;
   }
  }
   //-----------------------------
  internal bool newTextAttribute(string     text,
                                 string     tag,
                                 double     height,
                                 XYZ        position,
                                 XYZ        directionX,
                                 XYZ        directionY,
                                 textAlignmentFlag textAlignFlag,
                                 DataType dType)
  {
     BuiltInParameterGroup group = BuiltInParameterGroup.PG_TEXT;

    if (dType == DataType.Text)
    {
     group = BuiltInParameterGroup.PG_TEXT;
    }
    else
     if (dType == DataType.DateTIme)
    {
     group = BuiltInParameterGroup.PG_DATA;
    }
   // Forwards with group PG_TEXT and isInstance false, so attributes from this overload are
   // text-group type attributes for either data type.
   bool res= newTextAttribute(text,
                       tag,
                       height,
                       position,
                       directionX,
                       directionY,
                       textAlignFlag,
                       dType,
                       BuiltInParameterGroup.PG_TEXT,
                       false);
   return res;
  }
  //-----------------
  internal bool newTextAttribute(string     text,
                                 string     tag,
                                 double     height,
                                 XYZ        position,
                                 XYZ        directionX,
                                 XYZ        directionY,
                                 DataType dType)
  {
   // Shorter form without an alignment argument. The text is centred and middle-aligned and tagged
   // bottomCenterAlign, and the point is raised by four fifths of the height before conversion.
   // Example: height 2.5 at (10, 20, 0) gives (10, 22, 0) in millimetres, and then both values are
   // converted to feet.
   CTextAttribute tAttribute = null;
   CUnit unit=new CUnit();
   if ((text != null) && (tag != null) && (position != null) && (directionX != null) && (directionY != null))
    {
                 tAttribute = new CTextAttribute(  CUnit.mmTofeetXYZ(new XYZ(position.X,position.Y+(4*height)/5, position.Z)),
	                                                                directionX,
	                                                                directionY,
				                                                    CUnit.mmTofeet(height),
				                                                    TextAlignFlags.TEF_ALIGN_CENTER, // Horisontal
				                                                    TextAlignFlags.TEF_ALIGN_MIDDLE, // Vertical
				                                                    text,
				                                                    tag,
				                                                    dType,
				                                                    textAlignmentFlag.bottomCenterAlign);

                        if (tAttribute != null)
                        {
                        m_textAttributeList.Add(tAttribute);
                        return true;
                        }
                        else
                        {
                         return false;
                        }
                       }
   else
   {
    return false;
   }
  }
  //--------------
  internal static List<string> editSmartLabels(CLabelData lData, List<CTextAttribute> textAttributeList,
                                              ref Document labelFamilyDocument,
                                              Document twoDSymbolDocument)
   {
     // Works only on generic annotation families; for any other family it returns an empty list
     // and changes nothing. The first TextElement found is the template. Each attribute whose data
     // type matches lData gets its own text element, whose visibility is tied to a yes/no type
     // parameter IsVisible<tag>; the element is then rotated, restyled and moved. The visibility
     // parameter names are returned in attribute order, one for each matching attribute.
     CTextAttribute tAttribute;
     TextElementType type = null;
     List<Element>     elems = null;
     List<ElementType> elemTypes = null;
     ElementId newElemId = null;
     CTransaction trans = null;
     tAttribute = null;
     TextElement textElement=null;
     ElementId elemId = null;
     string parName=null;
     FamilyParameter fPar = null;
     List<string> names = new List<string>();
     if (labelFamilyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation)
     {
     elems = CElementIter.findElements(labelFamilyDocument, typeof(TextElement));
     elemId = null;
     if (elems.Count > 0)
     {
      elemId = elems[0].Id;
     }
     short indx = 0;
     // Counted before the loop because the loop must recognise the last matching attribute.
     int matchCount = textAttributeList.FindAll(a => a.dataType == lData.dataType).Count;
     if (textAttributeList.Count > 0 && elemId != ElementId.InvalidElementId)
      {
		{
    // All edits share one transaction, committed after the loop. A failure inside the
    // per-attribute try block is traced, and the loop continues with the next attribute.
    trans = new CTransaction(labelFamilyDocument, "copying text label");
   	using(trans)
	  {
		trans.start();
	    foreach (CTextAttribute item in textAttributeList)
        {
        if (lData.dataType != item.dataType)
        {
         continue;
        }
        newElemId = elemId;
        parName = "IsVisible"+item.tag;
        names.Add(parName);
        // A parameter with this name is reused when it already exists, so attributes sharing a tag
        // share one visibility switch. New parameters are type parameters.
        fPar = labelFamilyDocument.FamilyManager.get_Parameter(parName);
        if (fPar == null)
         {
		  fPar = labelFamilyDocument.FamilyManager.AddParameter(parName, BuiltInParameterGroup.PG_VISIBILITY,
                                                                    ParameterType.YesNo, false);
         }
        // The original text element is reused for the last matching attribute and copied for every
        // earlier one. The index counts only attributes that pass the data-type filter.
        if (indx < matchCount-1)
         {
		  List<ElementId> newElemIdList = new List<ElementId>();

		  // The copy is placed at the template's position (zero offset). Because the template
		  // itself is edited only on the last pass, every copy starts from the unedited template.
		  newElemIdList.AddRange(ElementTransformUtils.CopyElement(labelFamilyDocument, elemId, XYZ.Zero));
		 
		 if (newElemIdList.Count > 0)
		  {
		   newElemId = newElemIdList[0];
		  }
         }
        else
         {
          newElemId = elemId;
         }
        textElement = (TextElement)(labelFamilyDocument.GetElement(newElemId));
        if (fPar != null && textElement != null)
        {
         Parameter pp = textElement.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM);
			  labelFamilyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(pp,fPar);
        }

        // TEXT PROPERTYS EDITIONS
        double anggle = Math.Atan2(item.baseVec.Y, item.baseVec.X);
        try
          {
           // Rotates about the vertical axis through the family origin by the angle of baseVec in
           // the XY plane. For example, baseVec (0, 1, 0) gives Atan2(1, 0) = π/2, a quarter turn.
           Line line = Line.CreateUnbound(XYZ.Zero, XYZ.BasisZ);
           ElementTransformUtils.RotateElement(labelFamilyDocument, newElemId, line, anggle);
           //updates for text;
           double vvv = Math.Round(item.textSize *304.8,1);

           // Text types are named by size in millimetres: textSize is in feet, so it is multiplied
           // by 304.8 and rounded to one decimal, and 0.0082 ft gives "standard - 2.5 mm". The
           // first pass renames the template's own type. Later passes reuse a type with that name
           // or duplicate one.
           if (type == null)
           {
            type = textElement.Symbol;
            type.Name = "standard - " + vvv+ " mm";
           }
           else
           {
           string typeName = "standard - " + vvv+ " mm";
           elemTypes = ElementIter.ElementTypes(labelFamilyDocument, typeof(TextElementType), typeName);
           if (elemTypes.Count > 0)
           {
            type = (TextElementType)elemTypes[0];
           }
           else
           {
           type = (TextElementType)(textElement.Symbol.Duplicate(typeName));
           }
          }
		  // These are type parameters, so every text element using this type changes with them.
		  type.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(item.textSize);
  		  type.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
		  // The font depends on the category of the symbol family being converted, not of the
		  // label family. Detail components and multi-category tags get Arial Narrow at width
		  // scale 1.0; all others get Consolas at 1.161.
		  if (twoDSymbolDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_DetailComponents 
          && twoDSymbolDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_MultiCategoryTags)
          {
   		   type.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Consolas");
           type.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1.161);
		  }
          else //ARIAL NARROW
		  {
		   type.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Arial Narrow");
           type.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1.0);
		  }
          textElement.ChangeTypeId(type.Id);

          // The attribute's stored TextAlignFlags are written as integers to the element's own
          // alignment parameters.
          textElement.get_Parameter(BuiltInParameter.TEXT_ALIGN_HORZ).Set((int)item.hAlign);
          textElement.get_Parameter(BuiltInParameter.TEXT_ALIGN_VERT).Set((int)item.vAlign);
		  textElement.get_Parameter(BuiltInParameter.HOST_ALLOW_BREAK).Set(1);
          textElement.get_Parameter(BuiltInParameter.LINE_LENGTH).Set(0);
          // Regenerates the document so that the Coord read below reflects the new type and
          // alignment.
          labelFamilyDocument.Regenerate();

           // The target is upVec scaled by getYMoveFactor, one third of the text size down for the
           // bottom row, up for the top row and zero otherwise. When the attribute origin lies
           // within the short curve tolerance of zero, the result of
           // CSupport.calculateOriginBySubtract is added. Example: textSize 0.3, bottomLeftAlign
           // and upVec (0, 1, 0) give (0, -0.1, 0).
           XYZ pp1 = item.upVec.Multiply(getYMoveFactor(item.textSize, item.textAlignFlag));
           if (item.origin.Subtract(XYZ.Zero).GetLength() < labelFamilyDocument.Application.ShortCurveTolerance)
            {
             pp1 = pp1.Add(CSupport.calculateOriginBySubtract(item.origin, labelFamilyDocument.Application));
            }
          
          XYZ dif = pp1.Subtract(textElement.Coord);
         ElementTransformUtils.MoveElement(labelFamilyDocument, textElement.Id, dif);
         }
        catch (Exception exMove)
        {
        StaticUtils.traceError(labelFamilyDocument.Application, "CTextAttribute2D::editSmartLabels, exception: " + exMove.Message);
        }
        indx++;
       }
	   trans.commit();
     
      }
	 }
     }
    }
   // Empty when the family is not a generic annotation or when no attribute matched lData's data
   // type.
   return names;
   }
  //-----------------
  internal static bool updateSmartLabelSymbol(CLabelData lData, 
                                              List<CTextAttribute> textAttributeList,
                                              Document document)
  {
   // For label families that nest a second family. Each label instance in lData is opened for
   // editing, and the first family instance inside it is opened in turn and passed to
   // editSmartLabels. The nested family is then loaded into the label family, and the label family
   // into the project. It returns true in every case; failures go only to the journal.
   ElementId elemId = null;
   List<string> parNames = null;
   FamilyParameter fPar;
   Document ownLabelFamilyDoc = null;
   Document tmpLabelFamilyDoc = null;
   Family labelFamily = null;
   FamilyInstance labelElem = null;
   Family labelFamilyNew = null;
   FamilySymbol labelSymbol = null;
   List<Element> labelElems = new List<Element>();
   CTransaction trans4 = null;
   // Each label id is handled on its own. An id that is not a family instance is skipped, and a
   // failure closes the opened family document without saving before moving to the next id.
   foreach (ElementId item in lData.labelElemIds)
   {
   elemId = item;
   parNames = new List<string>();
   labelElem = document.GetElement(elemId) as FamilyInstance;
   if (labelElem != null)
   {
    ownLabelFamilyDoc = document.EditFamily(labelElem.Symbol.Family);
    try
    {
      labelElems = CElementIter.findElements(ownLabelFamilyDoc, typeof(FamilyInstance));
      if (labelElems.Count > 0)
       {
        labelElem = labelElems[0] as FamilyInstance;
        labelFamilyNew = null;
        labelSymbol = null;
        if (labelElem != null)
        {
         tmpLabelFamilyDoc = ownLabelFamilyDoc.EditFamily(labelElem.Symbol.Family);
         try
         {
          parNames = editSmartLabels(lData, textAttributeList, ref tmpLabelFamilyDoc, document);
          labelFamilyNew = CSupport.loadFamily(ref tmpLabelFamilyDoc, ownLabelFamilyDoc);
          // Keeps the last non-null symbol of the reloaded nested family; the links below are made
          // to its parameters.
          foreach (FamilySymbol item1 in labelFamilyNew.Symbols())
		  {
           if (item1 != null)
           {
            labelSymbol = item1;
           }
          }

         }

         catch (Exception exx)
         {
         document.Application.WriteJournalComment("Occures Unhadled Exception in symbol converstion  in Text Attribute ", false);
		 if (tmpLabelFamilyDoc != null)
		  {
   		   tmpLabelFamilyDoc.Close(false);
		  }
         tmpLabelFamilyDoc = null;
         }
        }
	   // editSmartLabels created the nested visibility parameters as type parameters, so they are
	   // looked up on the nested symbol. Each is linked to a new instance yes/no parameter of the
	   // same name in the label family and set to 0.
	   using(CTransaction trans = new CTransaction(ownLabelFamilyDoc, "Family Document 03"))
	    {
		trans.start();
		labelFamilyNew.Name = labelFamilyNew.Name;
         foreach (string nName in parNames)
          {
          fPar = ownLabelFamilyDoc.FamilyManager.get_Parameter(nName);
          if (fPar == null)
          {
		  fPar = ownLabelFamilyDoc.FamilyManager.AddParameter(nName , BuiltInParameterGroup.PG_VISIBILITY,
                                                                    ParameterType.YesNo, true);
          }
          Parameter par = labelSymbol.LookupParameter(nName);
          ownLabelFamilyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(par, fPar);
          ownLabelFamilyDoc.FamilyManager.Set(fPar, 0);
         }
		trans.commit();
       }
      }
      
      // Also reached when the label family holds no family instance; in that case it is loaded
      // back without edits.
      labelFamily = CSupport.loadFamily(ref ownLabelFamilyDoc, document);
   trans4 = new CTransaction(document, "Family Document 03");
   using(trans4)
   {
   trans4.start();
   labelFamily.Name = labelFamily.Name;

   trans4.commit();
   }
   }
   catch (Exception exx)
     {
      document.Application.WriteJournalComment("Occures Unhadled Exception in symbol converstion  in Text Attribute ", false);
     if (ownLabelFamilyDoc != null)
      {
      ownLabelFamilyDoc.Close(false);
      }
      ownLabelFamilyDoc = null;
    }
   }
  }
   return true;
  }
  //-----------------
   internal static bool updateNonRotatableSmartLabelSymbol(CLabelData lData, 
                                                           List<CTextAttribute> textAttributeList,
                                                           Document document)
  {
   // Single-level form of updateSmartLabelSymbol: editSmartLabels runs directly on each label
   // family. Those of its visibility parameters that are found become instance parameters set to
   // 0, and the family is loaded back into the project. It returns true in every case.
   ElementId elemId = null;
   List<string> parNames = null;
   FamilyParameter fPar;
   Document ownLabelFamilyDoc = null;
   FamilyInstance labelElem = null;
   Family labelFamily = null;
   foreach (ElementId item in lData.labelElemIds)
   {
   elemId = item;
   parNames = new List<string>();
   labelElem = document.GetElement(elemId) as FamilyInstance;
   if (labelElem != null)
   {
    ownLabelFamilyDoc = document.EditFamily(labelElem.Symbol.Family);
    try
    {
     parNames = editSmartLabels(lData, textAttributeList, ref ownLabelFamilyDoc, document);
		CTransaction trans1 = new CTransaction(ownLabelFamilyDoc, "Family Document 03");
	     using(trans1) 
	     {
		trans1.start();
      foreach (string nName in parNames)
      {
       fPar = ownLabelFamilyDoc.FamilyManager.get_Parameter(nName);
       if (fPar != null)
          {
		   // Changes the type parameters created by editSmartLabels into instance parameters, so
		   // each placed label carries its own switch values.
		   ownLabelFamilyDoc.FamilyManager.MakeInstance(fPar);
           ownLabelFamilyDoc.FamilyManager.Set(fPar, 0);
          }
      }
	  trans1.commit();
      labelFamily = CSupport.loadFamily(ref ownLabelFamilyDoc, document);
   CTransaction trans2 = new CTransaction(document, "Family Document 03");
	     using(trans2)
	     {
		trans2.start();
    labelFamily.Name = labelFamily.Name;
   trans2.commit();
   }
     }
   }
   catch (Exception exx)
   {
    document.Application.WriteJournalComment("Occures Unhadled Exception in symbol converstion in Text Attribute" , false);
    if (ownLabelFamilyDoc != null)
     {
      ownLabelFamilyDoc.Close(false);
     }
     ownLabelFamilyDoc = null;
    }
   }

   }
   return true;
  }
 //-----------------
  internal static unsafe void getYMoveFactor(double textHeight, textAlignmentFlag textAlignFlag, 
      double* minFacY, double* maxFacY)
   {
   // Writes two multiples of textHeight chosen by the alignment row. Bottom-row flags other than
   // bottomCenterAlign, the label flags and unlisted flags give 0 and h. The middle row,
   // bottomCenterAlign and overRotation give h/2 each, and the top row gives h and 0. Example: h =
   // 2 with topLeftAlign gives 2 and 0. Both pointers must be valid, and the caller needs unsafe
   // code enabled.
   switch (textAlignFlag)
    {
     case textAlignmentFlag.bottomLeftAlign:
     case textAlignmentFlag.bottomRightAlign:
     case textAlignmentFlag.labelRightBottomAlign:
     case textAlignmentFlag.labelRightAlign:
     case textAlignmentFlag.labelLeftBottomAlign:
     {
     *minFacY = 0;
     *maxFacY = 1 * textHeight;
	}
     break;
     case textAlignmentFlag.bottomCenterAlign:
     case textAlignmentFlag.middleLeftAlign:
	 case textAlignmentFlag.middleCenterAlign:
     case textAlignmentFlag.middleRightAlign:
     case textAlignmentFlag.overRotation:
	      {
          *minFacY = 0.5 * textHeight;
	      *maxFacY = 0.5 * textHeight;
          }
	 break;
     case textAlignmentFlag.topLeftAlign:
	 case textAlignmentFlag.topCenterAlign:
     case textAlignmentFlag.topRightAlign:
	      {
     *minFacY = 1 * textHeight;
     *maxFacY = 0;
          }
     break;
     default:

     {
     *minFacY = 0;
     *maxFacY = 1 * textHeight;
	 }
     break;
    }
   }
  //----------------------
  internal static double getYMoveFactor(double textHeight, textAlignmentFlag textAlignFlag)
   {
   // Vertical nudge used by editSmartLabels: a third of the height down for bottom-row flags, a
   // third up for top-row flags, and zero for the middle row, label flags and all others. Example:
   // 0.3 with topCenterAlign gives 0.1.
   double res = 0;
   switch (textAlignFlag)
    {
     case textAlignmentFlag.bottomLeftAlign:
     case textAlignmentFlag.bottomCenterAlign:
     case textAlignmentFlag.bottomRightAlign:
     {
	 res = -1*textHeight*(1.0/3.0);
	}
     break;
     case textAlignmentFlag.topLeftAlign:
	 case textAlignmentFlag.topCenterAlign:
     case textAlignmentFlag.topRightAlign:
	      {
	res = textHeight*(1.0/3.0);
          }
     break;
    }
	return res;
   }
  //----------------------
  internal static unsafe void getXMoveFactor(double textHeight, textAlignmentFlag textAlignFlag, 
      double* minFacX, double* maxFacX)
   {
   // Horizontal counterpart of the pointer overload of getYMoveFactor. The left column gives 0 and
   // h, the centre column and overRotation give h/2 each, and the right column gives h and 0.
   // Unlisted flags write nothing, so both outputs keep whatever the caller stored in them
   // beforehand.
   double res=0;
   switch (textAlignFlag)
    {
     case textAlignmentFlag.bottomLeftAlign:
     case textAlignmentFlag.labelRightBottomAlign:
     case textAlignmentFlag.middleLeftAlign:
     case textAlignmentFlag.topLeftAlign:
	      {
     *minFacX = 0;
     *maxFacX = 1 * textHeight;
		  }
	 break;
     case textAlignmentFlag.bottomCenterAlign:
     case textAlignmentFlag.labelRightAlign:
	 case textAlignmentFlag.middleCenterAlign:
     case textAlignmentFlag.topCenterAlign:
     case textAlignmentFlag.overRotation:
	      {
          *minFacX = 0.5 * textHeight;
	      *maxFacX = 0.5 * textHeight;
		  }
     break;
     case textAlignmentFlag.bottomRightAlign:
     case textAlignmentFlag.labelLeftBottomAlign:
     case textAlignmentFlag.middleRightAlign:
     case textAlignmentFlag.topRightAlign:
	      {
     *minFacX = 1 * textHeight;
     *maxFacX = 0;
		  }
		  break;
    }
   }
 }
}
