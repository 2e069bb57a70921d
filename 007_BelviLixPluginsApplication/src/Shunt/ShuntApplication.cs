using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelviLix.Plugins.Application.Shunt.ModelData;
using BelviLix.Plugins.Models;
using Stats = BelviLixPluginStatistics;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// Platform-neutral base of the shunt plug-in. A new shunt unit is chosen in the shunt
    /// selection software, which saves it to a file; the commands connect it to the circuits read
    /// from the drawing through the platform's ShuntService.
    /// </summary>
    public abstract class ShuntApplication : BasePluginApplication
    {
        public ShuntApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// The platform's service; set once at start-up and shared by the commands.
        /// </summary>
        public static ShuntService ShuntService { get; set; }

        public abstract void GetHeatingAndCoolingSystems(ref List<BelviLixProjectSystem> supplySystems, ref List<BelviLixProjectSystem> returnSystems);

        /// <summary>
        /// Returns the chosen primary supply and return system IDs, or an empty list on cancel.
        /// </summary>
        public abstract List<string> PrimarySystemSelection(List<BelviLixProjectSystem> systems1, List<BelviLixProjectSystem> systems2);

        public abstract string GetPlatformName();

        public abstract string GetPlatformVersion();

        /// <summary>
        /// Reads the circuits from the drawing, lets the user pick the saved shunt unit and
        /// inserts it connected to them. Any cancel stops the command.
        /// </summary>
        public virtual void CommandInsert(Version pluginVersion)
        {
            try
            {
                ShuntCircuits circuits = ReadCircuits();
                if (circuits == null)
                    return;

                string fileName;
                using (var dialog = new System.Windows.Forms.OpenFileDialog() { Title = "Insert shunt unit", Filter = "Shunt unit files (*.xml)|*.xml" })
                {
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;
                    fileName = dialog.FileName;
                }

                var shunt = XmlSerializeUtils.DeserializeObject<BelviLix.Plugins.Models.Shunt.Shunt>(File.ReadAllText(fileName));
                circuits.ApplyTo(shunt);
                if (ShuntService.InsertShunt(shunt))
                    AddStatistics(Stats.Action.Insert, shunt.ProductCode, shunt.ProductID, GetPlatformName(), GetPlatformVersion());
            }
            catch (Exception ex)
            {
                ShowException(ex, CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// Inserts a copy of a placed shunt unit.
        /// </summary>
        public virtual void CommandCopy(string prompt)
        {
            BelviLix.Plugins.Models.Shunt.Shunt shunt = ShuntService.ShuntSelection(prompt);
            if (shunt != null && ShuntService.InsertShunt(shunt))
                AddStatistics(Stats.Action.Insert, shunt.ProductCode, shunt.ProductID, GetPlatformName(), GetPlatformVersion());
        }

        /// <summary>
        /// Updates the picked shunt units from their systems and the primary pressure read from
        /// the drawing; a unit whose data cannot be updated in place is replaced.
        /// </summary>
        public virtual void CommandRecalculate(Version pluginVersion, string prompt)
        {
            List<BelviLix.Plugins.Models.Shunt.Shunt> shunts = ShuntService.ShuntSelections(prompt);
            if (shunts == null || shunts.Count == 0)
                return;

            var supplySystems = new List<BelviLixProjectSystem>();
            var returnSystems = new List<BelviLixProjectSystem>();
            GetHeatingAndCoolingSystems(ref supplySystems, ref returnSystems);

            foreach (BelviLix.Plugins.Models.Shunt.Shunt shunt in shunts)
            {
                double? primaryPressure = ShuntService.ReadPrimCircuitPipeData(supplySystems.Concat(returnSystems).ToList());
                if (primaryPressure == null)
                    return;

                BelviLix.Plugins.Models.Shunt.Shunt updated = XmlSerializeUtils.DeserializeObject<BelviLix.Plugins.Models.Shunt.Shunt>(shunt.SerializeObject());
                updated.Handle = shunt.Handle;
                ShuntService.UpdateShuntData(ref updated, supplySystems, returnSystems);
                ShuntService.UpdateShuntPressureReq(ref updated, primaryPressure);

                if (ShuntService.UpdateShuntUnit(shunt, updated) || ShuntService.ReplaceShuntUnit(shunt, updated))
                    AddStatistics(Stats.Action.Save, updated.ProductCode, updated.ProductID, GetPlatformName(), GetPlatformVersion());
            }
        }

        /// <summary>
        /// Shows the data of a placed shunt unit.
        /// </summary>
        public virtual void CommandView(string prompt)
        {
            BelviLix.Plugins.Models.Shunt.Shunt shunt = ShuntService.ShuntSelection(prompt);
            if (shunt == null)
                return;

            System.Windows.MessageBox.Show(DescribeShunt(shunt), CustomerData.GetApplicationNameVersion());
        }

        /// <summary>
        /// The unit's product and the temperatures, flows and pressures of its circuits.
        /// </summary>
        private static string DescribeShunt(BelviLix.Plugins.Models.Shunt.Shunt shunt)
        {
            var lines = new List<string> { shunt.ProductCode + " " + shunt.DescriptionGBR };
            if (shunt.PrimCircuit != null)
                lines.Add(string.Format("Primary circuit: {0}/{1} °C, {2:0.###} l/s, driving pressure {3:0.#} kPa",
                    shunt.PrimCircuit.TempSupply, shunt.PrimCircuit.TempReturn, shunt.PrimCircuit.Flow_ls, shunt.PrimCircuit.DrivingPressure_kPa));
            if (shunt.SecCircuit != null)
                lines.Add(string.Format("Secondary circuit: {0}/{1} °C, {2:0.###} l/s, pressure drop {3:0.#} kPa",
                    shunt.SecCircuit.TempSupply, shunt.SecCircuit.TempReturn, shunt.SecCircuit.Flow_ls, shunt.SecCircuit.PressureDrop_kPa));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The primary systems the user chooses and the circuits read for them; null on cancel.
        /// </summary>
        private ShuntCircuits ReadCircuits()
        {
            var supplySystems = new List<BelviLixProjectSystem>();
            var returnSystems = new List<BelviLixProjectSystem>();
            GetHeatingAndCoolingSystems(ref supplySystems, ref returnSystems);

            List<string> systemIds = PrimarySystemSelection(supplySystems, returnSystems);
            if (systemIds.Count < 2)
                return null;

            var circuits = new ShuntCircuits
            {
                Primary = ShuntService.ReadPrimaryCircuitDataFromSystem(supplySystems, returnSystems, systemIds),
                Secondary = ShuntService.ReadSecCircuitPipeData(supplySystems, returnSystems)
            };
            return circuits.Primary == null || circuits.Secondary == null ? null : circuits;
        }
    }
}
