/*
 * Shared enums for family creation: geometry kinds, product flag bits and numeric parameter ids,
 * plus a pump family class that adds a pipe size to CProductFamily.
 */
using System.Linq;
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    public enum CFamilyGeometryType
    {
        Static = 1,
        Parametric = 2,
        Parametric2018 = 3
    }

    /// <summary>
    /// Each member is one bit, so several combine with OR and are tested with AND, as in
    /// ahuComponent|ahu_sup = 0x011. Without a Flags attribute, ToString of such a combination
    /// prints the number, here 17.
    /// </summary>
    public enum CMagiFlags
    {
        ahuComponent = 0x001,
        ductFan = 0x002,
        roofFan = 0x004,
        ahu_any_2 = 0x008,
        ahu_sup = 0x010,
        ahu_exh = 0x020,
        ahu_sup_exh = 0x040,
        rfa_contains_all_types = 0x080,
        fan_sup = 0x100,
        fan_exh = 0x200,
        fan_one_system = 0x400,
        non_belvilix_rfa = 0x800
    }

    /// <summary>
    /// Ids run from 1000 to 1051 with 1027 and 1030 unused, so they are not a continuous range. A
    /// new member given a used value would alias the existing one.
    /// </summary>
    public enum CParamId
    {
        W_ARR = 1000,
        W = 1001,
        VersionID = 1002,
        AirArrow_L = 1003,
        angARR = 1004,
        L_ARR_Ins = 1005,
        AirArrow_U = 1006,
        ProductId = 1007,
        dW_ARR = 1008,
        Productdata = 1009,
        W_ARR_Ins = 1010,
        AirArrow_R = 1011,
        ProductFamilyId = 1012,
        L_ARR = 1013,
        dL_ARR = 1014,
        PartTypeId = 1015,
        ang2D = 1016,
        L2D = 1017,
        W2D = 1018,
        dX2D = 1019,
        dY2D = 1020,
        PValue = 1021,
        ApparentPower = 1022,
        L = 1023,
        NodeNumber = 1024,
        Flow_Sewer = 1025,
        RadiatorValveProductId = 1026,
        RadiatorValveProductFamilyId = 1028,
        StopValveProductFamilyId = 1029,
        StopValveProductId = 1031,
        ApparentLoad = 1032,
        AirArrow_D = 1033,
        L2D_Min = 1034,
        Use_Minimum_Symbol_Size = 1035,
        H = 1036,
        AirArrow_C = 1037,
        isMeasuringValve = 1038,
        dH_ARR = 1039,
        H_ARR = 1040,
        H_ARR_Ins = 1041,
        revitCategoryNmb = 1042,
        Flow_Cold = 1043,
        ConstantFlow = 1044,
        Firehydrant = 1045,
        NumberOfDevices = 1046,
        FlowFactor = 1047,
        H2D = 1048,
        ClassificationClassIdentifier = 1049,
        RmParamPartClass = 1050,
        magiQpdClassId = 1051
    }

    /// <summary>
    /// Class for creating families of products from library
    /// </summary>
    public class CPumpFamily : CProductFamily
    {
        /// <summary>
        /// Pipe size, held in addition to the data inherited from CProductFamily.
        /// </summary>
        protected double m_pipeSize;
    }
}
