/*
 * Draws a preview of the assigned PluginAhu's GmModel.Model string inside a WinForms UserControl
 * that the WPF view hosts. The string is Base64-decoded into a stream, parsed by a Qdraw.C3dGmodel
 * and drawn through the QmdControl built around that UserControl. Nothing is drawn until the view
 * sets PreviewViewLoaded.
 */
using Welvidor.WPFAPI.ViewModels;
using BelviLix.Plugins.Models.AHU;
using System;
using System.IO;
using System.Windows.Forms;

namespace BelviLix.Plugins.Revit.UI.ViewModels
{
    public class PreviewViewModel : VMBase
    {
        private readonly QmdControl qmdControl;
        /// <summary>
        /// Given to QmdControl in the constructor and exposed as GraphicsPreviewControl; replacing
        /// it through the setter does not rebind qmdControl.
        /// </summary>
        private UserControl hostingUserControl;
        private PluginAhu ahu;

        public PreviewViewModel()
        {
            PreviewViewLoaded = false;
            hostingUserControl = new UserControl();

            qmdControl = new QmdControl(hostingUserControl);

            UpdatePreview();
        }

        public bool PreviewViewLoaded { get; set; }

        public PluginAhu Ahu
        {
            get { return ahu; }
            set
            {
                if (ahu != value)
                {
                    ahu = value;
                    // Before the view has loaded, the new value is only stored, and the view's
                    // Loaded handler draws it later.
                    if (PreviewViewLoaded) UpdatePreview();
                }
            }
        }

        public UserControl GraphicsPreviewControl
        {
            get { return hostingUserControl; }
            set { hostingUserControl = value; }
        }

        /// <summary>
        /// Static, so drawing is serialized across every PreviewViewModel instance, not only this
        /// one.
        /// </summary>
        private static object updatePreviewLocker = new object();

        public bool Dispose()
        {
            try
            {
                GraphicsPreviewControl = null;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void UpdatePreview()
        {
            // This also covers the constructor's call, where ahu is still null, so that call draws
            // nothing.
            if (ahu==null || string.IsNullOrEmpty(ahu.GmModel.Model)) return;

            lock (updatePreviewLocker)
            {
                Qdraw.C3dGmodel pic = new Qdraw.C3dGmodel();
                MemoryStream ms = new MemoryStream();

                // For a string that is not valid Base64, ReadStream returns false and nothing is
                // redrawn.
                if (!ReadStream(ref ms, ahu.GmModel.Model)) return;

                if (!pic.setGmModel(ms)) return;

                qmdControl.C3dGeometry = new Qdraw.C3dGeometry();
                qmdControl.C3dGeometry.setPictureModel(pic);
                // A fresh C3dGeometry is built for each update, so the previous model is not
                // reused.
                qmdControl.DrawModel(default(Qdraw.viewMode), true);
            }
        }

        private bool ReadStream(ref MemoryStream ms, string gmModel)
        {
            try
            {
                byte[] data = Convert.FromBase64String(gmModel);
                ms.Write(data, 0, data.Length);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
