/*
 * Chooses the WPF data template for an item: a DocumentProperty whose Type is "pdf" in any letter
 * case gets DocumentTemplate, any other DocumentProperty gets HyperlinkTemplate, and every other
 * item, including null, gets PropertyTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Application
{
    public class TypeSelector : DataTemplateSelector
    {
        public DataTemplate DocumentTemplate { get; set; }
        public DataTemplate HyperlinkTemplate { get; set; }
        public DataTemplate PropertyTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DocumentProperty)
            {
                var docProperty = item as DocumentProperty;
                // Type must not be null, because ToLower is called on it.
                if (docProperty.Type.ToLower() == "pdf")
                    return DocumentTemplate;
                else
                    return HyperlinkTemplate;
            }
            return PropertyTemplate;
        }
    }
}
