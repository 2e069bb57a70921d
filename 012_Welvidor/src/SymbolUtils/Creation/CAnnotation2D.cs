/*
 * Builds 2D annotation content inside a family document: detail curves, filled regions, text
 * notes, labels bound to family parameters, and masking strips placed at connectors. Each public
 * method opens its own CTransaction on the stored document, resolves the target view through
 * getView, and commits or rolls back. Geometry passed in is multiplied by the inverse of the
 * constructor's scale factor before creation. Caught API failures go into the shared m_errorInfo
 * and m_errCount pair, read through errInfo and errCount. createMasking copies template elements
 * whose ids are held in the MaskingId and dimLId parameters, so it must run before
 * removeTemplateMasking deletes them.
 */
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

using Welvidor.SymbolUtils.Utility;
using Welvidor.SymbolUtils.Geometry;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitCommonUtils;

namespace Welvidor.SymbolUtils.Creation
{
  /// <summary>
  /// Holds one family document plus the scale and arrow flag used for every curve it creates; all
  /// methods work on that single document.
  /// </summary>
  internal class CAnnotation2D
  {
    /// <summary>
    /// Set from the document's FamilyCreate on entry to most creation methods; only
    /// createDetailCurves and create2DFilledShape2 build elements through it.
    /// </summary>
    private Autodesk.Revit.Creation.FamilyItemFactory creationFamily;

    /// <summary>
    /// Curve scaling helper; the creation methods replace it with a fresh instance on each call.
    /// </summary>
    private CSupport m_util;

    private Document m_familyDocument;

    /// <summary>
    /// Counts every caught failure over the life of this instance and is never reset, so callers
    /// compare it before and after a call.
    /// </summary>
    private int m_errCount;
    /// <summary>
    /// Holds only the most recent error message; each new failure overwrites the previous one.
    /// </summary>
    private string m_errorInfo;

    private CurveArray m_2DCurves;
    private List<CurveArrArray> m_2DShapes;

    /// <summary>
    /// Divisor for incoming geometry: callers multiply by 1.0 / m_scalFactor, so a factor of 20
    /// gives a multiplier of 0.05 and a 100-unit curve becomes 5 units.
    /// </summary>
    private double m_scalFactor;
    /// <summary>
    /// Forwarded unchanged to every CSupport scaling call; this class never reads it otherwise.
    /// </summary>
    private bool m_isAirArrow;

    /// <summary>
    /// Only stores its arguments; no transaction is opened until a creation method runs.
    /// </summary>
    public CAnnotation2D ( Document familyDocument, bool isAirArrow, double scaleFactor )
    {
      m_familyDocument = familyDocument;
      m_isAirArrow = isAirArrow;
      m_scalFactor = scaleFactor;

      m_util = new CSupport();

    }

    public int errCount { get { return m_errCount; } }

    public string errInfo { get { return m_errorInfo; } }

    /// <summary>
    /// Scales the curve array and creates all of it in one NewDetailCurveArray call in the view
    /// from getView. Each created curve whose line style parameter is writable and nonzero is reset
    /// to 0. The transaction commits only if at least one detail curve exists; otherwise it rolls
    /// back. The returned value is the result of that commit or rollback.
    /// </summary>
    public bool createDetailCurves ( CurveArray curveArr )
    {
      CTransaction CreateS = null;

      DetailCurveArray detailArr;
      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 01"))
      {
        CreateS = t;
        creationFamily = m_familyDocument.FamilyCreate;

        m_util = new CSupport();

        // Empty input rolls back before start, so no empty transaction is ever committed.
        if (curveArr.IsEmpty)
        {
          return t.rollBack();
        }

        t.start();

        // Example: m_scalFactor 50 gives 0.02, so a 10-unit line comes out 0.2 units long.
        double scalFactorTemp = 1.0 / m_scalFactor;
        curveArr = m_util.getScaledCurves(curveArr, scalFactorTemp, m_isAirArrow, false);

        View detailView = getView();

        detailArr = null;
        // With no view (a family category that getView does not handle) or nothing left after
        // scaling, detailArr stays null and the rollback below runs.
        if (detailView != null && curveArr != null && curveArr.Size > 0)
        {
          try
          {
            detailArr = creationFamily.NewDetailCurveArray(detailView, curveArr);
          }
          catch (Exception ex)
          {
            // The exception is recorded, not rethrown; detailArr remains null and the method rolls
            // back.
            m_errorInfo = ex.Message;
            m_errCount++;
          }

          // the line styles will be shown asked
          if (detailArr != null)
          {
            // Line style 0 is written only when it differs, which avoids setting a read-only or
            // already-default value.
            foreach (DetailCurve detailElem in detailArr)
            {
              Parameter detailLineStyleProp = detailElem.get_Parameter(BuiltInParameter.CURVE_ELEM_LINE_STYLE);
              if (detailLineStyleProp != null && !detailLineStyleProp.IsReadOnly && detailLineStyleProp.AsInteger() != 0)
              {
                detailLineStyleProp.Set(0);
              }
            }
          }
        }

        // A null result and an empty result both discard the transaction.
        if (detailArr == null)
        {
          return t.rollBack();
        }

        if (detailArr.Size == 0)
        {
          return t.rollBack();
        }

        bool flag = t.commit();

        return flag;
      }
    }

