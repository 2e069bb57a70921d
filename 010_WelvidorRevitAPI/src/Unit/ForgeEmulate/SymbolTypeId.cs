using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
    /// <summary>
    /// A literal type for constant symbol type.
    /// </summary>
    public static class SymbolTypeId
    {
        /// <summary>
        /// Holds every symbol gathered by InitCollections. The All property returns this same
        /// instance rather than a copy, so IsValid reflects any change made through it.
        /// </summary>
        private static System.Collections.Generic.HashSet<ForgeTypeId> allIds;

        /// <summary>
        /// Indexes the symbols by their UnitSymbolType. Each symbol field must carry a distinct
        /// UnitSymbolType, or the Add in InitCollections throws while the type is initializing.
        /// </summary>
        private static System.Collections.Generic.Dictionary<UnitSymbolType, ForgeTypeId> allLegacyIds;

        /// <summary>
        /// Indexes the symbols by their TypeId string. As with the legacy index, each symbol field
        /// must have a distinct TypeId, or the type fails to initialize.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, ForgeTypeId> allTypeIds;
        /// <summary>
        ///  The Yen currency symbol.
        /// </summary>
        public static readonly ForgeTypeId Yen = new ForgeTypeId(UnitSymbolType.UST_YEN);

        /// <summary>
        ///  The Korean won currency symbol.
        /// </summary>
        public static readonly ForgeTypeId Won = new ForgeTypeId(UnitSymbolType.UST_WON);

        /// <summary>
        ///  The watt symbol.
        /// </summary>
        public static readonly ForgeTypeId Watt = new ForgeTypeId(UnitSymbolType.UST_WATT);

        /// <summary>
        ///  The W/m^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId WPerMSup3 = new ForgeTypeId(UnitSymbolType.UST_WATT_PER_CU_M);

        /// <summary>
        ///  The W/m2*K symbol.
        /// </summary>
        public static readonly ForgeTypeId WPerMSup2K = new ForgeTypeId(UnitSymbolType.UST_WATT_PER_SQ_M_K);

        /// <summary>
        ///  The W/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId WPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_WATT_PER_SQ_M);

        /// <summary>
        ///  The W/m⋅K symbol.
        /// </summary>
        public static readonly ForgeTypeId WPerMK = new ForgeTypeId(UnitSymbolType.UST_WATT_PER_M_K);

        /// <summary>
        ///  The W/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId WPerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_WATT_PER_CU_FT);

        /// <summary>
        ///  The W/ft^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId WPerFtSup2 = new ForgeTypeId(UnitSymbolType.UST_WATT_PER_SQ_FT);

        /// <summary>
        ///  The voltage symbol.
        /// </summary>
        public static readonly ForgeTypeId Volt = new ForgeTypeId(UnitSymbolType.UST_VOLT);

        /// <summary>
        ///  The volt ampere symbol.
        /// </summary>
        public static readonly ForgeTypeId VA = new ForgeTypeId(UnitSymbolType.UST_VA);

        /// <summary>
        ///  The USGPM symbol.
        /// </summary>
        public static readonly ForgeTypeId Usgpm = new ForgeTypeId(UnitSymbolType.UST_USGPM);

        /// <summary>
        ///  The USGPH symbol.
        /// </summary>
        public static readonly ForgeTypeId Usgph = new ForgeTypeId(UnitSymbolType.UST_USGPH);

        /// <summary>
        ///  The US tons symbol.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesMassTons = new ForgeTypeId(UnitSymbolType.UST_USTONNES_MASS_TONS);

        /// <summary>
        ///  The US tonnes symbol.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesMassT = new ForgeTypeId(UnitSymbolType.UST_USTONNES_MASS_T);

        /// <summary>
        ///  The US st symbol.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesMassSt = new ForgeTypeId(UnitSymbolType.UST_USTONNES_MASS_ST);

        /// <summary>
        ///  The US tons symbol.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesForceTons = new ForgeTypeId(UnitSymbolType.UST_USTONNES_FORCE_TONS);

        /// <summary>
        ///  The US tonnes symbol.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesForceT = new ForgeTypeId(UnitSymbolType.UST_USTONNES_FORCE_T);

        /// <summary>
        ///  The US st symbol.
        /// </summary>
        public static readonly ForgeTypeId UsTonnesForceSt = new ForgeTypeId(UnitSymbolType.UST_USTONNES_FORCE_ST);

        /// <summary>
        ///  The US dollar currency symbol.
        /// </summary>
        public static readonly ForgeTypeId UsDollar = new ForgeTypeId(UnitSymbolType.UST_DOLLAR);

        /// <summary>
        ///  The /m/°C symbol.
        /// </summary>
        public static readonly ForgeTypeId UmPerMDegreeC = new ForgeTypeId(UnitSymbolType.UST_UM_PER_M_C);

        /// <summary>
        ///  The UK pound currency symbol.
        /// </summary>
        public static readonly ForgeTypeId UkPound = new ForgeTypeId(UnitSymbolType.UST_POUND);

        /// <summary>
        ///  The in/in/°F symbol.
        /// </summary>
        public static readonly ForgeTypeId UinPerInDegreeF = new ForgeTypeId(UnitSymbolType.UST_UIN_PER_IN_F);

        /// <summary>
        ///  The tons-f symbol.
        /// </summary>
        public static readonly ForgeTypeId Tonsf = new ForgeTypeId(UnitSymbolType.UST_TONSF);

        /// <summary>
        ///  The tonne symbol.
        /// </summary>
        public static readonly ForgeTypeId Tonne = new ForgeTypeId(UnitSymbolType.UST_TONNE);

        /// <summary>
        ///  The ton of refrigeration symbol.
        /// </summary>
        public static readonly ForgeTypeId TonOfRefrigeration = new ForgeTypeId(UnitSymbolType.UST_TON_OF_REFRIGERATION);

        /// <summary>
        ///  The ton symbol.
        /// </summary>
        public static readonly ForgeTypeId Ton = new ForgeTypeId(UnitSymbolType.UST_TON);

        /// <summary>
        ///  The therm symbol.
        /// </summary>
        public static readonly ForgeTypeId Therm = new ForgeTypeId(UnitSymbolType.UST_THERM);

        /// <summary>
        ///  The tf/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId TfPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_TF_PER_M_SUP_2);

        /// <summary>
        ///  The tf/m symbol.
        /// </summary>
        public static readonly ForgeTypeId TfPerM = new ForgeTypeId(UnitSymbolType.UST_TF_PER_M);

        /// <summary>
        ///  The tf/m⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId TfDashMPerM = new ForgeTypeId(UnitSymbolType.UST_TF_DASH_M_PER_M);

        /// <summary>
        ///  The tf⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId TfDashM = new ForgeTypeId(UnitSymbolType.UST_TF_DASH_M);

        /// <summary>
        ///  The tf symbol.
        /// </summary>
        public static readonly ForgeTypeId Tf = new ForgeTypeId(UnitSymbolType.UST_TF);

        /// <summary>
        ///  The stf symbol.
        /// </summary>
        public static readonly ForgeTypeId Stf = new ForgeTypeId(UnitSymbolType.UST_STF);

        /// <summary>
        ///  The shekel currency symbol.
        /// </summary>
        public static readonly ForgeTypeId Shekel = new ForgeTypeId(UnitSymbolType.UST_SHEQEL);

        /// <summary>
        ///  The sf/Ton symbol.
        /// </summary>
        public static readonly ForgeTypeId SfPerTon = new ForgeTypeId(UnitSymbolType.UST_SF_PER_TON);

        /// <summary>
        ///  The sf/Mbh symbol.
        /// </summary>
        public static readonly ForgeTypeId SfPerMbh = new ForgeTypeId(UnitSymbolType.UST_SF_PER_MBH);

        /// <summary>
        ///  The sf/kBtu/ft^2/h symbol.
        /// </summary>
        public static readonly ForgeTypeId SfHPerKbtu = new ForgeTypeId(UnitSymbolType.UST_SF_PER_KBTU_PER_H);

        /// <summary>
        ///  The sf symbol.
        /// </summary>
        public static readonly ForgeTypeId Sf = new ForgeTypeId(UnitSymbolType.UST_SF);

        /// <summary>
        ///  The second symbol.
        /// </summary>
        public static readonly ForgeTypeId Second = new ForgeTypeId(UnitSymbolType.UST_S);

        /// <summary>
        ///  The rad/s symbol.
        /// </summary>
        public static readonly ForgeTypeId RadPerS = new ForgeTypeId(UnitSymbolType.UST_RAD_PER_S);

        /// <summary>
        ///  The rad symbol.
        /// </summary>
        public static readonly ForgeTypeId Rad = new ForgeTypeId(UnitSymbolType.UST_RAD);

        /// <summary>
        ///  The psig symbol.
        /// </summary>
        public static readonly ForgeTypeId Psig = new ForgeTypeId(UnitSymbolType.UST_PSIG);

        /// <summary>
        ///  The psia symbol.
        /// </summary>
        public static readonly ForgeTypeId Psia = new ForgeTypeId(UnitSymbolType.UST_PSIA);

        /// <summary>
        ///  The psi symbol.
        /// </summary>
        public static readonly ForgeTypeId Psi = new ForgeTypeId(UnitSymbolType.UST_PSI);

        /// <summary>
        ///  The psf symbol.
        /// </summary>
        public static readonly ForgeTypeId Psf = new ForgeTypeId(UnitSymbolType.UST_PSF);

        /// <summary>
        ///  The % symbol.
        /// </summary>
        public static readonly ForgeTypeId Percent = new ForgeTypeId(UnitSymbolType.UST_PERCENT_SIGN);

        /// <summary>
        ///  The ‰ symbol.
        /// </summary>
        public static readonly ForgeTypeId PerMille = new ForgeTypeId(UnitSymbolType.UST_PER_MILLE);

        /// <summary>
        ///  The Pa/m symbol.
        /// </summary>
        public static readonly ForgeTypeId PaPerM = new ForgeTypeId(UnitSymbolType.UST_PASCAL_PER_M);

        /// <summary>
        ///  The Pa⋅s symbol.
        /// </summary>
        public static readonly ForgeTypeId PaDashS = new ForgeTypeId(UnitSymbolType.UST_PA_S);

        /// <summary>
        ///  The Pa symbol.
        /// </summary>
        public static readonly ForgeTypeId Pa = new ForgeTypeId(UnitSymbolType.UST_PASCAL);

        /// <summary>
        ///  The Colon symbol.
        /// </summary>
        public static readonly ForgeTypeId OneColon = new ForgeTypeId(UnitSymbolType.UST_ONE_COLON);

        /// <summary>
        ///  The Ω·m symbol.
        /// </summary>
        public static readonly ForgeTypeId OhmM = new ForgeTypeId(UnitSymbolType.UST_OHM_M);

        /// <summary>
        ///  The ng/(Pa·s·m^2) symbol.
        /// </summary>
        public static readonly ForgeTypeId NgPerPaSMSup2 = new ForgeTypeId(UnitSymbolType.UST_NG_PER_PA_S_SQ_M);

        /// <summary>
        ///  The N symbol.
        /// </summary>
        public static readonly ForgeTypeId Newton = new ForgeTypeId(UnitSymbolType.UST_N);

        /// <summary>
        ///  The N/mm^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId NPerMmSup2 = new ForgeTypeId(UnitSymbolType.UST_N_PER_MM_SUP_2);

        /// <summary>
        ///  The N/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId NPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_N_PER_M_SUP_2);

        /// <summary>
        ///  The N/m symbol.
        /// </summary>
        public static readonly ForgeTypeId NPerM = new ForgeTypeId(UnitSymbolType.UST_N_PER_M);

        /// <summary>
        ///  The N/m⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId NDashMPerM = new ForgeTypeId(UnitSymbolType.UST_N_DASH_M_PER_M);

        /// <summary>
        ///  The N⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId NDashM = new ForgeTypeId(UnitSymbolType.UST_N_DASH_M);

        /// <summary>
        ///  The ms symbol.
        /// </summary>
        public static readonly ForgeTypeId Ms = new ForgeTypeId(UnitSymbolType.UST_MS);

        /// <summary>
        ///  The mph symbol.
        /// </summary>
        public static readonly ForgeTypeId Mph = new ForgeTypeId(UnitSymbolType.UST_MPH);

        /// <summary>
        ///  The mm^6 symbol.
        /// </summary>
        public static readonly ForgeTypeId MmSup6 = new ForgeTypeId(UnitSymbolType.UST_MM_SUP_6);

        /// <summary>
        ///  The mm^4 symbol.
        /// </summary>
        public static readonly ForgeTypeId MmSup4 = new ForgeTypeId(UnitSymbolType.UST_MM_SUP_4);

        /// <summary>
        ///  The mm^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId MmSup3 = new ForgeTypeId(UnitSymbolType.UST_MM_SUP_3);

        /// <summary>
        ///  The mm^2/m symbol.
        /// </summary>
        public static readonly ForgeTypeId MmSup2PerM = new ForgeTypeId(UnitSymbolType.UST_SQ_MM_PER_M);

        /// <summary>
        ///  The mm^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId MmSup2 = new ForgeTypeId(UnitSymbolType.UST_MM_SUP_2);

        /// <summary>
        ///  The mmHg symbol.
        /// </summary>
        public static readonly ForgeTypeId MmHg = new ForgeTypeId(UnitSymbolType.UST_MMHG);

        /// <summary>
        ///  The mmcube symbol.
        /// </summary>
        public static readonly ForgeTypeId MmCaret3 = new ForgeTypeId(UnitSymbolType.UST_MM_CARET_3);

        /// <summary>
        ///  The mmsq symbol.
        /// </summary>
        public static readonly ForgeTypeId MmCaret2 = new ForgeTypeId(UnitSymbolType.UST_MM_CARET_2);

        /// <summary>
        ///  The mm symbol.
        /// </summary>
        public static readonly ForgeTypeId Mm = new ForgeTypeId(UnitSymbolType.UST_MM);

        /// <summary>
        ///  The min symbol.
        /// </summary>
        public static readonly ForgeTypeId Min = new ForgeTypeId(UnitSymbolType.UST_MIN);

        /// <summary>
        ///  The mi/s^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId MiPerSSup2 = new ForgeTypeId(UnitSymbolType.UST_MI_PER_S_SQ);

        /// <summary>
        ///  The m symbol.
        /// </summary>
        public static readonly ForgeTypeId Meter = new ForgeTypeId(UnitSymbolType.UST_M);

        /// <summary>
        ///  The MV symbol.
        /// </summary>
        public static readonly ForgeTypeId MV = new ForgeTypeId(UnitSymbolType.UST_MILLIVOLT);

        /// <summary>
        ///  The m^6 symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup6 = new ForgeTypeId(UnitSymbolType.UST_M_SUP_6);

        /// <summary>
        ///  The m^4 symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup4 = new ForgeTypeId(UnitSymbolType.UST_M_SUP_4);

        /// <summary>
        ///  The m^3/s symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup3PerS = new ForgeTypeId(UnitSymbolType.UST_CU_M_PER_S);

        /// <summary>
        ///  The m^3/kN symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup3PerKN = new ForgeTypeId(UnitSymbolType.UST_M_SUP_3_PER_K_N);

        /// <summary>
        ///  The m^3/h symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup3PerH = new ForgeTypeId(UnitSymbolType.UST_CU_M_PER_H);

        /// <summary>
        ///  The m^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup3 = new ForgeTypeId(UnitSymbolType.UST_M_SUP_3);

        /// <summary>
        ///  The m^2/m symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup2PerM = new ForgeTypeId(UnitSymbolType.UST_SQ_M_PER_M);

        /// <summary>
        ///  The m^2/(kW/100) symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup2PerKw = new ForgeTypeId(UnitSymbolType.UST_SQ_M_PER_KW);

        /// <summary>
        ///  The m^2/kN⋅Hz symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup2PerKN = new ForgeTypeId(UnitSymbolType.UST_M_SUP_2_PER_K_N);

        /// <summary>
        ///  The m^2⋅K/W symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup2KPerW = new ForgeTypeId(UnitSymbolType.UST_SQ_M_K_PER_WATT);

        /// <summary>
        ///  The m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId MSup2 = new ForgeTypeId(UnitSymbolType.UST_M_SUP_2);

        /// <summary>
        ///  The m/s^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId MPerSSup2 = new ForgeTypeId(UnitSymbolType.UST_M_PER_S_SQ);

        /// <summary>
        ///  The m/s symbol.
        /// </summary>
        public static readonly ForgeTypeId MPerS = new ForgeTypeId(UnitSymbolType.UST_M_PER_S);

        /// <summary>
        ///  The m/kN symbol.
        /// </summary>
        public static readonly ForgeTypeId MPerKN = new ForgeTypeId(UnitSymbolType.UST_M_PER_K_N);

        /// <summary>
        ///  The MPa symbol.
        /// </summary>
        public static readonly ForgeTypeId MPa = new ForgeTypeId(UnitSymbolType.UST_MEGAPASCAL);

        /// <summary>
        ///  The mN/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId MNPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_M_N_PER_M_SUP_2);

        /// <summary>
        ///  The mN/m symbol.
        /// </summary>
        public static readonly ForgeTypeId MNPerM = new ForgeTypeId(UnitSymbolType.UST_M_N_PER_M);

        /// <summary>
        ///  The mN/m⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId MNDashMPerM = new ForgeTypeId(UnitSymbolType.UST_M_N_DASH_M_PER_M);

        /// <summary>
        ///  The mN⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId MNDashM = new ForgeTypeId(UnitSymbolType.UST_M_N_DASH_M);

        /// <summary>
        ///  The mN symbol.
        /// </summary>
        public static readonly ForgeTypeId MN = new ForgeTypeId(UnitSymbolType.UST_M_N);

        /// <summary>
        ///  The mcube symbol.
        /// </summary>
        public static readonly ForgeTypeId MCaret3 = new ForgeTypeId(UnitSymbolType.UST_M_CARET_3);

        /// <summary>
        ///  The msq symbol.
        /// </summary>
        public static readonly ForgeTypeId MCaret2 = new ForgeTypeId(UnitSymbolType.UST_M_CARET_2);

        /// <summary>
        ///  The mA symbol.
        /// </summary>
        public static readonly ForgeTypeId MA = new ForgeTypeId(UnitSymbolType.UST_MILLIAMPERE);

        /// <summary>
        ///  The lx symbol.
        /// </summary>
        public static readonly ForgeTypeId Lx = new ForgeTypeId(UnitSymbolType.UST_LX);

        /// <summary>
        ///  The L/(s⋅m^2) symbol.
        /// </summary>
        public static readonly ForgeTypeId LpsPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_LPS_PER_SQ_M);

        /// <summary>
        ///  The L/s symbol.
        /// </summary>
        public static readonly ForgeTypeId Lps = new ForgeTypeId(UnitSymbolType.UST_LPS);

        /// <summary>
        ///  The L/min symbol.
        /// </summary>
        public static readonly ForgeTypeId Lpm = new ForgeTypeId(UnitSymbolType.UST_LPM);

        /// <summary>
        ///  The Lm/W symbol.
        /// </summary>
        public static readonly ForgeTypeId LmPerW = new ForgeTypeId(UnitSymbolType.UST_LM_PER_W);

        /// <summary>
        ///  The lm symbol.
        /// </summary>
        public static readonly ForgeTypeId Lm = new ForgeTypeId(UnitSymbolType.UST_LM);

        /// <summary>
        ///  The liter symbol.
        /// </summary>
        public static readonly ForgeTypeId Liter = new ForgeTypeId(UnitSymbolType.UST_L);

        /// <summary>
        ///  The lf symbol.
        /// </summary>
        public static readonly ForgeTypeId Lf = new ForgeTypeId(UnitSymbolType.UST_LF);

        /// <summary>
        ///  The lbm/in^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbmPerInSup3 = new ForgeTypeId(UnitSymbolType.UST_LBM_PER_CU_IN);

        /// <summary>
        ///  The lbm/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbmPerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_LBM_PER_CU_FT);

        /// <summary>
        ///  The lbm/ft⋅s symbol.
        /// </summary>
        public static readonly ForgeTypeId LbmPerFtDashS = new ForgeTypeId(UnitSymbolType.UST_LBM_PER_FT_S);

        /// <summary>
        ///  The lbm/ft⋅h symbol.
        /// </summary>
        public static readonly ForgeTypeId LbmPerFtDashH = new ForgeTypeId(UnitSymbolType.UST_LBM_PER_FT_H);

        /// <summary>
        ///  The lbm/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbmPerFt = new ForgeTypeId(UnitSymbolType.UST_LBM_PER_FT);

        /// <summary>
        ///  The lbm symbol.
        /// </summary>
        public static readonly ForgeTypeId Lbm = new ForgeTypeId(UnitSymbolType.UST_LBM);

        /// <summary>
        ///  The lbf/in^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbfPerInSup2 = new ForgeTypeId(UnitSymbolType.UST_LBF_PER_SQ_IN);

        /// <summary>
        ///  The lbf/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbfPerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_LBF_PER_FT_SUP_3);

        /// <summary>
        ///  The lbf/ft^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbfPerFtSup2 = new ForgeTypeId(UnitSymbolType.UST_LBF_PER_FT_SUP_2);

        /// <summary>
        ///  The lbf/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbfPerFt = new ForgeTypeId(UnitSymbolType.UST_LBF_PER_FT);

        /// <summary>
        ///  The lbf/ft\⋅ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbfDashFtPerFt = new ForgeTypeId(UnitSymbolType.UST_LBF_DASH_FT_PER_FT);

        /// <summary>
        ///  The lbf⋅ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbfDashFt = new ForgeTypeId(UnitSymbolType.UST_LBF_DASH_FT);

        /// <summary>
        ///  The lbf symbol.
        /// </summary>
        public static readonly ForgeTypeId Lbf = new ForgeTypeId(UnitSymbolType.UST_LBF);

        /// <summary>
        ///  The lb/in^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMassPerInSup3 = new ForgeTypeId(UnitSymbolType.UST_LB_MASS_PER_CU_IN);

        /// <summary>
        ///  The lb/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMassPerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_LB_MASS_PER_CU_FT);

        /// <summary>
        ///  The lb/(ft^2⋅s) symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMassPerFtSup2 = new ForgeTypeId(UnitSymbolType.UST_LB_MASS_PER_SQ_FT_S);

        /// <summary>
        ///  The lb/ft⋅s symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMassPerFtDashS = new ForgeTypeId(UnitSymbolType.UST_LB_MASS_PER_FT_S);

        /// <summary>
        ///  The lb/ft⋅h symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMassPerFtDashH = new ForgeTypeId(UnitSymbolType.UST_LB_MASS_PER_FT_H);

        /// <summary>
        ///  The lb/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMassPerFt = new ForgeTypeId(UnitSymbolType.UST_LB_MASS_PER_FT);

        /// <summary>
        ///  The lb symbol.
        /// </summary>
        public static readonly ForgeTypeId LbMass = new ForgeTypeId(UnitSymbolType.UST_LB_MASS);

        /// <summary>
        ///  The lb^f/in^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForcePerInSup2 = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE_PER_SQ_IN);

        /// <summary>
        ///  The lb^f/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForcePerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE_PER_FT_SUP_3);

        /// <summary>
        ///  The lb^f/ft^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForcePerFtSup2 = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE_PER_FT_SUP_2);

        /// <summary>
        ///  The lb^f/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForcePerFt = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE_PER_FT);

        /// <summary>
        ///  The lb^f/ft\⋅ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForceDashFtPerFt = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE_DASH_FT_PER_FT);

        /// <summary>
        ///  The lb^f⋅ft symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForceDashFt = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE_DASH_FT);

        /// <summary>
        ///  The lb^f symbol.
        /// </summary>
        public static readonly ForgeTypeId LbForce = new ForgeTypeId(UnitSymbolType.UST_LB_FORCE);

        /// <summary>
        ///  The L/(s⋅m^3) symbol.
        /// </summary>
        public static readonly ForgeTypeId LPerSMSup3 = new ForgeTypeId(UnitSymbolType.UST_L_PER_S_CU_M);

        /// <summary>
        ///  The L/(s⋅m^2) symbol.
        /// </summary>
        public static readonly ForgeTypeId LPerSMSup2 = new ForgeTypeId(UnitSymbolType.UST_L_PER_S_SQ_M);

        /// <summary>
        ///  The L/(s⋅(kW/100)) symbol.
        /// </summary>
        public static readonly ForgeTypeId LPerSKw = new ForgeTypeId(UnitSymbolType.UST_L_PER_S_KW);

        /// <summary>
        ///  The L/s symbol.
        /// </summary>
        public static readonly ForgeTypeId LPerS = new ForgeTypeId(UnitSymbolType.UST_L_PER_S);

        /// <summary>
        ///  The L/min symbol.
        /// </summary>
        public static readonly ForgeTypeId LPerMin = new ForgeTypeId(UnitSymbolType.UST_L_PER_MIN);

        /// <summary>
        ///  The ksi symbol.
        /// </summary>
        public static readonly ForgeTypeId Ksi = new ForgeTypeId(UnitSymbolType.UST_KSI);

        /// <summary>
        ///  The ksf symbol.
        /// </summary>
        public static readonly ForgeTypeId Ksf = new ForgeTypeId(UnitSymbolType.UST_KSF);

        /// <summary>
        ///  The krone currency symbol.
        /// </summary>
        public static readonly ForgeTypeId Krone = new ForgeTypeId(UnitSymbolType.UST_KRONER);

        /// <summary>
        ///  The km/s^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KmPerSSup2 = new ForgeTypeId(UnitSymbolType.UST_KM_PER_S_SQ);

        /// <summary>
        ///  The km/h symbol.
        /// </summary>
        public static readonly ForgeTypeId KmPerH = new ForgeTypeId(UnitSymbolType.UST_KMH);

        /// <summary>
        ///  The kip/in^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId KipPerInSup3 = new ForgeTypeId(UnitSymbolType.UST_KIP_PER_IN_SUP_3);

        /// <summary>
        ///  The kip/in^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KipPerInSup2 = new ForgeTypeId(UnitSymbolType.UST_KIP_PER_IN_SUP_2);

        /// <summary>
        ///  The kip/in symbol.
        /// </summary>
        public static readonly ForgeTypeId KipPerIn = new ForgeTypeId(UnitSymbolType.UST_KIP_PER_IN);

        /// <summary>
        ///  The kip/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId KipPerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_KIP_PER_FT_SUP_3);

        /// <summary>
        ///  The kip/ft^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KipPerFtSup2 = new ForgeTypeId(UnitSymbolType.UST_KIP_PER_FT_SUP_2);

        /// <summary>
        ///  The kip/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId KipPerFt = new ForgeTypeId(UnitSymbolType.UST_KIP_PER_FT);

        /// <summary>
        ///  The kip\⋅ft/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId KipDashFtPerFt = new ForgeTypeId(UnitSymbolType.UST_KIP_DASH_FT_PER_FT);

        /// <summary>
        ///  The kip\⋅ft/(°⋅ft) symbol.
        /// </summary>
        public static readonly ForgeTypeId KipDashFtPerDegreePerFt = new ForgeTypeId(UnitSymbolType.UST_KIP_FT_PER_DEGREE_PER_FT);

        /// <summary>
        ///  The kip\⋅ft/° symbol.
        /// </summary>
        public static readonly ForgeTypeId KipDashFtPerDegree = new ForgeTypeId(UnitSymbolType.UST_KIP_FT_PER_DEGREE);

        /// <summary>
        ///  The kip⋅ft symbol.
        /// </summary>
        public static readonly ForgeTypeId KipDashFt = new ForgeTypeId(UnitSymbolType.UST_KIP_DASH_FT);

        /// <summary>
        ///  The Kip symbol.
        /// </summary>
        public static readonly ForgeTypeId Kip = new ForgeTypeId(UnitSymbolType.UST_KIP);

        /// <summary>
        ///  The kgf/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KgfPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_KGF_PER_M_SUP_2);

        /// <summary>
        ///  The kgf/m symbol.
        /// </summary>
        public static readonly ForgeTypeId KgfPerM = new ForgeTypeId(UnitSymbolType.UST_KGF_PER_M);

        /// <summary>
        ///  The kgf/m\⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId KgfDashMPerM = new ForgeTypeId(UnitSymbolType.UST_KGF_DASH_M_PER_M);

        /// <summary>
        ///  The kgf⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId KgfDashM = new ForgeTypeId(UnitSymbolType.UST_KGF_DASH_M);

        /// <summary>
        ///  The kgf symbol.
        /// </summary>
        public static readonly ForgeTypeId Kgf = new ForgeTypeId(UnitSymbolType.UST_KGF);

        /// <summary>
        ///  The kg/m^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId KgPerMSup3 = new ForgeTypeId(UnitSymbolType.UST_KG_PER_CU_M);

        /// <summary>
        ///  The kg/(m^2⋅s) symbol.
        /// </summary>
        public static readonly ForgeTypeId KgPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_KG_PER_SQ_M_S);

        /// <summary>
        ///  The kg/m symbol.
        /// </summary>
        public static readonly ForgeTypeId KgPerM = new ForgeTypeId(UnitSymbolType.UST_KG_PER_M);

        /// <summary>
        ///  The kg symbol.
        /// </summary>
        public static readonly ForgeTypeId Kg = new ForgeTypeId(UnitSymbolType.UST_KG);

        /// <summary>
        ///  The K symbol.
        /// </summary>
        public static readonly ForgeTypeId KelvinInterval = new ForgeTypeId(UnitSymbolType.UST_K_INTERVAL);

        /// <summary>
        ///  The K symbol.
        /// </summary>
        public static readonly ForgeTypeId Kelvin = new ForgeTypeId(UnitSymbolType.UST_KELVIN);

        /// <summary>
        ///  The kCal/s symbol.
        /// </summary>
        public static readonly ForgeTypeId KcalPerS = new ForgeTypeId(UnitSymbolType.UST_KCAL_PER_S);

        /// <summary>
        ///  The kCal symbol.
        /// </summary>
        public static readonly ForgeTypeId Kcal = new ForgeTypeId(UnitSymbolType.UST_KCAL);

        /// <summary>
        ///  The kWh symbol.
        /// </summary>
        public static readonly ForgeTypeId KWh = new ForgeTypeId(UnitSymbolType.UST_KWH);

        /// <summary>
        ///  The kW symbol.
        /// </summary>
        public static readonly ForgeTypeId KW = new ForgeTypeId(UnitSymbolType.UST_KILOWATT);

        /// <summary>
        ///  The kVA symbol.
        /// </summary>
        public static readonly ForgeTypeId KVA = new ForgeTypeId(UnitSymbolType.UST_KVA);

        /// <summary>
        ///  The kV symbol.
        /// </summary>
        public static readonly ForgeTypeId KV = new ForgeTypeId(UnitSymbolType.UST_KILOVOLT);

        /// <summary>
        ///  The kPa symbol.
        /// </summary>
        public static readonly ForgeTypeId KPa = new ForgeTypeId(UnitSymbolType.UST_KILOPASCAL);

        /// <summary>
        ///  The kN/mm^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KNPerMmSup2 = new ForgeTypeId(UnitSymbolType.UST_K_N_PER_MM_SUP_2);

        /// <summary>
        ///  The kN/m^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId KNPerMSup3 = new ForgeTypeId(UnitSymbolType.UST_K_N_PER_M_SUP_3);

        /// <summary>
        ///  The kN/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KNPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_K_N_PER_M_SUP_2);

        /// <summary>
        ///  The kN/m symbol.
        /// </summary>
        public static readonly ForgeTypeId KNPerM = new ForgeTypeId(UnitSymbolType.UST_K_N_PER_M);

        /// <summary>
        ///  The kN/cm^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId KNPerCmSup2 = new ForgeTypeId(UnitSymbolType.UST_K_N_PER_CM_SUP_2);

        /// <summary>
        ///  The kN/m⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId KNDashMPerM = new ForgeTypeId(UnitSymbolType.UST_K_N_DASH_M_PER_M);

        /// <summary>
        ///  The kN⋅m/(°⋅m) symbol.
        /// </summary>
        public static readonly ForgeTypeId KNDashMPerDegreePerM = new ForgeTypeId(UnitSymbolType.UST_K_N_M_PER_DEGREE_PER_M);

        /// <summary>
        ///  The kN⋅m/° symbol.
        /// </summary>
        public static readonly ForgeTypeId KNDashMPerDegree = new ForgeTypeId(UnitSymbolType.UST_K_N_M_PER_DEGREE);

        /// <summary>
        ///  The kN⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId KNDashM = new ForgeTypeId(UnitSymbolType.UST_K_N_DASH_M);

        /// <summary>
        ///  The kN symbol.
        /// </summary>
        public static readonly ForgeTypeId KN = new ForgeTypeId(UnitSymbolType.UST_K_N);

        /// <summary>
        ///  The kJ/K symbol.
        /// </summary>
        public static readonly ForgeTypeId KJPerK = new ForgeTypeId(UnitSymbolType.UST_KJ_PER_K);

        /// <summary>
        ///  The kJ symbol.
        /// </summary>
        public static readonly ForgeTypeId KJ = new ForgeTypeId(UnitSymbolType.UST_KJ);

        /// <summary>
        ///  The kA symbol.
        /// </summary>
        public static readonly ForgeTypeId KA = new ForgeTypeId(UnitSymbolType.UST_KILOAMPERE);

        /// <summary>
        ///  The Joule symbol.
        /// </summary>
        public static readonly ForgeTypeId Joule = new ForgeTypeId(UnitSymbolType.UST_JOULE);

        /// <summary>
        ///  The J/(kg⋅°C) symbol.
        /// </summary>
        public static readonly ForgeTypeId JPerKgDegreeC = new ForgeTypeId(UnitSymbolType.UST_J_PER_KG_DEGREE_C);

        /// <summary>
        ///  The J/K symbol.
        /// </summary>
        public static readonly ForgeTypeId JPerK = new ForgeTypeId(UnitSymbolType.UST_J_PER_K);

        /// <summary>
        ///  The J/(g⋅°C) symbol.
        /// </summary>
        public static readonly ForgeTypeId JPerGDegreeC = new ForgeTypeId(UnitSymbolType.UST_J_PER_G_CELSIUS);

        /// <summary>
        ///  The J/g symbol.
        /// </summary>
        public static readonly ForgeTypeId JPerG = new ForgeTypeId(UnitSymbolType.UST_J_PER_G);

        /// <summary>
        ///  The 1/kip symbol.
        /// </summary>
        public static readonly ForgeTypeId InvKip = new ForgeTypeId(UnitSymbolType.UST_INV_KIP);

        /// <summary>
        ///  The 1/kN symbol.
        /// </summary>
        public static readonly ForgeTypeId InvKN = new ForgeTypeId(UnitSymbolType.UST_INV_K_N);

        /// <summary>
        ///  The 1/°F symbol.
        /// </summary>
        public static readonly ForgeTypeId InvDegreeF = new ForgeTypeId(UnitSymbolType.UST_INV_DEGREE_F);

        /// <summary>
        ///  The 1/°C symbol.
        /// </summary>
        public static readonly ForgeTypeId InvDegreeC = new ForgeTypeId(UnitSymbolType.UST_INV_DEGREE_C);

        /// <summary>
        ///  The inch symbol.
        /// </summary>
        public static readonly ForgeTypeId InchDoubleQuote = new ForgeTypeId(UnitSymbolType.UST_INCH_DOUBLE_QUOTE);

        /// <summary>
        ///  The in^6 symbol.
        /// </summary>
        public static readonly ForgeTypeId InSup6 = new ForgeTypeId(UnitSymbolType.UST_IN_SUP_6);

        /// <summary>
        ///  The in^4 symbol.
        /// </summary>
        public static readonly ForgeTypeId InSup4 = new ForgeTypeId(UnitSymbolType.UST_IN_SUP_4);

        /// <summary>
        ///  The in^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId InSup3 = new ForgeTypeId(UnitSymbolType.UST_IN_SUP_3);

        /// <summary>
        ///  The in^2/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId InSup2PerFt = new ForgeTypeId(UnitSymbolType.UST_SQ_IN_PER_FT);

        /// <summary>
        ///  The in^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId InSup2 = new ForgeTypeId(UnitSymbolType.UST_IN_SUP_2);

        /// <summary>
        ///  The in/s^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId InPerSSup2 = new ForgeTypeId(UnitSymbolType.UST_IN_PER_S_SQ);

        /// <summary>
        ///  The inHg symbol.
        /// </summary>
        public static readonly ForgeTypeId InHg = new ForgeTypeId(UnitSymbolType.UST_INHG);

        /// <summary>
        ///  The inWg/100ft symbol.
        /// </summary>
        public static readonly ForgeTypeId InDashWgPer100ft = new ForgeTypeId(UnitSymbolType.UST_INWG_PER_100FT);

        /// <summary>
        ///  The inWg symbol.
        /// </summary>
        public static readonly ForgeTypeId InDashWg = new ForgeTypeId(UnitSymbolType.UST_INWG);

        /// <summary>
        ///  The incube symbol.
        /// </summary>
        public static readonly ForgeTypeId InCaret3 = new ForgeTypeId(UnitSymbolType.UST_IN_CARET_3);

        /// <summary>
        ///  The insq symbol.
        /// </summary>
        public static readonly ForgeTypeId InCaret2 = new ForgeTypeId(UnitSymbolType.UST_IN_CARET_2);

        /// <summary>
        ///  The in symbol.
        /// </summary>
        public static readonly ForgeTypeId In = new ForgeTypeId(UnitSymbolType.UST_IN);

        /// <summary>
        ///  The Hz symbol.
        /// </summary>
        public static readonly ForgeTypeId Hz = new ForgeTypeId(UnitSymbolType.UST_HZ);

        /// <summary>
        ///  The hp symbol.
        /// </summary>
        public static readonly ForgeTypeId Hp = new ForgeTypeId(UnitSymbolType.UST_HP);

        /// <summary>
        ///  The hr symbol.
        /// </summary>
        public static readonly ForgeTypeId Hour = new ForgeTypeId(UnitSymbolType.UST_H);

        /// <summary>
        ///  The hectare symbol.
        /// </summary>
        public static readonly ForgeTypeId Hectare = new ForgeTypeId(UnitSymbolType.UST_HECTARES);

        /// <summary>
        ///  The h⋅ft^2⋅°F/Btu symbol.
        /// </summary>
        public static readonly ForgeTypeId HFtSup2DegreeFPerBtu = new ForgeTypeId(UnitSymbolType.UST_H_SQ_FT_DEGREE_F_PER_BTU);

        /// <summary>
        ///  The Grad symbol.
        /// </summary>
        public static readonly ForgeTypeId Grad = new ForgeTypeId(UnitSymbolType.UST_GRAD);

        /// <summary>
        ///  The gr/(h⋅ft^2⋅inHg) symbol.
        /// </summary>
        public static readonly ForgeTypeId GrPerHFtSup2InHg = new ForgeTypeId(UnitSymbolType.UST_GR_PER_H_SQ_FT_INHG);

        /// <summary>
        ///  The GPM symbol.
        /// </summary>
        public static readonly ForgeTypeId Gpm = new ForgeTypeId(UnitSymbolType.UST_GPM);

        /// <summary>
        ///  The GPH symbol.
        /// </summary>
        public static readonly ForgeTypeId Gph = new ForgeTypeId(UnitSymbolType.UST_GPH);

        /// <summary>
        ///  The gal/min symbol.
        /// </summary>
        public static readonly ForgeTypeId GalPerMin = new ForgeTypeId(UnitSymbolType.UST_GAL_PER_MIN);

        /// <summary>
        ///  The gal/h symbol.
        /// </summary>
        public static readonly ForgeTypeId GalPerH = new ForgeTypeId(UnitSymbolType.UST_GAL_PER_H);

        /// <summary>
        ///  The Gal symbol.
        /// </summary>
        public static readonly ForgeTypeId Gal = new ForgeTypeId(UnitSymbolType.UST_GAL);

        /// <summary>
        ///  The ft-c symbol.
        /// </summary>
        public static readonly ForgeTypeId Ftc = new ForgeTypeId(UnitSymbolType.UST_FTC);

        /// <summary>
        ///  The ft^6 symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup6 = new ForgeTypeId(UnitSymbolType.UST_FT_SUP_6);

        /// <summary>
        ///  The ft^4 symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup4 = new ForgeTypeId(UnitSymbolType.UST_FT_SUP_4);

        /// <summary>
        ///  The ft^3/min symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup3PerMin = new ForgeTypeId(UnitSymbolType.UST_CU_FT_PER_MIN);

        /// <summary>
        ///  The ft^3/kip symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup3PerKip = new ForgeTypeId(UnitSymbolType.UST_FT_SUP_3_PER_KIP);

        /// <summary>
        ///  The ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup3 = new ForgeTypeId(UnitSymbolType.UST_FT_SUP_3);

        /// <summary>
        ///  The ft^2/TR<sub>Refrig</sub> symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup2PerTon = new ForgeTypeId(UnitSymbolType.UST_SQ_FT_PER_TON);

        /// <summary>
        ///  The ft^2/Mbh symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup2PerMbh = new ForgeTypeId(UnitSymbolType.UST_SQ_FT_PER_MBH);

        /// <summary>
        ///  The ft^2/kip symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup2PerKip = new ForgeTypeId(UnitSymbolType.UST_FT_SUP_2_PER_KIP);

        /// <summary>
        ///  The ft2/ft symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup2PerFt = new ForgeTypeId(UnitSymbolType.UST_SQ_FT_PER_FT);

        /// <summary>
        ///  The ft^2⋅h/kBtu symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup2HPerKbtu = new ForgeTypeId(UnitSymbolType.UST_SQ_FT_PER_KBTU_PER_H);

        /// <summary>
        ///  The ft^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId FtSup2 = new ForgeTypeId(UnitSymbolType.UST_FT_SUP_2);

        /// <summary>
        ///  The ft/s^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId FtPerSSup2 = new ForgeTypeId(UnitSymbolType.UST_FT_PER_S_SQ);

        /// <summary>
        ///  The ft/s symbol.
        /// </summary>
        public static readonly ForgeTypeId FtPerS = new ForgeTypeId(UnitSymbolType.UST_FT_PER_S);

        /// <summary>
        ///  The ft/min symbol.
        /// </summary>
        public static readonly ForgeTypeId FtPerMin = new ForgeTypeId(UnitSymbolType.UST_FT_PER_MIN);

        /// <summary>
        ///  The ft/kip symbol.
        /// </summary>
        public static readonly ForgeTypeId FtPerKip = new ForgeTypeId(UnitSymbolType.UST_FT_PER_KIP);

        /// <summary>
        ///  The ftwater/100ft symbol.
        /// </summary>
        public static readonly ForgeTypeId FtOfWaterPer100ft = new ForgeTypeId(UnitSymbolType.UST_FT_OF_WATER_PER_100FT);

        /// <summary>
        ///  The ftwater symbol.
        /// </summary>
        public static readonly ForgeTypeId FtOfWater = new ForgeTypeId(UnitSymbolType.UST_FT_OF_WATER);

        /// <summary>
        ///  The ftL symbol.
        /// </summary>
        public static readonly ForgeTypeId FtL = new ForgeTypeId(UnitSymbolType.UST_FTL);

        /// <summary>
        ///  The ftH2O/100ft symbol.
        /// </summary>
        public static readonly ForgeTypeId FtH2OPer100ft = new ForgeTypeId(UnitSymbolType.UST_FTH2O_PER_100FT);

        /// <summary>
        ///  The ftH2O symbol.
        /// </summary>
        public static readonly ForgeTypeId FtH2O = new ForgeTypeId(UnitSymbolType.UST_FTH2O);

        /// <summary>
        ///  The ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId FtCaret3 = new ForgeTypeId(UnitSymbolType.UST_FT_CARET_3);

        /// <summary>
        ///  The ftsq symbol.
        /// </summary>
        public static readonly ForgeTypeId FtCaret2 = new ForgeTypeId(UnitSymbolType.UST_FT_CARET_2);

        /// <summary>
        ///  The ft symbol.
        /// </summary>
        public static readonly ForgeTypeId Ft = new ForgeTypeId(UnitSymbolType.UST_FT);

        /// <summary>
        ///  The fps symbol.
        /// </summary>
        public static readonly ForgeTypeId Fps = new ForgeTypeId(UnitSymbolType.UST_FPS);

        /// <summary>
        ///  The fpm symbol.
        /// </summary>
        public static readonly ForgeTypeId Fpm = new ForgeTypeId(UnitSymbolType.UST_FPM);

        /// <summary>
        ///  The foot symbol.
        /// </summary>
        public static readonly ForgeTypeId FootSingleQuote = new ForgeTypeId(UnitSymbolType.UST_FOOT_SINGLE_QUOTE);

        /// <summary>
        ///  The fl symbol.
        /// </summary>
        public static readonly ForgeTypeId FlLowercase = new ForgeTypeId(UnitSymbolType.UST_FL_LOWERCASE);

        /// <summary>
        ///  The feet of water/100 ft symbol.
        /// </summary>
        public static readonly ForgeTypeId FeetOfWaterPer100ft = new ForgeTypeId(UnitSymbolType.UST_FEET_OF_WATER_PER_100FT);

        /// <summary>
        ///  The feet of water symbol.
        /// </summary>
        public static readonly ForgeTypeId FeetOfWater = new ForgeTypeId(UnitSymbolType.UST_FEET_OF_WATER);

        /// <summary>
        ///  The foot-candles symbol.
        /// </summary>
        public static readonly ForgeTypeId Fc = new ForgeTypeId(UnitSymbolType.UST_FC);

        /// <summary>
        ///  The fL symbol.
        /// </summary>
        public static readonly ForgeTypeId FL = new ForgeTypeId(UnitSymbolType.UST_FL);

        /// <summary>
        ///  The euro suffix currency symbol.
        /// </summary>
        public static readonly ForgeTypeId EuroSuffix = new ForgeTypeId(UnitSymbolType.UST_EURO_SUFFIX);

        /// <summary>
        ///  The euro prefix currency symbol.
        /// </summary>
        public static readonly ForgeTypeId EuroPrefix = new ForgeTypeId(UnitSymbolType.UST_EURO_PREFIX);

        /// <summary>
        ///  The dong currency symbol.
        /// </summary>
        public static readonly ForgeTypeId Dong = new ForgeTypeId(UnitSymbolType.UST_DONG);

        /// <summary>
        ///  The dm symbol.
        /// </summary>
        public static readonly ForgeTypeId Dm = new ForgeTypeId(UnitSymbolType.UST_DM);

        /// <summary>
        ///  The K symbol.
        /// </summary>
        public static readonly ForgeTypeId DeltaK = new ForgeTypeId(UnitSymbolType.UST_DELTA_K);

        /// <summary>
        ///  The R symbol.
        /// </summary>
        public static readonly ForgeTypeId DeltaDegreeR = new ForgeTypeId(UnitSymbolType.UST_DELTA_DEGREE_R);

        /// <summary>
        ///  The ΔF symbol.
        /// </summary>
        public static readonly ForgeTypeId DeltaDegreeF = new ForgeTypeId(UnitSymbolType.UST_DELTA_DEGREE_F);

        /// <summary>
        ///  The ΔC symbol.
        /// </summary>
        public static readonly ForgeTypeId DeltaDegreeC = new ForgeTypeId(UnitSymbolType.UST_DELTA_DEGREE_C);

        /// <summary>
        ///  The R symbol.
        /// </summary>
        public static readonly ForgeTypeId DegreeRInterval = new ForgeTypeId(UnitSymbolType.UST_R_INTERVAL);

        /// <summary>
        ///  The R symbol.
        /// </summary>
        public static readonly ForgeTypeId DegreeR = new ForgeTypeId(UnitSymbolType.UST_DEGREE_R);

        /// <summary>
        ///  The °F symbol.
        /// </summary>
        public static readonly ForgeTypeId DegreeFInterval = new ForgeTypeId(UnitSymbolType.UST_F_INTERVAL);

        /// <summary>
        ///  The °F symbol.
        /// </summary>
        public static readonly ForgeTypeId DegreeF = new ForgeTypeId(UnitSymbolType.UST_DEGREE_F);

        /// <summary>
        ///  The °C symbol.
        /// </summary>
        public static readonly ForgeTypeId DegreeCInterval = new ForgeTypeId(UnitSymbolType.UST_C_INTERVAL);

        /// <summary>
        ///  The °C symbol.
        /// </summary>
        public static readonly ForgeTypeId DegreeC = new ForgeTypeId(UnitSymbolType.UST_DEGREE_C);

        /// <summary>
        ///  The degree symbol.
        /// </summary>
        public static readonly ForgeTypeId Degree = new ForgeTypeId(UnitSymbolType.UST_DEGREE_SYMBOL);

        /// <summary>
        ///  The daN/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId DaNPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_DA_N_PER_M_SUP_2);

        /// <summary>
        ///  The daN/m symbol.
        /// </summary>
        public static readonly ForgeTypeId DaNPerM = new ForgeTypeId(UnitSymbolType.UST_DA_N_PER_M);

        /// <summary>
        ///  The daN/m⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId DaNDashMPerM = new ForgeTypeId(UnitSymbolType.UST_DA_N_DASH_M_PER_M);

        /// <summary>
        ///  The daN⋅m symbol.
        /// </summary>
        public static readonly ForgeTypeId DaNDashM = new ForgeTypeId(UnitSymbolType.UST_DA_N_DASH_M);

        /// <summary>
        ///  The daN symbol.
        /// </summary>
        public static readonly ForgeTypeId DaN = new ForgeTypeId(UnitSymbolType.UST_DA_N);

        /// <summary>
        ///  The cy symbol.
        /// </summary>
        public static readonly ForgeTypeId Cy = new ForgeTypeId(UnitSymbolType.UST_CY);

        /// <summary>
        ///  The c/s symbol.
        /// </summary>
        public static readonly ForgeTypeId Cps = new ForgeTypeId(UnitSymbolType.UST_CPS);

        /// <summary>
        ///  The :12 symbol.
        /// </summary>
        public static readonly ForgeTypeId Colon12 = new ForgeTypeId(UnitSymbolType.UST_COLON_12);

        /// <summary>
        ///  The :10 symbol.
        /// </summary>
        public static readonly ForgeTypeId Colon10 = new ForgeTypeId(UnitSymbolType.UST_COLON_10);

        /// <summary>
        ///  The CMS symbol.
        /// </summary>
        public static readonly ForgeTypeId Cms = new ForgeTypeId(UnitSymbolType.UST_CMS);

        /// <summary>
        ///  The CMH symbol.
        /// </summary>
        public static readonly ForgeTypeId Cmh = new ForgeTypeId(UnitSymbolType.UST_CMH);

        /// <summary>
        ///  The cm^6 symbol.
        /// </summary>
        public static readonly ForgeTypeId CmSup6 = new ForgeTypeId(UnitSymbolType.UST_CM_SUP_6);

        /// <summary>
        ///  The cm^4 symbol.
        /// </summary>
        public static readonly ForgeTypeId CmSup4 = new ForgeTypeId(UnitSymbolType.UST_CM_SUP_4);

        /// <summary>
        ///  The cm^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId CmSup3 = new ForgeTypeId(UnitSymbolType.UST_CM_SUP_3);

        /// <summary>
        ///  The cm^2/m symbol.
        /// </summary>
        public static readonly ForgeTypeId CmSup2PerM = new ForgeTypeId(UnitSymbolType.UST_SQ_CM_PER_M);

        /// <summary>
        ///  The cm^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId CmSup2 = new ForgeTypeId(UnitSymbolType.UST_CM_SUP_2);

        /// <summary>
        ///  The cm/min symbol.
        /// </summary>
        public static readonly ForgeTypeId CmPerMin = new ForgeTypeId(UnitSymbolType.UST_CM_PER_MIN);

        /// <summary>
        ///  The cmcube symbol.
        /// </summary>
        public static readonly ForgeTypeId CmCaret3 = new ForgeTypeId(UnitSymbolType.UST_CM_CARET_3);

        /// <summary>
        ///  The cmsq symbol.
        /// </summary>
        public static readonly ForgeTypeId CmCaret2 = new ForgeTypeId(UnitSymbolType.UST_CM_CARET_2);

        /// <summary>
        ///  The cm symbol.
        /// </summary>
        public static readonly ForgeTypeId Cm = new ForgeTypeId(UnitSymbolType.UST_CM);

        /// <summary>
        ///  The chinese hong kong dollar currency symbol.
        /// </summary>
        public static readonly ForgeTypeId ChineseHongKongDollar = new ForgeTypeId(UnitSymbolType.UST_CHINESE_HONG_KONG_SAR);

        /// <summary>
        ///  The cfm/Ton symbol.
        /// </summary>
        public static readonly ForgeTypeId CfmPerTon = new ForgeTypeId(UnitSymbolType.UST_CFM_PER_TON);

        /// <summary>
        ///  The cfm/sf symbol.
        /// </summary>
        public static readonly ForgeTypeId CfmPerSf = new ForgeTypeId(UnitSymbolType.UST_CFM_PER_SF);

        /// <summary>
        ///  The cfm/ft^3 symbol.
        /// </summary>
        public static readonly ForgeTypeId CfmPerFtSup3 = new ForgeTypeId(UnitSymbolType.UST_CFM_PER_CU_FT);

        /// <summary>
        ///  The cfm/ft^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId CfmPerFtSup2 = new ForgeTypeId(UnitSymbolType.UST_CFM_PER_SQ_FT);

        /// <summary>
        ///  The cfm/cf symbol.
        /// </summary>
        public static readonly ForgeTypeId CfmPerCf = new ForgeTypeId(UnitSymbolType.UST_CFM_PER_CF);

        /// <summary>
        ///  The cfm symbol.
        /// </summary>
        public static readonly ForgeTypeId Cfm = new ForgeTypeId(UnitSymbolType.UST_CFM);

        /// <summary>
        ///  The cf symbol.
        /// </summary>
        public static readonly ForgeTypeId Cf = new ForgeTypeId(UnitSymbolType.UST_CF);

        /// <summary>
        ///  The cd/m^2 symbol.
        /// </summary>
        public static readonly ForgeTypeId CdPerMSup2 = new ForgeTypeId(UnitSymbolType.UST_CD_PER_SQ_M);

        /// <summary>
        ///  The cd symbol.
        /// </summary>
        public static readonly ForgeTypeId Cd = new ForgeTypeId(UnitSymbolType.UST_CD);

        /// <summary>
        ///  The cal/s symbol.
        /// </summary>
        public static readonly ForgeTypeId CalPerS = new ForgeTypeId(UnitSymbolType.UST_CAL_PER_S);

        /// <summary>
        ///  The cal symbol.
        /// </summary>
        public static readonly ForgeTypeId Cal = new ForgeTypeId(UnitSymbolType.UST_CAL);

        /// <summary>
        ///  The cP symbol.
        /// </summary>
        public static readonly ForgeTypeId CP = new ForgeTypeId(UnitSymbolType.UST_CP);

        /// <summary>
        ///  The Btu/s symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerS = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_S);

        /// <summary>
        ///  The Btu/(lb⋅°F) symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerLbDegreeF = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_LB_DEGREE_F);

        /// <summary>
        ///  The Btu/lb symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerLb = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_LB);

        /// <summary>
        ///  The Btu/(h⋅ft^3) symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerHFtSup3 = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_H_CU_FT);

        /// <summary>
        ///  The Btu/(h⋅ft^2⋅°F) symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerHFtSup2DegreeF = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_H_SQ_FT_DEGREE_F);

        /// <summary>
        ///  The Btu/ft^2/h symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerHFtSup2 = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_H_SQ_FT);

        /// <summary>
        ///  The Btu/(h⋅ft⋅°F) symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerHFtDegreeF = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_H_FT_DEGREE_F);

        /// <summary>
        ///  The Btu/h symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerH = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_H);

        /// <summary>
        ///  The Btu/°F symbol.
        /// </summary>
        public static readonly ForgeTypeId BtuPerDegreeF = new ForgeTypeId(UnitSymbolType.UST_BTU_PER_DEGREE_F);

        /// <summary>
        ///  The Btu symbol.
        /// </summary>
        public static readonly ForgeTypeId Btu = new ForgeTypeId(UnitSymbolType.UST_BTU);

        /// <summary>
        ///  The bar symbol.
        /// </summary>
        public static readonly ForgeTypeId Bar = new ForgeTypeId(UnitSymbolType.UST_BAR);

        /// <summary>
        ///  The baht currency symbol.
        /// </summary>
        public static readonly ForgeTypeId Baht = new ForgeTypeId(UnitSymbolType.UST_BAHT);

        /// <summary>
        ///  The atm symbol.
        /// </summary>
        public static readonly ForgeTypeId Atm = new ForgeTypeId(UnitSymbolType.UST_ATM);

        /// <summary>
        ///  The A symbol.
        /// </summary>
        public static readonly ForgeTypeId Ampere = new ForgeTypeId(UnitSymbolType.UST_AMPERE);

        /// <summary>
        ///  The acre symbol.
        /// </summary>
        public static readonly ForgeTypeId Acres = new ForgeTypeId(UnitSymbolType.UST_ACRES);

        /// <summary>
        ///  The ° symbol.
        /// </summary>
        public static readonly ForgeTypeId SlopeDegree = new ForgeTypeId(UnitSymbolType.UST_SLOPE_DEGREE);

        /// <summary>
        /// The static constructor body runs only after every static field initializer above has
        /// run. Because of that order, the reflection in InitCollections sees each symbol field
        /// already assigned. If the collections were built from a field initializer placed before
        /// the symbol fields, those fields would still be null and would be skipped.
        /// </summary>
        static SymbolTypeId()
        {
            // Any exception thrown here is wrapped in a TypeInitializationException. After that,
            // every later use of SymbolTypeId throws again, so a single duplicate symbol makes the
            // whole catalogue unusable.
            InitCollections();
        }

        /// <summary>
        /// Builds the three lookups from the class's own public static ForgeTypeId fields.
        /// Declaring a new public static field of that type registers it automatically, with no
        /// list to keep in step by hand.
        /// </summary>
        private static void InitCollections()
        {
            // The collections are created here rather than at their declarations, so they never
            // exist in a partly filled state before this method runs.
            allIds = new System.Collections.Generic.HashSet<ForgeTypeId>();
            allLegacyIds = new System.Collections.Generic.Dictionary<UnitSymbolType, ForgeTypeId>();
            allTypeIds = new System.Collections.Generic.Dictionary<string, ForgeTypeId>();
            // DeclaredFields returns private and instance fields as well as public ones. The
            // filter below keeps only the catalogue entries.
            foreach (var fieldInfo in System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(SymbolTypeId)).DeclaredFields)
            {
                // This filter drops the three private collection fields above. It also drops any
                // field whose declared type is not exactly ForgeTypeId, so a field typed as a
                // subclass or as object would not be listed.
                if (fieldInfo == null || !fieldInfo.IsPublic || !fieldInfo.IsStatic || fieldInfo.FieldType != typeof(ForgeTypeId))
                {
                    // A skipped field never reaches the lookups, so All, IsValid and Get do not
                    // know about it.
                    continue;
                }

                // Passing null as the target is correct for static fields. The cast cannot fail,
                // because the field type was checked above.
                var symbol = (ForgeTypeId)fieldInfo.GetValue(null);
                // A public static ForgeTypeId field left null is ignored rather than added as a
                // null key. A null key would make the dictionary Add calls below throw.
                if (symbol == null)
                {
                    // Skipping the field leaves the other symbols registered normally.
                    continue;
                }

                // A repeated symbol is not added to the set a second time. Whether two fields
                // count as the same depends on ForgeTypeId's equality, not on which field they
                // came from.
                allIds.Add(symbol);
                // Dictionary.Add throws ArgumentException when the key is already present. A
                // second field with the same UnitSymbolType therefore stops initialization, as
                // described above.
                allLegacyIds.Add(symbol.UnitSymbolType, symbol);
                // The same duplicate rule applies to the TypeId string. A null TypeId would also
                // make this Add throw.
                allTypeIds.Add(symbol.TypeId, symbol);
            }
        }

        /// <summary>
        /// Gets all unit symbol types.
        /// </summary>
        /// <value>
        /// A set of all constant unit symbol types.
        /// </value>
        public static System.Collections.Generic.ISet<ForgeTypeId> All => allIds;

        /// <summary>
        /// Function that tells if a symbol type is valid.
        /// </summary>
        /// <param name="id">The unit symbol type to check.</param>
        /// <returns>Returns if id is a valid unit symbol type.</returns>
        /// <remarks>
        ///  Valid unit symbols are those returned by All.
        /// </remarks>
        public static bool IsValid(ForgeTypeId id)
        {
            // A null id throws rather than returning false. Callers checking an optional value
            // must test for null themselves.
            if(id == null)
            {
                // The exception thrown is ArgumentException, not ArgumentNullException. A catch
                // written for ArgumentNullException will not see it.
                throw new System.ArgumentException("id is null");
            }
            // Membership follows ForgeTypeId's own equality and hash code, not reference identity.
            // An id built elsewhere can match a catalogue entry if those compare equal.
            return allIds.Contains(id);
        }

        /// <summary>
        /// Returns a unit symbol forge type with the matching legacy id.
        /// </summary>
        /// <param name="legacyId">The unit symbol type id.</param>
        /// <returns>Returns a ForgeTypeId with a matching UnitSymbolType or null if not found.</returns>
        /// <remarks>
        /// Since the set of ids may change between releases only numeric
        /// comparisons are supported since they are stable between releases.
        /// </remarks>
        public static ForgeTypeId Get(UnitSymbolType legacyId)
        {
            // An enum key cannot be null, so this overload never throws for a missing entry. A
            // value outside the catalogue, including a cast integer, simply returns null.
            if (!allLegacyIds.TryGetValue(legacyId, out var id))
            {
                // TryGetValue already leaves id as null on a miss. This assignment makes the null
                // result explicit for readers.
                id = null;
            }
            // The returned value is the catalogue's own static instance, so the same
            // UnitSymbolType always yields the same object.
            return id;
        }

        /// <summary>
        /// Returns a unit symbol forge type with a matching string identifier.
        /// </summary>
        /// <param name="typeId">The matching unit symbol type id.</param>
        /// <returns>Returns a ForgeTypeId or null if not found.</returns>
        /// <remarks>
        /// Since the set of ids may change between releases only numeric
        /// comparisons are supported.
        /// </remarks>
        public static ForgeTypeId Get(string typeId)
        {
            // Dictionary.TryGetValue throws ArgumentNullException for a null key, so a null typeId
            // throws here instead of returning null. The match is case-sensitive and exact,
            // because the dictionary uses the default string comparer.
            if (!allTypeIds.TryGetValue(typeId, out var id))
            {
                // An unknown or differently cased string returns null rather than throwing.
                id = null;
            }
            // On a match, this is the same instance that All and the legacy lookup hold for that
            // symbol.
            return id;
        }
    }
}
