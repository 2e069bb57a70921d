/*
 * Queues text-note descriptions and turns them into TextNote elements inside family documents,
 * then wires each created note to a per-note Yes/No visibility parameter. Instance methods convert
 * millimetre positions and heights to feet and add TextNoteCreationData to a list that the object
 * holds. The static create methods take such a list with a view, pick or make a text type sized
 * for each note, and create the notes. The update methods open each label instance's family (one
 * or two nesting levels deep), rebuild its notes through createSmartTextNotes, then reload the
 * edited families back up to the project document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;
using Welvidor.RevitCommonUtils;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System.Runtime.InteropServices;

namespace Welvidor.SymbolUtils.Geometry
{
  //注釈シンボル（ラベル）を作りだすクラス
  class CText2D
  {
    Document m_familyDocument;

    /// <summary>
    /// Notes queued by the newTextNote overloads, in call order; the static create methods take a
    /// list like this as input.
    /// </summary>
    List<TextNoteCreationData> m_textNoteList;
    List<ModelTextCreationData> m_modelTextList;
    
    //コンストラクタ
    public CText2D()
    {
      // Only the text-note list is created here; every newTextNote call appends to it.
      m_textNoteList = new List<TextNoteCreationData>();
    }

    public List<TextNoteCreationData> textNoteDataList
    {
      get {
        // prop is the field itself rather than a copy, so a caller that adds to or clears the
        // returned list changes the queued notes.
        List<TextNoteCreationData> prop = m_textNoteList;
        return prop;
      }
    }

    //create TextNoteCreationData object for input arguments
    //New TextNote Method
    [return: MarshalAs(UnmanagedType.U1)]
    public bool newTextNote(string text,
        double height,
        XYZ position,
        XYZ directionX, 
        XYZ directionY,
        textAlignmentFlag textAlignFlag)
    {
      // Returns false and queues nothing when text, position or either direction is null;
      // otherwise it queues one note and returns true. Inputs are in millimetres and are converted
      // to feet only when the creation data is built.
      bool retB = false;

      CUnit unit = null;

      double shiftX = 0;
      double shiftZ = 0;
      // The stored height is 90% of the requested one; for height 10 the note uses 9 mm, and all
      // vertical shifts below are multiples of that 9.
      double realHeight = 0.9 * height;
      HorizontalTextAlignment horizontalAlign;

      TextNoteCreationData tNData = null;
      XYZ originPosition = null;

      unit = new CUnit();

      if (text != null && position != null && directionX != null && directionY != null)
      {
        //横位置の取り方

        switch (textAlignFlag)
        {
          case textAlignmentFlag.LEFTBOTTOM:
          case textAlignmentFlag.LEFTMIDDLE:
          case textAlignmentFlag.LEFTTOP:
          case textAlignmentFlag.LEFTAUTO:
            horizontalAlign = HorizontalTextAlignment.Left;
            break;
          case textAlignmentFlag.CENTERBOTTOM:
          case textAlignmentFlag.CENTERMIDDLE:
          case textAlignmentFlag.CENTERTOP:
          case textAlignmentFlag.CENTERAUTO:
          case textAlignmentFlag.DEFAULT_ALIGNMENT:
            shiftX = 0.0;
            horizontalAlign = HorizontalTextAlignment.Center;
            break;
          case textAlignmentFlag.RIGHTBOTTOM:
          case textAlignmentFlag.RIGHTMIDDLE:
          case textAlignmentFlag.RIGHTTOP:
          case textAlignmentFlag.RIGHTAUTO:
            horizontalAlign = HorizontalTextAlignment.Right;
            break;
          default :
            horizontalAlign = HorizontalTextAlignment.Center;
            shiftX = 0.0;
            break;
        }


        //縦位置の取り方

        //計算位置の縦シフト量
        switch (textAlignFlag)
        {
          case textAlignmentFlag.LEFTBOTTOM:
          case textAlignmentFlag.CENTERBOTTOM:
          case textAlignmentFlag.RIGHTBOTTOM:
            shiftZ = 1.25 * realHeight;
            break;
          case textAlignmentFlag.LEFTMIDDLE:
          case textAlignmentFlag.CENTERMIDDLE:
          case textAlignmentFlag.RIGHTMIDDLE:
            shiftZ = 1.50 * realHeight;
            break;
          case textAlignmentFlag.LEFTTOP:
          case textAlignmentFlag.CENTERTOP:
          case textAlignmentFlag.RIGHTTOP:
          case textAlignmentFlag.DEFAULT_ALIGNMENT:
            shiftZ = 0.75 * realHeight;
            break;
          case textAlignmentFlag.LEFTAUTO:
          case textAlignmentFlag.CENTERAUTO:
          case textAlignmentFlag.RIGHTAUTO:
            shiftZ = 0.25 * realHeight;
            break;
          default :
            shiftZ = 0.25 * realHeight;
            break;
        }

        // The origin is position plus directionX times shiftX plus directionY times shiftZ, e.g.
        // position (0,0,0), directionY (0,1,0), MIDDLE with height 10 gives (0,13.5,0).
        originPosition =
            position.Add(directionX.Multiply(shiftX));

        originPosition = 
            originPosition.Add(directionY.Multiply(shiftZ));

        // The position and the height go from millimetres to feet; the direction vectors are
        // passed on as they are.
        tNData = new TextNoteCreationData(
            CUnit.mmTofeetXYZ(originPosition),
            directionX,
            directionY,
            CUnit.mmTofeet(realHeight),
            horizontalAlign,
            text);

        if (tNData != null)
        {
          m_textNoteList.Add(tNData);
          retB = true;
        }
        else
        {
          retB = false;
        }
      }
      else
      {
        retB = false;
      }
      return retB;
     }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool newTextNote(string text,
        double height,
        XYZ position,
        XYZ directionX, 
        XYZ directionY)
    {
      // Simpler overload with centred text at full height. It moves the point 4/5 of the height
      // along world Y, ignoring directionY, so height 10 at (5,5,0) puts the origin at (5,13,0)
      // before the feet conversion.
      bool retB = false;
      TextNoteCreationData tNData = null;
      CUnit unit = null;

      unit = new CUnit();

      if (text != null && position != null && directionX != null && directionY != null)
      {
        tNData = new TextNoteCreationData(
            CUnit.mmTofeetXYZ(new XYZ(position.X, position.Y +  4 * height/5, position.Z)),
            directionX,
            directionY,
            CUnit.mmTofeet(height),
            HorizontalTextAlignment.Center,
            text);

        if (tNData != null)
        {
          m_textNoteList.Add(tNData);
          retB = true;
        }
        else
        {
          retB = false;
        }
      }
      else
      {
        retB = false;
      }
      return retB;
     }

    //2D Text作成
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool createTextNotes(
      Document familyDocument,
      List<TextNoteCreationData> textNoteDataList,
      Autodesk.Revit.DB.View view)
    {
      // Returns false on a null view, document or list, an empty list, or a document without a
      // default text-note type. Otherwise it returns true once the loop ends, whatever
      // TextNote.Create yielded for each note.
      TextNoteType textNoteType = null;
      bool retB = false;

        if (null == view)
        {
          return false;
        }

        if (null == familyDocument)
        {
          return false;
        }

        if (null == textNoteDataList)
        {
          return false;
        }

        if (textNoteDataList.Count < 1)
        {
          return false;
        }

        ElementId TextNoteTypeId = familyDocument.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);

        if (TextNoteTypeId != ElementId.InvalidElementId)
        {
          Element element = familyDocument.GetElement(TextNoteTypeId);
          if (element != null)
          {
            textNoteType = (TextNoteType)element;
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


        // Counts the notes handled so far; only the first note renames the default type, and later
        // notes reuse or duplicate a type by name.
        short NoteSerial = 1;

        if (textNoteDataList.Count > 0 && null != view)
        {
          foreach (TextNoteCreationData currentNote in textNoteDataList)
          {
            TextNoteOptions textNoteOption = null;

            //調査2013/03/02新規Note毎に次のnoteのサイズ文字を設定する
            if (null != textNoteType)
            {
                   // textSize is in feet, and times 304.8 it gives millimetres rounded to one
                   // decimal, e.g. 0.0082 ft becomes 2.49936 and rounds to 2.5, giving the type
                   // name "standard - 2.5 mm".
                   double roundValue =  System.Math.Round(currentNote.textSize * 304.8, 1);

              if (NoteSerial == 1) {
               (textNoteType as ElementType).Name = "standard - " +System.Convert.ToString(roundValue)  + " mm";
		} else {

               string NAME =  "standard - " +System.Convert.ToString(roundValue)  + " mm";

               // If an earlier note had the same size, its type (possibly the renamed default) is
               // found by name and shared; otherwise the current type is duplicated under the new
               // name, so sizes never overwrite each other's type.
               List<ElementType> TextNoteTypeList = 
Welvidor.RevitAPI.Element.ElementIter.ElementTypes(
	                  familyDocument,typeof(Autodesk.Revit.DB.TextElementType),NAME);

             if(TextNoteTypeList.Count>0) {
                textNoteType =  (TextNoteType)TextNoteTypeList[0];
	     } else {
                textNoteType = (TextNoteType)((ElementType)textNoteType).Duplicate(NAME);
	     }
		}
               // Size, box and tab settings are written to the type, so every note that shares the
               // type shows them.
               textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(currentNote.textSize);
               textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(1);//Box Visible
               textNoteType.get_Parameter(BuiltInParameter.TEXT_TAB_SIZE).Set(0.0);//tab0mm
               textNoteOption = new TextNoteOptions();
               textNoteOption.TypeId = textNoteType.Id;

               textNoteOption.HorizontalAlignment = currentNote.textAlign;
               // The rotation is the angle from world X to the note's base vector about Z, e.g. a
               // base vector (0,1,0) gives π/2.
               double rotateAngle = XYZ.BasisX.AngleOnPlaneTo(currentNote.baseVec,XYZ.BasisZ);
               textNoteOption.Rotation= rotateAngle;

              NoteSerial++;
            }

            // The width grows with the character count: 3 characters at 0.01 ft give 0.033 ft.
            double objectWidth =  currentNote.text.Length *currentNote.textSize * 1.1;

            TextNote newTNote = TextNote.Create(familyDocument,
                view.Id, 
                currentNote.origin, 
                currentNote.text, 
                textNoteOption);

            if (newTNote != null)
            {
              newTNote.get_Parameter(BuiltInParameter.ELEM_PARTITION_PARAM).Set(0);
              retB = true;
              newTNote.Width = objectWidth;
            }
          }
        }
        retB = true;
      return retB;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool createSmartTextNotes(
        Document twoDSymbolDocument,
         Document nestedFamilyDocumentForText,
         List<TextNoteCreationData> textNoteDataList,
        Autodesk.Revit.DB.View view,
        ref List<string> isVisibleParamList,
        [MarshalAs(UnmanagedType.U1)] bool isVibleParamIsInstance)
    {
      // Works only when the nested document's family category is text notes; otherwise it starts
      // no transaction and returns false. Invalid input raises ArgumentException after tracing,
      // which updateSmartTextSymbol catches. The return value is true only if every note and its
      // visibility parameter were created.
      CTransaction transaction01 = null;
      bool status = true;
      TextNoteType textNoteType = null;
      bool retB = false;


      using (transaction01 = new CTransaction(nestedFamilyDocumentForText, "Family Document 03"))
      {
          // Replaces whatever list the caller passed, so on return it holds only the parameter
          // names made in this call, in note order.
          isVisibleParamList = new List<string>();
          retB = true;
          if (nestedFamilyDocumentForText.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_TextNotes)
          {
            transaction01.start();

            textNoteType = null;


            if (null == view)
            {
              StaticUtils.traceError(nestedFamilyDocumentForText.Application, "CText2D::createSmartTextNotes/input view is null\n");
              throw new System.ArgumentException("input view is null");
            }

            if (null == nestedFamilyDocumentForText)
            {
              StaticUtils.traceError(nestedFamilyDocumentForText.Application, "CText2D::createSmartTextNotes/input familyDocument is null\n");
              throw new System.ArgumentException("input familyDocument is null");
            }

            if (null == textNoteDataList)
            {
              StaticUtils.traceError(nestedFamilyDocumentForText.Application, "CText2D::createSmartTextNotes/input textNoteDataList is null\n");
              throw new System.ArgumentException("input textNoteDataList is null");
            }

            if (textNoteDataList.Count < 1)
            {
              StaticUtils.traceError(nestedFamilyDocumentForText.Application, "CText2D::createSmartTextNotes/input textNoteDataList is empty\n");
              throw new System.ArgumentException("input textNoteDataList is empty");
            }

            //Documentから内在のVariableTypeを取得
            ElementId TextNoteTypeId = nestedFamilyDocumentForText.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);

            if (TextNoteTypeId != ElementId.InvalidElementId)
            {
              Element element = nestedFamilyDocumentForText.GetElement(TextNoteTypeId);
              if (element != null)
              {
                textNoteType = (TextNoteType)element;
              }
              else
              {
                StaticUtils.traceError(nestedFamilyDocumentForText.Application, "CText2D::createSmartTextNotes/Does not exist defult TextNoteType in this Document\n");
                throw new System.ArgumentException("Does not exist defult TextNoteType in this Document");
              }
            }
            else
            {
              StaticUtils.traceError(nestedFamilyDocumentForText.Application, "CText2D::createSmartTextNotes/Does not exist defult TextNoteType in this Document\n");
              throw new System.ArgumentException("Does not exist defult TextNoteType in this Document");
            }

            // Type naming and reuse follow the same scheme as in createTextNotes, keyed on the
            // note size in millimetres.
            short NoteSerial = 1;
            bool hasIsVisibleParam = false;

            foreach (TextNoteCreationData currentNote in textNoteDataList)
            {
              TextNoteOptions textNoteOption = null;

              //調査2013/03/02新規Note毎に次のnoteのサイズ文字を設定する
              if (null != textNoteType)
              {

                double roundValue = System.Math.Round(currentNote.textSize * 304.8, 1);

                if (NoteSerial == 1) {
                  (textNoteType as ElementType).Name = "standard - " + System.Convert.ToString(roundValue) + " mm";
                } else {

                  string NAME = "standard - " + System.Convert.ToString(roundValue) + " mm";

                  List<ElementType> TextNoteTypeList = Welvidor.RevitAPI.Element.ElementIter.ElementTypes(nestedFamilyDocumentForText, typeof(Autodesk.Revit.DB.TextElementType), NAME);

                  if (TextNoteTypeList.Count > 0) {
                    textNoteType = (TextNoteType)TextNoteTypeList[0];
                  } else {
                    textNoteType = (TextNoteType)((ElementType)textNoteType).Duplicate(NAME);
                  }
                }
                textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(currentNote.textSize);
                textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(1);//Box Visible
                textNoteType.get_Parameter(BuiltInParameter.TEXT_TAB_SIZE).Set(0.0);//tab0mm
                // The font and width scale depend on the outer symbol document's category: room
                // and space tags get one font at scale 1.0, every other category another font at
                // scale 1.161.
                if (twoDSymbolDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_SpaceTags && twoDSymbolDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_RoomTags) {
                  textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Consolas");
                  textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1.161);
                } else {
                  textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Arial Narrow");
                  textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1.0);
                }
                textNoteOption = new TextNoteOptions();
                textNoteOption.TypeId = textNoteType.Id;

                textNoteOption.HorizontalAlignment = currentNote.textAlign;
                double rotateAngle = XYZ.BasisX.AngleOnPlaneTo(currentNote.baseVec, XYZ.BasisZ);
                textNoteOption.Rotation = rotateAngle;

                NoteSerial++;
              }

              // The width uses the same 1.1 times size times character count rule as
              // createTextNotes.
              double objectWidth = 1.1 * currentNote.textSize * currentNote.text.Length;

              XYZ fakeXYZForOrigin = currentNote.origin;

              //Note特性の問題で(0,0,0)にTextNteをおくとエラーが起きるので多少余裕横にシフトする」は別の変数を使う
              if (currentNote.origin.Subtract(XYZ.Zero).GetLength() <
                      nestedFamilyDocumentForText.Application.ShortCurveTolerance)
              {
                  // Only origins closer to (0,0,0) than the application's short-curve tolerance
                  // are replaced; the stored note data keeps its original origin.
                  fakeXYZForOrigin = CSupport.calculateOriginBySubtract(currentNote.origin, nestedFamilyDocumentForText.Application);
              }

              TextNote newTNote = TextNote.Create(nestedFamilyDocumentForText,
                  view.Id,
                  fakeXYZForOrigin,
                  currentNote.text,
                  textNoteOption);

              if (newTNote != null)
              { 
                newTNote.get_Parameter(BuiltInParameter.ELEM_PARTITION_PARAM).Set(0);
                // Each note gets a unique name: two notes reading "A" give "IsVisibleA" and
                // "IsVisibleA_1", and a third gives "IsVisibleA_2".
                String labelName = "IsVisible" + currentNote.text;
                int loopIndex = 0;
                while (isVisibleParamList.Contains(labelName))
                {
                  loopIndex += 1;
                  labelName = "IsVisible" + currentNote.text + "_" + loopIndex;
                }
                isVisibleParamList.Add(labelName);

                FamilyParameter tNoteSuppressParam =
                nestedFamilyDocumentForText.FamilyManager.get_Parameter(labelName);

                // A family parameter of that name already in the family is reused; otherwise a
                // Yes/No parameter is added under visibility, as an instance or a type parameter
                // according to isVibleParamIsInstance.
                if(tNoteSuppressParam == null)
                {
                  tNoteSuppressParam =
                nestedFamilyDocumentForText.FamilyManager.AddParameter(
                    labelName,
                BuiltInParameterGroup.PG_VISIBILITY,
                ParameterType.YesNo, isVibleParamIsInstance);
                }
                hasIsVisibleParam = true;

                //横伸ばし
                newTNote.Width = objectWidth;

                if (null != tNoteSuppressParam)
                {
                  Parameter newTNoteSourceParam = newTNote.get_Parameter(BuiltInParameter.TEXT_ALLOW_VERT_EDIT);

                  // Binds the note's TEXT_ALLOW_VERT_EDIT parameter to the family Yes/No parameter
                  // and then sets that family parameter to 0.
                  nestedFamilyDocumentForText.FamilyManager.AssociateElementParameterToFamilyParameter(
                      newTNoteSourceParam, //associative source
                      tNoteSuppressParam);   //dest show parameter

                  nestedFamilyDocumentForText.FamilyManager.Set(
                      tNoteSuppressParam,
                      0);
                  // retB was set true at entry, so status stays true unless a note or its
                  // parameter comes back null.
                  status = status && retB;
                }
                else {
                  status = false;
                }
              }
              else {
                status = false;
              }
            }

            transaction01.commit();
          } else {
                status = false;
            }
            retB = status;
      }
      return retB;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool updateSmartTextSymbol(
        CLabelData lData,
        List<TextNoteCreationData> textNoteDataList,
        Document document)
    {
      // For each label instance id it opens the label's family and then the first nested family
      // instance's family, rebuilds the notes there, and loads both back up. It returns false and
      // stops at the first argument or invalid-operation error, closing the open documents
      // unsaved; ids that are not family instances are skipped.
      foreach (ElementId id in lData.labelElemIds)
      {
        // A fresh list for each label; createSmartTextNotes fills it and the outer family then
        // gets one parameter for each name in it.
        List<string> isVisibleParamList = new List<string>();

        FamilyInstance targetTextInstance =
            document.GetElement(id) as FamilyInstance;

        if (null != targetTextInstance)
        {
          Document readFamDocument = null;

          try
          {
            readFamDocument = document.EditFamily(
                     targetTextInstance.Symbol.Family);

            if (null == readFamDocument)
            {
              continue;
            }

            //ファミリの中からRevit標準のTextを検索する
            List<Element> managedElements01 =
                CElementIter.findElements(readFamDocument, typeof(FamilyInstance));

            //注記はネストしている
            if (managedElements01.Count > 0)
            {
              // Only the first family instance found in the label family is treated as the nested
              // text family.
              FamilyInstance textInstance01 =
                  managedElements01[0] as FamilyInstance;

              Family targetFmly = null;
              FamilySymbol targetFSym = null;

              if (null != textInstance01)
              {
                //ネストしている「Revit標準の文字列のファミリ」の取り出し
                Document TextFamilyDocument =
                    readFamDocument.EditFamily(
                    textInstance01.Symbol.Family);

                if (null == TextFamilyDocument)
                {
                  continue;
                }

                //Textがまだ表示状態だ
                List<Element> managedElements03 =
                    CElementIter.findElementInstances(TextFamilyDocument, BuiltInCategory.OST_TextNotes);

                if (managedElements03.Count > 0)
                {
                  // The first element of the text-note category search is cast to View and used as
                  // the creation view for the notes.
                  Autodesk.Revit.DB.View textNoteCreationView = 
                      (Autodesk.Revit.DB.View)managedElements03[0];

                  if (null != textNoteCreationView)
                  {
                      try
                      {
                          // The false passed here makes the nested visibility parameters type
                          // parameters; the outer family adds its own parameters for them further
                          // down.
                          if (false == createSmartTextNotes(
                                document,
                                TextFamilyDocument,
                                textNoteDataList,
                                textNoteCreationView,
                                    ref isVisibleParamList,
                                false))
                          {
                              continue;
                          }
                      }
                      catch (System.Exception e) when (e is System.ArgumentException || e is Autodesk.Revit.Exceptions.ArgumentException)
                      {
                          StaticUtils.traceError(document.Application, "CText2D::updateSmartTextSymbol/ArgumentException caught in symbol converstion"
                    + "  in Text notes\n" + e.ToString());
                          if (null != TextFamilyDocument)
                          {
                              TextFamilyDocument.Close(false);
                          }
                          TextFamilyDocument = null;

                          if (null != readFamDocument)
                          {
                              readFamDocument.Close(false);
                          }
                          readFamDocument = null;
                          return false;
                      }
                  }
                }
                else
                {
                  //すでにTextが削除されている

                }
                //ネストしたＴｅｘｔファミリドキュメントの保存
                targetFmly = CSupport.loadFamily(
                    ref TextFamilyDocument,
                    readFamDocument);


                if (null == targetFmly)
                {
                  continue;
                }

                List<FamilySymbol>.Enumerator feItor =
                    Welvidor.RevitAPI.Element.FamilyExtension.Symbols(targetFmly).GetEnumerator();

                // The loop keeps overwriting targetFSym, so after it the last non-null symbol of
                // the loaded family is the one whose parameters get linked.
                while (feItor.MoveNext())
                {
                  FamilySymbol fSym =
                      feItor.Current as FamilySymbol;

                  if (null != fSym)
                  {
                    targetFSym = fSym;
                  }
                }//Symbol取り出しのwhile

                using (CTransaction transaction02 = new CTransaction(readFamDocument, "Family Document 03"))
                {
                  transaction02.start();

                  //シグマファミリのattachmentはangleを失う
                  targetFmly.Name = targetFmly.Name;

                  // Each nested parameter name gets a same-named Yes/No instance parameter in the
                  // label family, linked to the nested symbol's parameter and set to 0, so the
                  // label's instance controls each note's visibility.
                  foreach (string pName in isVisibleParamList)
                  {
                    FamilyParameter tNoteSuppressParam =
                                readFamDocument.FamilyManager.get_Parameter(pName);

                    if (tNoteSuppressParam == null)
                    {
                      tNoteSuppressParam =
                                readFamDocument.FamilyManager.AddParameter(pName,
                            BuiltInParameterGroup.PG_VISIBILITY,
                            ParameterType.YesNo, true);
                    }

                    Parameter newTNoteSourceParam = targetFSym.LookupParameter(pName);

                    readFamDocument.FamilyManager.AssociateElementParameterToFamilyParameter(
                        newTNoteSourceParam, //associative source
                        tNoteSuppressParam);   //dest show parameter

                    readFamDocument.FamilyManager.Set(
                        tNoteSuppressParam,
                        0);
                  }

                  transaction02.commit();
                }
              }
            }

            // Loads the edited label family into the project document and renames it to itself in
            // a transaction on that document.
            Family textFamily =
               CSupport.loadFamily(ref readFamDocument, document);

            using (CTransaction transaction02 = new CTransaction(document, "Family Document 03"))
            {
              transaction02.start();
              textFamily.Name = textFamily.Name;

              transaction02.commit();
            }
          }
          catch (Autodesk.Revit.Exceptions.ArgumentException e)
          {
            StaticUtils.traceError(document.Application, "CText2D::updateSmartTextSymbol/ArgumentException caught in symbol converstion"
                  + "  in Text notes\n" + e.ToString());
            if (null != readFamDocument)
            {
              readFamDocument.Close(false);
            }
            readFamDocument = null;
            return false;
          }
          catch (Autodesk.Revit.Exceptions.InvalidOperationException e)
          {
            StaticUtils.traceError(document.Application, "CText2D::updateSmartTextSymbol/InvalidOperationException caught in symbol converstion"
                  + "  in Text notes\n" + e.ToString());
            if (null != readFamDocument)
            {
              readFamDocument.Close(false);
            }
            readFamDocument = null;
            return false;
          }
        }
      }
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool updateNonRotatableSmartLabelSymbol(
       CLabelData lData,
       List<TextNoteCreationData> textNoteDataList,
        Document document)
    {
      // Single-level version for labels whose text notes sit directly in the label family.
      // EditFamily runs outside the try, so exceptions it raises are not caught here. Errors
      // inside the try close the family document unsaved and return false, ending the loop.
      foreach (ElementId id in lData.labelElemIds)
      {
        // It may be null because createSmartTextNotes assigns a new list to it before using it.
        List<string> isVisibleParamList = null;

        FamilyInstance targetTextInstance =
            document.GetElement(id) as FamilyInstance;

        if (null != targetTextInstance)
        {
          Document readFamDocument = null;

          readFamDocument = document.EditFamily(
                   targetTextInstance.Symbol.Family);

          try
          {
            //ファミリの中からRevit標準のTextを検索する
            List<Element> managedElements01 =
                CElementIter.findElementInstances(readFamDocument, BuiltInCategory.OST_TextNotes);

            //注記はネストしている
            if (managedElements01.Count > 0)
            {
              Autodesk.Revit.DB.View textNoteCreationView = (Autodesk.Revit.DB.View)managedElements01[0];


              if (null != textNoteCreationView)
              {
                // The true passed here makes each note's visibility parameter an instance
                // parameter of the label family itself, so no outer linking step follows.
                if (false == createSmartTextNotes(
                      document,
                      readFamDocument,
                      textNoteDataList,
                      textNoteCreationView,
                          ref isVisibleParamList,
                      true))
                {
                  continue;
                }
              }
            }

            Family targetFmly = null;

            //ネストしたＴｅｘｔファミリドキュメントの保存
            targetFmly = CSupport.loadFamily(
                ref readFamDocument, 
                document);


            if (null == targetFmly)
            {
              continue;
            }
            using (CTransaction transaction02 = new CTransaction(document, "Family Document 03"))
            {
              transaction02.start();
              targetFmly.Name = targetFmly.Name;

              transaction02.commit();
            }
          }
          catch (System.Exception e) when (e is System.ArgumentException || e is Autodesk.Revit.Exceptions.ArgumentException)
          {
            StaticUtils.traceError(document.Application, "CText2D::updateSmartTextSymbol/ArgumentException caught in symbol converstion"
                  + "  in Text notes\n" + e.ToString());
            if (null != readFamDocument)
            {
              readFamDocument.Close(false);
            }
            readFamDocument = null;
            return false;
          }
          catch (Autodesk.Revit.Exceptions.InvalidOperationException e)
          {
            StaticUtils.traceError(document.Application, "CText2D::updateSmartTextSymbol/InvalidOperationException caught in symbol converstion"
                  + "  in Text notes\n" + e.ToString());
            if (null != readFamDocument)
            {
              readFamDocument.Close(false);
            }
            readFamDocument = null;
            return false;
          }
        }
      }
      return true;
    }
  }
}
