namespace Welvidor.RevitAPI.Element {
    using System;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Structure;
    /// <summary>
    /// Helper class to encompass element types for type comboBoxes and other data store, 
    /// and allow type selection when fetching datastore.s
    /// </summary>
    public class MepElementType {

        /// <summary>
        /// Initializes a new instance of the <see cref="MepElementType"/> class.
        /// </summary>
        /// <param name="element">Revit Element Type</param>
        /// <param name="fetchConnectorData">Fetch connector data by placing
        /// and deleting a temporary instance.</param>
        public MepElementType(ElementType element, bool fetchConnectorData) {
            if (element == null) {
                throw new System.ArgumentException("Element can't be null.", "element");
            }

            TypeElement = element;
            HasRoundConnector = false;
            HasRectangularConnector = false;
            HasOvalConnector = false;
            EndConnectorCount = 0;
            PrimaryConnectorShape = ConnectorProfileType.Invalid;

            if (fetchConnectorData) {
                FamilySymbol symbol = element as FamilySymbol;
                if (symbol == null) {
                    throw new InvalidOperationException("Element cannot be casted as FamilySymbol");
                }

                // This places a temporary instance at the origin, so the document must already be
                // inside a transaction. The instance is the only way to read connectors, because a
                // type has no connectors.
                var dummyFi = element.Document.NewFamilyInstance(new XYZ(0, 0, 0), symbol, StructuralType.NonStructural);
                // Regenerate so that the new instance's connectors exist before they are read.
                element.Document.Regenerate();

                if (dummyFi != null) {
                    // A family with no MEPModel or connector manager is read as having no connectors.
                    ConnectorManager cm = dummyFi.MEPModel != null ? dummyFi.MEPModel.ConnectorManager : null;
                    if (cm != null) {
                    foreach (Connector mc in cm.Connectors) {
                        // Only End connectors are counted and checked for shape. Shape flags can
                        // overlap when a family has end connectors of several shapes.
                        if (mc.ConnectorType == ConnectorType.End) EndConnectorCount++;
                        if (mc.ConnectorType == ConnectorType.End && mc.Shape == ConnectorProfileType.Round) {
                            HasRoundConnector = true;
                        } else if (mc.ConnectorType == ConnectorType.End && mc.Shape == ConnectorProfileType.Rectangular) {
                            HasRectangularConnector = true;
                        } else if (mc.ConnectorType == ConnectorType.End && mc.Shape == ConnectorProfileType.Oval) {
                            HasOvalConnector = true;
                        }

                        var mep = mc.GetMEPConnectorInfo();
                        // If more than one connector is marked primary, the last one enumerated
                        // wins. If none is, the shape stays Invalid.
                        if (mep.IsPrimary) {
                            PrimaryConnectorShape = mc.Shape;
                        }
                    }
                    }
                    // The dummy is deleted inside the same transaction, so the model ends up as it
                    // was once the caller commits.
                    element.Document.Delete(dummyFi.Id);
                }

                element.Document.Regenerate();
            }
        }

        /// <summary>
        /// Gets the connection type description.
        /// </summary>
        /// <value>
        /// The connection type description.
        /// </value>
        public string ConnectionTypeDesc { get; set;  }

        /// <summary>
        /// Gets the length description.
        /// </summary>
        /// <value>
        /// The length description.
        /// </value>
        public string LengthDesc { get; set; }

        /// <summary>
        /// Has oval connector?
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has oval connector; otherwise, <c>false</c>.
        /// </value>
        public bool HasOvalConnector { get; private set;  }

        /// <summary>
        /// Has rectangular connector?
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has rectangular connector; otherwise, <c>false</c>.
        /// </value>
        public bool HasRectangularConnector { get; private set; }

        /// <summary>
        /// Has round connector?
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has round connector; otherwise, <c>false</c>.
        /// </value>
        public bool HasRoundConnector { get; private set; }

        /// <summary>
        /// Gets the shape description.
        /// </summary>
        /// <value>
        /// The shape description.
        /// </value>
        public string ShapeDesc { get; set; }

        /// <summary>
        /// Gets the alignment description.
        /// </summary>
        /// <value>
        /// The alignment description.
        /// </value>
        public string AlignmentDesc { get; set; }

        /// <summary>
        /// Gets the type element. 
        /// </summary>
        /// <value>
        /// The type element.
        /// </value>
        public ElementType TypeElement { get; private set; }

        /// <summary>
        /// Remembers the count of connectors having <see cref="ConnectorType.End"/>
        /// </summary>
        /// <value>
        /// The end connector count.
        /// </value>
        public int EndConnectorCount { get; private set; }

        /// <summary>
        /// Gets the RBS assigned primary <see cref="ConnectorProfileType"/>
        /// </summary>
        /// <value>
        /// The type of the primary connector shape.
        /// </value>
        public ConnectorProfileType PrimaryConnectorShape { get; private set; }
    }
}
