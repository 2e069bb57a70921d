// Stand-in for the host's (Autodesk Revit) creation factories (Document.Create, Document.FamilyCreate):
// they add new elements to the document.
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public abstract partial class ItemFactoryBase
    {
        internal ItemFactoryBase(Autodesk.Revit.DB.Document document)
        {
            Owner = document;
        }

        protected Autodesk.Revit.DB.Document Owner { get; }

        protected FamilyInstance Place(FamilySymbol symbol, Location location, Element host, Level level, StructuralType structuralType, XYZ referenceDirection)
        {
            if (symbol == null || symbol.Document != Owner)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not in this document.");
            }
            if (!symbol.IsActive)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not active.");
            }
            var instance = new FamilyInstance(Owner, symbol)
            {
                Location = location,
                Host = host,
                StructuralType = structuralType,
                LevelId = level?.Id ?? ElementId.InvalidElementId
            };
            if (referenceDirection != null && !referenceDirection.IsZeroLength())
            {
                var hand = referenceDirection.Normalize();
                instance.HandOrientation = hand;
                instance.FacingOrientation = XYZ.BasisZ.CrossProduct(hand).IsZeroLength() ? XYZ.BasisY : XYZ.BasisZ.CrossProduct(hand).Normalize();
            }
            instance.PlaceConnectors();
            instance.TakeParameters();
            return instance;
        }

        private Element HostOf(Reference reference) => reference == null ? null : Owner.GetElement(reference.ElementId);

        public FamilyInstance NewFamilyInstance(Face face, Line position, FamilySymbol symbol)
            => Place(symbol, new LocationCurve(position), HostOf(face?.Reference), null, StructuralType.NonStructural, position.Direction);

        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView)
        {
            var i = Place(symbol, new LocationCurve(line), null, null, StructuralType.NonStructural, line.Direction);
            // A null view fails here only after the instance is made, whereas Revit rejects a null
            // argument before creating anything.
            i.OwnerViewId = specView.Id;
            return i;
        }

        public FamilyInstance NewFamilyInstance(Reference reference, Line position, FamilySymbol symbol)
            => Place(symbol, new LocationCurve(position), HostOf(reference), null, StructuralType.NonStructural, position.Direction);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
            => Place(symbol, new LocationPoint(location), null, null, structuralType, null);

        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView)
        {
            var i = Place(symbol, new LocationPoint(origin), null, null, StructuralType.NonStructural, null);
            i.OwnerViewId = specView.Id;
            return i;
        }

        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
            => Place(symbol, new LocationPoint(location), HostOf(face?.Reference), null, StructuralType.NonStructural, referenceDirection);

        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
            => Place(symbol, new LocationPoint(location), HostOf(reference), null, StructuralType.NonStructural, referenceDirection);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
            => Place(symbol, new LocationPoint(location), null, level, structuralType, null);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
            => Place(symbol, new LocationPoint(location), host, null, structuralType, null);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, XYZ referenceDirection, Element host, StructuralType structuralType)
            => Place(symbol, new LocationPoint(location), host, null, structuralType, referenceDirection);

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            if (references.Size < 2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A dimension needs two references.");
            }
            return new Dimension(Owner, view, references.Cast<Reference>(), dimensionType);
        }

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            DetailCurve curve = geometryCurve is Line ? new DetailLine(Owner, geometryCurve)
                : geometryCurve is Arc ? new DetailArc(Owner, geometryCurve)
                : new DetailCurve(Owner, geometryCurve);
            curve.OwnerViewId = view.Id;
            curve.Category = Owner.Settings.Categories[BuiltInCategory.OST_Lines];
            return curve;
        }

        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            // The sketch plane is not checked here. Revit throws when the curve does not lie in
            // the plane of the sketch plane.
            return new ModelCurve(Owner, geometryCurve) { SketchPlane = sketchPlane };
        }
    }

    public partial class Document : ItemFactoryBase
    {
        internal Document(Autodesk.Revit.DB.Document document) : base(document)
        {
        }

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
            => Place(symbol, new LocationCurve(curve), null, level, structuralType, null);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
            => Place(symbol, new LocationPoint(location), host, level, structuralType, null);
    }

    public partial class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(Autodesk.Revit.DB.Document document) : base(document)
        {
        }
    }
}
