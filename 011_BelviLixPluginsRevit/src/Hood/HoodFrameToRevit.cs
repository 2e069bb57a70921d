using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace BelviLix.Plugins.Revit.Hood
{
    /// <summary>
    /// Loads the hood frame family, sizes it to the hood, lets the user place instances, records
    /// their locations, and then removes the family.
    /// </summary>
    public class HoodFrameToRevit
    {
        private Autodesk.Revit.ApplicationServices.Application app;
        private UIDocument uiDoc;

        private readonly string rfaName;
        private readonly string templatesDir;
        
        private readonly double bottomOffset;
        private readonly int width;
        private readonly int depth;
        private readonly int height;

        private FamilySymbol familySymbol;

        public HoodFrameToRevit(Autodesk.Revit.ApplicationServices.Application revitApp, UIDocument revitDoc, double bottomOffset, int width, int depth, int height)
        {
            app = revitApp;
            uiDoc = revitDoc;

            this.bottomOffset = bottomOffset;
            this.width = width;
            this.depth = depth;
            this.height = height;

            rfaName = "HoodFrame";

            // The family file is expected in FamilyTemplates next to this assembly.
            templatesDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\FamilyTemplates";
        }

        /// <summary>
        /// Adds an optimal amount of hood frames to Revit model.
        /// </summary>
        /// <param name="statusMsg">Return a status message</param>
        /// <param name="locations"></param>
        /// <param name="level"></param>
        /// <returns>An optimal amount of hood frames or error code (-1 = error, 0 = cancel)</returns>
        public int AddFrames(ref string statusMsg, ref List<RevitFamilyInstanceLocation> locations, ref Level level)
        {
            // Starts at -1 so that any exception caught below reports an error.
            var optimalAmount = -1;

            Transaction t = null;
            try
            {
                // The type is sized in its own committed transaction, because instance placement
                // runs later, outside it.
                using (t = new Transaction(uiDoc.Document, "Create hood frame family"))
                {
                    t.Start();
                    Family family;
                    var familyLoadSucceeded = uiDoc.Document.LoadFamily(templatesDir + "\\" + rfaName + ".rfa", out family);
                    if (familyLoadSucceeded)
                    {
                        // Get first family symbol from the family
                        familySymbol = family.Symbols().First();

                        // Set type parameters to the family symbol
                        if (!familySymbol.SetNamedParameter("Width", width, UnitTypeId.Millimeters) ||
                            !familySymbol.SetNamedParameter("Depth", depth, UnitTypeId.Millimeters) ||
                            !familySymbol.SetNamedParameter("Height", height, UnitTypeId.Millimeters))
                            throw new Exception();
                    }
                    else
                        // Family load has failed
                        throw new Exception("Family load failed");
                    // Commits the loaded and sized family before placement.
                    t.Commit();
                }

                // Create frames
                var instances = CreateFamilyInstances(ref statusMsg);

                // A null list counts as a cancel (0); a failed creation throws and leaves -1.
                if (instances == null)
                    optimalAmount = 0;
                else
                {
                    // An empty list also gives 0, which the caller treats as a cancel.
                    optimalAmount = instances.Count;

                    // Get level of first instance
                    if (instances.Count >= 1)
                    {
                        // The level of the first frame is used for every device of the hood.
                        level = uiDoc.Document.GetElement(instances[0].LevelId) as Level;
                        foreach (var instance in instances)
                        {
                            var frame = instance as FamilyInstance;
                            if (frame != null)
                            {
                                // Only the point and orientations are kept, because the frame
                                // elements themselves are deleted below.
                                locations.Add(new RevitFamilyInstanceLocation(((LocationPoint)frame.Location).Point, frame.FacingOrientation, frame.HandOrientation));
                            }
                        }
                    }
                }

                // The frame family is deleted once the locations are read; the recorded points
                // remain usable after that.
                using (t = new Transaction(uiDoc.Document, "Delete hood frame family"))
                {
                    t.Start();
                    //Delete family with loaded symbol -> family template not visible anymore
                    RevitUtils.DeleteFamilyWithName(uiDoc, rfaName);
                    t.Commit();
                }

            }
            catch (Exception)
            {
                // Rolls back only the last transaction if it is still open; the result stays -1.
                if (t != null && t.IsValidObject && t.GetStatus() == TransactionStatus.Started)
                    t.RollBack();
            }

            return optimalAmount;
        }

        /// <summary>
        /// Sets instance parameters for the instances list.
        /// </summary>
        /// <param name="instances"></param>
        private void SetInstanceParams(List<Element> instances)
        {
            // Offsets are applied in a single transaction; any failure throws and leaves this
            // transaction uncommitted.
            using (Transaction t = new Transaction(uiDoc.Document, "Set instance parameters"))
            {
                t.Start();
                foreach (var instance in instances)
                {
                    if (instance is FamilyInstance)
                    {
                        // Every instance must be a family instance and must accept the bottom
                        // offset, otherwise creation counts as failed.
                        if (!instance.SetOffset(bottomOffset))
                            throw new Exception();
                    }
                    else
                        throw new Exception();
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Creates family instances from the family symbol.
        /// </summary>
        /// <param name="statusMsg"></param>
        /// <returns>Family instances</returns>
        private List<Element> CreateFamilyInstances(ref string statusMsg)
        {
            // Stays null if the symbol is missing or creation throws.
            List<Element> instances = null;

            //Create instances of the family symbol with the finite grid in Revit
            try
            {
                if (familySymbol != null)
                {
                    // Placement is interactive through CInstanceCreator; offsets are set only when
                    // something was placed.
                    instances = new CInstanceCreator(app, uiDoc, familySymbol).placeInstances();
                    if (instances != null && instances.Count > 0)
                        SetInstanceParams(instances);
                }
                else
                    statusMsg = "Family symbol is null.";
            }
            catch (Exception)
            {
                // An offset failure lands here too, replacing the status message; the exception is
                // passed on, so AddFrames reports an error with this message.
                statusMsg = "Family instance creation failed.";
                throw;
            }

            return instances;
        }
    }
}