    /// <summary>
    /// Turns each CurveArrArray into one filled region. Every inner CurveArray is scaled and
    /// converted into a CurveLoop, and the loops together form the region's boundary. All regions
    /// use the first FilledRegionType found and the view from getView. The commit depends on the
    /// flag left by the last region attempted: an earlier failure followed by a success still
    /// commits, while a failure on the last region rolls back everything.
    /// </summary>
    public bool create2DFilledShape ( List<CurveArrArray> curveArrArr )
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 02"))
      {
        CreateS = t;
        creationFamily = m_familyDocument.FamilyCreate;

        m_util = new CSupport();

        // An empty list rolls back before the transaction starts.
        if (curveArrArr.Count <= 0)
        {
          return t.rollBack();
        }

        double scalFactorTemp = 1.0 / m_scalFactor;

        t.start();

        View regionView = getView();

        // The first FilledRegionType in collector order is taken; if none exists, the check inside
        // the loop rolls back at the first shape.
        List<Element> filledRegionTypes = CElementIter.findElements(m_familyDocument, typeof(FilledRegionType));
        Element filledRegionType = null;
        if (filledRegionTypes.Count > 0)
        {
          filledRegionType = filledRegionTypes[0];
        }

        bool boolTemp2 = false;

        foreach (CurveArrArray curveArrArrTemp in curveArrArr)
        {
          List<CurveLoop> regionLoops = new List<CurveLoop> { };
          foreach (CurveArray curveArrTemp in curveArrArrTemp)
          {
            string errorInfoTemp = null;
            // A loop that fails to convert is dropped and its message recorded, but the region is
            // still created from the loops that remain.
            CurveLoop curveLoop = m_util.getScaledCurveLoop(curveArrTemp, scalFactorTemp, m_isAirArrow, true, ref errorInfoTemp);
            if (curveLoop != null)
            {
              regionLoops.Add(curveLoop);
            }

            if (!string.IsNullOrEmpty(errorInfoTemp))
            {
              m_errorInfo = errorInfoTemp;
              m_errCount++;
            }
          }

          // The view and type do not change between iterations, so a missing one always aborts at
          // the first shape, before any region has been created.
          if (regionView != null && filledRegionType != null)
          {
            try
            {
              FilledRegion.Create(m_familyDocument, filledRegionType.Id, regionView.Id, regionLoops);

              boolTemp2 = true;
            }
            catch (Exception ex2)
            {
              // A failed region clears the flag, but a later successful region sets it again.
              boolTemp2 = false;
              m_errorInfo = ex2.Message;
              m_errCount++;
            }
          }
          else
          {
            bool boolTemp = t.rollBack();
            return boolTemp;
          }
        }
        if (!boolTemp2)
        {
          bool boolTemp = t.rollBack();
          return boolTemp;
        }

        bool flag = t.commit();

        return flag;
      }
    }

