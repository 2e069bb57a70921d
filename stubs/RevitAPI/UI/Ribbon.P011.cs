// Stand-in for the host's (Autodesk Revit) ribbon: named panels on the tabs, holding push buttons and
// split buttons that name the command class they start.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum Tab
    {
        AddIns
    }

    public partial class UIControlledApplication
    {
        private readonly Dictionary<Tab, List<RibbonPanel>> ribbonPanels = new Dictionary<Tab, List<RibbonPanel>>();

        /// <summary>A second panel of the same name on a tab is refused, as on the host.</summary>
        public RibbonPanel CreateRibbonPanel(Tab tab, string panelName)
        {
            List<RibbonPanel> panels = PanelsOf(tab);
            if (panels.Any(p => p.Name == panelName))
            {
                throw new Exceptions.ArgumentException("A panel with this name exists already on the tab.");
            }
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(Tab tab) => new List<RibbonPanel>(PanelsOf(tab));

        private List<RibbonPanel> PanelsOf(Tab tab)
        {
            if (!ribbonPanels.TryGetValue(tab, out var panels))
            {
                ribbonPanels[tab] = panels = new List<RibbonPanel>();
            }
            return panels;
        }
    }

    public partial class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (items.Any(i => i.Name == itemData.Name))
            {
                throw new Exceptions.ArgumentException("An item with this name exists already in the panel.");
            }
            // Item data that is neither split-button nor push-button data gives and stores a null
            // item here. The host builds the matching item instead, such as a pull-down button or
            // a text box.
            RibbonItem item = itemData is SplitButtonData ? new SplitButton(itemData)
                : itemData is PushButtonData push ? new PushButton(push) : (RibbonItem)null;
            items.Add(item);
            return item;
        }

        public IList<RibbonItem> GetItems() => new List<RibbonItem>(items);
    }

    public abstract partial class RibbonItemData
    {
        internal RibbonItemData(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }

        public string Text { get; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public ImageSource ToolTipImage { get; set; }
    }

    public abstract partial class ButtonData : RibbonItemData
    {
        internal ButtonData(string name, string text) : base(name, text)
        {
        }

        public ImageSource Image { get; set; }

        public ImageSource LargeImage { get; set; }
    }

    public partial class PushButtonData : ButtonData
    {
        /// <summary>
        /// The assembly name is dropped, and this stub keeps no AssemblyName. The host's push
        /// button data stores it beside the class name.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    public partial class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text)
        {
        }
    }

    public abstract partial class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            ToolTipImage = data.ToolTipImage;
        }

        public string Name { get; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public ImageSource ToolTipImage { get; set; }

        public bool Enabled { get; set; } = true;
    }

    public partial class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data) : base(data)
        {
            Image = data.Image;
            LargeImage = data.LargeImage;
        }

        public ImageSource Image { get; set; }

        public ImageSource LargeImage { get; set; }
    }

    public partial class PushButton : RibbonButton
    {
        internal PushButton(ButtonData data) : base(data)
        {
            ClassName = (data as PushButtonData)?.ClassName;
        }

        public string ClassName { get; }
    }

    public partial class SplitButton : PushButton
    {
        private readonly List<PushButton> buttons = new List<PushButton>();

        /// <summary>
        /// This stub's split button derives from PushButton, while the host's derives from
        /// PulldownButton, so type checks against either class answer differently.
        /// </summary>
        internal SplitButton(RibbonItemData data) : base((ButtonData)data)
        {
        }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            buttons.Add(button);
            return button;
        }

        public IList<PushButton> GetItems() => new List<PushButton>(buttons);
    }
}
