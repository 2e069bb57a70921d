using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelviLix.Plugins.Application.Views;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using Stats = BelviLixPluginStatistics;

namespace BelviLix.Plugins.Application.AHU
{
    /// <summary>
    /// Platform-neutral base of the air handling unit plug-in: starts inserts and imports, maps an
    /// updated unit onto the placed one and records the statistics of installed units. The
    /// platform shows its dialogs and works on its drawing.
    /// </summary>
    public abstract class AhuPluginApplication : BasePluginApplication
    {
        public AhuPluginApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// Starts an insert: a new session and a project holding one new unit of this customer.
        /// </summary>
        [Obsolete("Use the CommandInsertAhu method with the separateInletAndOutlet parameter.")]
        public virtual AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData)
        {
            return CommandInsertAhu(ref validateSystems, customerData, false);
        }

        /// <summary>
        /// Starts an insert: a new session and a project holding one new unit of this customer.
        /// Platforms override it to read the unit's airflows from the drawing, keeping inlet and
        /// outlet apart when separateInletAndOutlet is set.
        /// </summary>
        public virtual AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData, bool separateInletAndOutlet)
        {
            customerData.SessionGuid = Guid.NewGuid();
            validateSystems = false;
            AhuProject project = new AhuProject();
            project.Ahus.Add(new PluginAhu() { CustomerData = customerData });
            return project;
        }

        /// <summary>
        /// Lets the user pick a saved AHU file and reads it; null when no file is picked.
        /// </summary>
        public virtual AhuProject CommandImportAhu(CustomerData customerData, List<Type> knownTypes)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.Title = "Import air handling unit";
                dialog.Filter = "Air handling unit files (*.xml)|*.xml";
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return null;

                return ReadAhuProject(dialog.FileName, customerData, knownTypes);
            }
        }

        /// <summary>
        /// Reads an AHU file written by the dimensioning software: the units get the customer data
        /// and vendor and the file as their project; null when the file holds no units.
        /// </summary>
        public AhuProject ReadAhuProject(string fileName, CustomerData customerData, List<Type> knownTypes)
        {
            AhuProject project = AhuProject.DeserializeAhusAndComponents(File.ReadAllText(fileName), knownTypes);
            if (project == null || project.Ahus.Count == 0)
                return null;

            project.ID = fileName;
            foreach (PluginAhu ahu in project.Ahus)
            {
                ahu.CustomerData = customerData;
                ahu.Childs.ForEach(child => child.CustomerData = customerData);
                ahu.Vendor = customerData.Customer;
                ahu.ParentID = fileName;
                ahu.CalculateDpMinMaxLimits();
            }
            return project;
        }

        /// <summary>
        /// Shows the data of a unit picked in the drawing.
        /// </summary>
        public abstract void CommandViewAhu(CustomerData customerData);

        /// <summary>
        /// Shows the updated units for installing; true when the user installed them.
        /// </summary>
        public abstract bool OpenUpdateDialog(List<PluginAhu> originalAhus, AhuProject projectOut, CustomerData customerData);

        /// <summary>
        /// Moves the placed unit's components onto the updated unit; true when components are
        /// still to be installed through the update dialog.
        /// </summary>
        protected abstract bool MapComponentsToAhu(PluginAhu selectedAhu, PluginAhu newAhu);

        /// <summary>
        /// Checks the units against their ductwork. Warnings are shown, and the user decides
        /// whether to go on with them; true when there are none or the user goes on.
        /// </summary>
        public virtual bool ValidateAhu(AhuProject project, CustomerData customerData, bool useBelviLixParam = false)
        {
            List<string> warnings = project.Ahus.SelectMany(ahu => ahu.Validate(customerData, useBelviLixParam)).ToList();
            if (warnings.Count == 0)
                return true;

            var warningView = new WarningView() { DataContext = string.Join("\n\n", warnings.ToArray()) };
            return warningView.ShowDialog() == true;
        }

        /// <summary>
        /// Applies the units the dimensioning software returned to the placed ones in projectIn.
        /// The same unit (see PluginAhu.Compare) takes the placed unit's place and data; another
        /// unit is installed anew. The update dialog is shown when anything is left to install.
        /// Each updated unit is counted in the statistics.
        /// </summary>
        public virtual bool CommandUpdateAhuPost(AhuProject projectIn, AhuProject projectOut, CustomerData customerData)
        {
            if (projectIn == null || projectOut == null || projectOut.Ahus.Count == 0)
                return false;

            bool dialogNeeded = false;
            foreach (PluginAhu originalAhu in projectIn.Ahus)
            {
                PluginAhu newAhu = FindPairBySystemType(originalAhu, projectOut.Ahus);
                newAhu.CustomerData = customerData;
                if (originalAhu.Compare(newAhu))
                {
                    newAhu.UpdateAction = UpdateActions.UPDATE;
                    dialogNeeded |= MapComponentsToAhu(originalAhu, newAhu);
                }
                else
                {
                    newAhu.UpdateAction = UpdateActions.INSTALL;
                    newAhu.Selected = true;
                    dialogNeeded = true;
                }
            }

            if (dialogNeeded && !OpenUpdateDialog(projectIn.Ahus, projectOut, customerData))
                return false;

            foreach (PluginAhu ahu in projectOut.Ahus)
                AddStatistics(Stats.Action.Save, ahu.ProductCode, ahu.Name, ahu.GetPlatform(), ahu.GetPlatformVersion());
            return true;
        }

        /// <summary>
        /// The unit in ahus that serves the same air systems as ahu: the one with the same ID whose
        /// duct connections include all of ahu's, else the first with the same ID, else the first.
        /// A unit split in two is so paired side by side.
        /// </summary>
        public PluginAhu FindPairBySystemType(PluginAhu ahu, List<PluginAhu> ahus)
        {
            var systemTypes = ahu.Connections.Where(c => c.IsDuctConnection()).Select(c => c.SystemTypeID).ToList();
            var sameId = ahus.Where(a => a.ID == ahu.ID).ToList();
            return sameId.FirstOrDefault(a => systemTypes.All(type => a.Connections.Any(c => c.IsDuctConnection() && c.SystemTypeID == type)))
                ?? sameId.FirstOrDefault()
                ?? ahus.FirstOrDefault();
        }

        /// <summary>
        /// Installs the unit or component to the drawing; an installed one is counted in the
        /// statistics.
        /// </summary>
        public bool InstallProduct(PluginAhu ahu)
        {
            if (!ahu.Install())
                return false;

            UpdateStatistics(ahu);
            return true;
        }

        /// <summary>
        /// Counts the unit or component as inserted on its platform.
        /// </summary>
        public void UpdateStatistics(PluginAhu ahu)
        {
            AddStatistics(Stats.Action.Insert, ahu.ProductCode, ahu.Name, ahu.GetPlatform(), ahu.GetPlatformVersion());
        }
    }
}
