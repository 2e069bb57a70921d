/*
 * Sets dimension type parameters in Revit. Scale sizes line weight, break length, text and arrow
 * from a scale factor, SetColor writes the line colour, and InitParameterValues resets alignment,
 * font and arrow-related values. Each setter skips a parameter that is missing or read-only rather
 * than failing. The arrow type is reached through the element id held in the SPOT_SLOPE_SYMBOL
 * parameter, and its own parameters are then edited.
 */
using Autodesk.Revit.DB;
using  Welvidor.RevitAPI.Element.ElementCathegory;

namespace Welvidor.RevitAPI.Geometry
{
   public static class DimensionTypeExtensions
   {
      /// <summary>
      /// Each paper size in millimetres is multiplied by scaleSize and divided by 304.8 to get
      /// feet, Revit's internal length unit. For example, scaleSize 100 gives a break length of 300
      /// mm, or 0.984 ft.
      /// </summary>
      public static void Scale( this DimensionType dt, double scaleSize ) {
         var param = dt.get_Parameter( BuiltInParameter.DIM_LINE_WEIGHT );

         if(param != null && !param.IsReadOnly ) {
            param.Set( scaleSize * 0.6 / 304.8 ); // 0.6 mm by default
         }


         param = dt.get_Parameter( BuiltInParameter.DIM_BREAK_LENGTH );

         if( param != null && !param.IsReadOnly ) {
            param.Set( scaleSize * 3.0 / 304.8 );
         }

         param = dt.get_Parameter( BuiltInParameter.DIM_LINE_EXTENSION );
         if(param != null && !param.IsReadOnly ) {
            param.Set( scaleSize * 0 / 304.8 );
         }

         param = dt.get_Parameter( BuiltInParameter.DIM_LEADER_OFFSET );

         if( param != null && !param.IsReadOnly ) {
            param.Set( scaleSize * 0 / 304.8 );
         }

         param = dt.get_Parameter( BuiltInParameter.DIM_TEXT_SIZE );
         if( param != null && !param.IsReadOnly ) {
            // scaleSize is clamped to 0.2530–413.640 before the text size is set, and the clamped
            // value also drives the text offset and arrow size that follow. For example, 500
            // becomes 413.640, giving text of 1447.74 mm.
            if( scaleSize < 0.2530 )
               scaleSize = 0.2530;
            else if( scaleSize > 413.640 )
               scaleSize = 413.640;

            param.Set( scaleSize * 3.5 / 304.8 );
         }

         param = dt.get_Parameter( BuiltInParameter.DIM_TEXT_OFFSET );

         if( param != null && !param.IsReadOnly ) {
            param.Set( scaleSize * 1.5 / 304.8 );
         }

         ScaleArrow( dt, scaleSize );
      }

      public static void SetColor( this DimensionType dimensionType, long colorCode ) {
         var param = dimensionType.get_Parameter( BuiltInParameter.LINE_COLOR );

         if( param != null && !param.IsReadOnly ) {
            // The long colour code is cast to int, so only values within the int range pass
            // through unchanged.
            param.Set( (int)colorCode );
         }
      }

      public static void ScaleArrow( this DimensionType dt, double scaleSize ) {
         var param = dt.get_Parameter( BuiltInParameter.SPOT_SLOPE_SYMBOL );

         if( param != null ) {
            // The null-conditional lookup leaves arrowType null when the id resolves to no
            // element, and the size is then skipped.
            var arrowType = dt.Document.GetElement( param.AsElementId() )?.get_Parameter( BuiltInParameter.SYMBOL_ARROW_SIZE_PARAM );

            if( arrowType != null && !arrowType.IsReadOnly ) {
               arrowType.Set( scaleSize * 7.0 / 304.8 );
            }
         }
      }

      public static void InitParameterValues( this DimensionType dt ) {
         var param = dt.get_Parameter( BuiltInParameter.TEXT_HORIZONTAL_ALIGN );

         if( param != null && !param.IsReadOnly ) {
            param.Set( (int)SymbolTextHorizontalAlignment.Middle );
         }

         param = dt.get_Parameter( BuiltInParameter.DIM_LEADER_ARROWHEAD_ANGLE_PARAM );

         if( param != null && !param.IsReadOnly ) {
            param.Set( 0 );
         }

         param = dt.get_Parameter( BuiltInParameter.TEXT_USE_BIG_FONT ); // Use Widget Symbol in the Family

         if( param != null && !param.IsReadOnly ) {
            param.Set( 0 );
         }

         param = dt.get_Parameter( BuiltInParameter.DIM_LEADER_ARROWHEAD_ANGLE_PARAM ); // Terminator Size -> Height

         if( param != null && !param.IsReadOnly ) {
            param.Set( 1 );
         }

         dt.InitParameterValuesForArrowType();
      }

      public static void InitParameterValuesForArrowType( this DimensionType dt ) {
         var param = dt.get_Parameter( BuiltInParameter.SPOT_SLOPE_SYMBOL );

         if( param == null )
            return;

         // Returns quietly when there is no arrow parameter or it points to no element, leaving
         // the arrow type untouched.
         var arrowType = dt.Document.GetElement( param.AsElementId() );

         if( arrowType == null )
            return;

         param = arrowType.get_Parameter( BuiltInParameter.SYMBOL_NUM_MINOR_TICK_MARKS_PARAM );

         if( param != null && !param.IsReadOnly ) {
            param.Set( 0 ); // Used Tick - No
         }

         param = arrowType.get_Parameter( BuiltInParameter.SYMBOL_NUM_PARTS_PARAM );

         if( param != null && !param.IsReadOnly ) {
            param.Set( 0 ); // Accute Angle - Tick Style
         }

         param = arrowType.get_Parameter( BuiltInParameter.SYMBOL_ARROW_AFL_KIND_PARAM );

         if( param != null && !param.IsReadOnly ) {
            param.Set( 0 ); // End Type - Open Arrowhead
         }
      }
   }
}
