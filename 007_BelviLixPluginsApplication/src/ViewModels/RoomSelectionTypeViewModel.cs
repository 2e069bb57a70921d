/*
 * Builds the list of room selection modes a dialog offers, chosen by platform name, and holds the
 * chosen mode and a room height level. A platform name containing "revit" in any case gets the
 * space and line-boundary modes. Any other name counts as AutoCAD and gets the rectangle and
 * line-boundary modes. Display names come from the resource strings, and SelectionType pairs each
 * display name with its mode.
 */
using System.Collections.Generic;
using BelviLix.Plugins.Models.Spaces;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class RoomSelectionTypeViewModel
    {
        public RoomSelectionTypeViewModel(string platform, double defaultHeight)
        {
            RoomSelectionTypes = new List<SelectionType>();
            if (platform.ToLower().Contains("revit"))
            {
                IsAutoCAD = false;
                RoomSelectionTypes.Add(new SelectionType() { Name = Properties.Resources.RoomSelTypeSpaceText, SelType = RoomSelectionType.RevitSpace });
                RoomSelectionTypes.Add(new SelectionType() { Name = Properties.Resources.RoomSelTypeLineRevitText, SelType = RoomSelectionType.LineBoundary });
            }
            else
            {
                IsAutoCAD = true;
                RoomSelectionTypes.Add(new SelectionType() { Name = Properties.Resources.RoomSelTypeRectText, SelType = RoomSelectionType.Rectangle });
                RoomSelectionTypes.Add(new SelectionType() { Name = Properties.Resources.RoomSelTypeLineText, SelType = RoomSelectionType.LineBoundary });
            }
            RoomHeightLevel = defaultHeight;
        }

        public List<SelectionType> RoomSelectionTypes { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until the view picks a mode.
        /// </summary>
        public SelectionType SelectedType { get; set; }
        public double RoomHeightLevel { get; set; }
        public bool IsAutoCAD { get; set; }
    }

    public class SelectionType
    {
        public string Name { get; set; }
        public RoomSelectionType SelType { get; set; }
    }
}
