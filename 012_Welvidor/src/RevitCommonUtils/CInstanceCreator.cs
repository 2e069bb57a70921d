using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Main object for creating (placing) new type instances to project.
    /// </summary>
    public class CInstanceCreator : IDisposable
    {
        // Main m_app object.
        private Autodesk.Revit.ApplicationServices.Application m_app;

        // Current document.
        private UIDocument m_uiDoc;

        // Which element is placed.
        private FamilySymbol m_symbol;

        /// <summary>
        /// Holds only references; the instance is meant for one placement session on the given
        /// symbol.
        /// </summary>
        public CInstanceCreator(Autodesk.Revit.ApplicationServices.Application application, UIDocument uiDocument, FamilySymbol familySymbol)
        {
            m_app = application;
            m_uiDoc = uiDocument;
            m_symbol = familySymbol;
        }

        //
        // An implicit implementation of idisposable pattern.

        private void releaseResources()
        {
        }

        // Axis turning 'from' towards 'to'; any perpendicular axis when they are parallel or opposite.
        private static XYZ perpendicularAxis(XYZ from, XYZ to)
        {
            XYZ axis = from.CrossProduct(to);
            if (axis.GetLength() < 0.000001)
                axis = from.CrossProduct(XYZ.BasisZ);
            if (axis.GetLength() < 0.000001)
                axis = from.CrossProduct(XYZ.BasisX);
            return axis;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                releaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        //
        // Test code for place new elements.

        /// <summary>
        /// Place new element instances to document presenting familysymbol. The list cotaisn only new places instances.
        /// Instances already in document are not counted. After placing this operation check elements that still need
        /// a parameter placemtn - the element list does not containe all places elements, but only element requiring parameter placement.
        /// </summary>
        /// <param name="installOneElement">If you place multible objects not need to set all parameters separately, but first using CParameterPlacement class.</param>
        /// <returns>The element list requiring parameter placement, or null if the placement failed.</returns>
        public List<Element> placeInstances(bool installOneElement)
        {
            CDynModelUpdater updater = null;
            ElementCategoryFilter filter = null;
            ElementClassFilter filterClass = null;
            LogicalAndFilter filterAnd = null;
            Exception ex = null;
            List<Element> list = null;

            UpdaterId uIdInstanced = null;

            // Register updater for placing parameters:
            uIdInstanced = new UpdaterId(m_app.ActiveAddInId, new System.Guid("FBFED6B2-4D09-45D4-97C1-D1B4EB623EAF") );
            updater = new CDynModelUpdater(uIdInstanced, installOneElement);
            Autodesk.Revit.DB.UpdaterRegistry.RegisterUpdater(updater);

            // Use constructed updater object to register a set of triggers.
            filter = new ElementCategoryFilter((BuiltInCategory)m_symbol.Category.Id.IntegerValue);
            filterClass = new ElementClassFilter(typeof(FamilyInstance));
            filterAnd = new LogicalAndFilter(filter, filterClass);

            // Define a methods of UpdaterElement.
            // For example, when place a new element we may want to update the value for rectangle height.
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterAnd, Element.GetChangeTypeElementAddition());

            try {
                // Every placement made during the prompt fires the updater; the call returns when
                // the user cancels.
                m_uiDoc.PromptForFamilyInstancePlacement(m_symbol);
            } catch(Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Placement is ended by canceling; the placed elements are collected below.
            } catch(Exception cex) {
                ex = cex;
                // The updater is always unregistered on each exit path; a left-over registration
                // would make the next registration with this id fail.
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
                m_app.WriteJournalComment("CInstanceCreator/PromptForFamilyInstancePlacement exception:\n" + ex.ToString(), false);
                return null;
            }

            // updater.elementList() contains a list of newly placed elements.
            list = updater.elementList();

            UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            return list;
        }

        /// <summary>
        /// Place new element instances to document presenting familysymbol. The list cotaisn only new places instances.
        /// Instances already in document are not counted. After placing this operation check elements that still need
        /// a parameter placemtn - the element list does not containe all places elements, but only element requiring parameter placement.
        /// </summary>
        /// <returns>The element list requiring parameter placement, or null if the placement failed.</returns>
        public List<Element> placeInstances()
        {
            return placeInstances(false);
        }

        /// <summary>
        /// Rotates the element so that its connector match.
        /// The connector lists must be equal length.
        /// This one uses domains to filter connected connectors.
        /// </summary>
        /// <param name="famInstance">The placed element where other connectors to be aligned.</param>
        /// <param name="connectors">The list of existing connectors the element connectors are aligned with.</param>
        /// <returns></returns>
        public static bool rotateInstance(FamilyInstance famInstance, List<Connector> connectors)
        {
            List<Connector> freeConnectors = null;
            ConnectorSet connectorSet = null;
            Connector conn = null;
            XYZ basisZ_1 = null;
            XYZ basisZ_2 = null;
            XYZ basisZ_3 = null, basisZ_4 = null;
            XYZ cross_1 = null;
            XYZ cross_2 = null;
            XYZ cross_3 = null;
            double angleCrossAcross;
            int ii = 0;

            freeConnectors = new List<Connector>();
            connectorSet = famInstance.MEPModel.ConnectorManager.Connectors;
            foreach (object obj in connectorSet)
            {
                conn = (Connector)obj;
                // Only end connectors outside the electrical domain count, so electrical
                // connections don't upset the match with the given list.
                if (conn.ConnectorType == ConnectorType.End && conn.Domain != Domain.DomainElectrical)
                {
                    freeConnectors.Add(conn);
                }
            }

            // A count mismatch returns false before any change is made to the instance.
            if (freeConnectors.Count != connectors.Count)
            {
                return false;
            }

            // Only the two-connector case is aligned; any other equal count returns true without
            // rotating.
            if (freeConnectors.Count == 2)
            {
                basisZ_1 = freeConnectors[0].CoordinateSystem.BasisZ;
                basisZ_2 = freeConnectors[1].CoordinateSystem.BasisZ;
                basisZ_3 = connectors[0].CoordinateSystem.BasisZ;
                basisZ_4 = connectors[1].CoordinateSystem.BasisZ;

                // The cross product of the two connector directions is the normal of the plane
                // they span. Turning the instance so that both normals agree puts both connector
                // pairs in the same plane.
                cross_1 = basisZ_1.CrossProduct(basisZ_2);
                cross_2 = basisZ_3.CrossProduct(basisZ_4);

                cross_3 = null;

                if (!cross_1.IsAlmostEqualTo(cross_2))
                {
                    cross_3 = cross_1.CrossProduct(cross_2);
                    // A near-zero cross_3 means the normals are parallel or opposite, and there is
                    // no unique axis to rotate about.
                    if (cross_3.GetLength() > 0.000001)
                    {
                        angleCrossAcross = cross_1.AngleTo(cross_2);
                        rotateInstance(famInstance, cross_3, angleCrossAcross);
                    }
                }
                // From here on the rotation axis is the target plane normal, so further turns stay
                // inside that plane.
                cross_3 = cross_2;

                // Needed to update values, or update fails:
                famInstance.Document.Regenerate();

                basisZ_1 = freeConnectors[0].CoordinateSystem.BasisZ;
                basisZ_2 = freeConnectors[1].CoordinateSystem.BasisZ;

                // Continue rotating until the connectors match in either order.
                while ((!basisZ_1.IsAlmostEqualTo(basisZ_3) || !basisZ_2.IsAlmostEqualTo(basisZ_4))
                    && (!basisZ_1.IsAlmostEqualTo(basisZ_4) || !basisZ_2.IsAlmostEqualTo(basisZ_3)))
                {
                    XYZ target = basisZ_3;
                    angleCrossAcross = basisZ_1.AngleTo(basisZ_3);
                    // When basisZ_1 already points like basisZ_3 the angle is zero, and the other
                    // target is used so the loop still makes progress.
                    if (Math.Abs(angleCrossAcross) < 0.0001)
                    {
                        angleCrossAcross = basisZ_1.AngleTo(basisZ_4);
                        target = basisZ_4;
                    }

                    // The element cross points can be switched since the connector order is unknown.
                    rotateInstance(famInstance, cross_3.GetLength() > 0.000001 ? cross_3 : perpendicularAxis(basisZ_1, target), angleCrossAcross);

                    // Needed to update values, or update fails:
                    famInstance.Document.Regenerate();

                    basisZ_1 = freeConnectors[0].CoordinateSystem.BasisZ;
                    basisZ_2 = freeConnectors[1].CoordinateSystem.BasisZ;

                    ii++;

                    // Caps the loop at eleven turns; a failed match returns false and leaves the
                    // instance in its last rotated state.
                    if( ii > 10)
                    {
                        // An endless loop.
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rotate a specific type component instance around axis.
        /// </summary>
        /// <param name="famInstance">The component instance that is to be rotated.</param>
        /// <param name="axisDir">The roation axis direction.</param>
        /// <param name="angle_rad">The amount that the instance rotated.</param>
        /// <returns></returns>
        public static bool rotateInstance(FamilyInstance famInstance, XYZ axisDir, double angle_rad)
        {
            // Rotates about a line through the insertion point. The result is always false, so
            // callers can't use it as a success flag.
            LocationPoint lp = null;
            Line l = null;
            XYZ xyz = null;

            if (famInstance != null)
            {
                // The cast assumes a point-based instance; a curve-based one throws here.
                lp = (LocationPoint)famInstance.Location;
                xyz = new XYZ(lp.Point.X, lp.Point.Y, lp.Point.Z);
                l = Line.CreateUnbound(xyz, axisDir);
                ElementTransformUtils.RotateElement(famInstance.Document, famInstance.Id, l, angle_rad);
            }

            return false;
        }

        /// <summary>
        /// Uses fact that m_HandOrientation_Y is Normalized. How the hell to I obtain the degree where to turn?
        /// BTW don't mind degrees, they are in actual radians.
        /// </summary>
        /// <param name="famInstance">Some previously created instance.</param>
        /// <param name="direction">The direction where the element is turned to.</param>
        /// <param name="normal">To which plane the rotation happens.</param>
        /// <returns></returns>
        public static bool rotateInstance(FamilyInstance famInstance, XYZ direction, XYZ normal)
        {
            LocationPoint lp = null;
            XYZ xyz = null;
            double angle;
            XYZ result = null;
            Line line = null;
            XYZ xyz3 = null;
            Line line2 = null;
            XYZ result2 = null;
            Line line3 = null;
            Line line4 = null;

            if (famInstance != null)
            {
                try
                {
                    lp = (LocationPoint)famInstance.Location;
                    xyz = new XYZ(lp.Point.X, lp.Point.Y, lp.Point.Z);

                    // Direction handling:
                    angle = direction.AngleTo(famInstance.HandOrientation) * -1;

                    if (angle != 0)
                    {
                        // When the vectors are opposite the cross product is zero, so a half turn
                        // about the instance normal is used instead.
                        if (!direction.IsAlmostEqualTo(famInstance.HandOrientation.Negate()))
                        {
                            if (!direction.IsAlmostEqualTo(famInstance.HandOrientation))
                            {
                                // This is skipped when the vectors are almost equal, since the
                                // tolerance can leave a non-zero angle with a degenerate axis.
                                result2 = direction.CrossProduct(famInstance.HandOrientation);
                                line2 = Line.CreateUnbound(xyz, result2);
                                ElementTransformUtils.RotateElement(famInstance.Document, famInstance.Id, line2, angle);
                            }
                        }
                        else
                        {
                            // Both are on the same line, calculate normal vector and rotate to them:
                            result2 = famInstance.FacingOrientation.CrossProduct(famInstance.HandOrientation);
                            // CreateBound needs two points, so the normal is offset from the
                            // location point to give the second end.
                            result2 = result2.Add(xyz);
                            line3 = Line.CreateBound(xyz, result2);
                            ElementTransformUtils.RotateElement(famInstance.Document, famInstance.Id, line3, Math.PI);
                        }
                    }

                    // Direction handling:
                    result = famInstance.HandOrientation.CrossProduct(famInstance.FacingOrientation);
                    // Second step: turns the instance normal (hand × facing) to the requested
                    // plane normal, after the hand is aligned.
                    angle = normal.AngleTo(result) * -1;

                    if (angle != 0)
                    {
                        if (!normal.IsAlmostEqualTo(result.Negate()))
                        {
                            if (!normal.IsAlmostEqualTo(result))
                            {
                                xyz3 = normal.CrossProduct(result);
                                line = Line.CreateUnbound(xyz, xyz3);
                                ElementTransformUtils.RotateElement(famInstance.Document, famInstance.Id, line, angle);
                            }
                        }
                        else
                        {
                            // Both are on the same line, calculate normal vector and rotate to them:
                            result2 = famInstance.FacingOrientation.CrossProduct(result);
                            result2 = result2.Add(xyz);
                            line4 = Line.CreateBound(xyz, result2);
                            ElementTransformUtils.RotateElement(famInstance.Document, famInstance.Id, line4, Math.PI);
                        }
                    }

                    // Needed to update values, or update fails:
                    famInstance.Document.Regenerate();

                    // Now move back to position, changes in rotation can move elements origo away from original.
                    if (!moveTo(famInstance, xyz))
                        return false;

                    // Rotation done.
                }
                catch (Autodesk.Revit.Exceptions.ApplicationException ex)
                {
                    Exception ex2 = null;
                    string message = "";

                    ex2 = ex;
                    message = "BelviLix exception:\n" + ex2.GetType().Namespace + "::" + ex2.GetType().Name + "\n\r" + ex2.Message;

                    famInstance.Document.Application.WriteJournalComment(message, true);

                    // Catch: Revit.Exceptions.ApplicationException: Property change operations are not allowed during OnChange event processing.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rotate element instance using connectors.
        /// </summary>
        /// <param name="doc">The model document.</param>
        /// <param name="baseConnector">The connector which direction is selected base to.</param>
        /// <param name="rotatedConnector">The connector which element should be turned.</param>
        /// <returns></returns>
        public static bool rotateInstance(Document doc, Connector baseConnector, Connector rotatedConnector)
        {
            FamilyInstance famInstance = null;
            XYZ rotatedConnectorPosition = null;
            double angle;
            XYZ rotatedConnectorZAxis = null;
            XYZ originPoint = null;
            Line line;
            Line line2;
            LocationPoint locationPoint;
            XYZ xyz = null;
            XYZ baseConnectorYorigin;
            Exception ex;
            string message;

            // The owner must be a FamilyInstance, or the cast throws outside the try block.
            famInstance = (FamilyInstance)rotatedConnector.Owner;
            // The target for the rotated connector is opposite to the base connector's direction,
            // so the two face each other.
            rotatedConnectorPosition = baseConnector.CoordinateSystem.BasisZ.Negate();
            baseConnectorYorigin = baseConnector.CoordinateSystem.BasisY;

            try
            {
                originPoint = baseConnector.Origin;

                rotatedConnectorZAxis = rotatedConnector.CoordinateSystem.BasisZ;
                angle = rotatedConnectorPosition.AngleTo(rotatedConnectorZAxis) * -1;

                if (angle != 0)
                {
                    // A tight 1e-6 tolerance is used here so that small angles are still rotated,
                    // not skipped.
                    if (!rotatedConnectorPosition.IsAlmostEqualTo(rotatedConnectorZAxis.Negate(), 0.000001))
                    {
                        if (!rotatedConnectorPosition.IsAlmostEqualTo(rotatedConnectorZAxis, 0.000001))
                        {
                            xyz = rotatedConnectorPosition.CrossProduct(rotatedConnectorZAxis);
                            line = Line.CreateUnbound(originPoint, xyz);
                            ElementTransformUtils.RotateElement(doc, famInstance.Id, line, angle);
                        }
                    }
                    else
                    {
                        // Both are on the same line, calculate normal vector and rotate to them:
                        xyz = famInstance.HandOrientation.CrossProduct(famInstance.FacingOrientation);
                        line2 = Line.CreateUnbound(originPoint, xyz);
                        ElementTransformUtils.RotateElement(doc, famInstance.Id, line2, Math.PI);
                    }
                }

                // Other directions.

                // Rotate other directions.

                rotatedConnectorZAxis = famInstance.HandOrientation.CrossProduct(famInstance.FacingOrientation);

                // For some weird reason, with setups with labels (And Only with labels) rotatedConnectorZAxis is sometimes vector from HandOrientation.
                if (rotatedConnectorPosition.IsAlmostEqualTo(rotatedConnectorZAxis.Negate(), 0.000001) || rotatedConnectorPosition.IsAlmostEqualTo(rotatedConnectorZAxis, 0.000001))
                {
                    rotatedConnectorZAxis = rotatedConnector.CoordinateSystem.BasisX.CrossProduct( rotatedConnector.CoordinateSystem.BasisZ );
                }

                // Rotate to match to the XY axes. 
                // Adjust the symbol orientation
                angle = baseConnectorYorigin.AngleTo(rotatedConnectorZAxis) * -1;
                if (angle != 0)
                {
                    if (!baseConnectorYorigin.IsAlmostEqualTo(rotatedConnectorZAxis.Negate(), 0.000001))
                    {
                        if (!baseConnectorYorigin.IsAlmostEqualTo(rotatedConnectorZAxis, 0.000001))
                        {
                            xyz = baseConnectorYorigin.CrossProduct(rotatedConnectorZAxis);
                            line = Line.CreateUnbound(originPoint, xyz);
                            ElementTransformUtils.RotateElement(doc, famInstance.Id, line, angle);
                        }
                    }
                    else
                    {
                        // Both are on the same line, rotate around the connector direction:
                        line2 = Line.CreateUnbound(originPoint, rotatedConnector.CoordinateSystem.BasisZ.Negate());
                        ElementTransformUtils.RotateElement(doc, famInstance.Id, line2, Math.PI);
                    }
                }

                // Rectangular connector might get sideways. Turn right way up.
                if (baseConnector.Shape == ConnectorProfileType.Rectangular && rotatedConnector.Shape == ConnectorProfileType.Rectangular)
                {
                    bool isBaseRoundWide = false;
                    bool isRotatedRoundWide = false;

                    if (baseConnector.Width > baseConnector.Height)
                        isBaseRoundWide = true;

                    if (rotatedConnector.Width > rotatedConnector.Height)
                        isRotatedRoundWide = true;

                    // If one rectangle is wider than high and the other is not, a quarter turn
                    // about the connector axis swaps width and height. For example, 400×200
                    // against 200×400 turns 90°.
                    if (isBaseRoundWide != isRotatedRoundWide)
                    {
                        line = Line.CreateUnbound(baseConnector.CoordinateSystem.Origin, rotatedConnector.CoordinateSystem.BasisZ);
                        ElementTransformUtils.RotateElement(doc, famInstance.Id, line, Math.PI / 2);
                    }
                }

                // Now move to position.
                // Needed to update values, or update fails:
                doc.Regenerate();
                locationPoint = (LocationPoint)famInstance.Location;

                // The translation is the gap between the connector origins added to the current
                // location. Rotations were made about the base origin, so only the rotated
                // connector's offset remains.
                xyz = baseConnector.Origin - rotatedConnector.Origin;
                xyz = locationPoint.Point.Add(xyz);

                if (!moveTo(famInstance, xyz))
                    return false;

                // Rotation done.
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex2)
            {
                ex = ex2;
                message = "BelviLix exception:\n" + ex2.GetType().Namespace + "::" + ex2.GetType().Name + "\n\r" + ex2.Message;

                doc.Application.WriteJournalComment(message, true);

                // Catch: Revit.Exceptions.ApplicationException: Property change operations are not allowed during OnChange event processing.
                return false;
            }

            return true;
        }

        /// <summary>
        /// The point at the given distance from the location along the direction.
        /// </summary>
        public static XYZ move(XYZ location, XYZ direction, double distance)
        {
            return location.Add(direction.Normalize().Multiply(distance));
        }

        /// <summary>
        /// Moves the selected element location. If the element is instance of type component family and only one is present, every instance
        /// does the same.
        /// Uses the FamilyInstance.Location.Move( XYZ distance ) - method - only calculates distance and feeds it to family instance.
        /// </summary>
        /// <param name="famInstance">Instance where is moved.</param>
        /// <param name="position">Where dows someone wan't it to be?</param>
        /// <returns>True if instance was moved.</returns>
        public static bool moveTo(FamilyInstance famInstance, XYZ position)
        {
            // Move takes a relative offset, so the target point is turned into a displacement from
            // the current location.
            XYZ _move = null;
            LocationPoint lp = null;
            lp = (LocationPoint)famInstance.Location;

            _move = position - lp.Point;
            // Returns Revit's result for the move; false leaves the instance where it was.
            bool returnValue = famInstance.Location.Move(_move);

            return returnValue;
        }
    }

}
