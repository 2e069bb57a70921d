/*
 * Builds the ProductModel rows, column visibility flags and airflow column title for a
 * product-insertion view. The device-list constructor makes one row per device, taking airflow
 * from the selected variant. The SpaceProject constructor makes one row per product instance
 * across all spaces, matching each back to its device by family and variant ID and labelling its
 * operation. The order of construction steps matters: in the space path ViewConfig must exist
 * before filling, because filling reads it, and unit settings are applied after filling so they
 * reach every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.Models.Ventilation;
using Welvidor.WPFAPI.ViewModels;
using BelviLix.Plugins.Models.Spaces;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class InsertProductsViewModel
    {
        private const string DefaultAirflowUnit = "l/s";

        public InsertProductsViewModel(List<AirDevice> products, List<BelviLixProjectSystem> ventilationSystems, List<BelviLixProjectSystem> pipingSystems, bool isAutoCad = true, List<BelviLixProjectSystem> selectedSystems = null, BelviLix.Plugins.Models.PlatformSettings settings = null)
        {
            this.Products = products;
            // Spaces is still null here, so FillProductModels takes the per-device branch, which
            // never reads ViewConfig.
            FillProductModels(ventilationSystems, pipingSystems, selectedSystems);

            VisibilityRoomColumns = false; 
            VisibilitySupplyBeamColumns = products.Exists(prod => prod.Class == "CoolingBeamType");
            IsAutoCad = isAutoCad;
            // Runs after filling so non-default unit settings can be pushed to each row.
            SetViewColumnTitlesAndUnits(settings);

            if (VisibilitySupplyBeamColumns && pipingSystems != null)
            {
                // Return-system columns appear only with a "CoolingBeamType" product and a piping
                // system of type SysTyp_RetCool.
                VisibilityRetSysColumns = pipingSystems.Exists(sys => sys.SystemTypeID == MagiDefines.EWA_SystemType.SysTyp_RetCool);
            }
            else
            {
                VisibilityRetSysColumns = false;
            }

            // The user code column follows isAutoCad, while the operation column and rows for
            // deletions stay hidden.
            ViewConfig = new InsertProductsViewConfig()
            {
                ShowUserCodeColumn = isAutoCad,
                ShowOperationColumn = false,
                ShowProductsToDelete = false
            };
        }

        public InsertProductsViewModel(SpaceProject spaceProject, List<BelviLixProjectSystem> ventilationSystems, List<BelviLixProjectSystem> pipingSystems = null, InsertProductsViewConfig config = null, List<BelviLixProjectSystem> selectedSystems = null, BelviLix.Plugins.Models.PlatformSettings settings = null)
        {
            Spaces = spaceProject.SpaceList;
            Products = spaceProject.AirDevices;
            // Must come before FillProductModels, which reads ViewConfig.ShowProductsToDelete for
            // every instance.
            SetViewConfiguration(config);
            FillProductModels(ventilationSystems, pipingSystems, selectedSystems); 
            SetViewColumnTitlesAndUnits(settings);

            VisibilityRoomColumns = true; 
            VisibilitySupplyBeamColumns = spaceProject.AirDevices.Exists(prod => prod.Class == "CoolingBeamType");
            VisibilityRetSysColumns = pipingSystems != null && pipingSystems.Exists(sys => sys.SystemTypeID == MagiDefines.EWA_SystemType.SysTyp_RetCool);
        }

        public List<AirDevice> Products { get; set; }
        public Spaces Spaces { get; set; }

        public List<ProductModel> ProductModels { get; set; } = new List<ProductModel>();

        public bool VisibilityRoomColumns { get; set; }

        public bool VisibilitySupplyBeamColumns { get; set; }

        public bool VisibilityRetSysColumns { get; set; }

        public bool IsAutoCad { get; set; }
        public InsertProductsViewConfig ViewConfig { get; set; }
        /// <summary>
        /// The default title ends in "(l/s)"; SetViewColumnTitlesAndUnits swaps the unit text.
        /// </summary>
        public string AirflowTitle { get; set; } = Properties.Resources.AirflowText + " (l/s)";

        private void SetViewConfiguration(InsertProductsViewConfig config)
        {
            // Without a config: no user code column, with the operation column and pending
            // deletions shown.
            ViewConfig = config ?? new InsertProductsViewConfig
            {
                ShowUserCodeColumn = false,
                ShowOperationColumn = true,
                ShowProductsToDelete = true
            };
        }

        private void SetViewColumnTitlesAndUnits(BelviLix.Plugins.Models.PlatformSettings settings)
        {
            // Only a non-empty unit other than "l/s" changes anything. For example, "m3/h" turns
            // every "l/s" in the title into "m3/h" and hands the settings to each row, while null
            // settings leave rows untouched.
            if (settings != null && !string.IsNullOrEmpty(settings.AirFlowUnit.Value) && settings.AirFlowUnit.Value != DefaultAirflowUnit)
            {
                AirflowTitle = AirflowTitle.Replace(DefaultAirflowUnit, settings.AirFlowUnit.Value);
                ProductModels.ForEach(model => model.Settings = settings);
            }
        }

        private void FillProductModels(List<BelviLixProjectSystem> systems, List<BelviLixProjectSystem> pipingSystems, List<BelviLixProjectSystem> selectedSystems)
        {
            // Any non-empty Spaces selects the instance branch, even when Products is empty, which
            // gives no rows; the device branch runs only when Spaces is null or empty.
            if (Spaces?.Count > 0)
            {
                if (Products?.Count > 0)
                {
                    foreach (ProductInstance instance in Spaces.SelectMany(space => space.ProductInstances))
                    {
                        // With deletions hidden, such an instance gets no row but still has
                        // CanExecuteOperation set to true.
                        if (!ViewConfig.ShowProductsToDelete && instance.Operation == ProductInstance.OperationType.Delete)
                        {
                            instance.CanExecuteOperation = true;
                            continue;
                        }

                        ProductModel model = new ProductModel();
                        // The first device whose ID equals the instance's FamilyId and which has a
                        // variant with the instance's VariantId is used.
                        AirDevice product =
                            Products.Find(
                                p =>
                                    p.ID.Equals(instance.FamilyId) &&
                                    p.Variants.Any(v => v.ID == instance.VariantId));

                        // An unmatched instance still gets a row, carrying only the message as its
                        // ProductCode.
                        if (product == null)
                        {
                            model.ProductCode = "Product does not exist.";
                            ProductModels.Add(model);
                            continue;
                        }

                        model.Instance = instance;
                        model.Product = product;
                        model.ProductCode = product.GetAirDeviceProductCodeAll();
                        // Null when no variant with that ID is found.
                        model.VariantCode = product.GetVariantById(instance.VariantId)?.GetAirDeviceProductCodeAll();
                        model.SpaceName = GetSpaceName(instance);
                        model.Systems = systems;
                        model.PreSelectedSystems = selectedSystems;

                        if (pipingSystems != null)
                        {
                            model.PipingSystems = pipingSystems;
                        }

                        // Fire and flow damper rows get a disabled system combo; every other class
                        // is enabled.
                        if (product.Class == "dFireDamperType" || product.Class == "dFlowDamperType")
                        {
                            model.SystemsComboEnabled = false;
                        }
                        else
                        {
                            model.SystemsComboEnabled = true;
                        }

                        // Operation values other than these three leave OperationType unset.
                        switch (instance.Operation)
                        {
                            case ProductInstance.OperationType.Insert:
                                model.OperationType = Properties.Resources.InsertText;
                                break;
                            case ProductInstance.OperationType.Update:
                                model.OperationType = Properties.Resources.UpdateText;
                                break;
                            case ProductInstance.OperationType.Delete:
                                model.OperationType = Properties.Resources.DeleteText;
                                break;
                        }

                        // Every listed instance starts with its operation requested.
                        model.OperationWanted = true;
                        ProductModels.Add(model);
                    }
                }
            }
            else if (Products?.Count > 0)
            {
                foreach (AirDevice product in Products)
                {
                    ProductModel model = new ProductModel
                    {
                        Product = product,
                        ProductCode = product.GetAirDeviceProductCodeAll(),
                        VariantCode = product.GetSelectedVariantProductCodeAll(),
                        Airflow = product.Variants[product.GetSelectedVariantIndex()].AirFlow,
                        Systems = systems,
                        PreSelectedSystems = selectedSystems
                    };

                    if (pipingSystems != null)
                    {
                        model.PipingSystems = pipingSystems;
                    }

                    if (product.Class == "dFireDamperType" || product.Class == "dFlowDamperType")
                    {
                        model.SystemsComboEnabled = false;
                    }
                    else
                    {
                        model.SystemsComboEnabled = true;
                    }

                    ProductModels.Add(model);
                }
            }
        }

        private string GetSpaceName(ProductInstance instance)
        {
            // Matches by object reference, not value equality; null if no space holds the
            // instance, and SingleOrDefault throws if two spaces hold the same object.
            return Spaces?.Where(s => s.ProductInstances.Any(inst => (object)inst == (object)instance)).SingleOrDefault()?.Name;
        }
    }
}
