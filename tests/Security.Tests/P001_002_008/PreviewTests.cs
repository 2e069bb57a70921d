/*
 * Checks the install dialog's preview by counting dark pixels in the control's bitmap: a unit's Gm
 * model is drawn only once the view is flagged as loaded. Also checks that the install view model
 * leaves the unit unselected in VIEW mode but selects it in InstallAhu mode.
 */
using System;
using System.Collections.Generic;
using BelviLix.Plugins;
using System.Drawing;
using System.IO;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit.UI.ViewModels;
using Qdraw;
using Xunit;

namespace Security.Tests.P001_002_008
{
    public class PreviewTests
    {
        // The install dialog's preview (PreviewView hosts GraphicsPreviewControl) of the current unit.
        [P005Models.WpfFact]
        public void PreviewDrawsTheUnitsGmModelOnceTheViewHasLoaded()
        {
            var model = new C3dGmodel();
            // Three points make a bent polyline, 1000 along x and then 500 up in z. It is
            // serialized to a stream and stored base64 in the unit's GmModel.
            model.addPolyLine(new[] { new C3dPoint(), new C3dPoint { x = 1000 }, new C3dPoint { x = 1000, z = 500 } }, 1);
            var stream = new MemoryStream();
            model.getGmModel(ref stream);
            var unit = new PluginAhu();
            unit.GmModel.Model = Convert.ToBase64String(stream.ToArray());
            var preview = new PreviewViewModel();
            preview.GraphicsPreviewControl.Size = new Size(200, 150);

            preview.Ahu = unit;
            // Setting Ahu alone draws nothing dark. After loading and UpdatePreview, more than 100
            // of the 200 by 150 (30000) pixels are dark.
            Assert.Equal(0, DarkPixels(preview));

            preview.PreviewViewLoaded = true;
            preview.UpdatePreview();
            Assert.True(DarkPixels(preview) > 100);
        }

        // The install dialog's view model as View and Insert build it (ShowInstallDialog); making
        // the units' Gm models reads CustomerData (WPF colours).
        [P005Models.WpfFact]
        public void ViewShowsTheUnitInThePreviewAndLeavesItUnselectedUnlikeInsert()
        {
            var unit = new PluginAhu { ID = "A1" };
            var project = new AhuProject { Ahus = { unit } };

            var view = new RevitInstallViewModel(null, new List<BelviLixProjectSystem>(), project, InstallViewMode.VIEW, true);
            Assert.Same(unit, view.PreviewViewModel.Ahu);
            Assert.False(unit.Selected);

            // The same project is reused, so this second model sets Selected on the unit that the
            // first left unselected.
            new RevitInstallViewModel(null, null, project, InstallViewMode.InstallAhu, false);
            Assert.True(unit.Selected);
        }

        /// <summary>
        /// Draws the control into a bitmap of its own size and counts the pixels whose brightness
        /// is below one half.
        /// </summary>
        private static int DarkPixels(PreviewViewModel preview)
        {
            var control = preview.GraphicsPreviewControl;
            using (var bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                int dark = 0;
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                            dark++;
                return dark;
            }
        }
    }
}
