/*
 * Maps numeric category codes to Revit BuiltInCategory values and offers a shorter addParamsToRfa
 * overload. The overload forwards every argument to the seven-argument overload, including the
 * errors reference, and appends false, so any errors written there come back to the caller.
 * getCategory covers duct codes 100–104, pipe codes 200–203, and the codes 220, 240 and 260. Codes
 * from 301 upward go through an offset switch, and every other code yields INVALID.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyDocumentManger
    {
     
		/// <summary>
		/// Returns whatever document the seven-argument overload returns; familyDoc and builtInCate
		/// pass through unchanged.
		/// </summary>
		public static global::Autodesk.Revit.DB.Document addParamsToRfa(global::Autodesk.Revit.DB.Document familyDoc, global::Autodesk.Revit.DB.BuiltInCategory builtInCate, int partTypeId, int hostType, int geomType, ref string errors)
		{
			return global::Welvidor.RevitCommonUtils.CFamilyDocumentManger.addParamsToRfa(familyDoc, builtInCate, partTypeId, hostType, geomType, ref errors, false);
		}
		
       /// <summary>
       /// Private and instance-level, so only members of this partial class can call it. Codes are
       /// exact values, not ranges, so 105 or 204 fall to INVALID.
       /// </summary>
       private global::Autodesk.Revit.DB.BuiltInCategory getCategory(int rvtCategory)
	   {
	        // -1 has its own case, but it gives the same INVALID that the default branch would
	        // give.
	        switch (rvtCategory)
     	{
     	    case -1:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.INVALID;
     	    case 100:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves;
     	    case 101:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_FlexDuctCurves;
     	    case 102:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_DuctFitting;
     	    case 103:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_DuctAccessory;
     	    case 104:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_DuctTerminal;
     	    case 200:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves;
     	    case 201:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_FlexPipeCurves;
     	    case 202:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_PipeFitting;
     	    case 203:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory;
     	    case 220:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_MechanicalEquipment;
     	    case 240:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures;
     	    case 260:
     	        return global::Autodesk.Revit.DB.BuiltInCategory.OST_Sprinklers;
     	    default:
     	        // Subtracting 301 turns the 301-based codes into small offsets. 301–306 map to
     	        // communication, data, fire alarm, nurse call, security and telephone devices;
     	        // 351–354 map to electrical equipment, electrical fixtures, lighting devices and
     	        // lighting fixtures; 380–384 map to cable tray, cable tray fitting, conduit,
     	        // conduit fitting and wire; 400 maps to generic model. Example: 383 − 301 = 82,
     	        // which gives OST_ConduitFitting.
     	        switch (rvtCategory - 301)
     	        {
     	            case 0:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_CommunicationDevices;
     	            case 1:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_DataDevices;
     	            case 2:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_FireAlarmDevices;
     	            case 3:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_NurseCallDevices;
     	            case 4:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_SecurityDevices;
     	            case 5:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_TelephoneDevices;
     	            case 50:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_ElectricalEquipment;
     	            case 51:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_ElectricalFixtures;
     	            case 52:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_LightingDevices;
     	            case 53:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_LightingFixtures;
     	            case 79:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_CableTray;
     	            case 80:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_CableTrayFitting;
     	            case 81:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_Conduit;
     	            case 82:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_ConduitFitting;
     	            case 83:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_Wire;
     	            case 99:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.OST_GenericModel;
     	            
     	            // Codes below 301 that missed the outer cases give a negative offset and land
     	            // here, as do gaps such as 307 (offset 6) or 355 (offset 54).
     	            default:
     	                return global::Autodesk.Revit.DB.BuiltInCategory.INVALID;
     	        }
     	}
    
	   }
    }
}