    /// <summary>
    /// Creates each scaled curve as a separate detail curve rather than a region. With isFilledArc,
    /// ARC_FILL_ARC is set to 1 on every curve, and the result of that Set becomes the success
    /// flag. A DetailLine always sets the flag back to true afterwards, so only a non-line curve
    /// whose Set fails can leave it false. The commit happens when the flag is true after the last
    /// curve.
    /// </summary>
    public bool create2DFilledShape2 ( List<CurveArray> curveArrArr, bool isFilledArc )
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 02"))
      {
        CreateS = t;
        creationFamily = m_familyDocument.FamilyCreate;

        m_util = new CSupport();

        // An empty list rolls back before start.
        if (curveArrArr.Count <= 0)
        {
          return t.rollBack();
        }

        double scalFactorTemp = 1.0 / m_scalFactor;

        t.start();

        View regionView = getView();
        bool boolTemp2 = false;
        foreach (CurveArray curveArrItem in curveArrArr)
        {
          // Each array is scaled separately. A null result or a missing view aborts the whole
          // transaction, including curves already created from earlier arrays.
          CurveArray curveArrTemp = m_util.getScaledCurves(curveArrItem, scalFactorTemp, m_isAirArrow, false);

          if (regionView != null && curveArrTemp != null)
          {
            foreach (Curve curveTemp in curveArrTemp)
            {
              DetailCurve detailCurve = creationFamily.NewDetailCurve(regionView, curveTemp);
              if (detailCurve != null)
              {
                boolTemp2 = true;

                if (isFilledArc == true)
                {
                  // Only curves that expose this parameter, in practice arcs, are affected; others
                  // skip the fill step.
                  Parameter detailArkProp = detailCurve.get_Parameter(BuiltInParameter.ARC_FILL_ARC);
                  if (detailArkProp != null)
                  {
                    // switch the arc filled on
                    boolTemp2 = detailArkProp.Set(1);
                  }
                }

                // the line styles will be shown asked
                Parameter detailLineStyleProp = detailCurve.get_Parameter(BuiltInParameter.CURVE_ELEM_LINE_STYLE);
                if (detailLineStyleProp != null && !detailLineStyleProp.IsReadOnly && detailLineStyleProp.AsInteger() != 0)
                {
                  detailLineStyleProp.Set(0);
                }
              }


              if (detailCurve is DetailLine)
              {
                boolTemp2 = true;
              }
            }
          }
          else
          {
            bool boolTemp = t.rollBack();
            return boolTemp;
          }
        }

        if (!boolTemp2)
        {
          bool boolTemp = t.rollBack();
          return boolTemp;
        }

        bool flag = t.commit();

        return flag;
      }
    }

    /// <summary>
    /// Delegates note creation to CText2D.createTextNotes in the view from getView. The category
    /// check and the empty-list check both return false before the transaction starts, so nothing
    /// is written. The commit result is returned when CText2D succeeds.
    /// </summary>
    public bool createTextNotes ( List<TextNoteCreationData> textNoteDataList )
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 03"))
      {
        CreateS = t;
        creationFamily = m_familyDocument.FamilyCreate;

        // determine the annotation level view
        Autodesk.Revit.DB.View annoView = getView();

        // check that the category is generic annotation or detail component
        int cateId = m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue;
        // Only the two category ids named in the comment above are accepted.
        if (cateId != -2000150 && cateId != -2002000)
        {
          return false;
        }

        if (textNoteDataList.Count <= 0)
        {
          return false;
        }

        // Started only after both checks pass, so an early false leaves the document untouched.
        t.start();
        if (!CText2D.createTextNotes(m_familyDocument, textNoteDataList, annoView))
        {
          t.rollBack();
          return false;
        }

        bool flag = t.commit();

        return flag;
      }
    }

    /// <summary>
    /// Updates the smart text symbol through CText2D before the transaction starts, then places one
    /// annotation label per note. Each label gets a uniquely named IsVisible parameter switched on
    /// and has its angle bound to the family parameter ang2D. Returns false when settings fail to
    /// initialise, when the list is empty, or when the symbol update fails; otherwise it returns
    /// true, whatever the commit gives.
    /// </summary>
    public bool createSmartTextNotes ( List<TextNoteCreationData> textNoteDataList )
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 03"))
      {
        CreateS = t;
        creationFamily = m_familyDocument.FamilyCreate;

        // create the settings
        CLabelSettings settings = new CLabelSettings();
        // A settings failure is traced and returns false before any change.
        if (!settings.init(m_familyDocument))
        {
          StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
          return false;
        }

        List<string> visNameList = new List<string> { };

        if (textNoteDataList.Count <= 0)
        {
          return false;
        }

        TextElementType textElemType = null;
        if (textNoteDataList.Count > 0)
        {

          View annoView = getView();

          CLabelData label = settings.getLabel(DataType.AnnoText);

          // Runs before t.start(), so a false result leaves this method's transaction unstarted.
          bool boolTemp = CText2D.updateSmartTextSymbol(label, textNoteDataList, m_familyDocument);
          if (!boolTemp)
          {
            return boolTemp;
          }

          t.start();

          foreach (TextNoteCreationData textNoteData in textNoteDataList)
          {
            // a placeholder for an actual position - the instance will override the coordinates

            Line ipLine = Line.CreateBound(XYZ.Zero, CSupport.calculateOriginByAdd(textNoteData.origin, m_familyDocument.Application));

            CMCLabel createdLabel = CMCLabel.createAnnotation(settings, ipLine, annoView, DataType.AnnoText);
            // Duplicate texts get numbered names: three notes with text "A" give IsVisibleA,
            // IsVisibleA_1 and IsVisibleA_2.
            string intanceParamName = "IsVisible" + textNoteData.text;
            int num = 0;
            while (visNameList.Contains(intanceParamName))
            {
              num++;
              intanceParamName = "IsVisible" + textNoteData.text + "_" + num;
            }
            visNameList.Add(intanceParamName);

            // associate the label with the 'IsVisible' instance parameter
            Parameter visParam = createdLabel.instance.LookupParameter(intanceParamName);
            // A label without the expected parameter stays as created, with no error recorded.
            if (visParam != null)
            {
              visParam.Set(1);
            }

            // associate the angle of the label with the  family angle parameter
            Autodesk.Revit.DB.FamilyParameter angleParam = m_familyDocument.FamilyManager.get_Parameter("ang2D");
            // The angle is bound only when the label exposes an angle parameter and the family
            // defines ang2D.
            if (createdLabel.angel != null && angleParam != null)
            {
              m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(createdLabel.angel, angleParam);
            }
          }
          // The commit result is not checked; true is returned after the loop.
          t.commit();

          return true;

        }
        else
        {
          return true;
        }

      }

    }

    /// <summary>
    /// Maps each attribute onto a template parameter named Att0, Att1 and so on. For each one it
    /// renames the parameter to the attribute tag and stores the text. It relabels the text element
    /// whose text is the old AttN name, rotates it, assigns a text type named after its size, and
    /// moves it onto the attribute origin. Afterwards every unused AttN parameter up to Att9 is
    /// removed. Only the annotation category id is accepted.
    /// </summary>
    public bool createLabels ( List<CTextAttribute> textAttributeList )
    {
      CTransaction CreateS = null;

      /*create the text element*/
      Autodesk.Revit.DB.TextElement textElement = null;
      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 03"))
      {
        CreateS = t;
        creationFamily = m_familyDocument.FamilyCreate;

        // can only add labels to annotation symbol
        if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != -2000150)
        {
          return false;
        }

        t.start();

        TextElementType textElemType = null;
        // Advances only when an AttN parameter is found. If Att0 is missing, every attribute looks
        // up Att0 again and none is applied.
        short attIndex = 0;
        if (textAttributeList.Count > 0)
        {
          foreach (CTextAttribute textAttribute in textAttributeList)
          {
            string paramString = "Att" + attIndex.ToString();
            Autodesk.Revit.DB.FamilyParameter param = m_familyDocument.FamilyManager.get_Parameter(paramString);
            if (param != null)
            {
              m_familyDocument.FamilyManager.RenameParameter(param, textAttribute.tag);
              m_familyDocument.FamilyManager.Set(param, textAttribute.text);

              List<Element> texts = CElementIter.findElements(m_familyDocument, typeof(Autodesk.Revit.DB.TextElement));
              textElement = null;
              // Stops at the element whose text equals the old AttN name. If none matches,
              // textElement is left as the last element enumerated, or null when there are no text
              // elements.
              foreach (Autodesk.Revit.DB.TextElement text in texts)
              {
                textElement = text;
                Autodesk.Revit.DB.TextElement textEle = textElement;
                if (textEle.Text == paramString)
                {
                  textEle.Text = textAttribute.tag;
                  break;
                }
              }



              // Rotation about the Z axis through the origin by the baseVec direction: baseVec
              // (0,1) gives pi/2, and (1,0) gives no rotation.
              double angle = Math.Atan2(textAttribute.baseVec.Y, textAttribute.baseVec.X);
              Line line = Line.CreateUnbound(XYZ.Zero, XYZ.BasisZ);
              try
              {
                ElementTransformUtils.RotateElement(m_familyDocument, textElement.Id, line, angle);

                // Rounded to one decimal for the type name: a textSize of 0.0082 gives 2.49936,
                // which rounds to 2.5, naming the type "standard - 2.5 mm".
                double textSizeValue = Math.Round(textAttribute.textSize * 304.8, 1);
                // The first attribute renames the type its element already uses. Later attributes
                // reuse a type with the matching name, or duplicate the element's current type
                // under that name.
                if (textElemType == null)
                {
                  textElemType = textElement.Symbol;
                  textElemType.Name = "standard - " + textSizeValue + " mm";
                }
                else
                {
                  string name = "standard - " + textSizeValue + " mm";
                  List<ElementType> list = ElementIter.ElementTypes(m_familyDocument, typeof(TextElementType), name);

                  if (list.Count > 0)
                  {
                    textElemType = list[0] as TextElementType;
                  }
                  else
                  {
                    textElemType = textElement.Symbol.Duplicate(name) as TextElementType;
                  }

                }

                // update the parameters - the order is important here !!! Do not change
                textElemType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textAttribute.textSize);
                textElemType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
                textElement.ChangeTypeId(textElemType.Id);
                textElement.get_Parameter(BuiltInParameter.TEXT_ALIGN_HORZ).Set((int)textAttribute.hAlign);
                textElement.get_Parameter(BuiltInParameter.TEXT_ALIGN_VERT).Set((int)textAttribute.vAlign);
                textElement.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1);
                textElement.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(0);

                // correct position
                XYZ relativeDistOri = textAttribute.origin.Subtract(textElement.Coord.Add(textAttribute.upVec.Multiply(CTextAttribute2D.getYMoveFactor(textAttribute.textSize, textAttribute.textAlignFlag))));
                ElementTransformUtils.MoveElement(m_familyDocument, textElement.Id, relativeDistOri);
              }
              catch (Exception ex)
              {
                m_errorInfo = ex.Message;
                m_errCount++;
              }

              attIndex++;
            }
          }
        }

        /*remove the  params*/
        short removeParam = attIndex;
        while (removeParam < 10)
        {
          string paramString = "Att" + removeParam.ToString();
          Autodesk.Revit.DB.FamilyParameter param = m_familyDocument.FamilyManager.get_Parameter(paramString);
          if (param != null)
          {
            m_familyDocument.FamilyManager.RemoveParameter(param);
          }
          removeParam++;
        }

        bool flag = t.commit();
        return flag;
      }
    }

    /// <summary>
    /// Circuit symbols carry their attribute labels in the template's Att parameters, as symbols
    /// with labels do.
    /// </summary>
    public bool createCircuitSymbolLabels ( List<CTextAttribute> textAttributeList )
    {
      // Delegates with no change, so the same Att-parameter mapping and category check apply.
      return createLabels(textAttributeList);
    }

    /// <summary>
    /// For the detail-component category only: updates the non-rotatable smart label symbol, then
    /// handles each attribute in two transactions. The first places a detail-component label at the
    /// derived origin and makes sure a family parameter named after the tag exists. The second
    /// stores the text, binds the label to that parameter and switches on IsVisible plus the tag.
    /// Returns true after the loop even if some labels were skipped.
    /// </summary>
    public bool createDetialCommponentLabels ( List<CTextAttribute> textAttributeList )
    {
      CTransaction t6;
      Autodesk.Revit.DB.FamilyParameter param;
      CTransaction t7;
      CMCLabel createdLabel;
      bool created;

      /*create settings*/
      CLabelSettings settings;
      creationFamily = m_familyDocument.FamilyCreate;
      settings = new CLabelSettings();
      // Settings are initialised before the category check, so a settings failure is traced even
      // for other categories.
      if (!settings.init(m_familyDocument))
      {
        StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
        return false;
      }
      else if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != -2002000)
      {
        return false;
      }


      TextElementType textElemType = null;
      if (textAttributeList.Count > 0)
      {
        /*if it is detial components*/
        View annoView = getView();
        CLabelData label = settings.getLabel(DataType.StrValue);
        // Runs outside any transaction opened here; a false result stops before any label is
        // placed.
        created = CTextAttribute2D.updateNonRotatableSmartLabelSymbol(label, textAttributeList, m_familyDocument);
        if (!created)
        {
          return created;
        }

        foreach (CTextAttribute textAttribute2 in textAttributeList)
        {
          using (CTransaction t12 = new CTransaction(m_familyDocument, "Family Document 11"))
          {
            t6 = t12;
            t6.start();

            Line line = Line.CreateBound(XYZ.Zero, CSupport.calculateOriginByAdd(textAttribute2.origin, m_familyDocument.Application));
            createdLabel = null;
            try
            {
              createdLabel = CMCLabel.createDetailComponent(settings, CSupport.calculateOriginByAdd(textAttribute2.origin, m_familyDocument.Application), annoView, textAttribute2.dataType);
            }
            catch (Exception ex)
            {
              string errorInfoTemp = ex.Message;
            }
            if (createdLabel == null)
            {
              // A label that could not be created is skipped; that transaction is left without a
              // commit, and the caught message is not recorded in m_errorInfo.
              continue;
            }

            /*set param*/
            ParameterType paramType = default(ParameterType);
            BuiltInParameterGroup paramGroup = textAttribute2.tagParamGroup;
            DataType dataType2 = textAttribute2.dataType;
            // String data gets the Text type and length data the Length type. Other data types
            // keep the default parameter type.
            if (dataType2 == DataType.StrValue)
            {
              paramType = ParameterType.Text;
            }
            else if (dataType2 == DataType.LengthValue)
            {
              paramType = ParameterType.Length;
            }

            // An existing parameter with the tag's name is reused as it is; a new one is created
            // as instance or type according to tagParamIsInstance.
            param = m_familyDocument.FamilyManager.get_Parameter(textAttribute2.tag);
            if (param == null)
            {
              param = m_familyDocument.FamilyManager.AddParameter(textAttribute2.tag, paramGroup, paramType, textAttribute2.tagParamIsInstance);
            }

            // The parameter must exist in a committed state before the second transaction sets its
            // value and binds the label to it.
            t6.commit();
          }
          using (CTransaction t13 = new CTransaction(m_familyDocument, "Family Document 12"))
          {
            t7 = t13;
            t7.start();
            if (param != null)
            {
              // Only a text parameter takes the attribute's text; a length parameter keeps its value.
              if (param.StorageType == StorageType.String)
              {
                m_familyDocument.FamilyManager.Set(param, textAttribute2.text);
              }
              m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(createdLabel.label, param);
            }

            // Unlike the text-note methods, this name is not de-duplicated, so two attributes with
            // the same tag look up the same parameter.
            string visIname = "IsVisible" + textAttribute2.tag;
            Parameter visIparam = createdLabel.instance.LookupParameter(visIname);
            if (visIparam != null)
            {
              visIparam.Set(1);
            }

            t7.commit();
          }
        }

      }

      return true;

    }

    /// <summary>
    /// Works like createSmartTextNotes but places detail-component labels at each note's own
    /// origin, without CSupport.calculateOriginByAdd. It binds no angle parameter. It gives the
    /// same numbered IsVisible names to duplicate texts and returns true whatever the commit gives.
    /// </summary>
    public bool createDetialCommponentTexts ( List<TextNoteCreationData> textNoteDataList )
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 03"))
      {
        CreateS = t;

        creationFamily = m_familyDocument.FamilyCreate;

        // create the settings
        CLabelSettings settings = new CLabelSettings();
        if (!settings.init(m_familyDocument))
        {
          StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
          return false;
        }

        List<string> visNameList = new List<string> { };

        if (textNoteDataList.Count <= 0)
        {
          return false;
        }

        TextElementType textElemType = null;

        View annoView = getView();

        CLabelData label = settings.getLabel(DataType.AnnoText);
        // The symbol update runs before t.start(); false is returned at once and nothing is
        // placed.
        bool boolTemp = CText2D.updateNonRotatableSmartLabelSymbol(label, textNoteDataList, m_familyDocument);
        if (!boolTemp)
        {
          return boolTemp;
        }

        t.start();

        foreach (TextNoteCreationData textNoteData in textNoteDataList)
        {
          CMCLabel createdLabel = CMCLabel.createDetailComponent(settings, textNoteData.origin, annoView, DataType.AnnoText);
          string intanceParamName = "IsVisible" + textNoteData.text;
          int num = 0;
          while (visNameList.Contains(intanceParamName))
          {
            num++;
            intanceParamName = "IsVisible" + textNoteData.text + "_" + num;
          }
          visNameList.Add(intanceParamName);

          // associate the label with the 'IsVisible' instance parameter
          Parameter visParam = createdLabel.instance.LookupParameter(intanceParamName);
          if (visParam != null)
          {
            visParam.Set(1);
          }

        }
        t.commit();

        return true;

      }

    }

    /// <summary>
    /// Updates the smart label symbol for both the string and length label definitions. For each
    /// attribute it then creates an annotation label and, in separate transactions, makes sure the
    /// tag parameter exists and binds the label, visibility and angle. Each attribute also gets a
    /// yes/no parameter named after its tag plus " Visibility", bound to the label's
    /// DIM_IP_2D_VISIBILITY parameter. An empty list returns true, unlike the other label methods.
    /// </summary>
    public bool createAnnotationLabels ( List<CTextAttribute> textAttributeList )
    {
      CTransaction CreateS = null;

      /*create label*/
      CMCLabel createdLabel;
      CTransaction t10;
      CTransaction t11;
      Autodesk.Revit.DB.FamilyParameter param;
      Autodesk.Revit.DB.FamilyParameter paramVis;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 03"))
      {
        CreateS = t;

        /*creat settings*/
        CLabelSettings settings;
        creationFamily = m_familyDocument.FamilyCreate;
        settings = new CLabelSettings();
        if (!settings.init(m_familyDocument))
        {
          StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
          return false;
        }

        // Either of the two category ids is accepted; any other category returns false without
        // changes.
        if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != -2000150 && m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != -2002000)
        {
          return false;
        }


        TextElementType textElemType = null;
        if (textAttributeList.Count <= 0)
        {
          return true;
        }

        View annoView = getView();

        CLabelData label = settings.getLabel(DataType.StrValue);
        bool created = CTextAttribute2D.updateSmartLabelSymbol(label, textAttributeList, m_familyDocument);
        if (!created)
        {
          return created;
        }

        /*update*/
        label = settings.getLabel(DataType.LengthValue);
        // Both label definitions must update successfully; a failure in either stops before any
        // label is placed.
        created = CTextAttribute2D.updateSmartLabelSymbol(label, textAttributeList, m_familyDocument);
        if (!created)
        {
          return created;
        }

        foreach (CTextAttribute textAttribute2 in textAttributeList)
        {
          using (CTransaction t7 = new CTransaction(m_familyDocument, "Family Document 11"))
          {
            t10 = t7;
            t10.start();

            XYZ xyzLowRight = new XYZ(m_familyDocument.Application.ShortCurveTolerance * 1.8, m_familyDocument.Application.ShortCurveTolerance * -0.5, 0.0);

            Line line = Line.CreateBound(XYZ.Zero, CSupport.calculateOriginByAdd(textAttribute2.origin, m_familyDocument.Application));
            createdLabel = null;
            try
            {
              createdLabel = CMCLabel.createAnnotation(settings, line, annoView, textAttribute2.dataType);
            }
            catch (Exception ex)
            {
              string errorInfoTemp = ex.Message;
            }
            if (createdLabel == null)
            {
              // A label that failed to create is skipped and its message discarded; later
              // attributes still run.
              continue;
            }

            /*set param*/
            ParameterType paramType = default(ParameterType);
            BuiltInParameterGroup paramGroup = textAttribute2.tagParamGroup;
            DataType dataType2 = textAttribute2.dataType;
            if (dataType2 == DataType.StrValue)
            {
              paramType = ParameterType.Text;
            }
            else if (dataType2 == DataType.LengthValue)
            {
              paramType = ParameterType.Length;
            }

            param = m_familyDocument.FamilyManager.get_Parameter(textAttribute2.tag);
            if (param == null)
            {
              // New parameters get the Text or Length type from the attribute's data type; other
              // data types use the default enum value.
              param = m_familyDocument.FamilyManager.AddParameter(textAttribute2.tag, paramGroup, paramType, textAttribute2.tagParamIsInstance);
            }

            t10.commit();
          }
          using (CTransaction t8 = new CTransaction(m_familyDocument, "Family Document 12"))
          {
            t11 = t8;
            t11.start();
            if (param != null)
            {
              // Only a text parameter takes the attribute's text; a length parameter keeps its value.
              if (param.StorageType == StorageType.String)
              {
                m_familyDocument.FamilyManager.Set(param, textAttribute2.text);
              }
              m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(createdLabel.label, param);
            }

            // associate the label with the 'IsVisible' instance parameter
            string visIname = "IsVisible" + textAttribute2.tag;
            Parameter visIparam = createdLabel.instance.LookupParameter(visIname);
            if (visIparam != null)
            {
              visIparam.Set(1);
            }

            /*associate the angle with the label*/
            param = m_familyDocument.FamilyManager.get_Parameter("ang2D");
            if (createdLabel.angel != null && param != null)
            {
              m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(createdLabel.angel, param);
            }

            /*associate the visibility*/
            paramVis = m_familyDocument.FamilyManager.get_Parameter(textAttribute2.tag + " Visibility");
            /*creat paramter for visibility and associate*/
            if (paramVis == null)
            {
              // Created as a type parameter, so all instances of one family type share the
              // visibility value.
              paramVis = m_familyDocument.FamilyManager.AddParameter(textAttribute2.tag + " Visibility", BuiltInParameterGroup.PG_DATA, ParameterType.YesNo, false);
            }
            Parameter parameter = createdLabel.instance.get_Parameter(BuiltInParameter.DIM_IP_2D_VISIBILITY);
            if (parameter != null && paramVis != null)
            {
              m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(parameter, paramVis);
            }

            t11.commit();
          }

        }

        return true;

      }

    }

    /// <summary>
    /// Places one masking strip per connector line. The starting width is 3 / m_scalFactor / 304.8,
    /// so a scale of 1 gives about 0.00984. The width is then capped to the width and height of the
    /// bounding box of the family's curves. For each connector it is also capped to the shortest
    /// curve CSupport.curvesOnPoints returns and, for horizontal or vertical connectors, kept
    /// inside the box. The width is not reset between connectors, so a narrowing carries over to
    /// later ones.
    /// </summary>
    public bool createSystemDsgnMaskingByCnctrs ( List<Line> connectorLocations )
    {
      double maskingWidth = 3.0 / m_scalFactor / 304.8;

      List<Autodesk.Revit.DB.Curve> curveList = geometryAsCurves();

      // The box covers all the curves from geometryAsCurves, which leaves out masking regions.
      BoundingBoxXYZ bb = CSupport.boundingBoxByFacesAndCurves(null, curveList);
      double bbWidth = bb.Max.X - bb.Min.X;
      double bbHeight = bb.Max.Y - bb.Min.Y;
      if (maskingWidth > bbWidth)
      {
        maskingWidth = bbWidth;
      }
      if (maskingWidth > bbHeight)
      {
        maskingWidth = bbHeight;
      }

      for (int i = 0; i < connectorLocations.Count; i++)
      {
        Line cnctrLine = connectorLocations[i];

        // End point 0 is the strip start; end point 1 sets its direction and end.
        XYZ cnctrOri = cnctrLine.GetEndPoint(0);

        XYZ cnctrLineDir = cnctrLine.GetEndPoint(1);

        List<Autodesk.Revit.DB.Curve> typical = CSupport.curvesOnPoints(curveList, cnctrLine);

        /*get the smallest curve*/
        double minLength = 0.0;
        bool flage2 = false;
        foreach (Autodesk.Revit.DB.Curve cur in typical)
        {

          if (!flage2)
          {
            minLength = cur.Length;
            flage2 = true;
          }

          double lowerDis;

          if (cur.GetEndPoint(0).DistanceTo(cur.GetEndPoint(1)) != cur.Length)
          {
            lowerDis = cur.GetEndPoint(0).DistanceTo(cur.GetEndPoint(1));
          }
          else
          {
            lowerDis = cur.Length;
          }

          if (lowerDis <= minLength)
          {
            minLength = lowerDis;
          }
        }

        // Zero means no curve touched the connector, so no cap is applied.
        if (minLength != 0.0 && maskingWidth > minLength)
        {
          maskingWidth = minLength;
        }

        // Angles in degrees. A connector within 1 degree of the X axis is capped in Y, and one
        // within 1 degree of the Y axis is capped in X; diagonal connectors skip the box cap.
        double xAngle = cnctrLineDir.Subtract(cnctrOri).AngleTo(XYZ.BasisX) * 180 / Math.PI;

        double yAngle = cnctrLineDir.Subtract(cnctrOri).AngleTo(XYZ.BasisY) * 180 / Math.PI;

        if (xAngle <= 1 || Math.Abs(xAngle - 180) <= 1)
        {
          XYZ dir3 = cnctrOri.Add((XYZ.BasisY).Multiply(maskingWidth / 2));
          XYZ dir4 = cnctrOri.Add((XYZ.BasisY).Multiply(-maskingWidth / 2));
          if (dir3.Y > bb.Max.Y)
          {
            // Example: connector Y 0.010, box top 0.012 and width 0.00984 put the strip edge at
            // 0.01492, so the width becomes 0.004.
            maskingWidth = Math.Abs(bb.Max.Y - cnctrOri.Y) * 2;
          }

          if (dir4.Y < bb.Min.Y)
          {
            maskingWidth = Math.Abs(bb.Min.Y - cnctrOri.Y) * 2;
          }
        }
        else if (yAngle <= 1 || Math.Abs(yAngle - 180) <= 1)
        {
          XYZ dir1 = cnctrOri.Add((XYZ.BasisX).Multiply(maskingWidth / 2));
          XYZ dir2 = cnctrOri.Add((XYZ.BasisX).Multiply(-maskingWidth / 2));
          if (dir1.X > bb.Max.X)
          {
            maskingWidth = Math.Abs(bb.Max.X - cnctrOri.X) * 2;
          }

          if (dir2.X < bb.Min.X)
          {
            maskingWidth = Math.Abs(bb.Min.X - cnctrOri.X) * 2;
          }
        }

        createMasking(m_familyDocument, cnctrOri, cnctrLineDir, maskingWidth);

      }

      return true;

    }

    /// <summary>
    /// Needs at least three points that CSupport.isInLine does not find collinear; otherwise it
    /// returns false and creates nothing. It covers the points' bounding box with one horizontal
    /// strip through its vertical middle, whose width is the box height. Example: points (0,0),
    /// (4,0) and (2,2) give a start of (0,1), an end of (4,1) and a width of 2.
    /// </summary>
    public bool createSystemDsgnMaskingByCnctrBB ( List<XYZ> connectorLocations )
    {
      // The chained assignment sets both maxY and maskingWidth to 0.
      double maskingWidth, maxY = maskingWidth = 0.0, minY = 0.0, minX = 0.0, maxX = 0.0;
      if (connectorLocations.Count >= 3 && !CSupport.isInLine(connectorLocations))
      {
        bool flage = false;
        for (int i = 0; i < connectorLocations.Count; i++)
        {
          // The first point seeds all four extremes; the comparisons then widen them.
          if (!flage)
          {
            minX = connectorLocations[i].X;
            maxX = connectorLocations[i].X;
            minY = connectorLocations[i].Y;
            maxY = connectorLocations[i].Y;
            flage = true;
          }

          if (connectorLocations[i].X <= minX)
          {
            minX = connectorLocations[i].X;
          }
          if (connectorLocations[i].X >= maxX)
          {
            maxX = connectorLocations[i].X;
          }
          if (connectorLocations[i].Y <= minY)
          {
            minY = connectorLocations[i].Y;
          }
          if (connectorLocations[i].Y >= maxY)
          {
            maxY = connectorLocations[i].Y;
          }
        }

        maskingWidth = Math.Abs(maxY - minY);
        double middle = minY + (maxY - minY) / 2;
        XYZ startP = new XYZ(minX, middle, 0);
        XYZ endP = new XYZ(maxX, middle, 0);


        createMasking(m_familyDocument, startP, endP, maskingWidth);

        return true;
      }
      else
      {
        return false;
      }

    }


    /// <summary>
    /// Enforces a minimum width of 1 / 304.8. The first transaction stores the width in MaskingW
    /// and adds a temporary length parameter LL1. It copies the template masking and dimension (ids
    /// read from MaskingId and dimLId), translated by startP and rotated by the strip direction
    /// about the Z axis through the origin. The copied dimension is labelled with LL1, LL1 is set
    /// to the start-to-end distance, and the dimension is deleted. The second transaction centres
    /// the region on the segment, sends it to the back and removes LL1.
    /// </summary>
    public bool createMasking ( Autodesk.Revit.DB.Document doc, XYZ startP, XYZ endP, double maskingWidth )
    {
      if (maskingWidth < 1.0 / 304.8)
      {
        maskingWidth = 1.0 / 304.8;
      }


      using (CTransaction transaction = new CTransaction(doc, "Family Document 01"))
      {
        transaction.start();


        Autodesk.Revit.DB.FamilyParameter maskingLengthParam = m_familyDocument.FamilyManager.get_Parameter("MaskingW");
        if (maskingLengthParam != null)
        {
          m_familyDocument.FamilyManager.Set(maskingLengthParam, maskingWidth);
        }
        Autodesk.Revit.DB.FamilyParameter lengthParam = doc.FamilyManager.AddParameter("LL1", BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, true);


        List<ElementId> ElementIdlist = new List<ElementId> { };

        // These parameters hold element ids as integers for the current family type; the two
        // template elements they name are the ones copied.
        int MaskingId = (int)doc.FamilyManager.CurrentType.AsInteger(doc.FamilyManager.get_Parameter("MaskingId"));
        int dimID = (int)doc.FamilyManager.CurrentType.AsInteger(doc.FamilyManager.get_Parameter("dimLId"));

        ElementIdlist.Add(new ElementId(MaskingId));
        ElementIdlist.Add(new ElementId(dimID));

        XYZ referPoint = startP;
        // AngleTo only returns 0 to pi, so a downward direction is reflected. (0,-1) gives pi/2,
        // which becomes 3*pi/2.
        double angle = endP.Subtract(startP).AngleTo(XYZ.BasisX);
        if (endP.Y < startP.Y)
        {
          angle = 2 * Math.PI - angle;
        }
        double deAngle = angle * 180 / Math.PI;
        // Angles within 0.1 degree of 0, 90 or 180 are snapped exactly. This keeps the rotation
        // and the boundary direction test below free of tiny drift. A direction with a negative
        // Y is measured counter-clockwise, giving an angle between pi and 2 pi.
        if (deAngle < 0.1 || Math.Abs(deAngle - 360) < 0.1)
        {
          angle = 0;
        }
        else if (Math.Abs(deAngle - 90) < 0.1)
        {
          angle = Math.PI / 2;
        }
        else if (Math.Abs(deAngle - 180) < 0.1)
        {
          angle = Math.PI;
        }
        // referPoint acts as the translation vector, so the copies are offset by startP.
        ICollection<ElementId> newEleIds = ElementTransformUtils.CopyElements(doc, ElementIdlist, referPoint);

        if (angle != 0)
        {
          ElementTransformUtils.RotateElements(doc, newEleIds, Line.CreateUnbound(XYZ.Zero, XYZ.BasisZ), angle);
        }

        Autodesk.Revit.DB.Dimension dim = null;
        Autodesk.Revit.DB.Element filledR = null;
        foreach (Autodesk.Revit.DB.ElementId newEleId in newEleIds)
        {
          Element tempE = doc.GetElement(newEleId);
          // Exact type comparison is used. Every copy that is not exactly a Dimension becomes
          // filledR, and the last such copy wins.
          if (tempE.GetType() == typeof(Autodesk.Revit.DB.Dimension))
          {
            dim = tempE as Autodesk.Revit.DB.Dimension;
            if (dim != null)
            {
              dim.FamilyLabel = lengthParam;
            }
          }
          else
          {
            filledR = tempE;
          }
        }

        // A very short segment is raised to this floor before being written to LL1.
        double length = startP.DistanceTo(endP);
        if (length < 0.00328084)
        {
          length = 0.00328084;
        }
        doc.FamilyManager.Set(lengthParam, length);
        doc.Delete(dim.Id);

        // The region's boundary is read in the next transaction, after this commit has applied the
        // new LL1 length.
        transaction.commit();

        using (CTransaction t = new CTransaction(doc, "Family Document 02"))
        {
          t.start();
          /*select filled region boundary line*/
          XYZ checkDir = new XYZ(Math.Cos(angle), Math.Sin(angle), 0);
          Autodesk.Revit.DB.Curve firstL = null, secondL = null;
          XYZ leftDir = null;
          XYZ rightDir = null;
          XYZ leftMid, rightMid;
          Autodesk.Revit.DB.FilledRegion filled = filledR as Autodesk.Revit.DB.FilledRegion;
          IList<CurveLoop> curveRegion = filled.GetBoundaries();
          using (IEnumerator<CurveLoop> loopIter = curveRegion.GetEnumerator())
          {
            if (loopIter.MoveNext())
            {
              CurveLoop loop = loopIter.Current;
              Autodesk.Revit.DB.CurveLoopIterator iter = loop.GetCurveLoopIterator();
              while (iter.MoveNext())
              {
                Autodesk.Revit.DB.Curve testCurve = iter.Current;
                XYZ startPoint = testCurve.GetEndPoint(0);
                XYZ endPoint = testCurve.GetEndPoint(1);

                if (endPoint.Subtract(startPoint).CrossProduct(checkDir).IsZeroLength())
                {
                  continue;
                }

                if (firstL == null)
                {
                  firstL = testCurve;
                }
                else
                {
                  secondL = testCurve;
                }
              }
            }
          }

          leftMid = firstL.Evaluate(0.5, true);
          rightMid = secondL.Evaluate(0.5, true);

          // Example: edge midpoints (0,0) and (2,0) give a middle of (1,0). A segment from (5,5)
          // to (7,5) has its middle at (6,5), so the region moves by (5,5).
          XYZ middle = leftMid.Add(rightMid.Subtract(leftMid).Divide(2.0));
          XYZ oriMid = startP.Add(endP.Subtract(startP).Divide(2.0));
          XYZ moveMiddle = oriMid.Subtract(middle);
          ElementTransformUtils.MoveElement(doc, filledR.Id, moveMiddle);
          DetailElementOrderUtils.SendToBack(doc, getView(), filledR.Id);

          // LL1 is added on every call, so it is removed here before the next call adds it again.
          doc.FamilyManager.RemoveParameter(lengthParam);

          t.commit();
          return true;
        }

      }


    }


    /// <summary>
    /// Deletes the template masking element whose id MaskingId holds, then removes the MaskingL,
    /// MaskingW, MaskingId and dimLId parameters wherever they exist. Always returns true.
    /// </summary>
    public bool removeTemplateMasking ()
    {
      using (CTransaction t = new CTransaction(m_familyDocument, "Delete template elements"))
      {
        t.start();

        Autodesk.Revit.DB.FamilyParameter oldIdParam = m_familyDocument.FamilyManager.get_Parameter("MaskingId");
        if (oldIdParam != null)
        {
          // The id must be read before MaskingId itself is removed further down.
          int oldId = (int)m_familyDocument.FamilyManager.CurrentType.AsInteger(oldIdParam);
          Autodesk.Revit.DB.ElementId oldEId = new ElementId(oldId);
          if (oldEId != Autodesk.Revit.DB.ElementId.InvalidElementId)
          {
            m_familyDocument.Delete(new ElementId(oldId));
          }
        }

        Autodesk.Revit.DB.FamilyParameter lenParam = m_familyDocument.FamilyManager.get_Parameter("MaskingL");
        if (lenParam != null)
        {
          m_familyDocument.FamilyManager.RemoveParameter(lenParam);
        }

        Autodesk.Revit.DB.FamilyParameter widthParam = m_familyDocument.FamilyManager.get_Parameter("MaskingW");
        if (widthParam != null)
        {
          m_familyDocument.FamilyManager.RemoveParameter(widthParam);
        }

        Autodesk.Revit.DB.FamilyParameter idParam = m_familyDocument.FamilyManager.get_Parameter("MaskingId");
        if (idParam != null)
        {
          m_familyDocument.FamilyManager.RemoveParameter(idParam);
        }

        Autodesk.Revit.DB.FamilyParameter dimParam = m_familyDocument.FamilyManager.get_Parameter("dimLId");
        if (dimParam != null)
        {
          m_familyDocument.FamilyManager.RemoveParameter(dimParam);
        }

        t.commit();

        return true;
      }

    }


    /// <summary>
    /// Removes the label and note bookkeeping parameters by name and deletes every element id the
    /// label settings report. An ArgumentException on one element is recorded and the loop goes on
    /// with the rest. The transaction starts before settings.init, and an init failure returns
    /// false without committing.
    /// </summary>
    public bool removeAndPurge ()
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 03"))
      {
        CreateS = t;
        t.start();

        // create the settings
        CLabelSettings settings = new CLabelSettings();
        if (!settings.init(m_familyDocument))
        {
          StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
          return false;
        }

        List<string> parameterNames = new List<string> { };
        // Only parameters whose names appear in this list are removed; all other family parameters
        // stay.
        parameterNames.Add("LabelIDs_Text");
        parameterNames.Add("LabelIDs_Length");

        parameterNames.Add("Text_NoteIDs");
        parameterNames.Add("SketchPlaneIDs");
        parameterNames.Add("SketchPlaneIDsNote");
        foreach (Autodesk.Revit.DB.FamilyParameter param in m_familyDocument.FamilyManager.Parameters)
        {
          if (parameterNames.Contains(param.Definition.Name))
          {
            m_familyDocument.FamilyManager.RemoveParameter(param);
          }
        }

        // delete all the annotation symbol instances
        foreach (ElementId elemId in settings.getAllElementIds())
        {
          try
          {
            m_familyDocument.Delete(elemId);
          }
          catch (Autodesk.Revit.Exceptions.ArgumentException e)
          {
            m_errorInfo = e.Message;
            m_errCount++;
          }
        }

        bool flag = t.commit();

        return flag;
      }
    }

    /// <summary>
    /// Renames the owner family only when a name is given. The same document is returned either
    /// way, and the commit result is not checked.
    /// </summary>
    public Document setSymbolName ( string syName )
    {
      CTransaction CreateS = null;

      using (CTransaction t = new CTransaction(m_familyDocument, "Family Document 04"))
      {
        CreateS = t;
        if (syName != null)
        {
          t.start();

          m_familyDocument.OwnerFamily.Name = syName;

          t.commit();
          return m_familyDocument;
        }
        else
        {
          return m_familyDocument;
        }
      }
    }

    /// <summary>
    /// Collects the outline curves of the family's drawn content, using a category filter of one
    /// raw category id, detail components and lines. For elements with category id -2002000 or
    /// -2000190, the boundaries of filled regions that are not masking are added. For category id
    /// -2000051, the geometry curve of each detail curve is added. Elements in other categories add
    /// nothing.
    /// </summary>
    public List<Autodesk.Revit.DB.Curve> geometryAsCurves ()
    {

      /*get detial line*/
      var types = new List<ElementCategoryFilter>();
      types.Add(new ElementCategoryFilter(new ElementId(-2000190)));
      types.Add(new ElementCategoryFilter(BuiltInCategory.OST_DetailComponents));
      types.Add(new ElementCategoryFilter(BuiltInCategory.OST_Lines));
      var nndMaskingsFilter = new LogicalOrFilter(new LogicalOrFilter(types[0], types[1]), types[2]);


      FilledRegion filled;
      DetailCurve dCurve;
      IList<CurveLoop> curLoop;

      FilteredElementCollector coll = new FilteredElementCollector(m_familyDocument);

      /*return the boundary curves*/
      List<Autodesk.Revit.DB.Curve> curveList = new List<Autodesk.Revit.DB.Curve> { };

      foreach (Element e in coll.WherePasses(nndMaskingsFilter))
      {
        if (e.Category.Id.IntegerValue == -2002000 || e.Category.Id.IntegerValue == -2000190)
        {
          filled = e as FilledRegion;
          // Masking regions are excluded, so existing masks do not count toward the outline used
          // to size new ones.
          if (filled != null && !filled.IsMasking)
          {
            curLoop = filled.GetBoundaries();
            foreach (CurveLoop curL in curLoop)
            {
              Autodesk.Revit.DB.CurveLoopIterator iter = curL.GetCurveLoopIterator();
              while (iter.MoveNext())
              {
                curveList.Add(iter.Current);
              }
            }
          }
        }
        else if (e.Category.Id.IntegerValue == -2000051)
        {
          dCurve = e as DetailCurve;
          if (dCurve != null)
          {
            curveList.Add(dCurve.GeometryCurve);
          }
        }
      }
      return curveList;
    }

    /// <summary>
    /// Chooses the view for new annotation. For category id -2002000 it takes the first view
    /// element found under the name "Ref. Level". For -2000150 it takes the first sheet instance.
    /// Any other category, or no match, returns null, which makes the curve and region methods roll
    /// back.
    /// </summary>
    private View getView ()
    {
      View annoView;

      List<Element> views = null;

      if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == -2002000)
      {
        /*get level */
        views = CElementIter.findElements(m_familyDocument, BuiltInCategory.OST_Views, "Ref. Level");
        if (views.Count > 0)
        {
          annoView = (Autodesk.Revit.DB.View)views[0];
        }
        else
        {
          annoView = null;
        }


      }

      else if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == -2000150)
      {
        /*get level */
        views = CElementIter.findElementInstances(m_familyDocument, BuiltInCategory.OST_Sheets);
        if (views.Count > 0)
        {
          annoView = (Autodesk.Revit.DB.View)views[0];
        }
        else
        {
          annoView = null;
        }
      }

      else
      {
        annoView = null;
      }

      return annoView;
    }

  };// end of CAnnotation2D

}
