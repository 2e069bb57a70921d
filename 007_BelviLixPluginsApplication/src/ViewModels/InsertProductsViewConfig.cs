/*
 * Holds three display flags: products to delete, operation column, user-code column.
 */
namespace BelviLix.Plugins.Application.ViewModels
{
    public class InsertProductsViewConfig
    {
        public bool ShowProductsToDelete { get; set; }
        public bool ShowOperationColumn { get; set; }
        public bool ShowUserCodeColumn { get; set; }
    }
}
