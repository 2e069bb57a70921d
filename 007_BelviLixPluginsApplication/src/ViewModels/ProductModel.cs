/*
 * Lets a view read and write one air device's values whether or not a ProductInstance is attached.
 * When Instance is set, most properties read and write it; otherwise they fall back to Product's
 * selected variant, found through Product.GetSelectedVariantIndex on every access. Airflow is
 * stored in liters per second and converted to and from the unit in Settings when Settings is set.
 * The system-list getters filter Systems and PipingSystems by the device's class or heating and
 * cooling need. As a side effect, they also fill the matching selection through GetSelectedSystem,
 * which prefers entries found in PreSelectedSystems.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Models.Spaces;
using System.Windows.Media.Media3D;
using BelviLix.Plugins.Converters;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class ProductModel
    {
        /// <summary>
        /// When null, Airflow passes values through in liters per second; when set,
        /// AirFlowUnit.Value picks the unit shown to the user.
        /// </summary>
        public PlatformSettings Settings { get; set; }
        /// <summary>
        /// When non-null, this takes priority over the selected variant of Product in the
        /// properties below that check it.
        /// </summary>
        public ProductInstance Instance { get; set; }
        public AirDevice Product { get; set; }

        public string ProductCode { get; set; }
        public string VariantCode { get; set; }
        public string SpaceName { get; set; }
        public string OperationType { get; set; }
        /// <summary>
        /// A null Instance reads as false and drops writes, so only an attached instance can carry
        /// this choice.
        /// </summary>
        public bool OperationWanted
        {
            get { return Instance?.CanExecuteOperation ?? false; }
            set
            {
                if (Instance != null)
                    Instance.CanExecuteOperation = value;
            }
        }

        /// <summary>
        /// Reads an AirDeviceInstance's airflow first, otherwise the selected variant's; any other
        /// Instance type also falls back to the variant. With Settings null there is no conversion,
        /// so setting 25 stores 25 and reads back 25.
        /// </summary>
        public float Airflow
        {
            get
            {
                AirDeviceInstance inst = Instance as AirDeviceInstance;
                if (inst != null)
                {
                    if (Settings == null) return (float)inst.AirFlow;
                    return UnitConverter.LitersPerSecondToTargetUnit((float)inst.AirFlow, Settings.AirFlowUnit.Value);
                }

                if (Settings == null) return Product.Variants[Product.GetSelectedVariantIndex()].AirFlow;
                return UnitConverter.LitersPerSecondToTargetUnit(Product.Variants[Product.GetSelectedVariantIndex()].AirFlow, Settings.AirFlowUnit.Value);
            }
            set
            {
                // The value is converted before the branch so that both the instance and the
                // variant end up holding liters per second.
                float airFlow = value;
                // Model is in liters per second
                if (Settings != null)
                {
                    airFlow = UnitConverter.TargetUnitToLitersPerSecond(value, Settings.AirFlowUnit.Value);
                }

                AirDeviceInstance inst = Instance as AirDeviceInstance;
                if (inst != null)
                {
                    inst.AirFlow = airFlow;
                }
                else
                {
                    Product.Variants[Product.GetSelectedVariantIndex()].AirFlow = airFlow;
                }
            }
        }

        /// <summary>
        /// The instance's code comes first; otherwise the selected variant is cast directly to
        /// ProductVariant, so a variant of another type throws InvalidCastException on both read
        /// and write.
        /// </summary>
        public string UserCode
        {
            get
            {
                if (Instance != null)
                    return Instance.UserCode;

                return ((ProductVariant)Product.Variants[Product.GetSelectedVariantIndex()]).UserCode;
            }
            set
            {
                if (Instance != null)
                    Instance.UserCode = value;
                else
                    ((ProductVariant)Product.Variants[Product.GetSelectedVariantIndex()]).UserCode = value;
            }
        }

        /// <summary>
        /// Only climate beams carry cooling power. The instance is checked first, then the selected
        /// variant, and anything else reads 0.0, which IsCoolingDevice treats as no cooling. Writes
        /// to a device that is neither are ignored.
        /// </summary>
        public double CoolingPower
        {
            get
            {
                if (Instance is ClimateBeamInstance)
                    return (Instance as ClimateBeamInstance).CoolingPower;
                if (Product.Variants[Product.GetSelectedVariantIndex()] is ClimateBeamVariant)
                {
                    ClimateBeamVariant selVariant = Product.Variants[Product.GetSelectedVariantIndex()] as ClimateBeamVariant;
                    return selVariant.CoolingPower;
                }
                return 0.0;
            }
            set
            {
                ClimateBeamInstance climateIns = Instance as ClimateBeamInstance;
                if (climateIns != null)
                {
                    climateIns.CoolingPower = value;
                    return;
                }
                if (Product.Variants[Product.GetSelectedVariantIndex()] is ClimateBeamVariant)
                {
                    ClimateBeamVariant selVariant = Product.Variants[Product.GetSelectedVariantIndex()] as ClimateBeamVariant;
                    selVariant.CoolingPower = value;
                }
            }
        }
        /// <summary>
        /// Same lookup order as CoolingPower, for heating; IsHeatingDevice depends on this being
        /// non-zero.
        /// </summary>
        public double HeatingPower
        {
            get
            {
                if (Instance is ClimateBeamInstance)
                    return (Instance as ClimateBeamInstance).HeatingPower;
                if (Product.Variants[Product.GetSelectedVariantIndex()] is ClimateBeamVariant)
                {
                    ClimateBeamVariant selVariant = Product.Variants[Product.GetSelectedVariantIndex()] as ClimateBeamVariant;
                    return selVariant.HeatingPower;
                }
                return 0.0;
            }
            set
            {
                ClimateBeamInstance climateIns = Instance as ClimateBeamInstance;
                if (climateIns != null)
                {
                    climateIns.HeatingPower = value;
                    return;
                }
                if (Product.Variants[Product.GetSelectedVariantIndex()] is ClimateBeamVariant)
                {
                    ClimateBeamVariant selVariant = Product.Variants[Product.GetSelectedVariantIndex()] as ClimateBeamVariant;
                    selVariant.HeatingPower = value;
                }
            }
        }

        /// <summary>
        /// With an instance, this reads Position.Z and the setter rebuilds the point changing only
        /// Z, so X and Y are kept. Without one, it reads and writes the variant's Offset unchanged.
        /// </summary>
        public float HeightLevel
        {
            get
            {
                if (Instance != null)
                    return (float)Instance.Position.Z;

                return Product.Variants[Product.GetSelectedVariantIndex()].Offset;
            }
            set
            {
                if (Instance != null)
                    Instance.Position = new Point3D(Instance.Position.X, Instance.Position.Y, value / 1000); // mm to meter
                else
                    Product.Variants[Product.GetSelectedVariantIndex()].Offset = value;
            }
        }

        /// <summary>
        /// Searched directly by SystemsByType and SelectedSystem, so it must be set before either
        /// is read.
        /// </summary>
        public List<BelviLixProjectSystem> Systems { get; set; }
        /// <summary>
        /// Optional; when set, GetSelectedSystem prefers a system whose ID appears here.
        /// </summary>
        public List<BelviLixProjectSystem> PreSelectedSystems { get; set; }

        /// <summary>
        /// Maps the product's class to a system type and returns the matching entries of Systems
        /// plus one blank entry of type SystemTypeNone with empty strings. If nothing is selected
        /// yet, the getter also sets SelectedSystem, so reading it can change the model.
        /// </summary>
        public List<BelviLixProjectSystem> SystemsByType
        {
            get
            {
                MagiDefines.EWA_SystemType sysType = MagiDefines.EWA_SystemType.SystemTypeNone;
                switch (((DBCommon)Product).Class)
                {
                    case "dSupplyType":
                        sysType = MagiDefines.EWA_SystemType.SystemTypeSupply;
                        break;
                    case "dExtractType":
                        sysType = MagiDefines.EWA_SystemType.SystemTypeExtract;
                        break;
                    case "dExhaustType":
                        sysType = MagiDefines.EWA_SystemType.SystemTypeExhaust;
                        break;
                    case "dOutdoorType":
                        sysType = MagiDefines.EWA_SystemType.SystemTypeRecycling;
                        break;
                    // Cooling beams accept both supply and extract systems. When nothing is
                    // selected, the first of these is taken directly, without consulting
                    // PreSelectedSystems; the blank entry is taken only if no supply or extract
                    // system exists.
                    case "CoolingBeamType":
                        {
                            List<BelviLixProjectSystem> coolingSystems = Systems.FindAll(sys =>
                            {
                                return sys.SystemTypeID == MagiDefines.EWA_SystemType.SystemTypeSupply || sys.SystemTypeID == MagiDefines.EWA_SystemType.SystemTypeExtract;
                            });
                            coolingSystems.Add(new BelviLixProjectSystem(string.Empty, string.Empty, MagiDefines.EWA_SystemType.SystemTypeNone, string.Empty));
                            if (SelectedSystem == null && coolingSystems.Count > 0)
                                SelectedSystem = coolingSystems[0];
                            return coolingSystems;
                        }
                    // Dampers offer only the blank entry and never set a selection.
                    case "dFireDamperType":
                    case "dFlowDamperType":
                        return new List<BelviLixProjectSystem>() { new BelviLixProjectSystem(string.Empty, string.Empty, MagiDefines.EWA_SystemType.SystemTypeNone, string.Empty) };
                }

                // A class not matched above keeps SystemTypeNone, so it lists only Systems entries
                // of that type, plus the blank one.
                List<BelviLixProjectSystem> systems = Systems.FindAll(sys =>
                {
                    return sys.SystemTypeID == sysType;
                });

                systems.Add(new BelviLixProjectSystem(string.Empty, string.Empty, MagiDefines.EWA_SystemType.SystemTypeNone, string.Empty));
                // Count is at least 1 once the blank entry is added, so this runs whenever nothing
                // is selected; with no matching systems, GetSelectedSystem falls back to the blank
                // entry.
                if (SelectedSystem == null && systems.Count > 0)
                    SelectedSystem = GetSelectedSystem(systems);
                return systems;
            }
        }
        /// <summary>
        /// Lists piping systems whose pipe type is CoolingSystemSupply, but only for a device with
        /// non-zero CoolingPower; other devices get an empty list and their selection is left
        /// alone. For a cooling device, each read resets SelectedCoolingSystem to
        /// GetSelectedSystem's pick, which is null when the list is empty.
        /// </summary>
        public List<BelviLixProjectSystem> SupplyCoolingSystems
        {
            get
            {
                List<BelviLixProjectSystem> pipings = PipingSystems.FindAll(sys =>
                {
                    return sys.SystemTypeID == MagiDefines.EWA_SystemType.SystemTypePiping;
                });

                List<BelviLixProjectSystem> supplyPipings = new List<BelviLixProjectSystem>();
                if (IsCoolingDevice)
                {
                    supplyPipings = pipings.FindAll(sys =>
                    {
                        return sys.PipeSystemType == Utils.PipeSystemType.CoolingSystemSupply;
                    });

                    SelectedCoolingSystem = GetSelectedSystem(supplyPipings);
                }
                return supplyPipings;
            }
        }
        /// <summary>
        /// Heating counterpart of SupplyCoolingSystems, gated on non-zero HeatingPower and
        /// resetting SelectedHeatingSystem on each read.
        /// </summary>
        public List<BelviLixProjectSystem> SupplyHeatingSystems
        {
            get
            {
                List<BelviLixProjectSystem> pipings = PipingSystems.FindAll(sys =>
                {
                    return sys.SystemTypeID == MagiDefines.EWA_SystemType.SystemTypePiping;
                });

                List<BelviLixProjectSystem> supplyPipings = new List<BelviLixProjectSystem>();
                if (IsHeatingDevice)
                {
                    supplyPipings = pipings.FindAll(sys =>
                    {
                        return sys.PipeSystemType == Utils.PipeSystemType.HeatingSystemSupply;
                    });

                    SelectedHeatingSystem = GetSelectedSystem(supplyPipings);
                }

                return supplyPipings;
            }
        }
        /// <summary>
        /// Takes SystemTypePipingReturn systems and keeps those whose PipeSystemType is
        /// CoolingSystemSupply, the same value the supply list filters on, because return and
        /// supply pipes differ here only in SystemTypeID. At least one return system must exist
        /// before SelectedCoolingRetSystem is touched.
        /// </summary>
        public List<BelviLixProjectSystem> ReturnCoolingSystems
        {
            get
            {
                List<BelviLixProjectSystem> pipings = PipingSystems.FindAll(sys =>
                {
                    return sys.SystemTypeID == MagiDefines.EWA_SystemType.SystemTypePipingReturn;
                });

                List<BelviLixProjectSystem> returnPipings = new List<BelviLixProjectSystem>();
                if (pipings.Count > 0 && IsCoolingDevice)
                {
                    returnPipings = pipings.FindAll(sys =>
                    {
                        return sys.PipeSystemType == Utils.PipeSystemType.CoolingSystemSupply;
                    });

                    SelectedCoolingRetSystem = GetSelectedSystem(returnPipings);
                }

                return returnPipings;
            }
        }
        /// <summary>
        /// Heating counterpart of ReturnCoolingSystems. With no return systems or zero
        /// HeatingPower, it returns an empty list and leaves SelectedHeatingRetSystem as it was.
        /// </summary>
        public List<BelviLixProjectSystem> ReturnHeatingSystems
        {
            get
            {
                List<BelviLixProjectSystem> pipings = PipingSystems.FindAll(sys =>
                {
                    return sys.SystemTypeID == MagiDefines.EWA_SystemType.SystemTypePipingReturn;
                });

                List<BelviLixProjectSystem> returnPipings = new List<BelviLixProjectSystem>();
                if (pipings.Count > 0 && IsHeatingDevice)
                {
                    returnPipings = pipings.FindAll(sys =>
                    {
                        return sys.PipeSystemType == Utils.PipeSystemType.HeatingSystemSupply;
                    });

                    SelectedHeatingRetSystem = GetSelectedSystem(returnPipings);
                }

                return returnPipings;
            }
        }
        /// <summary>
        /// Any non-zero value counts, negative ones included; devices that are not climate beams
        /// read 0.0, so they are never cooling devices.
        /// </summary>
        public bool IsCoolingDevice
        {
            get { return CoolingPower != 0.0; }
        }
        public bool IsHeatingDevice
        {
            get { return HeatingPower != 0.0; }
        }
        /// <summary>
        /// True once an instance is attached, which is when HeightLevel reads the instance position
        /// instead of the variant's offset.
        /// </summary>
        public bool HeightLevelReadOnly
        {
            get { return Instance != null; }
        }
        /// <summary>
        /// Starts empty, so the four piping-list getters return empty lists until it is filled.
        /// </summary>
        public List<BelviLixProjectSystem> PipingSystems { get; set; } = new List<BelviLixProjectSystem>();

        /// <summary>
        /// Resolves the stored system id against Systems. A null id, an empty variant id, or an id
        /// not found in Systems all read as null. The setter stores only value.ID, so value must
        /// not be null.
        /// </summary>
        public BelviLixProjectSystem SelectedSystem
        {
            get
            {
                if (Instance != null)
                {
                    if (Instance.SystemId == null)
                        return null;

                    return Systems.Find(system =>
                    {
                        return system.ID == Instance.SystemId;
                    });
                }

                string sysId = Product.Variants[Product.GetSelectedVariantIndex()].SystemId;

                if (sysId == null || sysId == string.Empty)
                    return null;

                return Systems.Find(system =>
                {
                    return system.ID == sysId;
                });
            }
            set
            {
                if (Instance != null)
                    Instance.SystemId = value.ID;
                else
                    Product.Variants[Product.GetSelectedVariantIndex()].SystemId = value.ID;
            }
        }
        /// <summary>
        /// For an attached instance, only a ClimateBeamInstance has a cooling system and any other
        /// instance reads null; without an instance, the selected variant is asked through
        /// GetSelectedPipeSystem. The setter writes to the climate-beam instance if there is one,
        /// otherwise to the variant.
        /// </summary>
        public BelviLixProjectSystem SelectedCoolingSystem
        {
            get
            {
                if (Instance != null)
                {
                    ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                    if (inst != null) return inst.CoolingSystem;
                    return null;
                }
                else
                {
                    return GetSelectedPipeSystem(MagiDefines.EWA_SystemType.SystemTypePiping, true);
                }
            }
            set
            {
                ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                if (inst != null)
                    inst.CoolingSystem = value;
                else
                    SetSelectedPipeSystem(value, MagiDefines.EWA_SystemType.SystemTypePiping, true);
            }
        }
        /// <summary>
        /// Same routing as SelectedCoolingSystem, using the cooling return slot of the instance or
        /// the variant.
        /// </summary>
        public BelviLixProjectSystem SelectedCoolingRetSystem
        {
            get
            {
                if (Instance != null)
                {
                    ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                    if (inst != null) return inst.CoolinRetSystem;
                    return null;
                }
                else
                {
                    return GetSelectedPipeSystem(MagiDefines.EWA_SystemType.SystemTypePipingReturn, true);

                }
            }
            set
            {
                ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                if (inst != null)
                    inst.CoolinRetSystem = value;
                else
                    SetSelectedPipeSystem(value, MagiDefines.EWA_SystemType.SystemTypePipingReturn, true);

            }
        }
        /// <summary>
        /// Same routing as SelectedCoolingSystem; isCooling false selects the heating supply slot.
        /// </summary>
        public BelviLixProjectSystem SelectedHeatingSystem
        {
            get
            {
                if (Instance != null)
                {
                    ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                    if (inst != null) return inst.HeatingSystem;
                    return null;
                }
                else
                {
                    return GetSelectedPipeSystem(MagiDefines.EWA_SystemType.SystemTypePiping, false);
                }
            }
            set
            {
                ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                if (inst != null)
                    inst.HeatingSystem = value;
                else
                    SetSelectedPipeSystem(value, MagiDefines.EWA_SystemType.SystemTypePiping, false);

            }
        }
        /// <summary>
        /// Same routing again, using the heating return slot.
        /// </summary>
        public BelviLixProjectSystem SelectedHeatingRetSystem
        {
            get
            {
                if (Instance != null)
                {
                    ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                    if (inst != null) return inst.HeatingRetSystem;
                    return null;
                }
                else
                {
                    return GetSelectedPipeSystem(MagiDefines.EWA_SystemType.SystemTypePipingReturn, false);
                }
            }
            set
            {
                ClimateBeamInstance inst = Instance as ClimateBeamInstance;
                if (inst != null)
                    inst.HeatingRetSystem = value;
                else
                    SetSelectedPipeSystem(value, MagiDefines.EWA_SystemType.SystemTypePipingReturn, false);
            }
        }

        public bool SystemsComboEnabled { get; set; }

        /// <summary>
        /// Walks systems in list order and returns the first one whose ID appears anywhere in
        /// PreSelectedSystems, so list order wins over preselection order. For systems [S1, S2, S3]
        /// and preselected [S3, S2], S2 is returned. With no match, or with no preselection, it
        /// returns the first system, or null for an empty list.
        /// </summary>
        private BelviLixProjectSystem GetSelectedSystem(List<BelviLixProjectSystem> systems)
        {
            if (PreSelectedSystems == null)
                return systems.FirstOrDefault();

            foreach (var sys in systems)
            {
                foreach (var preSel in PreSelectedSystems)
                {
                    if (sys.ID == preSel.ID)
                        return sys;
                }
            }

            return systems.FirstOrDefault();
        }

        /// <summary>
        /// Reads one of four pipe-system slots on the selected variant, chosen by supply or return
        /// type and by isCooling. Any other variant type or system type gives null.
        /// </summary>
        private BelviLixProjectSystem GetSelectedPipeSystem(MagiDefines.EWA_SystemType sysType, bool isCooling)
        {
            if (Product.Variants[Product.GetSelectedVariantIndex()] is ClimateBeamVariant)
            {
                ClimateBeamVariant variant = Product.Variants[Product.GetSelectedVariantIndex()] as ClimateBeamVariant;
                switch (sysType)
                {
                    case MagiDefines.EWA_SystemType.SystemTypePiping:
                        if (isCooling)
                            return variant.CoolingSystem;
                        else
                            return variant.HeatingSystem;
                    case MagiDefines.EWA_SystemType.SystemTypePipingReturn:
                        if (isCooling)
                            return variant.CoolingRetSystem;
                        else
                            return variant.HeatingRetSystem;
                    default: break;
                }
            }

            return null;
        }
        /// <summary>
        /// Write counterpart of GetSelectedPipeSystem; for a variant that is not a
        /// ClimateBeamVariant, or for another system type, the value is dropped.
        /// </summary>
        private void SetSelectedPipeSystem(BelviLixProjectSystem system, MagiDefines.EWA_SystemType sysType, bool isCooling)
        {
            if (Product.Variants[Product.GetSelectedVariantIndex()] is ClimateBeamVariant)
            {
                ClimateBeamVariant variant = Product.Variants[Product.GetSelectedVariantIndex()] as ClimateBeamVariant;
                switch (sysType)
                {
                    case MagiDefines.EWA_SystemType.SystemTypePiping:
                        if (isCooling)
                            variant.CoolingSystem = system;
                        else
                            variant.HeatingSystem = system;
                        break;
                    case MagiDefines.EWA_SystemType.SystemTypePipingReturn:
                        if (isCooling)
                            variant.CoolingRetSystem = system;
                        else
                            variant.HeatingRetSystem = system;
                        break;
                    default: break;
                }

            }
        }
    }
}
