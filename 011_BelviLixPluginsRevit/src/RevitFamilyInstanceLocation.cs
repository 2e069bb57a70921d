/*
 * Holds a family instance's placement point and its orientation vectors.
 */
using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit
{
    public class RevitFamilyInstanceLocation
    {
        public XYZ Location { get; set; }

        public XYZ FacingOrientation { get; set; }

        public XYZ HandOrientation { get; set; }

        public XYZ Normal { get; set; }

        public RevitFamilyInstanceLocation(XYZ location, XYZ facingOrientation, XYZ handOrientation)
        {
            Location = location;
            FacingOrientation = facingOrientation;
            HandOrientation = handOrientation;
            // Normal is computed only here, so changing the orientations later leaves it stale;
            // hand (1,0,0) and facing (0,1,0) give (0,0,1).
            Normal = HandOrientation.CrossProduct(FacingOrientation);

        }
    }
}
