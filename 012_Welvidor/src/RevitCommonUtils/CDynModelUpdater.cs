using Autodesk.Revit.DB;
using Welvidor.RevitAPI;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.Exceptions;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Captures the elements added while its trigger is registered, so a placement prompt can
    /// report which instances it created.
    /// </summary>
    public class CDynModelUpdater : IUpdater
    {
        // In addition to the constructor arguments, you can define other fields that you need
        private UpdaterId m_updaterId;

        // The Element that we put our parameter values (width, height etc.)
        private Element m_element;
        private Document m_doc;

        private List<Element> m_addedElementList;        

        private readonly bool m_installOneElement;

        private const uint WM_KEYDOWN = 0x0100;
        private const int VK_ESCAPE = 0x1B;

        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll", EntryPoint = "PostMessageA")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The constructor for IUpdater class
        /// </summary>
        /// <param name="uId">The UpdaterId</param>
        public CDynModelUpdater(UpdaterId uId, bool installOneElement)
        {
            m_updaterId = uId;

            // Take an element. Initially we have none, so null. 
            m_element = null;

            m_addedElementList = new List<Element>();

            m_installOneElement = installOneElement;
        }

        /// <summary>
        /// The implementation of Execute method for this example. The Execute method is called
        /// back by Revit API every time that corresponding trigger has been set.
        /// </summary>
        /// <param name="data">Inpuit. UpdaterData contains all data that will be passed to the Execute method.</param>
        public virtual void Execute(UpdaterData data)
        {
            // The document is taken from each call, since the updater is created before any
            // document change is known.
            m_doc = data.GetDocument();

            foreach (ElementId id in data.GetAddedElementIds())
            {
                // Ids are resolved at once while the document is at hand; the list keeps growing
                // over the whole prompt and is never cleared.
                m_addedElementList.Add(m_doc.GetElement(id));
            }

            // Only one element is placed: end the placement prompt.
            if (m_installOneElement)
            {
                // Two Escape key presses are posted to the active window: the first ends the
                // current placement, the second leaves the prompt, so the prompt returns after one
                // element.
                PostMessage(GetActiveWindow(), WM_KEYDOWN, (IntPtr)VK_ESCAPE, IntPtr.Zero);
                PostMessage(GetActiveWindow(), WM_KEYDOWN, (IntPtr)VK_ESCAPE, IntPtr.Zero);
            }
        }

        // This is (currently) the mandatory method of IUpdater. It returns some additional information
        // about your Updater.
	    public virtual string GetAdditionalInformation() {
            string information = "Additional information";
            return information;
        }

            // This is the mandatory method of IUpdater. It returns the id of the updater.
            public virtual UpdaterId GetUpdaterId() {
            UpdaterId returnValue = m_updaterId;
            return returnValue;
        }

        // Placed family instances are free-standing components.
        public virtual ChangePriority GetChangePriority() {
            return ChangePriority.FreeStandingComponents;
        }

        // This is the (currently) mandatory method of IUpdater. It returns the name of the updater.
        public virtual string GetUpdaterName() {
            string name = "DynModelUpdater";
            return name;
        }

        /// <summary>
        /// Returns the live list, not a copy; later Execute calls would still add to it.
        /// </summary>
        public List<Element> elementList()
        {
            List<Element> returnValue = m_addedElementList;
            return returnValue;
        }
    }

}
