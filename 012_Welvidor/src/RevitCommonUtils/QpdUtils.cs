/*
 * Translates between the identifier schemes used for parts: numeric part class ids, part class
 * names, three-character class codes, ERP family ids and Revit built-in categories, and wraps a
 * list-based data query so it can be called for a single product. Each lookup is a fixed
 * hand-written table with no shared state, so the methods can be called in any order. Unknown
 * input makes the category, name and code lookups throw InvalidOperationException, while
 * partClassIDToCID returns an empty string. getDefaultBuiltInCategory chains a part class id
 * through CPartFamilyData to an ERP family id and then into getBuiltInCategory. A class code can
 * be turned into an id by passing it through partClassCIDToName and then partClassNameToId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class QpdUtils
    {
        /// <summary>
        /// Bridge function for calling the list version of getProductQbData with one product.
        /// Makes fake list of the one product
        /// and calls the list version with it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool getProductQbData(CQbase* qb,
            string ddqFileName,
            CQbProductKey pk,
            short qmodelMaxVersionId,
            ref CQbDataConverter qbData)
        {
            // Builds a one-element list so the list overload can do the work. The caller's qbData
            // goes through by ref, so whatever that overload writes into it is visible to the
            // caller.
            var productKeys = new System.Collections.Generic.List<CQbProductKey>();
            productKeys.Add(pk);
            // The list overload returns an int, and only a result of exactly 1 becomes true. Zero,
            // negative values and any other positive value all become false, so a caller cannot
            // tell those outcomes apart from this bool.
            return getProductQbData(qb,
                ddqFileName,
                productKeys,
                qmodelMaxVersionId,
                ref qbData) == 1;
        }

        /// <summary>
        /// Returns Revit built-in category for given ERP family id
        /// for those ERP families that have direct
        /// mapping to a Revit category. If cannot be mapped,
        /// throws exception.
        /// </summary>
        public static Autodesk.Revit.DB.BuiltInCategory getBuiltInCategory(int categoryId)
        {
            // Only the exact ERP family ids listed below are mapped; neighbouring values in the
            // same hundred, such as 105 or 204, fall to the default and throw. Ducts use 100–104,
            // pipes 200–203, equipment, fixtures and sprinklers 220, 240 and 260, devices 301–306,
            // electrical equipment and fixtures 351–354, cable trays, conduits and wire 380–384,
            // and 400 maps to generic model.
            Autodesk.Revit.DB.BuiltInCategory ret;
            switch (categoryId)
            {
                case 0:
                    // Id 0 does not throw but returns INVALID, so callers must check for that
                    // value as well as catching the exception.
                    ret = Autodesk.Revit.DB.BuiltInCategory.INVALID;
                    break;
                case 100:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves;
                    break;
                case 101:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_FlexDuctCurves;
                    break;
                case 102:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_DuctFitting;
                    break;
                case 103:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_DuctAccessory;
                    break;
                case 104:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_DuctTerminal;
                    break;
                case 200:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves;
                    break;
                case 201:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_FlexPipeCurves;
                    break;
                case 202:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_PipeFitting;
                    break;
                case 203:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory;
                    break;
                case 220:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_MechanicalEquipment;
                    break;
                case 240:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures;
                    break;
                case 260:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_Sprinklers;
                    break;
                case 301:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_CommunicationDevices;
                    break;
                case 302:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_DataDevices;
                    break;
                case 303:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_FireAlarmDevices;
                    break;
                case 304:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_NurseCallDevices;
                    break;
                case 305:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_SecurityDevices;
                    break;
                case 306:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_TelephoneDevices;
                    break;
                case 351:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_ElectricalEquipment;
                    break;
                case 352:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_ElectricalFixtures;
                    break;
                case 353:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_LightingDevices;
                    break;
                case 354:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_LightingFixtures;
                    break;
                case 380:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_CableTray;
                    break;
                case 381:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_CableTrayFitting;
                    break;
                case 382:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_Conduit;
                    break;
                case 383:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_ConduitFitting;
                    break;
                case 384:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_Wire;
                    break;
                case 400:
                    ret = Autodesk.Revit.DB.BuiltInCategory.OST_GenericModel;
                    break;
                default:
                    // Reached for any unlisted id. getDefaultBuiltInCategory lets this exception
                    // propagate, so a part class whose ERP family is missing from the table fails
                    // there as well.
                    throw new InvalidOperationException("Category mapping not found");
            }
            return ret;
        }

        public static Autodesk.Revit.DB.BuiltInCategory getDefaultBuiltInCategory(int partClassId)
        {
            // Casting an int to an enum does not check that the value is defined, so any integer
            // reaches partClassIdToERPFamilyId unchanged. The family id it returns is then cast
            // back to int, because getBuiltInCategory takes a plain int.
            int ERPFamilyId = (int)CPartFamilyData.partClassIdToERPFamilyId((CQpd.partClassId)partClassId);
            var ret = getBuiltInCategory(ERPFamilyId);
            return ret;
        }

        //-------------------------------------------------------------
        public static int partClassNameToId(string partClassName)
        {
            // Each name is tested with ordinary string equality, which is ordinal and
            // case-sensitive. "dsupplytype" therefore does not match "dSupplyType" and throws, and
            // a null name matches no branch and also throws.
            int ret;
            if (partClassName == "dSupplyType")
            {
                // The ids roughly follow the name prefix. Names starting with d get 201–210, names
                // starting with h get 301–330, names starting with w get 302, 309 and 310, names
                // starting with e get 501–510, names starting with t get 601–654, and names
                // starting with s get 351–353. Names without such a prefix are spread across 401,
                // 402, 750, 751 and the 13xx range.
                ret = 201;
            }
            else if (partClassName == "dExtractType")
            {
                ret = 202;
            }
            else if (partClassName == "dOutdoorType")
            {
                ret = 207;
            }
            else if (partClassName == "dExhaustType")
            {
                ret = 208;
            }
            else if (partClassName == "dFireDamperType")
            {
                ret = 204;
            }
            else if (partClassName == "dFlowDamperType")
            {
                ret = 203;
            }
            else if (partClassName == "dOtherComponentType")
            {
                ret = 206;
            }
            else if (partClassName == "dSilencerType")
            {
                ret = 205;
            }
            else if (partClassName == "CoolingBeamType")
            {
                ret = 401;
            }
            else if (partClassName == "dOtherPartType")
            {
                // dOtherPartType (209) and OtherPartType (750) have no case in partClassIDToCID,
                // so their ids turn into an empty code there.
                ret = 209;
            }
            else if (partClassName == "dFanType")
            {
                ret = 210;
            }
            else if (partClassName == "FanCoilUnitType")
            {
                ret = 402;
            }
            else if (partClassName == "hRadiatorType")
            {
                ret = 301;
            }
            else if (partClassName == "hOtherComponentType")
            {
                ret = 307;
            }
            else if (partClassName == "hOtherValveType")
            {
                ret = 306;
            }
            else if (partClassName == "hRadiatorValveType")
            {
                ret = 303;
            }
            else if (partClassName == "hStopValveType")
            {
                ret = 305;
            }
            else if (partClassName == "hZoneValveType")
            {
                ret = 304;
            }
            else if (partClassName == "h3PortValveType")
            {
                ret = 320;
            }
            else if (partClassName == "hOtherDeviceType")
            {
                ret = 308;
            }
            else if (partClassName == "hManifoldType")
            {
                ret = 318;
            }
            else if (partClassName == "hRadiatorCoupling")
            {
                // The 1300–1302 ids sit outside the hundreds bands used by the other names, so
                // code that groups ids by their hundreds will not place them with the other h or w
                // classes.
                ret = 1302;
            }
            else if (partClassName == "hGasDevice")
            {
                ret = 421;
            }
            else if (partClassName == "hGasComponent")
            {
                ret = 422;
            }
            else if (partClassName == "hGasValveType")
            {
                ret = 1300;
            }
            else if (partClassName == "hPumpType")
            {
                ret = 319;
            }
            else if (partClassName == "hSubstationType")
            {
                ret = 317;
            }
            else if (partClassName == "hShuntStationType")
            {
                ret = 330;
            }
            else if (partClassName == "wRadiatorType")
            {
                ret = 302;
            }
            else if (partClassName == "wSprinklerType")
            {
                ret = 310;
            }
            else if (partClassName == "wWaterDeviceType")
            {
                ret = 309;
            }
            else if (partClassName == "WaterMixingValveType")
            {
                ret = 1301;
            }
            else if (partClassName == "eLuminaireType")
            {
                ret = 504;
            }
            else if (partClassName == "eBoxType")
            {
                ret = 501;
            }
            else if (partClassName == "BackBoxType")
            {
                ret = 510;
            }
            else if (partClassName == "eSocketType")
            {
                ret = 502;
            }
            else if (partClassName == "eSwitchType")
            {
                ret = 503;
            }
            else if (partClassName == "eHeaterType")
            {
                ret = 505;
            }
            else if (partClassName == "eEquipmentType")
            {
                ret = 506;
            }
            else if (partClassName == "eOtherType")
            {
                ret = 507;
            }
            else if (partClassName == "eSwitchboardType")
            {
                ret = 508;
            }
            else if (partClassName == "tMainUnitType")
            {
                ret = 601;
            }
            else if (partClassName == "tSubUnitType")
            {
                ret = 602;
            }
            else if (partClassName == "tSocketType")
            {
                ret = 603;
            }
            else if (partClassName == "tTeleDataType")
            {
                ret = 604;
            }
            else if (partClassName == "tAudioVideoType")
            {
                ret = 605;
            }
            else if (partClassName == "tSignalType")
            {
                ret = 606;
            }
            else if (partClassName == "tFireType")
            {
                ret = 607;
            }
            else if (partClassName == "tSecurityType")
            {
                ret = 608;
            }
            else if (partClassName == "tOtherType")
            {
                ret = 609;
            }
            else if (partClassName == "tSubstationType")
            {
                ret = 650;
            }
            else if (partClassName == "tControllerType")
            {
                ret = 651;
            }
            else if (partClassName == "tProbeType")
            {
                ret = 652;
            }
            else if (partClassName == "tActuatorType")
            {
                ret = 653;
            }
            else if (partClassName == "tAutomationType")
            {
                ret = 654;
            }
            else if (partClassName == "sSewerDeviceType")
            {
                ret = 351;
            }
            else if (partClassName == "sOtherSewerDeviceType")
            {
                ret = 353;
            }
            else if (partClassName == "sOtherComponentType")
            {
                ret = 352;
            }
            else if (partClassName == "OtherPartType")
            {
                ret = 750;
            }
            else if (partClassName == "SupportAndHanger")
            {
                ret = 751;
            }
            else
            {
                // Any name not listed, including an empty string, ends here, so callers that may
                // hold arbitrary names must catch InvalidOperationException.
                throw new InvalidOperationException("Part class mapping not found");
            }
            return ret;
        }

        /// <summary>
        /// Marshals the bool as a single byte when it crosses into native code, the same way as the
        /// wrapper at the top of the class.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isBuildingAutomationClass(int partClassId)
        {
            // True only for 650–654, the ids that partClassNameToId gives to tSubstationType
            // through tAutomationType. The other t classes, 601–609, return false, as does any id
            // that no name maps to.
            switch (partClassId)
            {
                case 650:
                case 651:
                case 652:
                case 653:
                case 654:
                    return true;
                default:
                    return false;
            }
        }

        //-----------------------------------------------------------------------
        public static string partClassCIDToName(string partClassCID)
        {
            // Only eleven codes are handled: nine air-side codes, CCB and HXD. Many codes that
            // partClassIDToCID produces, such as "HHR" for 301 or "140" for 501, throw here.
            string ret;
            if (partClassCID == "ASD")
            {
                // Traced round trip for "AFA": it becomes "dFanType", partClassNameToId turns that
                // into 210, and partClassIDToCID(210) gives back "AFA". Each of the eleven codes
                // handled here survives this round trip in the same way.
                ret = "dSupplyType";
            }
            else if (partClassCID == "AED")
            {
                ret = "dExtractType";
            }
            else if (partClassCID == "AOD")
            {
                ret = "dOutdoorType";
            }
            else if (partClassCID == "AEX")
            {
                ret = "dExhaustType";
            }
            else if (partClassCID == "AXF")
            {
                ret = "dFireDamperType";
            }
            else if (partClassCID == "AFD")
            {
                ret = "dFlowDamperType";
            }
            else if (partClassCID == "AXS")
            {
                ret = "dSilencerType";
            }
            else if (partClassCID == "AXW")
            {
                ret = "dOtherComponentType";
            }
            else if (partClassCID == "AFA")
            {
                ret = "dFanType";
            }
            else if (partClassCID == "CCB")
            {
                ret = "CoolingBeamType";
            }
            else if (partClassCID == "HXD")
            {
                ret = "hOtherDeviceType";
            }
            else
            {
                // As in partClassNameToId, the comparison is case-sensitive. "asd" or a null code
                // throws instead of matching.
                throw new InvalidOperationException("Part class mapping not found");
            }
            return ret;
        }

        //-----------------------------------------------------------------------

        public static string partClassIDToCID(int partClassid)
        {
            // The result is never null. Every listed id sets a code, and every other id yields the
            // empty string.
            string ret = null;
            ret = "";
            // Unlike the other lookups, an unknown id such as 0, 209 or 750 does not throw; it
            // returns "". Callers must test for the empty string before using the code, for
            // example before passing it to partClassCIDToName, which would throw on "".
            switch(partClassid)
            {
                case 201:
                    ret = "ASD";break;
                case 202:
                    ret = "AED"; break;
                case 203:
                    ret = "AFD"; break;
                case 204:
                    ret = "AXF"; break;
                case 205:
                    ret = "AXS"; break;
                case 206:
                    ret = "AXW"; break;
                case 207:
                    ret = "AOD"; break;
                case 208:
                    ret = "AEX"; break;
                case 210:
                    ret = "AFA"; break;
                case 301:
                    ret = "HHR"; break;
                case 302:
                    ret = "WRD"; break;
                case 303:
                    ret = "HVR"; break;
                case 304:
                    ret = "HVZ"; break;
                case 305:
                    ret = "HVS"; break;
                case 306:
                    ret = "HV_"; break;
                case 307:
                    ret = "HHW"; break;
                case 308:
                    ret = "HXD"; break;
                case 309:
                    ret = "WWD"; break;
                case 310:
                    ret = "WSP"; break;
                case 317:
                    ret = "HSS"; break;
                case 318:
                    ret = "HMF"; break;
                case 319:
                    ret = "HPU"; break;
                case 320:
                    ret = "H3V"; break;
                case 330:
                    ret = "HSU"; break;
                case 351:
                    ret = "SFW"; break;
                case 352:
                    ret = "SXW"; break;
                case 353:
                    ret = "SOW"; break;
                case 401:
                    ret = "CCB"; break;
                case 402:
                    ret = "CFC"; break;
                case 421:
                    ret = "HGS"; break;
                case 422:
                    ret = "HGC"; break;
                case 501:
                    // Ids 501–654 map to three-digit numeric strings instead of letter codes. They
                    // are still strings, so they must be compared as text; for example, 501 gives
                    // "140", not the number 140.
                    ret = "140"; break;
                case 502:
                    ret = "120"; break;
                case 503:
                    ret = "130"; break;
                case 504:
                    ret = "110"; break;
                case 505:
                    ret = "150"; break;
                case 506:
                    ret = "160"; break;
                case 507:
                    ret = "190"; break;
                case 510:
                    ret = "195"; break;
                case 601:
                    ret = "305"; break;
                case 602:
                    ret = "340"; break;
                case 603:
                    ret = "320"; break;
                case 604:
                    ret = "360"; break;
                case 605:
                    ret = "355"; break;
                case 606:
                    ret = "330"; break;
                case 607:
                    ret = "365"; break;
                case 608:
                    ret = "350"; break;
                case 609:
                    ret = "390"; break;
                case 650:
                    ret = "371"; break;
                case 651:
                    ret = "372"; break;
                case 652:
                    ret = "373"; break;
                case 653:
                    ret = "374"; break;
                case 654:
                    ret = "370"; break;
                // Only 751 (SupportAndHanger) gets a code in the 7xx band. The 750 produced for
                // OtherPartType falls through to the default case.
                case 751:
                    ret = "SAH"; break;
                case 1300:
                    ret = "HGV"; break;
                case 1301:
                    ret = "WMV"; break;
                case 1302:
                    ret = "HRC"; break;
                default:
                    ret = "";break;
            }
            // Returns the code, or "" when the id had no case; callers have no other signal that
            // the lookup failed.
            return ret;
        }
    }
}
