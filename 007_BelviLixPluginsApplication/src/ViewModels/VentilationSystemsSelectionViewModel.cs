/*
 * Sorts a project's systems into six lists (ventilation supply and extract, heating and cooling
 * supply and return) and works out which entry of each list a view should show first. The
 * constructor sets the platform flags and sorts every system by SystemTypeID and, for piping, by
 * PipeSystemType. It then matches the default ids against each list to set the six indexes. The
 * Selected*System properties are not filled in here and are left for the view to set.
 */
using BelviLix.Plugins.Models;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class VentilationSystemsSelectionViewModel
    {
        public List<BelviLixProjectSystem> VentilationSupplySystems { get; set; } = new List<BelviLixProjectSystem>();
        public List<BelviLixProjectSystem> VentilationExtractSystems { get; set; } = new List<BelviLixProjectSystem>();
        public List<BelviLixProjectSystem> HeatingSupplySystems { get; set; } = new List<BelviLixProjectSystem>();
        public List<BelviLixProjectSystem> HeatingReturnSystems { get; set; } = new List<BelviLixProjectSystem>();
        public List<BelviLixProjectSystem> CoolingSupplySystems { get; set; } = new List<BelviLixProjectSystem>();
        public List<BelviLixProjectSystem> CoolingReturnSystems { get; set; } = new List<BelviLixProjectSystem>();

        public bool IsAutoCadPlatform { get; set; }
        public bool IsRevitPlatform { get; set; }
        public string Platform { get; set; }

        /// <summary>
        /// Each index starts at 0, the first entry, and stays there unless a default id is found in
        /// its list; an empty list still reports 0.
        /// </summary>
        public int VentilationSupplyIndex { get; set; }
        public int VentilationExtractIndex { get; set; }
        public int HeatingSupplyIndex { get; set; }
        public int HeatingReturnIndex { get; set; }
        public int CoolingSupplyIndex { get; set; }
        public int CoolingReturnIndex { get; set; }

        public BelviLixProjectSystem SelectedVentilationSupplySystem { get; set; }
        public BelviLixProjectSystem SelectedVentilationExtractSystem { get; set; }
        public BelviLixProjectSystem SelectedHeatingSupplySystem { get; set; }
        public BelviLixProjectSystem SelectedHeatingReturnSystem { get; set; }
        public BelviLixProjectSystem SelectedCoolingSupplySystem { get; set; }
        public BelviLixProjectSystem SelectedCoolingReturnSystem { get; set; }

        /// <summary>
        /// Ids compared with Equals against each system's ID to decide the initial indexes; null
        /// skips that step.
        /// </summary>
        private List<string> DefaultSystemIds { get; set; }

        public VentilationSystemsSelectionViewModel(string platform, List<string> defaultSystemIds, List<BelviLixProjectSystem> allSystems)
        {
            Platform = platform;
            DefaultSystemIds = defaultSystemIds;

            // Containment is tested after ToLower, so "MCRevit" counts as Revit; every other name,
            // including an empty one, sets the AutoCAD flag.
            if (Platform.ToLower().Contains("revit"))
                IsRevitPlatform = true;
            else
                IsAutoCadPlatform = true;

            // Systems of any other type are not listed anywhere, and each system lands in at most
            // one list.
            foreach(var sys in allSystems)
            {
                switch (sys.SystemTypeID)
                {
                    case MagiDefines.EWA_SystemType.SystemTypeSupply:
                        VentilationSupplySystems.Add(sys);
                        break;
                    case MagiDefines.EWA_SystemType.SystemTypeExtract:
                        VentilationExtractSystems.Add(sys);
                        break;
                    // Supply and return pipes are told apart by SystemTypeID, while PipeSystemType
                    // only tells cooling from heating, so the same CoolingSystemSupply value feeds
                    // both cooling lists. Piping systems with any other pipe type are not listed.
                    case MagiDefines.EWA_SystemType.SystemTypePiping:
                        switch (sys.PipeSystemType)
                        {
                            case Utils.PipeSystemType.CoolingSystemSupply:
                                CoolingSupplySystems.Add(sys);
                                break;
                            case Utils.PipeSystemType.HeatingSystemSupply:
                                HeatingSupplySystems.Add(sys);
                                break;
                        }
                        break;
                    case MagiDefines.EWA_SystemType.SystemTypePipingReturn:
                        switch (sys.PipeSystemType)
                        {
                            case Utils.PipeSystemType.CoolingSystemSupply:
                                CoolingReturnSystems.Add(sys);
                                break;
                            case Utils.PipeSystemType.HeatingSystemSupply:
                                HeatingReturnSystems.Add(sys);
                                break;
                        }
                        break;
                }
            }

            if (DefaultSystemIds == null)
                return;

            // Each id sets the index of the lists it is found in, and a miss leaves the index as it
            // was. For ids [A, B], where A matches supply index 2 and B matches extract index 1, the
            // supply index is 2 and the extract index 1.
            foreach(string id in DefaultSystemIds)
            {
                // A later id that also matches this list overwrites the earlier index, so the last
                // match wins. For ids [A, C], where A is supply entry 2 and C is supply entry 0,
                // the supply index ends at 0.
                int tmpIndex = VentilationSupplySystems.FindIndex(sys => sys.ID.Equals(id));
                if (tmpIndex >= 0)
                    VentilationSupplyIndex = tmpIndex;

                tmpIndex = VentilationExtractSystems.FindIndex(sys => sys.ID.Equals(id));
                if (tmpIndex >= 0)
                    VentilationExtractIndex = tmpIndex;

                tmpIndex = HeatingSupplySystems.FindIndex(sys => sys.ID.Equals(id));
                if (tmpIndex >= 0)
                    HeatingSupplyIndex = tmpIndex;

                tmpIndex = HeatingReturnSystems.FindIndex(sys => sys.ID.Equals(id));
                if (tmpIndex >= 0)
                    HeatingReturnIndex = tmpIndex;

                tmpIndex = CoolingSupplySystems.FindIndex(sys => sys.ID.Equals(id));
                if (tmpIndex >= 0)
                    CoolingSupplyIndex = tmpIndex;

                tmpIndex = CoolingReturnSystems.FindIndex(sys => sys.ID.Equals(id));
                if (tmpIndex >= 0)
                    CoolingReturnIndex = tmpIndex;
            }
        }
    }
}
