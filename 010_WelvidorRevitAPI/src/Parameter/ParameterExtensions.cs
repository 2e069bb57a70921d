/*
 * Adds extension methods to Revit's Parameter that give a key for the parameter, report whether it
 * is built in or visible, and read its stored value into a ParameterValue. GetValue switches on
 * StorageType, and for doubles it can attach a unit looked up through
 * ForgeExtensions.GetUnitTypeId.
 */
using System;

using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Parameter
{
    public static class ParameterExtensions
    {
        /// <summary>
        /// Order matters here. Shared parameters return their GUID before IsBuiltIn is called, so
        /// its cast to InternalDefinition is reached only for non-shared ones. Built-in parameters
        /// give the enum's integer value as decimal text through format D, and all others fall back
        /// to the definition name.
        /// </summary>
        public static string Identifier(this Autodesk.Revit.DB.Parameter p)
        {
            if (p.IsShared)
            {
                return p.GUID.ToString();
            }

            if (p.IsBuiltIn())
            {
                return ((Autodesk.Revit.DB.InternalDefinition)p.Definition).BuiltInParameter.ToString("D");
            }

            return p.Definition.Name;
        }

        public static bool IsBuiltIn(this Autodesk.Revit.DB.Parameter p)
        {
            // The direct cast throws InvalidCastException when Definition is not an
            // InternalDefinition, unlike IsVisible, which uses as and treats that case as visible.
            return ((Autodesk.Revit.DB.InternalDefinition)p.Definition).BuiltInParameter != Autodesk.Revit.DB.BuiltInParameter.INVALID;
        }

        public static bool IsVisible(this Autodesk.Revit.DB.Parameter p)
        {
            Autodesk.Revit.DB.InternalDefinition internalDef = p.Definition as Autodesk.Revit.DB.InternalDefinition;
            if (internalDef == null)
            {
                return true;
            }

            return internalDef.Visible;
        }

        /// <summary>
        /// Without display units, the double case returns the raw AsDouble value with no unit.
        /// </summary>
        public static ParameterValue GetValue(this Autodesk.Revit.DB.Parameter p)
        {
            return p.GetValue(false);
        }

        /// <summary>
        /// Get parameter value
        /// </summary>
        /// <param name="p">Revit Parameter</param>
        /// <param name="useDisplayUnitType">If true returns get parameter with converions</param>
        /// <returns></returns>
        public static ParameterValue GetValue(this Autodesk.Revit.DB.Parameter p, bool useDisplayUnitType)
        {
            switch (p.StorageType)
            {
                case Autodesk.Revit.DB.StorageType.Integer:
                    {
                        return new ParameterValue(p.AsInteger());
                    }
                case Autodesk.Revit.DB.StorageType.Double:
                    {
                        if (!useDisplayUnitType)
                        {
                            return new ParameterValue(p.AsDouble());
                        }

                        // The number stays the AsDouble value in either branch; useDisplayUnitType
                        // only decides whether a unit is attached. A failed lookup or a null unit
                        // gives the same result as passing false.
                        ForgeTypeId unit = null;
                        try
                        {
                            unit = ForgeExtensions.GetUnitTypeId(p);
                        }
                        //Для видимых на панели свойств параметров Revit API некорретно определяет осутствие ConverTo, соответтвенно библиотека не может вернуть их с конвертированием
                        catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                        {
                            unit = null;
                        }
                       
                        if (unit == null)
                        {
                            return new ParameterValue(p.AsDouble());
                        }

                        return new ParameterValue(p.AsDouble(), unit);
                    }
                case Autodesk.Revit.DB.StorageType.String:
                    {
                        // A null string, or a null ElementId in the case below, becomes a
                        // ParameterValue of type None through its constructor.
                        return new ParameterValue(p.AsString());
                    }
                case Autodesk.Revit.DB.StorageType.ElementId:
                    {
                        return new ParameterValue(p.AsElementId());
                    }
                default:
                    {
                        return new ParameterValue();
                    }
            }
        }
    }
}
