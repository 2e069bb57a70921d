/*
 * Turns a native symbol model into Revit family content. createSymbol hands the model to the
 * builder for this parser's template kind. initSymbol reads the model's name and primitives into
 * the parser's collectors, which its fields share: curves, filled shapes, texts, attribute labels
 * and connector lines with their start points. Primitives are visited in the order sortByTypeId
 * sets, and file order is kept among primitives that tie. symbolContainsPrimitiveType scans a
 * model for one kind of primitive.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Creation;

namespace Welvidor.SymbolUtils
{
    public partial class CSymbolParser
    {
        /// <summary>
        /// Builds the family document of the symbol with the builder of this parser's template
        /// kind; null when the kind has none or the build fails.
        /// </summary>
        public unsafe Document createSymbol(CMcSymbolModel* sm)
        {
            switch (m_syTemType)
            {
                case symbolTemplateType.AirArrow:
                    return createAirArrowSymbol(sm);
                case symbolTemplateType.Annotation:
                    return createAnnotationSymbol(sm);
                case symbolTemplateType.StaticGenaric:
                    return createStaticSymbol(sm);
                case symbolTemplateType.CircuitSymbol:
                    return createCircuitSymbol(sm);
                case symbolTemplateType.SymbolWithLabels:
                    return createSymbolwithLabel(sm);
                case symbolTemplateType.DetailSymbol:
                    return createDetailSymbol(sm);
                // An unlisted kind yields null, and createRfaSymbol then returns null without
                // saving or loading anything.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Linear scan that stops at the first match on the parsed type id; a model with zero
        /// primitives gives false.
        /// </summary>
        public unsafe static bool symbolContainsPrimitiveType(CMcSymbolModel* sm, CMcSymbolParser.primitiveTypeId typeId)
        {
            for (int i = 0; i < sm->primitiveCount; i++)
            {
                if (sm->primitives[i].getparsedPrimitiveTypeId() == (int)typeId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the symbol's name and primitives, in type order, into the collectors: curves,
        /// filled shapes, texts (model texts in static symbols), attribute labels and the system
        /// design connectors.
        /// </summary>
        private unsafe void initSymbol(CMcSymbolModel* sm)
        {
            // new string(char*) reads up to the terminating null; without a name, the symbol's id
            // is used instead.
            m_symbolName = sm->symbolName != null ? new string(sm->symbolName) : new string(CNativeUtils.symbolId(sm));

            List<int> order = new List<int>();
            for (int i = 0; i < sm->primitiveCount; i++)
            {
                order.Add(i);
            }
            CMcsGeometricPrimitives* prims = sm->primitives;
            // Indices are sorted, not the primitives. List.Sort is not stable, so when neither
            // primitive orders before the other the original index decides; two ties at 3 and 7
            // stay as 3 then 7.
            order.Sort((a, b) => sortByTypeId(prims[a], prims[b]) ? -1 : (sortByTypeId(prims[b], prims[a]) ? 1 : a.CompareTo(b)));

            foreach (int i in order)
            {
                CMcsGeometricPrimitives* p = &prims[i];
                List<XYZ> points = new List<XYZ>();
                for (int n = 0; n < p->pointCount; n++)
                {
                    // coords is a flat run of x,y,z triples, so point n sits at 3n..3n+2; a
                    // primitive with pointCount 2 reads coords[0] through coords[5].
                    points.Add(new XYZ(p->coords[3 * n], p->coords[3 * n + 1], p->coords[3 * n + 2]));
                }
                // Null text or tag pointers become empty strings, so the builders below never
                // receive null.
                string text = p->text != null ? new string(p->text) : string.Empty;
                string tag = p->tag != null ? new string(p->tag) : string.Empty;
                textAlignmentFlag align = (textAlignmentFlag)p->alignment;

                // Type ids with no case here are skipped without a trace.
                switch ((CMcSymbolParser.primitiveTypeId)p->typeId)
                {
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdLine:
                        // Lines, connectors and the single-point cases index points directly; a
                        // primitive with too few points throws ArgumentOutOfRangeException.
                        m_base2D.newLine(points[0], points[1]);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdArc:
                        m_base2D.newArc(points[0], p->radius, p->startAngle, p->endAngle, XYZ.BasisX, XYZ.BasisY);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdCircle:
                        m_base2D.newCircle(points[0], p->radius);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdEllipse:
                        m_base2D.newEllipse(points[0], p->radius, p->radiusY, XYZ.BasisX, XYZ.BasisY, p->startAngle, p->endAngle);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdPolyLine:
                        m_base2D.newPolyLine(points);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdFilledPolygon:
                        m_shape2D.newFilledPolyLine(points);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdFilledCircle:
                        m_shape2D.newFilledCircle(points[0], p->radius);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdText:
                        // Static symbols take model text, which carries a tag and a data kind;
                        // other symbols take plain text notes.
                        if (m_isStatic)
                            m_modelText2D.newModelText(text, tag, p->height, points[0], XYZ.BasisX, XYZ.BasisY, align, DataType.Text);
                        else
                            m_text2D.newTextNote(text, p->height, points[0], XYZ.BasisX, XYZ.BasisY, align);
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdTextAttributeValue:
                        if (m_isStatic)
                            m_modelText2D.newModelText(text, tag, p->height, points[0], XYZ.BasisX, XYZ.BasisY, align, CTextAttribute.getAttributeType(tag));
                        else
                            m_textAttribute2D.newTextAttribute(text, tag, p->height, points[0], XYZ.BasisX, XYZ.BasisY, align, CTextAttribute.getAttributeType(tag));
                        break;
                    case CMcSymbolParser.primitiveTypeId.primitiveTypeIdConnector:
                        // Connector points are plot millimetres; the masking works in model feet.
                        XYZ start = points[0] / m_scaleFactor / 304.8;
                        // A point at x = 609.6 with scale factor 2 becomes 609.6 / 2 / 304.8 = 1
                        // foot.
                        XYZ end = points[1] / m_scaleFactor / 304.8;
                        // Line.CreateBound throws when the two ends are closer than Revit's
                        // short-curve tolerance.
                        m_systemDsgnConnectorPairSet.Add(Line.CreateBound(start, end));
                        // Only the start point is kept as the connector's location.
                        m_systemDsgnConnectorLocations.Add(start);
                        break;
                }
            }
        }
    }
}
