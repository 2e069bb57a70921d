using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
    // https://forge.autodesk.com/blog/introducing-new-manage-apis-revit-2021
    public static class SpecTypeId
    {
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Acceleration,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Acceleration = new ForgeTypeId(UnitType.UT_Acceleration);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Airflow_Divided_By_Volume,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AirFlowDividedByVolume = new ForgeTypeId(UnitType.UT_HVAC_Airflow_Divided_By_Volume);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Airflow_Divided_By_Cooling_Load,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AirFlowDividedByCoolingLoad = new ForgeTypeId(UnitType.UT_HVAC_Airflow_Divided_By_Cooling_Load);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Airflow_Density,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AirFlowDensity = new ForgeTypeId(UnitType.UT_HVAC_Airflow_Density);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Airflow,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AirFlow = new ForgeTypeId(UnitType.UT_HVAC_Airflow);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Area_Divided_By_Heating_Load,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AreaDividedByHeatingLoad = new ForgeTypeId(UnitType.UT_HVAC_Area_Divided_By_Heating_Load);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Area_Divided_By_Cooling_Load,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AreaDividedByCoolingLoad = new ForgeTypeId(UnitType.UT_HVAC_Area_Divided_By_Cooling_Load);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Area,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Area = new ForgeTypeId(UnitType.UT_Area);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Apparent_Power,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ApparentPower = new ForgeTypeId(UnitType.UT_Electrical_Apparent_Power);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Angle,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Angle = new ForgeTypeId(UnitType.UT_Angle);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_AreaForce,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AreaForce = new ForgeTypeId(UnitType.UT_AreaForce);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_AreaForceScale,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AreaForceScale = new ForgeTypeId(UnitType.UT_AreaForceScale);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_AreaForcePerLength,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId AreaSpringCoefficient = new ForgeTypeId(UnitType.UT_AreaForcePerLength);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Bar_Diameter,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId BarDiameter = new ForgeTypeId(UnitType.UT_Bar_Diameter);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_CableTraySize,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId CableTraySize = new ForgeTypeId(UnitType.UT_Electrical_CableTraySize);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Color_Temperature,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ColorTemperature = new ForgeTypeId(UnitType.UT_Color_Temperature);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_ConduitSize,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ConduitSize = new ForgeTypeId(UnitType.UT_Electrical_ConduitSize);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Cooling_Load,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId CoolingLoad = new ForgeTypeId(UnitType.UT_HVAC_Cooling_Load);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Cooling_Load_Divided_By_Area,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId CoolingLoadDividedByArea = new ForgeTypeId(UnitType.UT_HVAC_Cooling_Load_Divided_By_Area);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Cooling_Load_Divided_By_Volume,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId CoolingLoadDividedByVolume = new ForgeTypeId(UnitType.UT_HVAC_Cooling_Load_Divided_By_Volume);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Crack_Width,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId CrackWidth = new ForgeTypeId(UnitType.UT_Crack_Width);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_CrossSection,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId CrossSection = new ForgeTypeId(UnitType.UT_HVAC_CrossSection);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Currency,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Currency = new ForgeTypeId(UnitType.UT_Currency);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Current,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Current = new ForgeTypeId(UnitType.UT_Electrical_Current);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_DecSheetLength,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId DecimalSheetLength = new ForgeTypeId(UnitType.UT_DecSheetLength);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Demand_Factor,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId DemandFactor = new ForgeTypeId(UnitType.UT_Electrical_Demand_Factor);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Displacement_Deflection,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Displacement = new ForgeTypeId(UnitType.UT_Displacement_Deflection);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_DuctInsulationThickness,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId DuctInsulationThickness = new ForgeTypeId(UnitType.UT_HVAC_DuctInsulationThickness);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_DuctLiningThickness,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId DuctLiningThickness = new ForgeTypeId(UnitType.UT_HVAC_DuctLiningThickness);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_DuctSize,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId DuctSize = new ForgeTypeId(UnitType.UT_HVAC_DuctSize);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Efficacy,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Efficacy = new ForgeTypeId(UnitType.UT_Electrical_Efficacy);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Frequency,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalFrequency = new ForgeTypeId(UnitType.UT_Electrical_Frequency);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Potential,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalPotential = new ForgeTypeId(UnitType.UT_Electrical_Potential);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Power,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalPower = new ForgeTypeId(UnitType.UT_Electrical_Power);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Power_Density,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalPowerDensity = new ForgeTypeId(UnitType.UT_Electrical_Power_Density);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Resistivity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalResistivity = new ForgeTypeId(UnitType.UT_Electrical_Resistivity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Temperature,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalTemperature = new ForgeTypeId(UnitType.UT_Electrical_Temperature);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_TemperatureDifference,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ElectricalTemperatureDifference = new ForgeTypeId(UnitType.UT_Electrical_TemperatureDifference);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Energy,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Energy = new ForgeTypeId(UnitType.UT_Energy);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Factor,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Factor = new ForgeTypeId(UnitType.UT_HVAC_Factor);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Flow,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Flow = new ForgeTypeId(UnitType.UT_Piping_Flow);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Force,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Force = new ForgeTypeId(UnitType.UT_Force);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_ForceScale,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ForceScale = new ForgeTypeId(UnitType.UT_ForceScale);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_HeatGain,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HeatGain = new ForgeTypeId(UnitType.UT_HVAC_HeatGain);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_CoefficientOfHeatTransfer,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HeatTransferCoefficient = new ForgeTypeId(UnitType.UT_HVAC_CoefficientOfHeatTransfer);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Heating_Load,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HeatingLoad = new ForgeTypeId(UnitType.UT_HVAC_Heating_Load);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Heating_Load_Divided_By_Area,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HeatingLoadDividedByArea = new ForgeTypeId(UnitType.UT_HVAC_Heating_Load_Divided_By_Area);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Heating_Load_Divided_By_Volume,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HeatingLoadDividedByVolume = new ForgeTypeId(UnitType.UT_HVAC_Heating_Load_Divided_By_Volume);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Density,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacDensity = new ForgeTypeId(UnitType.UT_HVAC_Density);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Energy,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacEnergy = new ForgeTypeId(UnitType.UT_HVAC_Energy);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Friction,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacFriction = new ForgeTypeId(UnitType.UT_HVAC_Friction);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Power,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacPower = new ForgeTypeId(UnitType.UT_HVAC_Power);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Power_Density,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacPowerDensity = new ForgeTypeId(UnitType.UT_HVAC_Power_Density);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Pressure,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacPressure = new ForgeTypeId(UnitType.UT_HVAC_Pressure);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Roughness,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacRoughness = new ForgeTypeId(UnitType.UT_HVAC_Roughness);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Slope,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacSlope = new ForgeTypeId(UnitType.UT_HVAC_Slope);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Temperature,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacTemperature = new ForgeTypeId(UnitType.UT_HVAC_Temperature);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_TemperatureDifference,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacTemperatureDifference = new ForgeTypeId(UnitType.UT_HVAC_TemperatureDifference);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Velocity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacVelocity = new ForgeTypeId(UnitType.UT_HVAC_Velocity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Viscosity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId HvacViscosity = new ForgeTypeId(UnitType.UT_HVAC_Viscosity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Illuminance,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Illuminance = new ForgeTypeId(UnitType.UT_Electrical_Illuminance);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Length,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Length = new ForgeTypeId(UnitType.UT_Length);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_LinearForce,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LinearForce = new ForgeTypeId(UnitType.UT_LinearForce);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_LinearForceScale,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LinearForceScale = new ForgeTypeId(UnitType.UT_LinearForceScale);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_LinearMoment,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LinearMoment = new ForgeTypeId(UnitType.UT_LinearMoment);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_LinearMomentScale,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LinearMomentScale = new ForgeTypeId(UnitType.UT_LinearMomentScale);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_LinearForcePerLength,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LineSpringCoefficient = new ForgeTypeId(UnitType.UT_LinearForcePerLength);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Luminance,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Luminance = new ForgeTypeId(UnitType.UT_Electrical_Luminance);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Luminous_Flux,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LuminousFlux = new ForgeTypeId(UnitType.UT_Electrical_Luminous_Flux);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Luminous_Intensity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId LuminousIntensity = new ForgeTypeId(UnitType.UT_Electrical_Luminous_Intensity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Mass,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Mass = new ForgeTypeId(UnitType.UT_Mass);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_MassDensity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId MassDensity = new ForgeTypeId(UnitType.UT_MassDensity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_MassPerUnitArea,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId MassPerUnitArea = new ForgeTypeId(UnitType.UT_MassPerUnitArea);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Mass_per_Unit_Length,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId MassPerUnitLength = new ForgeTypeId(UnitType.UT_Mass_per_Unit_Length);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Moment_of_Inertia,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId MomentOfInertia = new ForgeTypeId(UnitType.UT_Moment_of_Inertia);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Moment,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Moment = new ForgeTypeId(UnitType.UT_Moment);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_MomentScale,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId MomentScale = new ForgeTypeId(UnitType.UT_MomentScale);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Number,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Number = new ForgeTypeId(UnitType.UT_Number);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Period,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Period = new ForgeTypeId(UnitType.UT_Period);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_Permeability,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Permeability = new ForgeTypeId(UnitType.UT_HVAC_Permeability);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_PipeMassPerUnitLength,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipeMassPerUnitLength = new ForgeTypeId(UnitType.UT_PipeMassPerUnitLength);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_PipeInsulationThickness,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipeInsulationThickness = new ForgeTypeId(UnitType.UT_PipeInsulationThickness);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_PipeSize,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipeSize = new ForgeTypeId(UnitType.UT_PipeSize);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Density,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingDensity = new ForgeTypeId(UnitType.UT_Piping_Density);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Friction,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingFriction = new ForgeTypeId(UnitType.UT_Piping_Friction);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_PipingMass,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingMass = new ForgeTypeId(UnitType.UT_PipingMass);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Pressure,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingPressure = new ForgeTypeId(UnitType.UT_Piping_Pressure);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Roughness,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingRoughness = new ForgeTypeId(UnitType.UT_Piping_Roughness);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Slope,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingSlope = new ForgeTypeId(UnitType.UT_Piping_Slope);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Temperature,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingTemperature = new ForgeTypeId(UnitType.UT_Piping_Temperature);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_TemperatureDifference,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingTemperatureDifference = new ForgeTypeId(UnitType.UT_Piping_TemperatureDifference);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Velocity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingVelocity = new ForgeTypeId(UnitType.UT_Piping_Velocity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Viscosity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingViscosity = new ForgeTypeId(UnitType.UT_Piping_Viscosity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Piping_Volume,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipingVolume = new ForgeTypeId(UnitType.UT_Piping_Volume);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_PipeDimension,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PipeDimension = new ForgeTypeId(UnitType.UT_PipeDimension);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Pulsation,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Pulsation = new ForgeTypeId(UnitType.UT_Pulsation);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_ForcePerLength,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId PointSpringCoefficient = new ForgeTypeId(UnitType.UT_ForcePerLength);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Reinforcement_Area,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ReinforcementArea = new ForgeTypeId(UnitType.UT_Reinforcement_Area);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Reinforcement_Area_per_Unit_Length,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ReinforcementAreaPerUnitLength = new ForgeTypeId(UnitType.UT_Reinforcement_Area_per_Unit_Length);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Reinforcement_Cover,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ReinforcementCover = new ForgeTypeId(UnitType.UT_Reinforcement_Cover);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Reinforcement_Spacing,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ReinforcementSpacing = new ForgeTypeId(UnitType.UT_Reinforcement_Spacing);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Reinforcement_Length,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ReinforcementLength = new ForgeTypeId(UnitType.UT_Reinforcement_Length);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Reinforcement_Volume,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ReinforcementVolume = new ForgeTypeId(UnitType.UT_Reinforcement_Volume);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Rotation,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Rotation = new ForgeTypeId(UnitType.UT_Rotation);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_LinearForceLengthPerAngle,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId RotationalLineSpringCoefficient = new ForgeTypeId(UnitType.UT_LinearForceLengthPerAngle);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_ForceLengthPerAngle,
        /// for use with functions expecting data type labels.
        /// </summary>        
        public static readonly ForgeTypeId RotationalPointSpringCoefficient = new ForgeTypeId(UnitType.UT_ForceLengthPerAngle);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Section_Area,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SectionArea = new ForgeTypeId(UnitType.UT_Section_Area);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Section_Dimension,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SectionDimension = new ForgeTypeId(UnitType.UT_Section_Dimension);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Section_Modulus,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SectionModulus = new ForgeTypeId(UnitType.UT_Section_Modulus);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Section_Property,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SectionProperty = new ForgeTypeId(UnitType.UT_Section_Property);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_SheetLength,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SheetLength = new ForgeTypeId(UnitType.UT_SheetLength);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_SiteAngle,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SiteAngle = new ForgeTypeId(UnitType.UT_SiteAngle);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Slope,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Slope = new ForgeTypeId(UnitType.UT_Slope);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Structural_Velocity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId StructuralVelocity = new ForgeTypeId(UnitType.UT_Structural_Velocity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Warping_Constant,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId WarpingConstant = new ForgeTypeId(UnitType.UT_Warping_Constant);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Weight,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Weight = new ForgeTypeId(UnitType.UT_Weight);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Weight_per_Unit_Length,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId WeightPerUnitLength = new ForgeTypeId(UnitType.UT_Weight_per_Unit_Length);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_WireSize,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId WireDiameter = new ForgeTypeId(UnitType.UT_WireSize);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Electrical_Wattage,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Wattage = new ForgeTypeId(UnitType.UT_Electrical_Wattage);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_ThermalExpansion,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ThermalExpansionCoefficient = new ForgeTypeId(UnitType.UT_ThermalExpansion);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_ThermalMass,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ThermalMass = new ForgeTypeId(UnitType.UT_HVAC_ThermalMass);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_ThermalResistance,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ThermalResistance = new ForgeTypeId(UnitType.UT_HVAC_ThermalResistance);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Stress,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Stress = new ForgeTypeId(UnitType.UT_Stress);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_UnitWeight,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId UnitWeight = new ForgeTypeId(UnitType.UT_UnitWeight);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Volume,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Volume = new ForgeTypeId(UnitType.UT_Volume);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Structural_Frequency,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId StructuralFrequency = new ForgeTypeId(UnitType.UT_Structural_Frequency);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Surface_Area,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SurfaceAreaPerUnitLength = new ForgeTypeId(UnitType.UT_Surface_Area);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_ThermalConductivity,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId ThermalConductivity = new ForgeTypeId(UnitType.UT_HVAC_ThermalConductivity);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_SpecificHeat,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SpecificHeat = new ForgeTypeId(UnitType.UT_HVAC_SpecificHeat);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_HVAC_SpecificHeatOfVaporization,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId SpecificHeatOfVaporization = new ForgeTypeId(UnitType.UT_HVAC_SpecificHeatOfVaporization);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_TimeInterval,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Time = new ForgeTypeId(UnitType.UT_TimeInterval);
        /// <summary>
        /// A ForgeTypeId representing unit type UT_Speed,
        /// for use with functions expecting data type labels.
        /// </summary>
        public static readonly ForgeTypeId Speed = new ForgeTypeId(UnitType.UT_Speed);
        /// <summary>
        /// A set of all specification ForgeTypeId labels.
        /// </summary>
        private static HashSet<ForgeTypeId> allIds = null;
        /// <summary>
        /// A Dictionary containing all specification ForgeTypeId labels,
        /// indexed by their equivalent UnitType counterparts.
        /// </summary>
        private static Dictionary<UnitType, ForgeTypeId> allLegacyIds = null;
        /// <summary>
        /// A Dictionary containing all specification ForgeTypeId labels,
        /// indexed by their unique TypeId fields.
        /// </summary>
        private static Dictionary<string, ForgeTypeId> allTypeIds = null;
        /// <summary>
        /// Initialize static members in the correct order.
        /// </summary>
        /// <remarks>
        /// These initializations are explicitly done here to ensure
        /// that they occur in the correct order. Otherwise, the initialization
        /// order is declaration order, which cannot occur for initializations
        /// that are interdependent.
        /// Using a static constructor element to enforce initialization order is
        /// the preferred approach to handle this interdependency (per MSDN).
        /// </remarks>
        static SpecTypeId()
        {
            // This call sits in the static constructor on purpose. C# runs every static field
            // initializer above, in textual order, before the constructor body starts. So by the
            // time reflection reads the public fields, each already holds its ForgeTypeId and none
            // is read as null.
            InitCollections();
        }
        /// <summary>
        /// Get a set of all specification ForgeTypeId labels.
        /// </summary>
        public static ISet<ForgeTypeId> All { get { return allIds; } }
        /// <summary>
        /// Determine whether a given ForgeTypeId instance represents
        /// a known data specification.
        /// </summary>
        /// <param name="id">The ForgeTypeId object to be tested.</param>
        /// <returns>
        /// True if the ForgeTypeId represents a known data specification, otherwise false.
        /// </returns>
        public static bool IsValid(ForgeTypeId id)
        {
            // A null id is rejected with ArgumentException rather than answered false. Callers
            // testing possibly-null values must check for null first.
            if (id == null)
            {
                throw new ArgumentException("id is null");
            }
            // Membership relies on how ForgeTypeId defines equality and hashing. The set holds
            // only the values collected from the public fields at type initialization, plus
            // anything a caller has added through All.
            return allIds.Contains(id);
        }
        /// <summary>
        /// Get the ForgeTypeId corresponding to a legacy UnitType constant.
        /// </summary>
        /// <param name="legacyId">The UnitType constant to be tested.</param>
        /// <returns>
        /// The corresponding ForgeTypeId, or null if this is not possible.
        /// </returns>
        public static ForgeTypeId Get(UnitType legacyId)
        {
            // On a miss, TryGetValue already sets the out value to null. The explicit reset below
            // keeps the null-on-unknown result visible. A UnitType with no matching public field,
            // including any enum member not listed above, returns null.
            ForgeTypeId value = null;
            if (!allLegacyIds.TryGetValue(legacyId, out value))
            {
                value = null;
            }
            return value;
        }
        /// <summary>
        /// Get the ForgeTypeId corresponding to a string constant
        /// representing a data type identifier ( for example,
        /// from the serialized (string equivalent) form of a ForgeTypeId.
        /// </summary>
        /// <param name="typeId">The string to be tested.</param>
        /// <returns>
        /// The corresponding ForgeTypeId, or null if this is not possible.
        /// </returns>
        public static ForgeTypeId Get(string typeId)
        {
            // The result is either the very instance stored in one of the public fields or null.
            // No new ForgeTypeId is built from the string.
            ForgeTypeId value = null;
            // A null typeId makes TryGetValue throw ArgumentNullException instead of returning
            // null. Keys use the default string comparer, so matching is ordinal and
            // case-sensitive. A string differing only in letter case returns null.
            if (!allTypeIds.TryGetValue(typeId, out value))
            {
                value = null;
            }
            return value;
        }
        /// <summary>
        /// Initialize the instance collections.
        /// </summary>
        /// <remarks>
        /// All of our public ForgeTypeId fields need to be
        /// added to the collection here.
        /// This is not done by the explicit public declarations
        /// above because a declaration order cannot be enforced
        /// by the compiler, and declaration order is required
        /// here.
        /// </remarks>
        private static void InitCollections()
        {
            // The collections are created here and not at their declarations. They are filled in
            // the same pass that reads the fields, and until this runs they are null.
            allIds = new HashSet<ForgeTypeId>();
            allLegacyIds = new Dictionary<UnitType, ForgeTypeId>();
            allTypeIds = new Dictionary<string, ForgeTypeId>();
            // DeclaredFields also returns the private collection fields of this class and any
            // other declared fields. The checks below keep only public static fields of exact type
            // ForgeTypeId. A new identifier is picked up just by declaring it public, static and
            // of that type.
            IEnumerable<FieldInfo> fields = typeof(SpecTypeId).GetTypeInfo().DeclaredFields;
            foreach (FieldInfo field in fields)
            {
                if (null == field)
                {
                    continue;
                }
                if (!field.IsPublic)
                {
                    continue;
                }
                if (!field.IsStatic)
                {
                    continue;
                }
                // This is an exact type match. A field declared as a subtype or as object is
                // skipped even if it holds a ForgeTypeId.
                if (field.FieldType != typeof(ForgeTypeId))
                {
                    continue;
                }
                // A null target is passed because the field is static. The cast holds because the
                // type check above admits only ForgeTypeId fields.
                ForgeTypeId fieldValue = (ForgeTypeId)(field.GetValue(null));
                // A public field left null is skipped rather than stored. As a result it is absent
                // from All and from both lookups.
                if (null == fieldValue)
                {
                    continue;
                }
                {
                    // HashSet.Add ignores a value it already holds instead of throwing. A repeat
                    // here is caught only by the dictionary adds below. All hands out this same
                    // set object, so any change a caller makes to it is also seen by IsValid.
                    allIds.Add(fieldValue);
                    // Dictionary.Add throws ArgumentException on a duplicate key. If two public
                    // fields are built from the same UnitType, the static constructor fails and
                    // every later use of SpecTypeId throws TypeInitializationException. Each
                    // legacy category must therefore back at most one public field.
                    allLegacyIds.Add(fieldValue.UnitType, fieldValue);
                    // The same duplicate rule applies to TypeId. Two fields whose ForgeTypeId
                    // report the same TypeId string stop type initialization, even if their
                    // UnitType values differ.
                    allTypeIds.Add(fieldValue.TypeId, fieldValue);
                }
            }
        }
    }
}
