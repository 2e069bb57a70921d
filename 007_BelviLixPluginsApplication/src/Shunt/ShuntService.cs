using System.Collections.Generic;
using System.Windows;
using BelviLix.Plugins.Models.Shunt;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// The platform's side of the shunt plug-in: reads circuit data from the drawing's pipes and
    /// systems, picks placed shunts, and inserts, updates and replaces shunt units.
    /// </summary>
    public abstract class ShuntService
    {
        public abstract bool InsertShunt(BelviLix.Plugins.Models.Shunt.Shunt shunt);

        public abstract bool UpdateShuntUnit(BelviLix.Plugins.Models.Shunt.Shunt belviLixShunt, BelviLix.Plugins.Models.Shunt.Shunt updatedShunt);

        public abstract bool ReplaceShuntUnit(BelviLix.Plugins.Models.Shunt.Shunt belviLixShunt, BelviLix.Plugins.Models.Shunt.Shunt updatedShunt);

        public abstract void UpdateShuntData(ref BelviLix.Plugins.Models.Shunt.Shunt shunt, List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems);

        public abstract void UpdateShuntPressureReq(ref BelviLix.Plugins.Models.Shunt.Shunt shunt, double? primaryPressure);

        public abstract PrimaryCircuit ReadPrimaryCircuitDataFromSystem(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems, List<string> systemIds);

        public abstract SecondaryCircuit ReadSecCircuitPipeData(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems);

        public abstract double? ReadPrimCircuitPipeData(List<BelviLixProjectSystem> systems);

        public abstract BelviLix.Plugins.Models.Shunt.Shunt ShuntSelection(string prompt);

        public abstract List<BelviLix.Plugins.Models.Shunt.Shunt> ShuntSelections(string prompt);

        /// <summary>
        /// A secondary circuit can be balanced only with a pressure drop and a flow; otherwise the
        /// user is warned and false is returned.
        /// </summary>
        protected bool CheckSecCircuitBalancing(double pressureDrop_Pa, double flow_ls)
        {
            if (pressureDrop_Pa > 0 && flow_ls > 0)
            {
                return true;
            }
            MessageBox.Show("The secondary circuit cannot be balanced: its pressure drop and flow must be above zero.",
                "Shunt", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }
    }
}
