/*
 * Assigns a fixed short number to each node and product attribute, so other code can name an
 * attribute by symbol instead of by its raw value. The class holds no state and no logic: every
 * field is a const short, and its thousands digit places it in one of the categories listed below.
 * Related attributes mostly sit in numeric runs, such as per-country weblinks, product codes and
 * descriptions that share a country offset. C# copies const values into each assembly that reads
 * them at build time, so a changed number reaches callers only after they are rebuilt.
 */
using System;

namespace BelviLix.Plugins.MagiQpd
{
    //  Attribute IDs, like the node parameters are numbered according to following convention:
    //  yxxx where  y = 1 it is settable node attribute
    //              y = 2 it is fixed node attribute
    //              y = 3 product default value
    //              y = 4 product variable
    //              y = 6 MCR attributes
    //              y = 7 measurement attributes
    //              y = 8 Weblink
    //              y = 9 Translations attributes

    public class aid
    {
        /// <summary>
        /// Instances carry no fields of their own. Every const in C# is implicitly static, so
        /// callers write aid.Name and never need this constructor to reach a value.
        /// </summary>
        public aid()
        {

        }

        /// <summary>
        /// Fields are not declared in numeric order: this one is 1509, the next is 1101, and
        /// FolderPath at 1500 is the lowest of the 15xx run. To find a free number or a neighbour,
        /// search by value rather than scanning down the list. Integer division by 1000 gives the
        /// category digit of the convention above, e.g. 1509 / 1000 = 1, a settable node attribute.
        /// </summary>
        public const short qpdFamilyId = 1509;
        public const short FunctionID = 1101;
        public const short LviCode = 1510;
        /// <summary>
        /// Every number from 1500 to 1600 is taken by some field, though the fields are scattered
        /// through the class. A new 15xx ID therefore cannot be placed inside this range without
        /// reusing a number.
        /// </summary>
        public const short FolderPath = 1500;
        public const short Name = 1501;
        public const short Note = 1502;
        public const short Manufacturer = 1503;
        public const short VersionID = 1504;
        public const short ProductCode = 1505;
        public const short UserCode = 1506;
        public const short QModelParams = 1507;
        public const short NameUtf8 = 1508;
        public const short CodeStruct = 1511;
        public const short InstallationDef = 1513;
        public const short MarketArea = 1512;
        public const short Diameters = 1102;
        /// <summary>
        /// The settable 11xx numbers used are 1100 to 1123 and 1149 to 1182, and 1124 to 1148 have
        /// no field. These fields are declared interleaved with the 15xx ones, so their neighbours
        /// in the source are not their neighbours in value.
        /// </summary>
        public const short ExternalRfaFlags = 1100;
        public const short qpdParamNames = 1514;
        public const short QmodelId = 1525;
        public const short qpdOwnerClass = 1526;
        public const short qpdManufacturerId = 1527;
        public const short qpdPropertyNames = 1528;
        /// <summary>
        /// qpdPropertyValue01 to qpdPropertyValue10 take 1529 to 1538, one above qpdPropertyNames
        /// at 1528, so value N is 1528 + N. For example, qpdPropertyValue07 is 1528 + 7 = 1535.
        /// LastChangeId already holds 1539, so an eleventh value cannot extend this run.
        /// </summary>
        public const short qpdPropertyValue01 = 1529;
        public const short qpdPropertyValue02 = 1530;
        public const short qpdPropertyValue03 = 1531;
        public const short qpdPropertyValue04 = 1532;
        public const short qpdPropertyValue05 = 1533;
        public const short qpdPropertyValue06 = 1534;
        public const short qpdPropertyValue07 = 1535;
        public const short qpdPropertyValue08 = 1536;
        public const short qpdPropertyValue09 = 1537;
        public const short qpdPropertyValue10 = 1538;
        public const short LastChangeId = 1539;
        public const short SerieColorNmb = 1103;
        public const short InstallationCode = 1104;
        public const short InstallationClass = 1540;
        public const short SerieLineWeightNmb = 1105;
        public const short SystemGroup = 1515;
        public const short angleSet = 1106;
        public const short nMainConnections = 1107;
        public const short nSubConnections = 1108;
        public const short SubclassSymbol = 1516;
        public const short DomWaterCalcSTD = 1109;
        public const short deviceType = 1517;
        public const short productInfo = 1518;
        public const short Shape = 1110;
        public const short shapeRules = 1519;
        public const short codeRules = 1520;
        public const short Length = 1111;
        public const short LengthEffective = 1112;
        public const short width = 1113;
        public const short height = 1114;
        public const short RadiatorConnection = 1521;
        public const short ResponseClass = 1522;
        public const short QModelGrp = 1115;
        public const short ApplianceTypeId = 1116;
        public const short SewerCalcSTD = 1117;
        public const short isVisibleR = 1118;
        public const short rfaNamingStd = 1119;
        public const short NumRuleDigits = 1120;
        public const short ZoneValveSize = 1121;
        public const short DINMaterialType = 1122;
        public const short IPClass = 1523;
        public const short LightSource = 1524;
        /// <summary>
        /// This is the first field declared with y = 2, a fixed node attribute. The 25xx numbers
        /// 2500 to 2517 are spread through the list: IfcType at 2500 appears much later, and Xml at
        /// 2510 sits among the 6xxx fields.
        /// </summary>
        public const short qpdRvtFileName = 2503;
        public const short SizeRangeReference = 2504;
        public const short dpCalculationStd = 1123;
        public const short POVproductOffset = 2505;
        public const short SymbolDescription = 2506;
        public const short ProdVarBackup = 2507;
        public const short DeviceTypeIdList = 2508;
        /// <summary>
        /// POVproductOffsets differs from POVproductOffset (2505) only by its trailing s, yet it
        /// has an unrelated number and another category digit (1 instead of 2). Picking the wrong
        /// one still compiles and addresses a different attribute.
        /// </summary>
        public const short POVproductOffsets = 1006;
        public const short MaterialType = 1149;
        public const short edgeAdjustment = 1168;
        public const short Insulation = 1169;
        public const short SizingMode = 1150;
        public const short FlexibleDuctP = 1151;
        public const short qpdDichargeDirection = 1152;
        public const short qpdSubTypeCode = 1153;
        /// <summary>
        /// 1046 to 1049 (riLevelSpecific_r, ritnDigits_r, ritSystemSpesific_r, UsesUTF8) lie below
        /// the 1100 run. They are declared out of order, with UsesUTF8 far down the list.
        /// </summary>
        public const short ritnDigits_r = 1047;
        public const short ritSystemSpesific_r = 1048;
        public const short Favorite = 1154;
        public const short riLevelSpecific_r = 1046;
        public const short systemTypeId = 1155;
        public const short balancingModeId = 1156;
        public const short qpdFlags = 1157;
        public const short countOfPhases = 1158;
        public const short voltage_V = 1159;
        public const short revitCategoryNmb = 1160;
        public const short qpdMrvFileName = 2512;
        public const short UserDefinedRfaName = 2513;
        public const short ObjectIDFormatID = 2514;
        public const short Classification = 2515;
        public const short Material = 2516;
        public const short Coating = 2517;
        public const short connectionTypeId = 1161;
        public const short shapeNumber = 1162;
        public const short operAreaTypeId = 1163;
        public const short rfaHostType = 1164;
        public const short disciplineID = 1165;
        public const short partClassID = 1166;
        public const short riAmount = 1167;
        /// <summary>
        /// The five owner fields take 1541 to 1545 in the order Vent, Pipe, Plmb, Spr, Ele. Any
        /// code that maps an owner to its ID by offset from 1541 depends on this order.
        /// </summary>
        public const short PovOwnerVent = 1541;
        public const short PovOwnerPipe = 1542;
        public const short PovOwnerPlmb = 1543;
        public const short PovOwnerSpr = 1544;
        public const short PovOwnerEle = 1545;
        public const short RiAmountList = 1546;
        public const short FlagList = 1547;
        public const short Ref2DSymbol2 = 1548;
        /// <summary>
        /// QmodelId_2013 (1549) and QmodelId (1525) are separate attributes with unrelated numbers.
        /// The suffix is part of the name only and does not link the two values.
        /// </summary>
        public const short QmodelId_2013 = 1549;
        public const short qpdExcludeApplication = 1550;
        public const short aliasNames = 1551;
        public const short qmdConverterVersions = 1552;
        public const short qpdReseller = 1553;
        public const short qpdResellerList = 1554;
        public const short ManufacturerABBR = 1555;
        public const short NumRulePrefix = 1556;
        public const short NumRuleSuffix = 1557;
        public const short PropertyData = 1558;
        public const short HazardClasses = 1559;
        public const short PreviewPictureName = 1560;
        public const short SerieLineType = 1561;
        public const short ProductCodeALL = 1562;
        public const short qpdRfaFileName = 1563;
        public const short ProductKey_ = 1564;
        public const short qpdProductVariable = 1565;
        public const short qpdNationalCode = 1566;
        public const short Ref2DSymbol_ = 1567;
        public const short qpdRfaParams = 1568;
        public const short CodeStructALL = 1569;
        /// <summary>
        /// QPDPRODUCTVAR1 to QPDPRODUCTVAR5 take 1570 to 1574, i.e. 1569 + N, and PRODUCTVARLIST
        /// follows at 1575. Indexes 6 to 15 continue later from 1588, so no single formula turns a
        /// variable index into an ID.
        /// </summary>
        public const short QPDPRODUCTVAR1 = 1570;
        public const short QPDPRODUCTVAR2 = 1571;
        public const short QPDPRODUCTVAR3 = 1572;
        public const short QPDPRODUCTVAR4 = 1573;
        public const short QPDPRODUCTVAR5 = 1574;
        public const short PRODUCTVARLIST = 1575;
        public const short CodeUtf8 = 1576;
        public const short typeName = 1577;
        public const short materialCode = 1578;
        public const short nextSeriesId = 1579;
        public const short prevSeriesId = 1580;
        public const short exeClass = 1581;
        public const short connectionStandard = 1582;
        public const short EQVLENGTHLIST = 1583;
        public const short qpdManufacturerProdId = 1584;
        public const short QPDMANUFACTURERDATA = 1585;
        public const short defaultSystemName = 1586;
        public const short ProductHyperlink = 1587;
        /// <summary>
        /// qpdProductVar6 to qpdProductVar15 take 1588 to 1597, i.e. 1582 + N. For example,
        /// qpdProductVar9 is 1582 + 9 = 1591. ProductVarList2 at 1598 follows this run, just as
        /// PRODUCTVARLIST follows the first five.
        /// </summary>
        public const short qpdProductVar6 = 1588;
        public const short qpdProductVar7 = 1589;
        public const short qpdProductVar8 = 1590;
        public const short qpdProductVar9 = 1591;
        public const short qpdProductVar10 = 1592;
        public const short qpdProductVar11 = 1593;
        public const short qpdProductVar12 = 1594;
        public const short qpdProductVar13 = 1595;
        public const short qpdProductVar14 = 1596;
        public const short qpdProductVar15 = 1597;
        public const short ProductVarList2 = 1598;
        public const short additionalSymbol = 1599;
        public const short GmModel = 1600;
        /// <summary>
        /// No field uses 1601 or 1602, so the run resumes here at 1603.
        /// </summary>
        public const short ProductList = 1603;
        public const short SizeList_ = 1604;
        public const short TubeSerieSize = 1605;
        public const short DuctSerieSize = 1606;
        public const short OldTubeSerieItem = 1607;
        public const short ProductReference = 1608;
        public const short ProductListData1 = 1609;
        public const short RectangleRange = 1610;
        public const short Rectangles = 1611;
        public const short InsuMaxDiameter = 1612;
        public const short InsuMaxRectangle = 1613;
        public const short ProductListData2 = 1614;
        /// <summary>
        /// The dimension-letter names take 1615 to 1630, with dimensionMethodItem at 1621 inside
        /// the run. Names of the same shape also appear at 1638 and at 1690 to 1691, so a search
        /// for a free number must skip those as well.
        /// </summary>
        public const short d1_d2 = 1615;
        public const short d1_d2_d3 = 1616;
        public const short b1_h_b2 = 1617;
        public const short b1_h1_b2_h2 = 1618;
        public const short angle_d = 1619;
        public const short angle_b_h = 1620;
        public const short dimensionMethodItem = 1621;
        public const short angle_b_h_s = 1622;
        public const short b1_h1_b2_h2_s1_s2 = 1623;
        public const short b1_h1_b2_h2_s = 1624;
        public const short d1_d2_s = 1625;
        public const short d1_d2_s1_s2 = 1626;
        public const short angle_d_s = 1627;
        public const short d_s = 1628;
        public const short b_h_s = 1629;
        public const short d_s1_s2 = 1630;
        /// <summary>
        /// The throttling limits take 1170 to 1177 in min/max pairs, with each min even and its max
        /// the next odd number. For example, ThrottMinZoneValve 1174 pairs with ThrottMaxZoneValve
        /// 1175.
        /// </summary>
        public const short ThrottlingMinDevice = 1170;
        public const short ThrottlingMaxDevice = 1171;
        public const short ThrottlingMinDamper = 1172;
        public const short ThrottlingMaxDamper = 1173;
        public const short ThrottMinZoneValve = 1174;
        public const short ThrottMaxZoneValve = 1175;
        public const short ThrottMinRadiatValve = 1176;
        public const short ThrottMaxRadiatValve = 1177;
        public const short SegSplitAdjustFOL = 1178;
        /// <summary>
        /// SymbolScaleMode (1002) and SymbolScaleFactor (1382) share a name prefix but are far
        /// apart in number. 1002 belongs to the low group 1002 to 1006, together with
        /// onlyOneConnectionObj, BomRtProperties, LimitsNearTheRoot and POVproductOffsets.
        /// </summary>
        public const short SymbolScaleMode = 1002;
        public const short SymbolScaleFactor = 1382;
        public const short qpdHostedFamily = 1179;
        public const short sizeLocked = 1180;
        public const short addToBOM = 1181;
        public const short addToLegend = 1182;
        public const short onlyOneConnectionObj = 1003;
        /// <summary>
        /// The 12xx fields use 1200 to 1209, 1221 to 1223 and 1225 to 1247. 1210 to 1220 and 1224
        /// have no field.
        /// </summary>
        public const short qpdOwnerGroupID = 1200;
        public const short DeviceFormatID = 1201;
        public const short qpdValveMechanism = 1202;
        public const short qpdValveTypeId = 1203;
        public const short referenceId = 1204;
        public const short dimensionMethodId1 = 1205;
        public const short dimensionMethodId2 = 1206;
        public const short dimensionMethodId3 = 1207;
        public const short versionNumber = 1208;
        public const short liquidId = 1209;
        public const short BomRtSources = 1231;
        /// <summary>
        /// BomRtName has a 9xxx value, so dividing by 1000 gives 9, the translations digit. Its
        /// neighbours BomRtSources (1231) and BomRtProperties (1004) give 1. 9596 is also the only
        /// number between DescriptionUS 9595 and Description1 9597.
        /// </summary>
        public const short BomRtName = 9596;
        public const short BomRtProperties = 1004;
        public const short behavior = 1221;
        public const short flangeRefId = 1222;
        public const short LooseFlangeRefId = 1223;
        public const short UsesUTF8 = 1049;
        public const short LimitsNearTheRoot = 1005;
        public const short qpdActSymb = 1225;
        public const short qpdFlags32 = 1226;
        public const short ritStartIndex_r = 1227;
        public const short tgTemplateID_r = 1228;
        public const short nextTgTemplateID_r = 1229;
        public const short nextTemplateID_r = 1230;
        public const short riEndIndex = 1232;
        public const short PovWidthOffset = 1233;
        public const short PovHeightOffset = 1234;
        public const short PovCircOffset = 1235;
        public const short PovMinDist = 1236;
        public const short PovMinDiam = 1237;
        public const short PovMaxDiam = 1238;
        public const short PovRoundStep = 1239;
        public const short PovRoundLimit = 1240;
        public const short PovExtraOffset = 1241;
        public const short qpdOrderIndex = 1242;
        public const short PovMinElemDiam = 1243;
        public const short ColorRef = 1244;
        public const short DeviceTypeId = 1245;
        public const short VoidSizeRangeID = 1246;
        public const short PovBelowOffset = 1247;
        /// <summary>
        /// The 13xx run covers 1300 to 1345, then 1349 and 1350, then 1360 to 1382 without gaps.
        /// 1346 to 1348 and 1351 to 1359 have no field.
        /// </summary>
        public const short MinFlow = 1300;
        public const short Params = 1301;
        public const short kLwcorr = 1302;
        public const short kRoughness = 1303;
        public const short deviceFlow = 1304;
        public const short deviceDp = 1305;
        public const short deviceH = 1306;
        public const short volumeParams = 1307;
        public const short kElbowLenCoef = 1308;
        public const short NomReleaseTemperature = 1309;
        public const short ActivePower_W = 1310;
        public const short kMinDuctlen = 1311;
        public const short qpdVendorParams = 1312;
        public const short qpdCatalogueKokt = 1313;
        public const short L02WidthFact = 1314;
        /// <summary>
        /// The device and damper dp limits are not adjacent pairs. dpMinDamper 1315 and dpMinDevice
        /// 1316 sit here, while dpMaxDevice 1370 and dpMaxDamper 1371 come later. Those are
        /// followed by the zone-valve and radiator-valve min/max pairs at 1372 to 1375, each with
        /// min even and max odd.
        /// </summary>
        public const short dpMinDamper = 1315;
        public const short dpMinDevice = 1316;
        public const short dpWarnLimit1 = 1317;
        public const short dpWarnTolerance = 1318;
        public const short balancingSetValue = 1319;
        public const short density_kgm3 = 1320;
        public const short heatCapacity_J_KgK = 1321;
        public const short viscosityE7_m2_s = 1322;
        public const short dpWarnLimit2 = 1323;
        public const short dpWarnLimit3 = 1324;
        public const short qvLowWarnLimit = 1325;
        public const short qvHiWarnLimit = 1326;
        public const short temperatureValue1 = 1327;
        public const short temperatureValue2 = 1328;
        public const short temperatureValue3 = 1329;
        public const short dpCoefficients = 1330;
        public const short equivalentLengths_m = 1331;
        public const short kHazenWilliams = 1332;
        public const short cosFii = 1333;
        public const short minSegmentNetLen = 1334;
        public const short thickness = 1335;
        public const short Weight = 1336;
        public const short DTUCoefficient = 1337;
        public const short LoadingUnit = 1338;
        public const short OrificeSize = 1339;
        public const short ThermalConductivity = 1340;
        public const short dpOverrideVent = 1341;
        public const short dpOverridePiping = 1342;
        public const short CalorificHeatingValue = 1343;
        public const short ReferencePressure = 1344;
        public const short ConnectorDistance = 1345;
        public const short areaOfCoverage_m2 = 1349;
        public const short weakestPressure_mbar = 1350;
        /// <summary>
        /// IfcType, IfcSubType and IfcTypeList take 2500 to 2502, the start of the fixed 25xx run.
        /// qpdRvtFileName continues it at 2503, even though it is declared much earlier.
        /// </summary>
        public const short IfcType = 2500;
        public const short IfcSubType = 2501;
        public const short IfcTypeList = 2502;
        public const short velocityHiWarnLimit = 1360;
        public const short operAreaRadius = 1361;
        public const short operAreaAngle = 1362;
        public const short defaultDx2D = 1363;
        public const short defaultDy2D = 1364;
        public const short qpdAirDpExponent = 1365;
        public const short qpdHnDpExponent = 1366;
        public const short qpdCnDpExponent = 1367;
        public const short Current_A = 1368;
        public const short WidthPerHeightRatio = 1369;
        public const short dpMaxDevice = 1370;
        public const short dpMaxDamper = 1371;
        public const short dpMinZoneValve = 1372;
        public const short dpMaxZoneValve = 1373;
        public const short dpMinRadiatorValve = 1374;
        public const short dpMaxRadiatorValve = 1375;
        public const short LuminousFlux = 1376;
        public const short LengthTolerFlexPipe = 1377;
        public const short SymbolLength = 1400;
        /// <summary>
        /// From 1640 the 16xx numbers run to 1662, except that 1646 has no field. After that come
        /// 1665 to 1674, 1679 to 1696 and 1701 to 1710, while 1639, 1663, 1664, 1675 to 1678 and
        /// 1697 to 1700 are unused.
        /// </summary>
        public const short itemSizeDefCirc = 1640;
        public const short itemSizeDefRect = 1641;
        public const short SizeRangeMin = 1378;
        public const short SizeRangeMax = 1379;
        public const short ConduitSerieSize = 1642;
        public const short FlexiblePipe = 1643;
        public const short qpdOperArea = 1644;
        public const short qpdThrottlingLimits = 1645;
        public const short RperD = 1380;
        public const short Rin = 1381;
        public const short ConnectionPortSizes = 1647;
        public const short CnDeviceDimData = 1648;
        public const short HnDeviceDimData = 1649;
        public const short AirDeviceDimData = 1650;
        /// <summary>
        /// 1631 to 1638 directly follow the dimension-name run that ends at d_s1_s2 1630. They are
        /// declared here, apart from that run.
        /// </summary>
        public const short HnDpCurve = 1631;
        public const short CnDpCurve = 1632;
        public const short DpCurve = 1651;
        public const short aDpCurves = 1652;
        public const short QvDpLwPoints = 1653;
        public const short dLw = 1654;
        public const short adLw = 1655;
        public const short QvDpLpPoints = 1656;
        public const short QvDpPoints = 1657;
        public const short QvDpLimits = 1658;
        public const short QvL02Points = 1659;
        public const short kQvL02Points = 1660;
        public const short qpdParamCorrection1 = 1661;
        public const short qpdParamCorrection2 = 1662;
        public const short LdpCurves = 1633;
        public const short LhnDpCurves = 1634;
        public const short LcnDpCurves = 1635;
        public const short fitOnLengthLimits = 1636;
        public const short shapeNmbExceptions = 1637;
        public const short angle_d_s1_s2 = 1638;
        public const short aQvDpCurves = 1665;
        public const short QvDpEPoints = 1666;
        public const short QvDpLwPointsSur = 1667;
        public const short PressureRange = 1668;
        public const short Obsolete_QModel_ = 1669;
        public const short LpLwLimits = 1670;
        public const short L02Limits = 1671;
        public const short UserData = 1672;
        public const short ProductListData3 = 1673;
        public const short ProductListExt = 1674;
        /// <summary>
        /// Supply, Extract, Outdoor and Exhaust take 1679 to 1682, and the Lw variants take 1683 to
        /// 1686 in the same order. Each Lw ID is therefore its plain counterpart + 4, e.g.
        /// QvDpPointsOutdoor 1681 + 4 = 1685. The same four-name order recurs in the Mcr fields.
        /// </summary>
        public const short QvDpPointsSupply = 1679;
        public const short QvDpPointsExtract = 1680;
        public const short QvDpPointsOutdoor = 1681;
        public const short QvDpPointsExhaust = 1682;
        public const short QvDpLwPointsSupply = 1683;
        public const short QvDpLwPointsExtract = 1684;
        public const short QvDpLwPointsOutdoor = 1685;
        public const short QvDpLwPointsExhaust = 1686;
        /// <summary>
        /// SymbolLength at 1400 and these four fields at 1401 to 1404 form a small contiguous 14xx
        /// run with no other members.
        /// </summary>
        public const short SegSplitCutLenArray = 1401;
        public const short SegSplitTapTolerance = 1402;
        public const short SegSplitMinCutLen = 1403;
        public const short POVAxialTolerance = 1404;
        public const short ProductReference2 = 1687;
        public const short WnDeviceDimData = 1688;
        public const short WnDpCurve = 1689;
        public const short d1_d2_s1_s2_s3 = 1690;
        public const short d1_d2_d3_s1_s2_s3 = 1691;
        public const short HnQvDpPoints = 1692;
        public const short CnQvDpPoints = 1693;
        public const short qpdElectConnDimData = 1694;
        public const short qpdPipeConnectionInfo = 1695;
        public const short EquivalentLength = 1696;
        public const short Zeta_Value = 1701;
        public const short RangeMaxDiameter = 1702;
        public const short RangeMaxRectangle = 1703;
        public const short GuidedVanes = 1704;
        public const short qmdMaterialColors = 1705;
        public const short ConstPressureValve = 1706;
        public const short qmdMaterialProperties = 1707;
        public const short QvDpPointsPump = 1708;
        public const short RangeMaxRectangle2 = 1709;
        public const short EffectiveArea = 1710;
        public const short PropertyFilter = 2509;
        /// <summary>
        /// This is the first field with y = 6. That category uses 6000 to 6002, 6500 and 6600 to
        /// 6614, with 6613 unused. The fixed fields Xml 2510 and AttachedProducts 2511 are declared
        /// in among them.
        /// </summary>
        public const short McrIsPowerBasedOnEN44 = 6000;
        public const short McrIsVolumeForHeights = 6001;
        public const short McrUpdateQParams = 6002;
        public const short Xml = 2510;
        public const short McrCodeStruct = 6500;
        public const short McrUseKoct = 6600;
        public const short McrUseSupExtrSData = 6601;
        /// <summary>
        /// McrKoct takes 6602 to 6605 and McrSoundPoints takes 6606 to 6609, both in Supply,
        /// Extract, Outdoor, Exhaust order. A sound-points ID is its Koct counterpart + 4, e.g.
        /// McrKoctExhaust 6605 + 4 = 6609, even though AttachedProducts is declared between them.
        /// </summary>
        public const short McrKoctSupply = 6602;
        public const short McrKoctExtract = 6603;
        public const short McrKoctOutdoor = 6604;
        public const short McrKoctExhaust = 6605;
        public const short McrSoundPointsSupply = 6606;
        public const short McrSoundPointsExtract = 6607;
        public const short McrSoundPointsOutdoor = 6608;
        public const short AttachedProducts = 2511;
        public const short McrSoundPointsExhaust = 6609;
        public const short McrRectangleRange = 6610;
        public const short McrRectangles = 6611;
        public const short McrRectanglesWV = 6612;
        public const short McrQMDParamsMapping = 6614;
        /// <summary>
        /// Measurement attributes (y = 7) are grouped by hundreds: 7100 to 7107, 7300 to 7302, 7400
        /// to 7404, 7500 to 7507 and 7600 to 7611. No field uses a 72xx number.
        /// </summary>
        public const short qpdQuavevelMeasureType = 7100;
        public const short qpdQuavevelPointError = 7101;
        public const short qpdQuavevelCurveError = 7102;
        public const short qpdQuavevelInstPlace_ID = 7103;
        public const short qpdQuavevelMicrophonePos = 7104;
        public const short qpdQuavevelActivity = 7105;
        public const short qpdQuavevelRoomTemp = 7106;
        public const short qpdQuavevelTempDiff = 7107;
        public const short qpdQuavevelHeff = 7300;
        public const short qpdQuavevelBeff = 7301;
        public const short qpdQuavevelCoolPowerCorr = 7302;
        public const short qpdQuavevelTemperature_C = 7400;
        public const short qpdQuavevelHumidity_pct = 7401;
        public const short qpdQuavevelBaromPre_mbar = 7402;
        public const short qpdQuavevelRoomVolume_m3 = 7403;
        public const short qpdQuavevelRoomSurf_m2 = 7404;
        public const short qpdQuavevelMeasuredBy = 7500;
        public const short qpdQuavevelDateTime = 7501;
        public const short qpdQuavevelCalibDateTime = 7502;
        public const short qpdQuavevelParameters = 7503;
        /// <summary>
        /// These four continue the 75xx block after qpdQuavevelParameters 7503 instead of starting
        /// a block of their own. 7500 to 7507 are all taken, so the next free 75xx number is 7508.
        /// </summary>
        public const short belviLixSC_TW = 7504;
        public const short belviLixSC_RN = 7505;
        public const short belviLixSC_EN = 7506;
        public const short belviLixSC_LU = 7507;
        public const short SoundDevMeasData = 7600;
        public const short qpdQuavevelReverberTme_s = 7601;
        public const short qpdQuavevelBGSoundLev_dB = 7602;
        public const short qpdQuavevelBaseSoundLev = 7603;
        public const short qpdQuavevelSoundWithDev = 7604;
        public const short ReferenceSoundLevel = 7605;
        public const short OriginReferenceSound = 7606;
        public const short qpdQuavevelLc = 7607;
        public const short qpdQuavevelJetParameter = 7608;
        public const short qpdQuavevelCoolingPower = 7609;
        public const short qpdQuavevelCoolPowReduct = 7610;
        public const short qpdQuavevelInternalInduc = 7611;
        /// <summary>
        /// Per-country weblinks are 8500 plus a country offset, from FIN at 0 to BRA at 35. Most
        /// suffixes are three-letter country codes. Product codes reuse the same offset from 9500,
        /// e.g. DEU is 8503 for its weblink and 9503 for its product code.
        /// </summary>
        public const short qpdWeblinkFIN = 8500;
        public const short qpdWeblinkSWE = 8501;
        public const short qpdWeblinkGBR = 8502;
        public const short qpdWeblinkDEU = 8503;
        public const short qpdWeblinkNOR = 8504;
        public const short qpdWeblinkFRA = 8505;
        public const short qpdWeblinkESP = 8506;
        public const short qpdWeblinkITA = 8507;
        public const short qpdWeblinkPOL = 8508;
        public const short qpdWeblinkDNK = 8509;
        public const short qpdWeblinkCZE = 8510;
        public const short qpdWeblinkPRT = 8511;
        public const short qpdWeblinkHUN = 8512;
        public const short qpdWeblinkNLD = 8513;
        public const short qpdWeblinkISL = 8514;
        public const short qpdWeblinkEST = 8515;
        public const short qpdWeblinkLTU = 8516;
        public const short qpdWeblinkLVA = 8517;
        public const short qpdWeblinkRUS = 8518;
        /// <summary>
        /// No field uses 8519. SVK resumes at 8520, and ProductCodeSVK keeps the same offset at
        /// 9520.
        /// </summary>
        public const short qpdWeblinkSVK = 8520;
        public const short qpdWeblinkBGR = 8521;
        public const short qpdWeblinkROU = 8522;
        public const short qpdWeblinkBIH = 8523;
        public const short qpdWeblinkHRV = 8524;
        public const short qpdWeblinkSVN = 8525;
        public const short qpdWeblinkCHN = 8526;
        public const short qpdWeblinkJPN = 8527;
        public const short qpdWeblinkTUR = 8528;
        /// <summary>
        /// qpdWeblink has no country suffix but takes offset 29 inside the country run. No product
        /// code uses 9529, so the offset pairing has a hole there.
        /// </summary>
        public const short qpdWeblink = 8529;
        public const short qpdWeblinkCHE = 8530;
        public const short qpdWeblinkUKR = 8531;
        public const short qpdWeblinkAUT = 8532;
        public const short qpdWeblinkBEL = 8533;
        /// <summary>
        /// US at 8534 is the last weblink with a matching product code, 9534. BRA at 8535 has a
        /// weblink but no ProductCode or Description field.
        /// </summary>
        public const short qpdWeblinkUS = 8534;
        public const short qpdWeblinkBRA = 8535;
        /// <summary>
        /// 8536 to 8539 continue the 85xx numbering after the weblinks, so 8540 is the next unused
        /// number in this block.
        /// </summary>
        public const short systemCodeUtf8 = 8536;
        public const short systemNameUtf8 = 8537;
        public const short FaultCurrProtection = 8538;
        public const short OverLoadProtection = 8539;
        /// <summary>
        /// Product codes are 9500 plus the weblink offset, e.g. ProductCodeHUN 9512 matches
        /// qpdWeblinkHUN 8512. 9519 and 9529 have no field, matching the weblink side, where 8519
        /// is unused and 8529 is the suffixless qpdWeblink.
        /// </summary>
        public const short ProductCodeFIN = 9500;
        public const short ProductCodeSWE = 9501;
        public const short ProductCodeGBR = 9502;
        public const short ProductCodeDEU = 9503;
        public const short ProductCodeNOR = 9504;
        public const short ProductCodeFRA = 9505;
        public const short ProductCodeESP = 9506;
        public const short ProductCodeITA = 9507;
        public const short ProductCodePOL = 9508;
        public const short ProductCodeDNK = 9509;
        public const short ProductCodeCZE = 9510;
        public const short ProductCodePRT = 9511;
        public const short ProductCodeHUN = 9512;
        public const short ProductCodeNLD = 9513;
        public const short ProductCodeISL = 9514;
        public const short ProductCodeEST = 9515;
        public const short ProductCodeLTU = 9516;
        public const short ProductCodeLVA = 9517;
        public const short ProductCodeRUS = 9518;
        public const short ProductCodeSVK = 9520;
        public const short ProductCodeBGR = 9521;
        public const short ProductCodeROU = 9522;
        public const short ProductCodeBIH = 9523;
        public const short ProductCodeHRV = 9524;
        public const short ProductCodeSVN = 9525;
        public const short ProductCodeCHN = 9526;
        public const short ProductCodeJPN = 9527;
        public const short ProductCodeTUR = 9528;
        public const short ProductCodeCHE = 9530;
        public const short ProductCodeUKR = 9531;
        public const short ProductCodeAUT = 9532;
        public const short ProductCodeBEL = 9533;
        public const short ProductCodeUS = 9534;
        /// <summary>
        /// From FIN to HRV, descriptions are 9550 plus the same offset. For example, DescriptionEST
        /// is 9550 + 15 = 9565, matching qpdWeblinkEST 8515. Description_FL at 9569 takes offset
        /// 19, which weblinks and product codes leave empty.
        /// </summary>
        public const short DescriptionFIN = 9550;
        public const short DescriptionSWE = 9551;
        public const short DescriptionGBR = 9552;
        public const short DescriptionDEU = 9553;
        public const short DescriptionNOR = 9554;
        public const short DescriptionFRA = 9555;
        public const short DescriptionESP = 9556;
        public const short DescriptionITA = 9557;
        public const short DescriptionPOL = 9558;
        public const short DescriptionDNK = 9559;
        public const short DescriptionCZE = 9560;
        public const short DescriptionPRT = 9561;
        public const short DescriptionHUN = 9562;
        public const short DescriptionNLD = 9563;
        public const short DescriptionISL = 9564;
        public const short DescriptionEST = 9565;
        public const short DescriptionLTU = 9566;
        public const short DescriptionLVA = 9567;
        public const short DescriptionRUS = 9568;
        public const short Description_FL = 9569;
        public const short DescriptionSVK = 9570;
        public const short DescriptionBGR = 9571;
        public const short DescriptionROU = 9572;
        public const short DescriptionBIH = 9573;
        public const short DescriptionHRV = 9574;
        /// <summary>
        /// From here the offset rule no longer holds. SVN is 9590, not 9575, and JPN 9592 and CHN
        /// 9593 are in the reverse order of their weblinks, CHN 8526 and JPN 8527. 9575 to 9589
        /// have no field, so look these IDs up by name rather than computing them.
        /// </summary>
        public const short DescriptionSVN = 9590;
        public const short Description_AR = 9591;
        public const short DescriptionJPN = 9592;
        public const short DescriptionCHN = 9593;
        public const short DescriptionTUR = 9594;
        public const short DescriptionUS = 9595;
        /// <summary>
        /// Description1 to Description3 take 9597 to 9599, the top of the 9xxx range. BomRtName
        /// holds 9596 just below them, so no number between DescriptionUS 9595 and Description3 is
        /// free.
        /// </summary>
        public const short Description1 = 9597;
        public const short Description2 = 9598;
        public const short Description3 = 9599;
    }
}
