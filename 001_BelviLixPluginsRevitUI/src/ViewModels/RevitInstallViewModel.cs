/*
 * Extends the shared install view model for Revit and adds a preview. Each AHU's GmModel is
 * created up front so the preview has a model string to decode. Every change of the current AHU
 * made through this class is forwarded to PreviewViewModel.
 */
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.Revit.UI.ViewModels
{
    public class RevitInstallViewModel : InstallViewModel
    {
        public RevitInstallViewModel(CustomerData customerData, List<BelviLixProjectSystem> belviLixProjectSystem, AhuProject project, InstallViewMode mode, bool validateSystems = true)
            : base(PluginPlatform.Revit, customerData, belviLixProjectSystem, project, mode, validateSystems, true)
        {
            project.Ahus.ForEach(ahu =>
            {
                ahu.CreateGmModel();
            });

            PreviewViewModel = new PreviewViewModel();

            // Update has to be made for the PreviewViewModel too since base has initialized the CurrentAhuOrComponent
            CurrentAhuOrComponent = base.CurrentAhuOrComponent;
        }

        /// <summary>
        /// This hides the base property rather than overriding it, so only assignments made through
        /// a RevitInstallViewModel reference reach the preview.
        /// </summary>
        public new PluginAhu CurrentAhuOrComponent 
        { 
            get { return base.CurrentAhuOrComponent; }
            set 
            {
                base.CurrentAhuOrComponent = value;

                // Update preview
                PreviewViewModel.Ahu = value;
            }
        }

        public PreviewViewModel PreviewViewModel { get; set; }

        /// <summary>
        /// This hides the base Dispose, disposes only the preview view model, and returns false if
        /// that throws.
        /// </summary>
        public new bool Dispose()
        {
            try
            {
                if (PreviewViewModel != null) PreviewViewModel.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
