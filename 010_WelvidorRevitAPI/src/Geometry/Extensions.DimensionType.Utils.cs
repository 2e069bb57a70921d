using Autodesk.Revit.DB;
using  Welvidor.RevitAPI.Element;

namespace Welvidor.RevitAPI.Geometry
{
   public static class DimensionTypeUtils
   {
      /// <summary>
      /// Reuses an existing type of the given style and name, creating one only when none is found.
      /// </summary>
      public static DimensionType GetOrCreateDimensionType(Document doc, DimensionStyleType style, string typeName, string arrowTypeName) {
         var dt = doc.DimensionType(style, typeName);
         if(dt == null)
            dt = CreateDimensionType( doc, style, typeName, arrowTypeName );
         return dt;
      }

      /// <summary>
      /// Создает тип размера, дублируя существующий тип заданного стиля,
      /// назначает ему тип стрелки и стандартные значения параметров.
      /// </summary>
      /// <param name="doc">Документ</param>
      /// <param name="dstyle">Стиль типа размера</param>
      /// <param name="typeName">Имя создаваемого типа</param>
      /// <param name="arrowTypeName">Имя типа стрелки</param>
      /// <returns>Созданный тип размера</returns>
      public static DimensionType CreateDimensionType(Document doc, DimensionStyleType dstyle, string typeName, string arrowTypeName)
      {
         // A type of the requested style must already exist to duplicate; otherwise null is
         // returned.
         var dimType = doc.DimensionType( dstyle );
         if( dimType != null ) {
            var dt = dimType.Duplicate( typeName ) as DimensionType;
            // The arrow is assigned before the parameter defaults, which read the arrow type from
            // this parameter.
            dt.InitArrowForDimensionType( arrowTypeName );
            dt.InitParameterValues();

            return dt;
         }
         return null;
      }

      /// <summary>
      /// Назначает типу размера тип стрелки с заданным именем.
      /// Если такого типа стрелки нет, он создается дублированием стандартного.
      /// </summary>
      /// <param name="dimensionType">Тип размера</param>
      /// <param name="arrowTypeName">Имя типа стрелки</param>
      private static void InitArrowForDimensionType(this DimensionType dimensionType, string arrowTypeName) {
         var param = dimensionType.get_Parameter( BuiltInParameter.SPOT_SLOPE_SYMBOL );

         if( param != null && !param.IsReadOnly ) {
            // An arrow type with the given name is reused; only when missing is the default
            // duplicated under that name.
            var arrowType = dimensionType.Document.ArrowType( arrowTypeName );
            if( arrowType == null ) {
               var defautArrowType = dimensionType.Document.ArrowType();
               if( defautArrowType != null ) {

                  arrowType = defautArrowType.Duplicate( arrowTypeName );
               }
            }


            // If no default arrow type exists either, the dimension type keeps its current arrow.
            if( arrowType != null ) {
               param.Set( arrowType.Id );
            }
         }
      }
   }
}
