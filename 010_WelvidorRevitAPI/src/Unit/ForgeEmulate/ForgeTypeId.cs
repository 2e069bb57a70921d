/*
 * Wraps one value from one of three Revit legacy unit enumerations (UnitType, DisplayUnitType or
 * UnitSymbolType) and turns it into a string identifier on demand. It remembers which enumeration
 * the value came from as a private kind tag, and keeps the value itself as an int. Each internal
 * constructor sets both fields once and nothing afterwards changes them, so an instance acts as an
 * immutable value. The internal kind-specific getters return the original enum value and throw
 * when asked for the wrong kind; GetTypeId checks the kind first and then reads the matching
 * getter inside one of three switch tables. Equality, the two operators and GetHashCode compare
 * only the kind tag and the number, never the string, so two ids match exactly when they were
 * built from the same enumeration and the same value.
 */
using System;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
    /// <summary>
    /// Implements IDisposable although it holds only two value fields. Dispose below has an empty
    /// body, so wrapping an instance in a using block does no harm but frees nothing, and the
    /// instance stays fully usable after it.
    /// </summary>
    public class ForgeTypeId : IDisposable
    {
        /// <summary>
        /// Records which enumeration legacyId was cast from. Unknown is zero, the default value of
        /// the enum. Each shown constructor overwrites it, and GetTypeId has no branch for Unknown,
        /// so an id with this tag would fall through to the final throw.
        /// </summary>
        private enum LegacyIdType
        {
            Unknown = 0,
            /// <summary>
            /// The tag is private and is only compared with == inside this class, never cast to or
            /// from int. The particular numbers therefore matter only in that Unknown must stay the
            /// zero default.
            /// </summary>
            UnitType = 1,
            DisplayUnitType = 2,
            UnitSymbolType = 3
        }

        /// <summary>
        /// Selects which of the three getters may be read and which switch table GetTypeId uses. It
        /// is assigned only in the constructors, so it never changes during the object's life, and
        /// that keeps the hash and equality stable.
        /// </summary>
        private LegacyIdType legacyIdType;

        /// <summary>
        /// Holds the enum value as a plain int so that one field serves all three enumerations. Its
        /// meaning depends entirely on legacyIdType, because the same number can name different
        /// members in different enumerations. The constructor casts do no validation, so whatever
        /// int the caller's enum value carries is stored as is, including numbers that no enum
        /// member names.
        /// </summary>
        private int legacyId;

        /// <summary>
        /// Internal, so only code in this assembly can create ids. Example: new
        /// ForgeTypeId(DisplayUnitType.DUT_METERS) yields an id whose TypeId is
        /// autodesk.unit.unit:meters-1.0.0. Its DisplayUnitType getter returns DUT_METERS again,
        /// while its UnitType and UnitSymbolType getters throw.
        /// </summary>
        internal ForgeTypeId(Autodesk.Revit.DB.DisplayUnitType id)
        {
            // The kind is set together with the value so that no instance ever pairs a number with
            // the wrong tag; the getters and GetTypeId rely on that pairing.
            this.legacyIdType = LegacyIdType.DisplayUnitType;
            this.legacyId = (int)id;
        }

        /// <summary>
        /// Overload resolution on the argument's static enum type picks among the three
        /// constructors, so callers never name the kind explicitly. An undefined UnitType value is
        /// accepted here and fails only later, when TypeId finds no case for it and throws.
        /// </summary>
        internal ForgeTypeId(Autodesk.Revit.DB.UnitType id)
        {
            this.legacyIdType = LegacyIdType.UnitType;
            this.legacyId = (int)id;
        }

        /// <summary>
        /// Third overload, for symbol values. All three overloads take distinct enum types, so a
        /// bare int argument compiles only after a cast, and that cast itself decides the kind.
        /// </summary>
        internal ForgeTypeId(Autodesk.Revit.DB.UnitSymbolType id)
        {
            this.legacyIdType = LegacyIdType.UnitSymbolType;
            this.legacyId = (int)id;
        }

        /// <summary>
        /// Returns true unconditionally. The instance holds no handle that could go stale, and
        /// Dispose changes no state that this property could report.
        /// </summary>
        public bool IsValidObject => true;

        //
        // Summary:
        //     The string identifier of the ForgeTypeId.
        public string TypeId
        {
            // Recomputed on every read by running the lookup in GetTypeId; nothing is cached. The
            // read throws InvalidOperationException when the stored value has no entry in its
            // table, so reading this on an arbitrary id can fail.
            get
            {
                // Example: an id built from UnitType.UT_Area reads back
                // autodesk.spec.aec:area-1.0.0, and one built from UnitSymbolType.UST_M reads back
                // autodesk.unit.symbol:meter-1.0.0.
                return GetTypeId();
            }
        }

        /// <summary>
        /// Gives the original DisplayUnitType back by casting the stored int. This round-trips
        /// exactly because the constructor cast the same value in the other direction. It is
        /// internal, so it is not part of the public surface.
        /// </summary>
        internal Autodesk.Revit.DB.DisplayUnitType DisplayUnitType
        {
            get
            {
                // Prevents a number stored from another enumeration from being reinterpreted.
                // Without this check, an id built from a UnitType would be cast to whichever
                // DisplayUnitType member shares its number.
                if(this.legacyIdType != LegacyIdType.DisplayUnitType)
                {
                    // The exception reports that the object is the wrong kind for this call, not
                    // that an argument is bad. GetTypeId never triggers it, because it tests the
                    // kind before reading this property.
                    throw new InvalidOperationException("Id is not DisplayUnitType");
                }
                return (Autodesk.Revit.DB.DisplayUnitType)this.legacyId;
            }
        }

        /// <summary>
        /// Counterpart for UnitType ids. It returns the same enum value the UnitType constructor
        /// received, and GetTypeId reads it only inside the branch where the tag is UnitType.
        /// </summary>
        internal Autodesk.Revit.DB.UnitType UnitType
        {
            get
            {
                // Same wrong-kind guard as the DisplayUnitType getter. It is the only thing
                // stopping a DisplayUnitType or UnitSymbolType number from being cast to an
                // unrelated UnitType member.
                if(this.legacyIdType != LegacyIdType.UnitType)
                {
                    throw new InvalidOperationException("Id is not UnitType");
                }
                return (Autodesk.Revit.DB.UnitType)this.legacyId;
            }
        }

        /// <summary>
        /// Counterpart for UnitSymbolType ids. It has the same contract as the other two getters:
        /// it returns the value on a matching kind and throws on any other kind.
        /// </summary>
        internal Autodesk.Revit.DB.UnitSymbolType UnitSymbolType
        {
            get
            {
                // Compares the tag rather than testing the number, because a number alone cannot
                // tell which enumeration it came from.
                if (this.legacyIdType != LegacyIdType.UnitSymbolType)
                {
                    throw new InvalidOperationException("Id is not UnitSymbolType");
                }

                // The cast cannot change the value. It only restores the static enum type that the
                // constructor dropped when it stored the int.
                return (Autodesk.Revit.DB.UnitSymbolType)this.legacyId;
            }
        }

        /// <summary>
        /// Null-aware value equality between two ids. The order of checks matters. ReferenceEquals
        /// handles both the same-instance case and the both-null case first. The next test casts to
        /// object, because writing o1 == null would call this operator again and recurse without
        /// end. When only o2 is null, o1.Equals(o2) returns false. Example: two separate ids built
        /// from DUT_METERS compare equal here although their references differ.
        /// </summary>
        public static bool operator ==(ForgeTypeId o1, ForgeTypeId o2)
        {
            if (ReferenceEquals(o1, o2))
            {
                return true;
            }
            // Reached only when the references differ, so a null o1 here means o2 is not null, and
            // the answer is false without calling any member on o1.
            if ((object)o1 == null)
            {
                return false;
            }

            // o2 is statically a ForgeTypeId, so this binds to the typed Equals overload, which
            // compares kind and number; a null o2 makes it return false.
            return o1.Equals(o2);
        }

        /// <summary>
        /// Mirror of == with every result negated, written out in full rather than as !(o1 == o2).
        /// Example outcomes: both null gives false, a null o1 with a non-null o2 gives true, and
        /// two ids of different kinds give true.
        /// </summary>
        public static bool operator !=(ForgeTypeId o1, ForgeTypeId o2)
        {
            if (ReferenceEquals(o1, o2))
            {
                return false;
            }
            // The object cast avoids recursing into this operator, in the same way as in ==.
            if ((object)o1 == null)
            {
                return true;
            }

            return !o1.Equals(o2);
        }

        /// <summary>
        /// Entry point for object-typed callers, such as hash-based collections and default
        /// comparers. It first rules out null and any other runtime type, and then hands off to the
        /// typed overload.
        /// </summary>
        public override bool Equals(object o)
        {
            if(o == null)
            {
                return false;
            }
            // Compares exact runtime types, so an instance of a class derived from ForgeTypeId
            // never equals a plain ForgeTypeId, even with the same kind and number. The class is
            // not sealed, so such instances are possible.
            if(GetType() != o.GetType())
            {
                return false;
            }
            // The cast cannot fail after the type check. Passing a ForgeTypeId-typed variable
            // makes the call bind to the typed overload below instead of recursing into this
            // method.
            ForgeTypeId id = (ForgeTypeId) o;
            return Equals(id);
        }

        /// <summary>
        /// Core comparison used by both operators and by Equals(object). Two ids are equal only
        /// when their kind tags match and their stored numbers match.
        /// </summary>
        public bool Equals(ForgeTypeId o)
        {
            if (ReferenceEquals(this, o))
            {
                return true;
            }
            // This o == null goes through the overloaded == operator, not a raw reference test.
            // For a non-null o, that operator calls o.Equals(null). That call re-enters this
            // method with a null argument: there ReferenceEquals fails, the operator then sees two
            // nulls and returns true, so the inner call returns false. The outer test therefore
            // yields false and the comparison continues. The recursion is two calls deep and ends.
            if (o == null)
            {
                return false;
            }

            // Compares the kind before the number, because equal numbers can stand for unrelated
            // members of different enumerations. Example: if a UnitType and a DisplayUnitType
            // value shared an int, ids built from them would pass the number test but fail here.
            if (this.legacyIdType != o.legacyIdType)
            {
                return false;
            }

            // With the kinds already equal, the numbers decide. Equal ints of the same enumeration
            // are the same enum member, including undefined values, which compare equal to
            // themselves.
            if (this.legacyId != o.legacyId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the stored number alone. This stays consistent with Equals, because equal ids must
        /// have equal numbers. Ids of different kinds with the same number get the same hash, but
        /// Equals still tells them apart, so dictionary lookups stay correct and such ids only
        /// share a bucket. The number never changes after construction, so the hash is stable while
        /// the id sits in a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.legacyId;
        }

        /// <summary>
        /// Intentionally has no body: the object owns no unmanaged or disposable resources. After a
        /// call, every member keeps working, including TypeId, the getters and equality.
        /// </summary>
        public void Dispose()
        {
          
        }

        /// <summary>
        /// Maps the stored kind and value to a string through three switch tables, one per
        /// enumeration. The if statements pick the table, and each case returns at once. A value
        /// with no case falls out of its switch and skips the remaining if statements, because the
        /// kind cannot match them; it then reaches the throw at the bottom. The strings are literal
        /// text, not built from the enum names by any rule in the code, so a new mapping must be
        /// added as its own case.
        /// </summary>
        private string GetTypeId()
        {
            // Testing the tag first is what lets the switch read this.UnitType without risking the
            // getter's wrong-kind exception.
            if(legacyIdType == LegacyIdType.UnitType)
            {
                // This switch has no default branch. An unmatched UnitType value leaves it, fails
                // the two kind tests below, and ends at the final throw.
                switch (this.UnitType)
                {
                    // Entries mapped directly under autodesk.spec.aec cover general quantities
                    // such as length, area, volume and angle. Every string in this table ends in
                    // -1.0.0, unlike the mixed suffixes in the two tables below. The suffix is
                    // part of the returned text, so it must be copied exactly.
                    case Autodesk.Revit.DB.UnitType.UT_Length: return "autodesk.spec.aec:length-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Area: return "autodesk.spec.aec:area-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Volume: return "autodesk.spec.aec:volume-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Angle: return "autodesk.spec.aec:angle-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Number: return "autodesk.spec.aec:number-1.0.0";
                    // UT_SheetLength and UT_SiteAngle get their own identifiers instead of reusing
                    // the length and angle entries above, so TypeId strings for them differ from
                    // plain length and angle.
                    case Autodesk.Revit.DB.UnitType.UT_SheetLength: return "autodesk.spec.aec:sheetLength-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_SiteAngle: return "autodesk.spec.aec:siteAngle-1.0.0";
                    // Most HVAC-named members map into autodesk.spec.aec.hvac. Trace: an id built
                    // from UT_HVAC_Density matches this case and returns
                    // autodesk.spec.aec.hvac:density-1.0.0.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Density: return "autodesk.spec.aec.hvac:density-1.0.0";
                    // Not every HVAC-named member lands in the hvac group. UT_HVAC_Energy maps
                    // into autodesk.spec.aec.energy, and so do the heat transfer coefficient,
                    // thermal resistance, thermal mass, thermal conductivity, specific heat,
                    // specific heat of vaporization and permeability entries further down. The
                    // group cannot be inferred from the enum prefix.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Energy: return "autodesk.spec.aec.energy:energy-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Friction: return "autodesk.spec.aec.hvac:friction-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Power: return "autodesk.spec.aec.hvac:power-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Power_Density: return "autodesk.spec.aec.hvac:powerDensity-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Pressure: return "autodesk.spec.aec.hvac:pressure-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Temperature: return "autodesk.spec.aec.hvac:temperature-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Velocity: return "autodesk.spec.aec.hvac:velocity-1.0.0";
                    // The identifier spells airFlow with a capital F, while the enum member is
                    // written Airflow. String comparison with == is case-sensitive, so that casing
                    // has to be kept as written.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Airflow: return "autodesk.spec.aec.hvac:airFlow-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_DuctSize: return "autodesk.spec.aec.hvac:ductSize-1.0.0";
                    // Duct size and cross section are separate specs, even though both enum
                    // members carry the HVAC prefix and similar names.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_CrossSection: return "autodesk.spec.aec.hvac:crossSection-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_HeatGain: return "autodesk.spec.aec.hvac:heatGain-1.0.0";
                    // Electrical members map into autodesk.spec.aec.electrical, with the enum's
                    // underscored words turned into one camel-case name, for example
                    // UT_Electrical_Luminous_Flux to luminousFlux.
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Current: return "autodesk.spec.aec.electrical:current-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Potential: return "autodesk.spec.aec.electrical:potential-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Frequency: return "autodesk.spec.aec.electrical:frequency-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Illuminance: return "autodesk.spec.aec.electrical:illuminance-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Luminous_Flux: return "autodesk.spec.aec.electrical:luminousFlux-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Power: return "autodesk.spec.aec.electrical:power-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Roughness: return "autodesk.spec.aec.hvac:roughness-1.0.0";
                    // Structural quantities such as force, linear force, area force and moment map
                    // into autodesk.spec.aec.structural, even though their enum names carry no
                    // structural prefix.
                    case Autodesk.Revit.DB.UnitType.UT_Force: return "autodesk.spec.aec.structural:force-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_LinearForce: return "autodesk.spec.aec.structural:linearForce-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_AreaForce: return "autodesk.spec.aec.structural:areaForce-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Moment: return "autodesk.spec.aec.structural:moment-1.0.0";
                    // The scale variants have their own identifiers, separate from the force and
                    // moment entries just above, so a force id and a force-scale id never produce
                    // the same TypeId.
                    case Autodesk.Revit.DB.UnitType.UT_ForceScale: return "autodesk.spec.aec.structural:forceScale-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_LinearForceScale: return "autodesk.spec.aec.structural:linearForceScale-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_AreaForceScale: return "autodesk.spec.aec.structural:areaForceScale-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_MomentScale: return "autodesk.spec.aec.structural:momentScale-1.0.0";
                    // The cases are not grouped by target group: electrical, piping and structural
                    // entries interleave from here on. Searching for the enum member is the
                    // reliable way to find a mapping.
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Apparent_Power: return "autodesk.spec.aec.electrical:apparentPower-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Power_Density: return "autodesk.spec.aec.electrical:powerDensity-1.0.0";
                    // Piping members map into autodesk.spec.aec.piping. Density, friction,
                    // pressure, temperature and velocity also exist in the hvac group with
                    // distinct identifiers, so the prefix is what separates them.
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Density: return "autodesk.spec.aec.piping:density-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Flow: return "autodesk.spec.aec.piping:flow-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Friction: return "autodesk.spec.aec.piping:friction-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Pressure: return "autodesk.spec.aec.piping:pressure-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Temperature: return "autodesk.spec.aec.piping:temperature-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Velocity: return "autodesk.spec.aec.piping:velocity-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Viscosity: return "autodesk.spec.aec.piping:viscosity-1.0.0";
                    // UT_PipeSize, which has no Piping_ prefix, still maps into the piping group
                    // as pipeSize.
                    case Autodesk.Revit.DB.UnitType.UT_PipeSize: return "autodesk.spec.aec.piping:pipeSize-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Roughness: return "autodesk.spec.aec.piping:roughness-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Stress: return "autodesk.spec.aec.structural:stress-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_UnitWeight: return "autodesk.spec.aec.structural:unitWeight-1.0.0";
                    // The identifier's name can carry words that the enum name lacks:
                    // UT_ThermalExpansion returns thermalExpansionCoefficient, not
                    // thermalExpansion.
                    case Autodesk.Revit.DB.UnitType.UT_ThermalExpansion: return "autodesk.spec.aec.structural:thermalExpansionCoefficient-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_LinearMoment: return "autodesk.spec.aec.structural:linearMoment-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_LinearMomentScale: return "autodesk.spec.aec.structural:linearMomentScale-1.0.0";
                    // These spring-coefficient mappings use different words from their enum
                    // members. UT_ForcePerLength returns pointSpringCoefficient,
                    // UT_LinearForcePerLength returns lineSpringCoefficient, and the PerAngle
                    // variants return the rotational forms. The pairing has to be read from this
                    // table.
                    case Autodesk.Revit.DB.UnitType.UT_ForcePerLength: return "autodesk.spec.aec.structural:pointSpringCoefficient-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_ForceLengthPerAngle: return "autodesk.spec.aec.structural:rotationalPointSpringCoefficient-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_LinearForcePerLength: return "autodesk.spec.aec.structural:lineSpringCoefficient-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_LinearForceLengthPerAngle: return "autodesk.spec.aec.structural:rotationalLineSpringCoefficient-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_AreaForcePerLength: return "autodesk.spec.aec.structural:areaSpringCoefficient-1.0.0";
                    // Volume and viscosity also appear once per discipline (piping volume here
                    // beside general volume above; hvac viscosity here beside piping viscosity),
                    // each with its own identifier.
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Volume: return "autodesk.spec.aec.piping:volume-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Viscosity: return "autodesk.spec.aec.hvac:viscosity-1.0.0";
                    // UT_HVAC_CoefficientOfHeatTransfer maps into the energy group as
                    // heatTransferCoefficient, with the words reordered relative to the enum name.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_CoefficientOfHeatTransfer: return "autodesk.spec.aec.energy:heatTransferCoefficient-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Airflow_Density: return "autodesk.spec.aec.hvac:airFlowDensity-1.0.0";
                    // General slope sits in the top-level aec group. HVAC and piping slopes
                    // further down get their own identifiers.
                    case Autodesk.Revit.DB.UnitType.UT_Slope: return "autodesk.spec.aec:slope-1.0.0";
                    // Load entries, together with their per-area and per-volume ratios, map into
                    // the hvac group. Each divided-by form keeps the DividedBy wording from the
                    // enum name in camel case.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Cooling_Load: return "autodesk.spec.aec.hvac:coolingLoad-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Cooling_Load_Divided_By_Area: return "autodesk.spec.aec.hvac:coolingLoadDividedByArea-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Cooling_Load_Divided_By_Volume: return "autodesk.spec.aec.hvac:coolingLoadDividedByVolume-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Heating_Load: return "autodesk.spec.aec.hvac:heatingLoad-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Heating_Load_Divided_By_Area: return "autodesk.spec.aec.hvac:heatingLoadDividedByArea-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Heating_Load_Divided_By_Volume: return "autodesk.spec.aec.hvac:heatingLoadDividedByVolume-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Airflow_Divided_By_Volume: return "autodesk.spec.aec.hvac:airFlowDividedByVolume-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Airflow_Divided_By_Cooling_Load: return "autodesk.spec.aec.hvac:airFlowDividedByCoolingLoad-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Area_Divided_By_Cooling_Load: return "autodesk.spec.aec.hvac:areaDividedByCoolingLoad-1.0.0";
                    // UT_WireSize returns wireDiameter, another case where the identifier's
                    // wording differs from the enum's.
                    case Autodesk.Revit.DB.UnitType.UT_WireSize: return "autodesk.spec.aec.electrical:wireDiameter-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Slope: return "autodesk.spec.aec.hvac:slope-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_Slope: return "autodesk.spec.aec.piping:slope-1.0.0";
                    // The one entry in this table outside the autodesk.spec.aec tree: currency
                    // maps into autodesk.spec.measurable.
                    case Autodesk.Revit.DB.UnitType.UT_Currency: return "autodesk.spec.measurable:currency-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Efficacy: return "autodesk.spec.aec.electrical:efficacy-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Wattage: return "autodesk.spec.aec.electrical:wattage-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Color_Temperature: return "autodesk.spec.aec.electrical:colorTemperature-1.0.0";
                    // UT_DecSheetLength expands to decimalSheetLength, separate from the
                    // sheetLength entry above.
                    case Autodesk.Revit.DB.UnitType.UT_DecSheetLength: return "autodesk.spec.aec:decimalSheetLength-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Luminous_Intensity: return "autodesk.spec.aec.electrical:luminousIntensity-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Luminance: return "autodesk.spec.aec.electrical:luminance-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Area_Divided_By_Heating_Load: return "autodesk.spec.aec.hvac:areaDividedByHeatingLoad-1.0.0";
                    // The factor and electrical temperature entries are plain one-word names
                    // inside their groups.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Factor: return "autodesk.spec.aec.hvac:factor-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Temperature: return "autodesk.spec.aec.electrical:temperature-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_CableTraySize: return "autodesk.spec.aec.electrical:cableTraySize-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_ConduitSize: return "autodesk.spec.aec.electrical:conduitSize-1.0.0";
                    // Reinforcement volume and length are structural specs; they are separate from
                    // the general volume and length entries at the top of the table.
                    case Autodesk.Revit.DB.UnitType.UT_Reinforcement_Volume: return "autodesk.spec.aec.structural:reinforcementVolume-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Reinforcement_Length: return "autodesk.spec.aec.structural:reinforcementLength-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Demand_Factor: return "autodesk.spec.aec.electrical:demandFactor-1.0.0";
                    // Insulation and lining thickness are separate specs for ducts and pipes. The
                    // pipe one has no HVAC or Piping prefix in the enum but maps into the piping
                    // group.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_DuctInsulationThickness: return "autodesk.spec.aec.hvac:ductInsulationThickness-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_DuctLiningThickness: return "autodesk.spec.aec.hvac:ductLiningThickness-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_PipeInsulationThickness: return "autodesk.spec.aec.piping:pipeInsulationThickness-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_ThermalResistance: return "autodesk.spec.aec.energy:thermalResistance-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_ThermalMass: return "autodesk.spec.aec.energy:thermalMass-1.0.0";
                    // This run of structural analysis quantities maps into the structural group:
                    // acceleration, bar diameter, crack width and similar.
                    case Autodesk.Revit.DB.UnitType.UT_Acceleration: return "autodesk.spec.aec.structural:acceleration-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Bar_Diameter: return "autodesk.spec.aec.structural:barDiameter-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Crack_Width: return "autodesk.spec.aec.structural:crackWidth-1.0.0";
                    // UT_Displacement_Deflection is shortened to displacement in the identifier.
                    case Autodesk.Revit.DB.UnitType.UT_Displacement_Deflection: return "autodesk.spec.aec.structural:displacement-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Energy: return "autodesk.spec.aec.structural:energy-1.0.0";
                    // Frequency, velocity and energy each exist in more than one group (structural
                    // here, electrical or energy elsewhere), and the identifiers differ only in
                    // their group segment.
                    case Autodesk.Revit.DB.UnitType.UT_Structural_Frequency: return "autodesk.spec.aec.structural:frequency-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Mass: return "autodesk.spec.aec.structural:mass-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Mass_per_Unit_Length: return "autodesk.spec.aec.structural:massPerUnitLength-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Moment_of_Inertia: return "autodesk.spec.aec.structural:momentOfInertia-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Surface_Area: return "autodesk.spec.aec.structural:surfaceAreaPerUnitLength-1.0.0";
                    // Period and pulsation map to their own structural identifiers.
                    case Autodesk.Revit.DB.UnitType.UT_Period: return "autodesk.spec.aec.structural:period-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Pulsation: return "autodesk.spec.aec.structural:pulsation-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Reinforcement_Area: return "autodesk.spec.aec.structural:reinforcementArea-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Reinforcement_Area_per_Unit_Length: return "autodesk.spec.aec.structural:reinforcementAreaPerUnitLength-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Reinforcement_Cover: return "autodesk.spec.aec.structural:reinforcementCover-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Reinforcement_Spacing: return "autodesk.spec.aec.structural:reinforcementSpacing-1.0.0";
                    // Rotation and the section property entries continue the structural group;
                    // each underscored enum name becomes one camel-case word.
                    case Autodesk.Revit.DB.UnitType.UT_Rotation: return "autodesk.spec.aec.structural:rotation-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Section_Area: return "autodesk.spec.aec.structural:sectionArea-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Section_Dimension: return "autodesk.spec.aec.structural:sectionDimension-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Section_Modulus: return "autodesk.spec.aec.structural:sectionModulus-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Section_Property: return "autodesk.spec.aec.structural:sectionProperty-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Structural_Velocity: return "autodesk.spec.aec.structural:velocity-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Warping_Constant: return "autodesk.spec.aec.structural:warpingConstant-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Weight: return "autodesk.spec.aec.structural:weight-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Weight_per_Unit_Length: return "autodesk.spec.aec.structural:weightPerUnitLength-1.0.0";
                    // A further set of HVAC-named members mapped into autodesk.spec.aec.energy
                    // rather than hvac.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_ThermalConductivity: return "autodesk.spec.aec.energy:thermalConductivity-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_SpecificHeat: return "autodesk.spec.aec.energy:specificHeat-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_SpecificHeatOfVaporization: return "autodesk.spec.aec.energy:specificHeatOfVaporization-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_Permeability: return "autodesk.spec.aec.energy:permeability-1.0.0";
                    // Electrical resistivity goes to the electrical group despite sitting among
                    // energy entries in the case order.
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_Resistivity: return "autodesk.spec.aec.electrical:resistivity-1.0.0";
                    // UT_MassDensity maps into the top-level aec group, while UT_MassPerUnitArea
                    // just below maps into structural, so neighbouring mass entries can land in
                    // different groups.
                    case Autodesk.Revit.DB.UnitType.UT_MassDensity: return "autodesk.spec.aec:massDensity-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_MassPerUnitArea: return "autodesk.spec.aec.structural:massPerUnitArea-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Pipe_Dimension: return "autodesk.spec.aec.piping:pipeDimension-1.0.0";
                    // UT_PipeMass returns piping:mass. The mass-per-length entry on the next line
                    // keeps the pipe prefix in its name (pipeMassPerUnitLength), so the naming is
                    // not uniform even inside one group.
                    case Autodesk.Revit.DB.UnitType.UT_PipeMass: return "autodesk.spec.aec.piping:mass-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_PipeMassPerUnitLength: return "autodesk.spec.aec.piping:pipeMassPerUnitLength-1.0.0";
                    // Temperature difference has one identifier per discipline: hvac, piping and
                    // electrical.
                    case Autodesk.Revit.DB.UnitType.UT_HVAC_TemperatureDifference: return "autodesk.spec.aec.hvac:temperatureDifference-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Piping_TemperatureDifference: return "autodesk.spec.aec.piping:temperatureDifference-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Electrical_TemperatureDifference: return "autodesk.spec.aec.electrical:temperatureDifference-1.0.0";
                    // The last two UnitType cases map into the top-level aec group.
                    // UT_TimeInterval returns time, not timeInterval. Any UnitType value not
                    // listed here falls out of the switch.
                    case Autodesk.Revit.DB.UnitType.UT_TimeInterval: return "autodesk.spec.aec:time-1.0.0";
                    case Autodesk.Revit.DB.UnitType.UT_Speed: return "autodesk.spec.aec:speed-1.0.0";
                }
            }
            // Reached either when the kind is DisplayUnitType, or after a UnitType value found no
            // case above; in the second case this test fails and control moves on.
            if (legacyIdType == LegacyIdType.DisplayUnitType)
            {
                // No default branch here either: an unmatched display unit falls through to the
                // last kind test and then to the throw.
                switch (this.DisplayUnitType)
                {
                    // Unit entries share the prefix autodesk.unit.unit: followed by a camel-case
                    // unit name and a suffix. The suffix differs between entries (meters ends in
                    // 1.0.0, centimeters in 1.0.1), so it cannot be added by one shared rule and
                    // must be copied per case.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS: return "autodesk.unit.unit:meters-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS: return "autodesk.unit.unit:centimeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS: return "autodesk.unit.unit:millimeters-1.0.1";
                    // The DECIMAL_ prefix is dropped in the identifier: DUT_DECIMAL_FEET returns
                    // feet, and DUT_DECIMAL_INCHES below returns inches.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_FEET: return "autodesk.unit.unit:feet-1.0.1";
                    // Mixed formats get their own identifiers, separate from feet and inches:
                    // feetFractionalInches, fractionalInches and metersCentimeters.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES: return "autodesk.unit.unit:feetFractionalInches-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FRACTIONAL_INCHES: return "autodesk.unit.unit:fractionalInches-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_INCHES: return "autodesk.unit.unit:inches-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_ACRES: return "autodesk.unit.unit:acres-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_HECTARES: return "autodesk.unit.unit:hectares-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_CENTIMETERS: return "autodesk.unit.unit:metersCentimeters-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_YARDS: return "autodesk.unit.unit:cubicYards-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET: return "autodesk.unit.unit:squareFeet-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS: return "autodesk.unit.unit:squareMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET: return "autodesk.unit.unit:cubicFeet-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS: return "autodesk.unit.unit:cubicMeters-1.0.1";
                    // Decimal degrees drop the DECIMAL_ prefix as well, while degrees-and-minutes
                    // becomes degreesMinutes.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_DEGREES: return "autodesk.unit.unit:degrees-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DEGREES_AND_MINUTES: return "autodesk.unit.unit:degreesMinutes-1.0.0";
                    // The general, fixed and percentage display formats are unit entries in the
                    // same namespace as physical units.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_GENERAL: return "autodesk.unit.unit:general-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FIXED: return "autodesk.unit.unit:fixed-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_PERCENTAGE: return "autodesk.unit.unit:percentage-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_INCHES: return "autodesk.unit.unit:squareInches-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_CENTIMETERS: return "autodesk.unit.unit:squareCentimeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_MILLIMETERS: return "autodesk.unit.unit:squareMillimeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_INCHES: return "autodesk.unit.unit:cubicInches-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_CENTIMETERS: return "autodesk.unit.unit:cubicCentimeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_MILLIMETERS: return "autodesk.unit.unit:cubicMillimeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS: return "autodesk.unit.unit:liters-1.0.1";
                    // US gallons return usGallons, with the qualifier moved to the front of the
                    // name.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US: return "autodesk.unit.unit:usGallons-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER: return "autodesk.unit.unit:kilogramsPerCubicMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_FOOT: return "autodesk.unit.unit:poundsMassPerCubicFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_INCH: return "autodesk.unit.unit:poundsMassPerCubicInch-1.0.1";
                    // Energy units run from here to therms, each a single camel-case name with the
                    // 1.0.1 suffix.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS: return "autodesk.unit.unit:britishThermalUnits-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CALORIES: return "autodesk.unit.unit:calories-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOCALORIES: return "autodesk.unit.unit:kilocalories-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES: return "autodesk.unit.unit:joules-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOWATT_HOURS: return "autodesk.unit.unit:kilowattHours-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_THERMS: return "autodesk.unit.unit:therms-1.0.1";
                    // The identifier adds a reference temperature that the enum name lacks:
                    // inchesOfWater60DegreesFahrenheitPer100Feet. The inches-of-water entry
                    // further down follows the same pattern.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_OF_WATER_PER_100FT: return "autodesk.unit.unit:inchesOfWater60DegreesFahrenheitPer100Feet-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_PASCALS_PER_METER: return "autodesk.unit.unit:pascalsPerMeter-1.0.1";
                    // Power units follow; the British thermal unit and calorie rates spell out
                    // their time base in full, as PerSecond and PerHour.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS: return "autodesk.unit.unit:watts-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOWATTS: return "autodesk.unit.unit:kilowatts-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_SECOND: return "autodesk.unit.unit:britishThermalUnitsPerSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR: return "autodesk.unit.unit:britishThermalUnitsPerHour-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CALORIES_PER_SECOND: return "autodesk.unit.unit:caloriesPerSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOCALORIES_PER_SECOND: return "autodesk.unit.unit:kilocaloriesPerSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_SQUARE_FOOT: return "autodesk.unit.unit:wattsPerSquareFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_SQUARE_METER: return "autodesk.unit.unit:wattsPerSquareMeter-1.0.1";
                    // Pressure units follow. Inches of mercury below also carries a reference
                    // temperature, 32DegreesFahrenheit, that the enum name lacks.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_OF_WATER: return "autodesk.unit.unit:inchesOfWater60DegreesFahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_PASCALS: return "autodesk.unit.unit:pascals-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOPASCALS: return "autodesk.unit.unit:kilopascals-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MEGAPASCALS: return "autodesk.unit.unit:megapascals-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH: return "autodesk.unit.unit:poundsForcePerSquareInch-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_OF_MERCURY: return "autodesk.unit.unit:inchesOfMercury32DegreesFahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY: return "autodesk.unit.unit:millimetersOfMercury-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_ATMOSPHERES: return "autodesk.unit.unit:atmospheres-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BARS: return "autodesk.unit.unit:bars-1.0.1";
                    // Temperature units. Kelvin ends in 1.0.0, while fahrenheit, celsius and
                    // rankine end in 1.0.1.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FAHRENHEIT: return "autodesk.unit.unit:fahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS: return "autodesk.unit.unit:celsius-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KELVIN: return "autodesk.unit.unit:kelvin-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RANKINE: return "autodesk.unit.unit:rankine-1.0.1";
                    // Velocity and flow units follow, each mapped to a camel-case name with its
                    // rate unit spelled out.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_MINUTE: return "autodesk.unit.unit:feetPerMinute-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_PER_SECOND: return "autodesk.unit.unit:metersPerSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE: return "autodesk.unit.unit:centimetersPerMinute-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE: return "autodesk.unit.unit:cubicFeetPerMinute-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND: return "autodesk.unit.unit:litersPerSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND: return "autodesk.unit.unit:cubicMetersPerSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR: return "autodesk.unit.unit:cubicMetersPerHour-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US_PER_MINUTE: return "autodesk.unit.unit:usGallonsPerMinute-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_GALLONS_US_PER_HOUR: return "autodesk.unit.unit:usGallonsPerHour-1.0.1";
                    // Electrical current and potential. Amperes ends in 1.0.0, while kiloamperes,
                    // milliamperes and the volt entries end in 1.0.1.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_AMPERES: return "autodesk.unit.unit:amperes-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOAMPERES: return "autodesk.unit.unit:kiloamperes-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIAMPERES: return "autodesk.unit.unit:milliamperes-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_VOLTS: return "autodesk.unit.unit:volts-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOVOLTS: return "autodesk.unit.unit:kilovolts-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIVOLTS: return "autodesk.unit.unit:millivolts-1.0.1";
                    // Hertz and cycles per second are kept as two distinct identifiers even though
                    // their enum members sit side by side.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_HERTZ: return "autodesk.unit.unit:hertz-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CYCLES_PER_SECOND: return "autodesk.unit.unit:cyclesPerSecond-1.0.1";
                    // Lighting units. Candelas ends in 1.0.0, while lux, footcandles, footlamberts
                    // and candelas per square meter end in 1.0.1.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LUX: return "autodesk.unit.unit:lux-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FOOTCANDLES: return "autodesk.unit.unit:footcandles-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FOOTLAMBERTS: return "autodesk.unit.unit:footlamberts-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CANDELAS_PER_SQUARE_METER: return "autodesk.unit.unit:candelasPerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CANDELAS: return "autodesk.unit.unit:candelas-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CANDLEPOWER: return "";
                    // Lumens, apparent power and horsepower map one-to-one with camel-case names.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LUMENS: return "autodesk.unit.unit:lumens-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_VOLT_AMPERES: return "autodesk.unit.unit:voltAmperes-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOVOLT_AMPERES: return "autodesk.unit.unit:kilovoltAmperes-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_HORSEPOWER: return "autodesk.unit.unit:horsepower-1.0.1";
                    // Force units. DUT_DECANEWTONS returns dekanewtons, spelled with a k in the
                    // identifier; every decanewton entry below follows that spelling.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS: return "autodesk.unit.unit:newtons-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTONS: return "autodesk.unit.unit:dekanewtons-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS: return "autodesk.unit.unit:kilonewtons-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTONS: return "autodesk.unit.unit:meganewtons-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS: return "autodesk.unit.unit:kips-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_FORCE: return "autodesk.unit.unit:kilogramsForce-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_FORCE: return "autodesk.unit.unit:tonnesForce-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE: return "autodesk.unit.unit:poundsForce-1.0.1";
                    // Linear force units repeat the force list with PerMeter or PerFoot appended.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS_PER_METER: return "autodesk.unit.unit:newtonsPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTONS_PER_METER: return "autodesk.unit.unit:dekanewtonsPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_METER: return "autodesk.unit.unit:kilonewtonsPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTONS_PER_METER: return "autodesk.unit.unit:meganewtonsPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_FOOT: return "autodesk.unit.unit:kipsPerFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_METER: return "autodesk.unit.unit:kilogramsForcePerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_FORCE_PER_METER: return "autodesk.unit.unit:tonnesForcePerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_FOOT: return "autodesk.unit.unit:poundsForcePerFoot-1.0.1";
                    // Area force units repeat the list again with PerSquareMeter or PerSquareFoot.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS_PER_SQUARE_METER: return "autodesk.unit.unit:newtonsPerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTONS_PER_SQUARE_METER: return "autodesk.unit.unit:dekanewtonsPerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_METER: return "autodesk.unit.unit:kilonewtonsPerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTONS_PER_SQUARE_METER: return "autodesk.unit.unit:meganewtonsPerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_SQUARE_FOOT: return "autodesk.unit.unit:kipsPerSquareFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_SQUARE_METER: return "autodesk.unit.unit:kilogramsForcePerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_FORCE_PER_SQUARE_METER: return "autodesk.unit.unit:tonnesForcePerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_FOOT: return "autodesk.unit.unit:poundsForcePerSquareFoot-1.0.1";
                    // Moment units join the force and length words, for example kilonewtonMeters
                    // and kipFeet.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTON_METERS: return "autodesk.unit.unit:newtonMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTON_METERS: return "autodesk.unit.unit:dekanewtonMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS: return "autodesk.unit.unit:kilonewtonMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTON_METERS: return "autodesk.unit.unit:meganewtonMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET: return "autodesk.unit.unit:kipFeet-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAM_FORCE_METERS: return "autodesk.unit.unit:kilogramForceMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TONNE_FORCE_METERS: return "autodesk.unit.unit:tonneForceMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUND_FORCE_FEET: return "autodesk.unit.unit:poundForceFeet-1.0.1";
                    // Flexibility-style units. The two per-force length entries end in 1.0.0,
                    // while the squared and cubed variants end in 1.0.1.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_PER_KILONEWTON: return "autodesk.unit.unit:metersPerKilonewton-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_KIP: return "autodesk.unit.unit:feetPerKip-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS_PER_KILONEWTON: return "autodesk.unit.unit:squareMetersPerKilonewton-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_KIP: return "autodesk.unit.unit:squareFeetPerKip-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_METERS_PER_KILONEWTON: return "autodesk.unit.unit:cubicMetersPerKilonewton-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_KIP: return "autodesk.unit.unit:cubicFeetPerKip-1.0.1";
                    // The INV_ prefix becomes inverse in the identifier, for example
                    // inverseKilonewtons.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INV_KILONEWTONS: return "autodesk.unit.unit:inverseKilonewtons-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INV_KIPS: return "autodesk.unit.unit:inverseKips-1.0.0";
                    // The identifier contains a period inside its name part
                    // (feetOfWater39.2Degrees...), so the text after the colon cannot be assumed
                    // to be free of dots.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_OF_WATER_PER_100FT: return "autodesk.unit.unit:feetOfWater39.2DegreesFahrenheitPer100Feet-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_OF_WATER: return "autodesk.unit.unit:feetOfWater39.2DegreesFahrenheit-1.0.1";
                    // Viscosity units: pascalSeconds, poundsMassPerFootSecond and centipoises.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_PASCAL_SECONDS: return "autodesk.unit.unit:pascalSeconds-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_SECOND: return "autodesk.unit.unit:poundsMassPerFootSecond-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIPOISES: return "autodesk.unit.unit:centipoises-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_SECOND: return "autodesk.unit.unit:feetPerSecond-1.0.1";
                    // Stress and unit-weight units in kips and kilonewtons follow, each spelled
                    // out in full.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_SQUARE_INCH: return "autodesk.unit.unit:kipsPerSquareInch-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_CUBIC_METER: return "autodesk.unit.unit:kilonewtonsPerCubicMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_FORCE_PER_CUBIC_FOOT: return "autodesk.unit.unit:poundsForcePerCubicFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_CUBIC_INCH: return "autodesk.unit.unit:kipsPerCubicInch-1.0.1";
                    // Inverse temperature units use the same inverse prefix as the inverse force
                    // entries above.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INV_DEGREES_FAHRENHEIT: return "autodesk.unit.unit:inverseDegreesFahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INV_DEGREES_CELSIUS: return "autodesk.unit.unit:inverseDegreesCelsius-1.0.1";
                    // Linear moment units append PerMeter or PerFoot to the moment names above.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTON_METERS_PER_METER: return "autodesk.unit.unit:newtonMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECANEWTON_METERS_PER_METER: return "autodesk.unit.unit:dekanewtonMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS_PER_METER: return "autodesk.unit.unit:kilonewtonMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MEGANEWTON_METERS_PER_METER: return "autodesk.unit.unit:meganewtonMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET_PER_FOOT: return "autodesk.unit.unit:kipFeetPerFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAM_FORCE_METERS_PER_METER: return "autodesk.unit.unit:kilogramForceMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TONNE_FORCE_METERS_PER_METER: return "autodesk.unit.unit:tonneForceMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUND_FORCE_FEET_PER_FOOT: return "autodesk.unit.unit:poundForceFeetPerFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_HOUR: return "autodesk.unit.unit:poundsMassPerFootHour-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_INCH: return "autodesk.unit.unit:kipsPerInch-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIPS_PER_CUBIC_FOOT: return "autodesk.unit.unit:kipsPerCubicFoot-1.0.1";
                    // Rotational spring units spell the angle and length terms out, for example
                    // kipFeetPerDegreePerFoot.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET_PER_DEGREE: return "autodesk.unit.unit:kipFeetPerDegree-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE: return "autodesk.unit.unit:kilonewtonMetersPerDegree-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KIP_FEET_PER_DEGREE_PER_FOOT: return "autodesk.unit.unit:kipFeetPerDegreePerFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE_PER_METER: return "autodesk.unit.unit:kilonewtonMetersPerDegreePerMeter-1.0.1";
                    // Heat transfer coefficient units in metric and imperial form.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_SQUARE_METER_KELVIN: return "autodesk.unit.unit:wattsPerSquareMeterKelvin-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_SQUARE_FOOT_DEGREE_FAHRENHEIT: return "autodesk.unit.unit:britishThermalUnitsPerHourSquareFootDegreeFahrenheit-1.0.1";
                    // Airflow per area and per volume units keep both terms in the name, for
                    // example cubicFeetPerMinuteSquareFoot.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_SQUARE_FOOT: return "autodesk.unit.unit:cubicFeetPerMinuteSquareFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER: return "autodesk.unit.unit:litersPerSecondSquareMeter-1.0.1";
                    // Ratio displays become ratioTo10 and ratioTo12, with the wording reordered
                    // relative to the enum names.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RATIO_10: return "autodesk.unit.unit:ratioTo10-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RATIO_12: return "autodesk.unit.unit:ratioTo12-1.0.1";
                    // Slope in degrees ends in 1.0.0; the rise entries after it end in 1.0.1.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SLOPE_DEGREES: return "autodesk.unit.unit:slopeDegrees-1.0.0";
                    // The rise entries make the run explicit in the name: RISE_OVER_INCHES becomes
                    // riseDividedBy12Inches, RISE_OVER_FOOT becomes riseDividedBy1Foot, and
                    // RISE_OVER_MMS becomes riseDividedBy1000Millimeters.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_INCHES: return "autodesk.unit.unit:riseDividedBy12Inches-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_FOOT: return "autodesk.unit.unit:riseDividedBy1Foot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_MMS: return "autodesk.unit.unit:riseDividedBy1000Millimeters-1.0.1";
                    // Power-density-per-volume and load units follow, in metric and imperial
                    // pairs.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_CUBIC_FOOT: return "autodesk.unit.unit:wattsPerCubicFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_CUBIC_METER: return "autodesk.unit.unit:wattsPerCubicMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_SQUARE_FOOT: return "autodesk.unit.unit:britishThermalUnitsPerHourSquareFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_CUBIC_FOOT: return "autodesk.unit.unit:britishThermalUnitsPerHourCubicFoot-1.0.1";
                    // Refrigeration tonnage is named tonsOfRefrigeration, plural.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TON_OF_REFRIGERATION: return "autodesk.unit.unit:tonsOfRefrigeration-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_CUBIC_FOOT: return "autodesk.unit.unit:cubicFeetPerMinuteCubicFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND_CUBIC_METER: return "autodesk.unit.unit:litersPerSecondCubicMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_TON_OF_REFRIGERATION: return "autodesk.unit.unit:cubicFeetPerMinuteTonOfRefrigeration-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND_KILOWATTS: return "autodesk.unit.unit:litersPerSecondKilowatt-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_TON_OF_REFRIGERATION: return "autodesk.unit.unit:squareFeetPerTonOfRefrigeration-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS_PER_KILOWATTS: return "autodesk.unit.unit:squareMetersPerKilowatt-1.0.1";
                    // Currency as a display unit ends in 1.0.0.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CURRENCY: return "autodesk.unit.unit:currency-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LUMENS_PER_WATT: return "autodesk.unit.unit:lumensPerWatt-1.0.1";
                    // The THOUSAND wording becomes the digits 1000 in the identifier.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_THOUSAND_BRITISH_THERMAL_UNITS_PER_HOUR: return "autodesk.unit.unit:squareFeetPer1000BritishThermalUnitsPerHour-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_CENTIMETER: return "autodesk.unit.unit:kilonewtonsPerSquareCentimeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NEWTONS_PER_SQUARE_MILLIMETER: return "autodesk.unit.unit:newtonsPerSquareMillimeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_MILLIMETER: return "autodesk.unit.unit:kilonewtonsPerSquareMillimeter-1.0.1";
                    // Another rise entry with the run spelled out, as riseDividedBy120Inches, and
                    // a ten-foot variant two lines down.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_120_INCHES: return "autodesk.unit.unit:riseDividedBy120Inches-1.0.1";
                    // DUT_1_RATIO returns 1ToRatio, so the name part of an identifier can begin
                    // with a digit.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_1_RATIO: return "autodesk.unit.unit:1ToRatio-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RISE_OVER_10_FEET: return "autodesk.unit.unit:riseDividedBy10Feet-1.0.1";
                    // Thermal resistance and thermal mass units spell out every term, including
                    // DegreesFahrenheit.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_HOUR_SQUARE_FOOT_FAHRENHEIT_PER_BRITISH_THERMAL_UNIT: return "autodesk.unit.unit:hourSquareFootDegreesFahrenheitPerBritishThermalUnit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METER_KELVIN_PER_WATT: return "autodesk.unit.unit:squareMeterKelvinsPerWatt-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNIT_PER_FAHRENHEIT: return "autodesk.unit.unit:britishThermalUnitsPerDegreeFahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_KELVIN: return "autodesk.unit.unit:joulesPerKelvin-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOJOULES_PER_KELVIN: return "autodesk.unit.unit:kilojoulesPerKelvin-1.0.1";
                    // Mass units. Kilograms ends in 1.0.0, while tonnes and poundsMass end in
                    // 1.0.1.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_MASS: return "autodesk.unit.unit:kilograms-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_TONNES_MASS: return "autodesk.unit.unit:tonnes-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS: return "autodesk.unit.unit:poundsMass-1.0.1";
                    // Acceleration units each end in SecondSquared.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_PER_SECOND_SQUARED: return "autodesk.unit.unit:metersPerSecondSquared-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOMETERS_PER_SECOND_SQUARED: return "autodesk.unit.unit:kilometersPerSecondSquared-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_PER_SECOND_SQUARED: return "autodesk.unit.unit:inchesPerSecondSquared-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_PER_SECOND_SQUARED: return "autodesk.unit.unit:feetPerSecondSquared-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILES_PER_SECOND_SQUARED: return "autodesk.unit.unit:milesPerSecondSquared-1.0.1";
                    // Fourth-power and sixth-power length units follow for five length bases each.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_TO_THE_FOURTH_POWER: return "autodesk.unit.unit:feetToTheFourthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_TO_THE_FOURTH_POWER: return "autodesk.unit.unit:inchesToTheFourthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS_TO_THE_FOURTH_POWER: return "autodesk.unit.unit:millimetersToTheFourthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS_TO_THE_FOURTH_POWER: return "autodesk.unit.unit:centimetersToTheFourthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_TO_THE_FOURTH_POWER: return "autodesk.unit.unit:metersToTheFourthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_TO_THE_SIXTH_POWER: return "autodesk.unit.unit:feetToTheSixthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_INCHES_TO_THE_SIXTH_POWER: return "autodesk.unit.unit:inchesToTheSixthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS_TO_THE_SIXTH_POWER: return "autodesk.unit.unit:millimetersToTheSixthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS_TO_THE_SIXTH_POWER: return "autodesk.unit.unit:centimetersToTheSixthPower-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_TO_THE_SIXTH_POWER: return "autodesk.unit.unit:metersToTheSixthPower-1.0.1";
                    // Area-per-length units, then mass-per-length units that drop the MASS word
                    // for kilograms but keep it for pounds.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_FEET_PER_FOOT: return "autodesk.unit.unit:squareFeetPerFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_INCHES_PER_FOOT: return "autodesk.unit.unit:squareInchesPerFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_MILLIMETERS_PER_METER: return "autodesk.unit.unit:squareMillimetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_CENTIMETERS_PER_METER: return "autodesk.unit.unit:squareCentimetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS_PER_METER: return "autodesk.unit.unit:squareMetersPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_MASS_PER_METER: return "autodesk.unit.unit:kilogramsPerMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT: return "autodesk.unit.unit:poundsMassPerFoot-1.0.1";
                    // Angle units. Radians ends in 1.0.0, while DUT_GRADS maps to gradians with a
                    // 1.0.1 suffix.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RADIANS: return "autodesk.unit.unit:radians-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_GRADS: return "autodesk.unit.unit:gradians-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RADIANS_PER_SECOND: return "autodesk.unit.unit:radiansPerSecond-1.0.1";
                    // Time units. The enum member DUT_MILISECONDS maps to milliseconds, and
                    // seconds is the only one of the four time units here ending in 1.0.0.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILISECONDS: return "autodesk.unit.unit:milliseconds-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_SECONDS: return "autodesk.unit.unit:seconds-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MINUTES: return "autodesk.unit.unit:minutes-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_HOURS: return "autodesk.unit.unit:hours-1.0.1";
                    // Speed units, kilometers and miles per hour.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOMETERS_PER_HOUR: return "autodesk.unit.unit:kilometersPerHour-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MILES_PER_HOUR: return "autodesk.unit.unit:milesPerHour-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOJOULES: return "autodesk.unit.unit:kilojoules-1.0.1";
                    // Mass-per-area and thermal material-property units follow, spelled out in
                    // full.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KILOGRAMS_MASS_PER_SQUARE_METER: return "autodesk.unit.unit:kilogramsPerSquareMeter-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_POUNDS_MASS_PER_SQUARE_FOOT: return "autodesk.unit.unit:poundsMassPerSquareFoot-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_WATTS_PER_METER_KELVIN: return "autodesk.unit.unit:wattsPerMeterKelvin-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_GRAM_CELSIUS: return "autodesk.unit.unit:joulesPerGramDegreeCelsius-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_GRAM: return "autodesk.unit.unit:joulesPerGram-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_NANOGRAMS_PER_PASCAL_SECOND_SQUARE_METER: return "autodesk.unit.unit:nanogramsPerPascalSecondSquareMeter-1.0.1";
                    // Electrical resistivity, then imperial thermal property units, including a
                    // vapor permeance unit in grains.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_OHM_METERS: return "autodesk.unit.unit:ohmMeters-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR_FOOT_FAHRENHEIT: return "autodesk.unit.unit:britishThermalUnitsPerHourFootDegreeFahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_POUND_FAHRENHEIT: return "autodesk.unit.unit:britishThermalUnitsPerPoundDegreeFahrenheit-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_POUND: return "autodesk.unit.unit:britishThermalUnitsPerPound-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_GRAINS_PER_HOUR_SQUARE_FOOT_INCH_MERCURY: return "autodesk.unit.unit:grainsPerHourSquareFootInchMercury-1.0.1";
                    // Per mille and decimeters.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_PER_MILLE: return "autodesk.unit.unit:perMille-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMETERS: return "autodesk.unit.unit:decimeters-1.0.1";
                    // Coefficient-of-expansion and specific heat units add Degree before the
                    // temperature unit, for example micrometersPerMeterDegreeCelsius.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_JOULES_PER_KILOGRAM_CELSIUS: return "autodesk.unit.unit:joulesPerKilogramDegreeCelsius-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MICROMETERS_PER_METER_CELSIUS: return "autodesk.unit.unit:micrometersPerMeterDegreeCelsius-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_MICROINCHES_PER_INCH_FAHRENHEIT: return "autodesk.unit.unit:microinchesPerInchDegreeFahrenheit-1.0.1";
                    // US tonnes for mass and for force are two distinct identifiers.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_USTONNES_MASS: return "autodesk.unit.unit:usTonnesMass-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_USTONNES_FORCE: return "autodesk.unit.unit:usTonnesForce-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_MINUTE: return "autodesk.unit.unit:litersPerMinute-1.0.1";
                    // The temperature difference units map to Interval names. Kelvin interval ends
                    // in 1.0.0 and the others in 1.0.1. This is the last display-unit case, so any
                    // other value falls out here.
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_FAHRENHEIT_DIFFERENCE: return "autodesk.unit.unit:fahrenheitInterval-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS_DIFFERENCE: return "autodesk.unit.unit:celsiusInterval-1.0.1";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_KELVIN_DIFFERENCE: return "autodesk.unit.unit:kelvinInterval-1.0.0";
                    case Autodesk.Revit.DB.DisplayUnitType.DUT_RANKINE_DIFFERENCE: return "autodesk.unit.unit:rankineInterval-1.0.1";
                }
            }
            // Reached when the kind is UnitSymbolType, or after a lookup in one of the two tables
            // above found no case; in the second case the test fails and control reaches the
            // throw.
            if(legacyIdType == LegacyIdType.UnitSymbolType)
            {
                switch (this.UnitSymbolType)
                {
                    // Symbol entries share the prefix autodesk.unit.symbol: and use short
                    // symbol-style names, for example meter, cm and mm. The meter entry ends in
                    // 1.0.0, while most neighbours end in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M: return "autodesk.unit.symbol:meter-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM: return "autodesk.unit.symbol:cm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM: return "autodesk.unit.symbol:mm-1.0.1";
                    // Several symbols for the same unit each get their own identifier, for example
                    // lf, footSingleQuote and ft for feet, and inchDoubleQuote and in for inches.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LF: return "autodesk.unit.symbol:lf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FOOT_SINGLE_QUOTE: return "autodesk.unit.symbol:footSingleQuote-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT: return "autodesk.unit.symbol:ft-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INCH_DOUBLE_QUOTE: return "autodesk.unit.symbol:inchDoubleQuote-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN: return "autodesk.unit.symbol:in-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_ACRES: return "autodesk.unit.symbol:acres-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_HECTARES: return "autodesk.unit.symbol:hectare-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CY: return "autodesk.unit.symbol:cy-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SF: return "autodesk.unit.symbol:sf-1.0.1";
                    // Area and volume symbols come in SUP and CARET pairs, for example ftSup2 and
                    // ftCaret2, and both forms must be kept as separate cases.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_2: return "autodesk.unit.symbol:ftSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_CARET_2: return "autodesk.unit.symbol:ftCaret2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_2: return "autodesk.unit.symbol:mSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_CARET_2: return "autodesk.unit.symbol:mCaret2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CF: return "autodesk.unit.symbol:cf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_3: return "autodesk.unit.symbol:ftSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_CARET_3: return "autodesk.unit.symbol:ftCaret3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_3: return "autodesk.unit.symbol:mSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_CARET_3: return "autodesk.unit.symbol:mCaret3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_SYMBOL: return "autodesk.unit.symbol:degree-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PERCENT_SIGN: return "autodesk.unit.symbol:percent-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_SUP_2: return "autodesk.unit.symbol:inSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_CARET_2: return "autodesk.unit.symbol:inCaret2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_SUP_2: return "autodesk.unit.symbol:cmSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_CARET_2: return "autodesk.unit.symbol:cmCaret2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_SUP_2: return "autodesk.unit.symbol:mmSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_CARET_2: return "autodesk.unit.symbol:mmCaret2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_SUP_3: return "autodesk.unit.symbol:inSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_CARET_3: return "autodesk.unit.symbol:inCaret3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_SUP_3: return "autodesk.unit.symbol:cmSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_CARET_3: return "autodesk.unit.symbol:cmCaret3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_SUP_3: return "autodesk.unit.symbol:mmSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_CARET_3: return "autodesk.unit.symbol:mmCaret3-1.0.1";
                    // UST_L returns liter, spelled out, rather than a one-letter name.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_L: return "autodesk.unit.symbol:liter-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GAL: return "autodesk.unit.symbol:gal-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGM_PER_CU_M: return "autodesk.unit.symbol:kgPerMSup3-1.0.1";
                    // Pound-mass symbols exist in LB_MASS and LBM forms, with distinct identifiers
                    // lbMassPerFtSup3 and lbmPerFtSup3.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_MASS_PER_CU_FT: return "autodesk.unit.symbol:lbMassPerFtSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBM_PER_CU_FT: return "autodesk.unit.symbol:lbmPerFtSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_MASS_PER_CU_IN: return "autodesk.unit.symbol:lbMassPerInSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBM_PER_CU_IN: return "autodesk.unit.symbol:lbmPerInSup3-1.0.1";
                    // Energy symbols map one-to-one with short names such as btu, kcal and kWh,
                    // keeping the mixed case of the symbol.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU: return "autodesk.unit.symbol:btu-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CAL: return "autodesk.unit.symbol:cal-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KCAL: return "autodesk.unit.symbol:kcal-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_JOULE: return "autodesk.unit.symbol:joule-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KWH: return "autodesk.unit.symbol:kWh-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_THERM: return "autodesk.unit.symbol:therm-1.0.1";
                    // Water column symbols use Dash in place of the hyphen of the printed symbol,
                    // as in inDashWgPer100ft.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INCHES_OF_WATER_PER_100FT: return "autodesk.unit.symbol:inDashWgPer100ft-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PASCAL_PER_M: return "autodesk.unit.symbol:paPerM-1.0.1";
                    // Power and power-density symbols follow; the watt rates abbreviate to w, as
                    // in wPerFtSup2.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT: return "autodesk.unit.symbol:watt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KILOWATT: return "autodesk.unit.symbol:kW-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_S: return "autodesk.unit.symbol:btuPerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_H: return "autodesk.unit.symbol:btuPerH-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CAL_PER_S: return "autodesk.unit.symbol:calPerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KCAL_PER_S: return "autodesk.unit.symbol:kcalPerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT_PER_SQ_FT: return "autodesk.unit.symbol:wPerFtSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT_PER_SQ_M: return "autodesk.unit.symbol:wPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INCHES_OF_WATER: return "autodesk.unit.symbol:inDashWg-1.0.1";
                    // Pressure symbols. psi, psig, psia and the lbForce and lbf forms are all
                    // distinct identifiers for closely related symbols.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PASCAL: return "autodesk.unit.symbol:pa-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KILOPASCAL: return "autodesk.unit.symbol:kPa-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MEGAPASCAL: return "autodesk.unit.symbol:mPa-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PSI: return "autodesk.unit.symbol:psi-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_PER_SQ_IN: return "autodesk.unit.symbol:lbForcePerInSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PSIG: return "autodesk.unit.symbol:psig-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PSIA: return "autodesk.unit.symbol:psia-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF_PER_SQ_IN: return "autodesk.unit.symbol:lbfPerInSup2-1.0.1";
                    // Mercury columns abbreviate to inHg and mmHg; atmospheres and bars become atm
                    // and bar.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INCHES_OF_MERCURY: return "autodesk.unit.symbol:inHg-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_OF_MERCURY: return "autodesk.unit.symbol:mmHg-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_ATMOSPHERES: return "autodesk.unit.symbol:atm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BARS: return "autodesk.unit.symbol:bar-1.0.1";
                    // Temperature symbols. Kelvin ends in 1.0.0, while the degree symbols end in
                    // 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_F: return "autodesk.unit.symbol:degreeF-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_C: return "autodesk.unit.symbol:degreeC-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KELVIN: return "autodesk.unit.symbol:kelvin-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_R: return "autodesk.unit.symbol:degreeR-1.0.1";
                    // Velocity and flow symbols come in spelled and abbreviated pairs, for example
                    // ftPerMin and fpm, or ftSup3PerMin and cfm, and each has its own case.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_PER_MIN: return "autodesk.unit.symbol:ftPerMin-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FPM: return "autodesk.unit.symbol:fpm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_PER_S: return "autodesk.unit.symbol:mPerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_PER_MIN: return "autodesk.unit.symbol:cmPerMin-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CU_FT_PER_MIN: return "autodesk.unit.symbol:ftSup3PerMin-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CFM: return "autodesk.unit.symbol:cfm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_L_PER_S: return "autodesk.unit.symbol:lPerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LPS: return "autodesk.unit.symbol:lps-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CU_M_PER_S: return "autodesk.unit.symbol:mSup3PerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CMS: return "autodesk.unit.symbol:cms-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CU_M_PER_H: return "autodesk.unit.symbol:mSup3PerH-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CMH: return "autodesk.unit.symbol:cmh-1.0.1";
                    // Gallon-rate symbols have three forms each: galPerMin, gpm and usgpm, and the
                    // same three for per hour.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GAL_PER_MIN: return "autodesk.unit.symbol:galPerMin-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GPM: return "autodesk.unit.symbol:gpm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USGPM: return "autodesk.unit.symbol:usgpm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GAL_PER_H: return "autodesk.unit.symbol:galPerH-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GPH: return "autodesk.unit.symbol:gph-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USGPH: return "autodesk.unit.symbol:usgph-1.0.1";
                    // Electrical symbols. Ampere ends in 1.0.0, while the kilo and milli forms end
                    // in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_AMPERE: return "autodesk.unit.symbol:ampere-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KILOAMPERE: return "autodesk.unit.symbol:kA-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MILLIAMPERE: return "autodesk.unit.symbol:mA-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_VOLT: return "autodesk.unit.symbol:volt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KILOVOLT: return "autodesk.unit.symbol:kV-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MILLIVOLT: return "autodesk.unit.symbol:mV-1.0.1";
                    // Frequency symbols hz and cps are distinct identifiers.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_HZ: return "autodesk.unit.symbol:hz-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CPS: return "autodesk.unit.symbol:cps-1.0.1";
                    // Lighting symbols. UST_FL and UST_FL_LOWERCASE return fL and flLowercase, so
                    // the case of the symbol is encoded in the name.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LX: return "autodesk.unit.symbol:lx-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FC: return "autodesk.unit.symbol:fc-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FTC: return "autodesk.unit.symbol:ftc-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FL: return "autodesk.unit.symbol:fL-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FL_LOWERCASE: return "autodesk.unit.symbol:flLowercase-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FTL: return "autodesk.unit.symbol:ftL-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CD_PER_SQ_M: return "autodesk.unit.symbol:cdPerMSup2-1.0.1";
                    // Candela ends in 1.0.0, while lumen and the apparent power and horsepower
                    // symbols end in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CD: return "autodesk.unit.symbol:cd-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LM: return "autodesk.unit.symbol:lm-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_VOLTAMPERE: return "autodesk.unit.symbol:vA-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KILOVOLTAMPERE: return "autodesk.unit.symbol:kVA-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_HP: return "autodesk.unit.symbol:hp-1.0.1";
                    // Force symbols. UST_N returns newton, spelled out, while the multiples use
                    // prefixed forms such as daN and kN.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_N: return "autodesk.unit.symbol:newton-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DA_N: return "autodesk.unit.symbol:daN-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N: return "autodesk.unit.symbol:kN-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_N: return "autodesk.unit.symbol:mN-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP: return "autodesk.unit.symbol:kip-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGF: return "autodesk.unit.symbol:kgf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TF: return "autodesk.unit.symbol:tf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE: return "autodesk.unit.symbol:lbForce-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF: return "autodesk.unit.symbol:lbf-1.0.1";
                    // Linear force symbols append PerM or PerFt to the force symbols above.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_N_PER_M: return "autodesk.unit.symbol:nPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DA_N_PER_M: return "autodesk.unit.symbol:daNPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N_PER_M: return "autodesk.unit.symbol:kNPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_N_PER_M: return "autodesk.unit.symbol:mNPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_PER_FT: return "autodesk.unit.symbol:kipPerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGF_PER_M: return "autodesk.unit.symbol:kgfPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TF_PER_M: return "autodesk.unit.symbol:tfPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_PER_FT: return "autodesk.unit.symbol:lbForcePerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF_PER_FT: return "autodesk.unit.symbol:lbfPerFt-1.0.1";
                    // Area force symbols append PerMSup2 or PerFtSup2. ksf and psf appear as
                    // separate short forms among them.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_N_PER_M_SUP_2: return "autodesk.unit.symbol:nPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DA_N_PER_M_SUP_2: return "autodesk.unit.symbol:daNPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N_PER_M_SUP_2: return "autodesk.unit.symbol:kNPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_N_PER_M_SUP_2: return "autodesk.unit.symbol:mNPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KSF: return "autodesk.unit.symbol:ksf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_PER_FT_SUP_2: return "autodesk.unit.symbol:kipPerFtSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGF_PER_M_SUP_2: return "autodesk.unit.symbol:kgfPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TF_PER_M_SUP_2: return "autodesk.unit.symbol:tfPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PSF: return "autodesk.unit.symbol:psf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_PER_FT_SUP_2: return "autodesk.unit.symbol:lbForcePerFtSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF_PER_FT_SUP_2: return "autodesk.unit.symbol:lbfPerFtSup2-1.0.1";
                    // Moment symbols use Dash between force and length, as in kNDashM, following
                    // the printed hyphen.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_N_DASH_M: return "autodesk.unit.symbol:nDashM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DA_N_DASH_M: return "autodesk.unit.symbol:daNDashM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N_DASH_M: return "autodesk.unit.symbol:kNDashM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_N_DASH_M: return "autodesk.unit.symbol:mNDashM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_DASH_FT: return "autodesk.unit.symbol:kipDashFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGF_DASH_M: return "autodesk.unit.symbol:kgfDashM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TF_DASH_M: return "autodesk.unit.symbol:tfDashM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_DASH_FT: return "autodesk.unit.symbol:lbForceDashFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF_DASH_FT: return "autodesk.unit.symbol:lbfDashFt-1.0.1";
                    // Per-kilonewton and per-kip symbols. The first pair and the two inverse
                    // symbols end in 1.0.0, while the squared and cubed forms end in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_PER_K_N: return "autodesk.unit.symbol:mPerKN-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_PER_KIP: return "autodesk.unit.symbol:ftPerKip-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_2_PER_K_N: return "autodesk.unit.symbol:mSup2PerKN-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_2_PER_KIP: return "autodesk.unit.symbol:ftSup2PerKip-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_3_PER_K_N: return "autodesk.unit.symbol:mSup3PerKN-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_3_PER_KIP: return "autodesk.unit.symbol:ftSup3PerKip-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INV_K_N: return "autodesk.unit.symbol:invKN-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INV_KIP: return "autodesk.unit.symbol:invKip-1.0.0";
                    // Feet of water has three symbol spellings, ftH2O, ftOfWater and feetOfWater,
                    // both with and without the per-100ft qualifier, and each is a separate case.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FTH2O_PER_100FT: return "autodesk.unit.symbol:ftH2OPer100ft-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_OF_WATER_PER_100FT: return "autodesk.unit.symbol:ftOfWaterPer100ft-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FEET_OF_WATER_PER_100FT: return "autodesk.unit.symbol:feetOfWaterPer100ft-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FTH2O: return "autodesk.unit.symbol:ftH2O-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_OF_WATER: return "autodesk.unit.symbol:ftOfWater-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FEET_OF_WATER: return "autodesk.unit.symbol:feetOfWater-1.0.1";
                    // Viscosity symbols: paDashS, the pound forms and cP.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PA_S: return "autodesk.unit.symbol:paDashS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_PER_FT_S: return "autodesk.unit.symbol:lbMassPerFtDashS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBM_PER_FT_S: return "autodesk.unit.symbol:lbmPerFtDashS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CP: return "autodesk.unit.symbol:cP-1.0.1";
                    // Velocity symbols ftPerS and fps are a spelled and abbreviated pair.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_PER_S: return "autodesk.unit.symbol:ftPerS-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FPS: return "autodesk.unit.symbol:fps-1.0.1";
                    // Stress and unit-weight symbols in kips and kilonewtons, with ksi as a short
                    // form beside kipPerInSup2.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KSI: return "autodesk.unit.symbol:ksi-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_PER_IN_SUP_2: return "autodesk.unit.symbol:kipPerInSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KN_PER_M_SUP_3: return "autodesk.unit.symbol:kNPerMSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_PER_FT_SUP_3: return "autodesk.unit.symbol:lbForcePerFtSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF_PER_FT_SUP_3: return "autodesk.unit.symbol:lbfPerFtSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_PER_IN_SUP_3: return "autodesk.unit.symbol:kipPerInSup3-1.0.1";
                    // Inverse temperature symbols use the inv prefix, in the same way as the
                    // inverse force symbols above.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INV_DEGREE_F: return "autodesk.unit.symbol:invDegreeF-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_INV_DEGREE_C: return "autodesk.unit.symbol:invDegreeC-1.0.1";
                    // Linear moment symbols add PerM or PerFt to the Dash moment names.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_N_DASH_M_PER_M: return "autodesk.unit.symbol:nDashMPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DA_N_DASH_M_PER_M: return "autodesk.unit.symbol:daNDashMPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N_DASH_M_PER_M: return "autodesk.unit.symbol:kNDashMPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_N_DASH_M_PER_M: return "autodesk.unit.symbol:mNDashMPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_DASH_FT_PER_FT: return "autodesk.unit.symbol:kipDashFtPerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGF_DASH_M_PER_M: return "autodesk.unit.symbol:kgfDashMPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TF_DASH_M_PER_M: return "autodesk.unit.symbol:tfDashMPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_DASH_FT_PER_FT: return "autodesk.unit.symbol:lbForceDashFtPerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBF_DASH_FT_PER_FT: return "autodesk.unit.symbol:lbfDashFtPerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_FORCE_PER_FT_H: return "autodesk.unit.symbol:lbMassPerFtDashH-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBM_PER_FT_H: return "autodesk.unit.symbol:lbmPerFtDashH-1.0.1";
                    // UST_KIPS_PER_IN and UST_KIPS_PER_CU_FT use the singular kip in their
                    // identifiers.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIPS_PER_IN: return "autodesk.unit.symbol:kipPerIn-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIPS_PER_CU_FT: return "autodesk.unit.symbol:kipPerFtSup3-1.0.1";
                    // Rotational spring symbols spell the angle as Degree, as in
                    // kNDashMPerDegreePerM.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_FT_PER_DEGREE: return "autodesk.unit.symbol:kipDashFtPerDegree-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KN_M_PER_DEGREE: return "autodesk.unit.symbol:kNDashMPerDegree-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KIP_FT_PER_DEGREE_PER_FT: return "autodesk.unit.symbol:kipDashFtPerDegreePerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KN_M_PER_DEGREE_PER_M: return "autodesk.unit.symbol:kNDashMPerDegreePerM-1.0.1";
                    // Heat transfer symbols combine the unit abbreviations without separators, as
                    // in btuPerHFtSup2DegreeF.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT_PER_SQ_M_K: return "autodesk.unit.symbol:wPerMSup2K-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_H_SQ_FT_DEGREE_F: return "autodesk.unit.symbol:btuPerHFtSup2DegreeF-1.0.1";
                    // Airflow-per-area and per-volume symbols have both Sup and sf or cf forms,
                    // each its own case.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CFM_PER_SQ_FT: return "autodesk.unit.symbol:cfmPerFtSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CFM_PER_SF: return "autodesk.unit.symbol:cfmPerSf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LPS_PER_SQ_M: return "autodesk.unit.symbol:lpsPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_L_PER_S_SQ_M: return "autodesk.unit.symbol:lPerSMSup2-1.0.1";
                    // UST_ONE_COLON_TEN and UST_ONE_COLON_TWELVE return colon10 and colon12,
                    // dropping the leading one.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_ONE_COLON_TEN: return "autodesk.unit.symbol:colon10-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_ONE_COLON_TWELVE: return "autodesk.unit.symbol:colon12-1.0.1";
                    // Slope degree ends in 1.0.0, unlike the surrounding symbol entries.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SLOPE_DEGREE: return "autodesk.unit.symbol:slopeDegree-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT_PER_CU_FT: return "autodesk.unit.symbol:wPerFtSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT_PER_CU_M: return "autodesk.unit.symbol:wPerMSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_H_SQ_FT: return "autodesk.unit.symbol:btuPerHFtSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_H_CU_FT: return "autodesk.unit.symbol:btuPerHFtSup3-1.0.1";
                    // UST_TON and UST_TON_OF_REFRIGERATION return separate identifiers, ton and
                    // tonOfRefrigeration.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TON: return "autodesk.unit.symbol:ton-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TON_OF_REFRIGERATION: return "autodesk.unit.symbol:tonOfRefrigeration-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CFM_PER_CU_FT: return "autodesk.unit.symbol:cfmPerFtSup3-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CFM_PER_CF: return "autodesk.unit.symbol:cfmPerCf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_L_PER_S_CU_M: return "autodesk.unit.symbol:lPerSMSup3-1.0.1";
                    // Ratio symbols for airflow per load and area per load follow, in spelled and
                    // sf or Sup forms.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CFM_PER_TON: return "autodesk.unit.symbol:cfmPerTon-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_L_PER_S_KW: return "autodesk.unit.symbol:lPerSKw-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SQ_FT_PER_TON: return "autodesk.unit.symbol:ftSup2PerTon-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SF_PER_TON: return "autodesk.unit.symbol:sfPerTon-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SQ_M_PER_KW: return "autodesk.unit.symbol:mSup2PerKw-1.0.1";
                    // Currency symbols map to named currencies, each with the 1.0.0 suffix. The
                    // euro has separate prefix and suffix placements.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DOLLAR: return "autodesk.unit.symbol:usDollar-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_EURO_SUFFIX: return "autodesk.unit.symbol:euroSuffix-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_EURO_PREFIX: return "autodesk.unit.symbol:euroPrefix-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_POUND: return "autodesk.unit.symbol:ukPound-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_YEN: return "autodesk.unit.symbol:yen-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CHINESE_HONG_KONG_SAR: return "autodesk.unit.symbol:chineseHongKongDollar-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WON: return "autodesk.unit.symbol:won-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SHEQEL: return "autodesk.unit.symbol:shekel-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DONG: return "autodesk.unit.symbol:dong-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BAHT: return "autodesk.unit.symbol:baht-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KRONER: return "autodesk.unit.symbol:krone-1.0.0";
                    // Efficacy symbol, then area-per-heating-load symbols.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LM_PER_W: return "autodesk.unit.symbol:lmPerW-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SF_PER_MBH: return "autodesk.unit.symbol:sfPerMbh-1.0.1";
                    // The identifier reorders the terms: UST_SF_PER_KBTU_PER_H returns sfHPerKbtu,
                    // and the ftSup2 form two lines down does the same.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SF_PER_KBTU_PER_H: return "autodesk.unit.symbol:sfHPerKbtu-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SQ_FT_PER_MBH: return "autodesk.unit.symbol:ftSup2PerMbh-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SQ_FT_PER_KBTU_PER_H: return "autodesk.unit.symbol:ftSup2HPerKbtu-1.0.1";
                    // Stress symbols per square centimeter and per square millimeter.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N_PER_CM_SUP_2: return "autodesk.unit.symbol:kNPerCmSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_N_PER_MM_SUP_2: return "autodesk.unit.symbol:nPerMmSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_K_N_PER_MM_SUP_2: return "autodesk.unit.symbol:kNPerMmSup2-1.0.1";
                    // UST_ONE_COLON returns 1Colon, another identifier whose name starts with a
                    // digit.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_ONE_COLON: return "autodesk.unit.symbol:1Colon-1.0.1";
                    // Thermal resistance and thermal mass symbols compress every term, as in
                    // hFtSup2DegreeFPerBtu.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_H_SQ_FT_DEGREE_F_PER_BTU: return "autodesk.unit.symbol:hFtSup2DegreeFPerBtu-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_SQ_M_K_PER_W: return "autodesk.unit.symbol:mSup2KPerW-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_DEGREE_F: return "autodesk.unit.symbol:btuPerDegreeF-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_J_PER_K: return "autodesk.unit.symbol:jPerK-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KJ_PER_K: return "autodesk.unit.symbol:kJPerK-1.0.1";
                    // Mass symbols. kg ends in 1.0.0, while tonne and the two pound-mass forms end
                    // in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGM: return "autodesk.unit.symbol:kg-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_TM: return "autodesk.unit.symbol:tonne-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_MASS: return "autodesk.unit.symbol:lbMass-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBM: return "autodesk.unit.symbol:lbm-1.0.1";
                    // Acceleration symbols end in SSup2.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_PER_S_SQ: return "autodesk.unit.symbol:mPerSSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KM_PER_S_SQ: return "autodesk.unit.symbol:kmPerSSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_PER_S_SQ: return "autodesk.unit.symbol:inPerSSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_PER_S_SQ: return "autodesk.unit.symbol:ftPerSSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MI_PER_S_SQ: return "autodesk.unit.symbol:miPerSSup2-1.0.1";
                    // Fourth-power and sixth-power symbols use the Sup form, as in ftSup4 and
                    // mSup6.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_4: return "autodesk.unit.symbol:ftSup4-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_SUP_4: return "autodesk.unit.symbol:inSup4-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_SUP_4: return "autodesk.unit.symbol:mmSup4-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_SUP_4: return "autodesk.unit.symbol:cmSup4-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_4: return "autodesk.unit.symbol:mSup4-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_6: return "autodesk.unit.symbol:ftSup6-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_SUP_6: return "autodesk.unit.symbol:inSup6-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_SUP_6: return "autodesk.unit.symbol:mmSup6-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_SUP_6: return "autodesk.unit.symbol:cmSup6-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_6: return "autodesk.unit.symbol:mSup6-1.0.1";
                    // Area-per-length symbols, then mass-per-length symbols with the LB_MASS and
                    // LBM pair kept distinct.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_FT_SUP_2_PER_FT: return "autodesk.unit.symbol:ftSup2PerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_IN_SUP_2_PER_FT: return "autodesk.unit.symbol:inSup2PerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MM_SUP_2_PER_M: return "autodesk.unit.symbol:mmSup2PerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_CM_SUP_2_PER_M: return "autodesk.unit.symbol:cmSup2PerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_M_SUP_2_PER_M: return "autodesk.unit.symbol:mSup2PerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGM_PER_M: return "autodesk.unit.symbol:kgPerM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_MASS_PER_FT: return "autodesk.unit.symbol:lbMassPerFt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LBM_PER_FT: return "autodesk.unit.symbol:lbmPerFt-1.0.1";
                    // Angle symbols. rad ends in 1.0.0, while grad and radPerS end in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_RAD: return "autodesk.unit.symbol:rad-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GRAD: return "autodesk.unit.symbol:grad-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_RAD_PER_S: return "autodesk.unit.symbol:radPerS-1.0.1";
                    // Time symbols. UST_S returns second, spelled out, and is the one ending in
                    // 1.0.0; UST_H returns hour.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MS: return "autodesk.unit.symbol:ms-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_S: return "autodesk.unit.symbol:second-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MIN: return "autodesk.unit.symbol:min-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_H: return "autodesk.unit.symbol:hour-1.0.1";
                    // Speed symbols. UST_MI_PER_H returns mph, not a spelled-out form.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KM_PER_H: return "autodesk.unit.symbol:kmPerH-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_MI_PER_H: return "autodesk.unit.symbol:mph-1.0.1";
                    // Energy, mass-per-area and thermal conductivity symbols.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KJ: return "autodesk.unit.symbol:kJ-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KGM_PER_SQ_M: return "autodesk.unit.symbol:kgPerMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LB_MASS_PER_SQ_FT: return "autodesk.unit.symbol:lbMassPerFtSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_WATT_PER_M_K: return "autodesk.unit.symbol:wPerMK-1.0.1";
                    // Specific heat and related symbols add Degree before the temperature letter,
                    // as in jPerGDegreeC.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_J_PER_G_CELSIUS: return "autodesk.unit.symbol:jPerGDegreeC-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_J_PER_G: return "autodesk.unit.symbol:jPerG-1.0.1";
                    // Vapor permeance, resistivity and imperial thermal property symbols follow.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_NG_PER_PA_S_SQ_M: return "autodesk.unit.symbol:ngPerPaSMSup2-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_OHM_M: return "autodesk.unit.symbol:ohmM-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_H_FT_DEGREE_F: return "autodesk.unit.symbol:btuPerHFtDegreeF-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_LB_DEGREE_F: return "autodesk.unit.symbol:btuPerLbDegreeF-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_BTU_PER_LB: return "autodesk.unit.symbol:btuPerLb-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_GR_PER_H_SQ_FT_IN_HG: return "autodesk.unit.symbol:grPerHFtSup2InHg-1.0.1";
                    // Per mille and decimeter symbols.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_PER_MILLE: return "autodesk.unit.symbol:perMille-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DM: return "autodesk.unit.symbol:dm-1.0.1";
                    // Expansion coefficient symbols use a u prefix for micro, as in umPerMDegreeC.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_J_PER_KG_CELSIUS: return "autodesk.unit.symbol:jPerKgDegreeC-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_UM_PER_M_C: return "autodesk.unit.symbol:umPerMDegreeC-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_UIN_PER_IN_F: return "autodesk.unit.symbol:uinPerInDegreeF-1.0.1";
                    // US tonnes mass and force each have several symbol forms (tons, t, st and
                    // others), and every form is a separate case.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_MASS_TONS: return "autodesk.unit.symbol:usTonnesMassTons-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_MASS_T: return "autodesk.unit.symbol:usTonnesMassT-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_MASS_ST: return "autodesk.unit.symbol:usTonnesMassSt-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_FORCE_TONSF: return "autodesk.unit.symbol:tonsf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_FORCE_STF: return "autodesk.unit.symbol:stf-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_FORCE_TONS: return "autodesk.unit.symbol:usTonnesForceTons-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_FORCE_T: return "autodesk.unit.symbol:usTonnesForceT-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_USTONNES_FORCE_ST: return "autodesk.unit.symbol:usTonnesForceSt-1.0.1";
                    // Liters per minute has two symbol forms, lPerMin and lpm.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_L_PER_MIN: return "autodesk.unit.symbol:lPerMin-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_LPM: return "autodesk.unit.symbol:lpm-1.0.1";
                    // Each temperature difference has an Interval form and a delta form. The
                    // kelvin pair ends in 1.0.0 and the others in 1.0.1.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_F_DIFFERENCE: return "autodesk.unit.symbol:degreeFInterval-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DELTA_DEGREE_F: return "autodesk.unit.symbol:deltaDegreeF-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_C_DIFFERENCE: return "autodesk.unit.symbol:degreeCInterval-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DELTA_DEGREE_C: return "autodesk.unit.symbol:deltaDegreeC-1.0.1";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_KELVIN_DIFFERENCE: return "autodesk.unit.symbol:kelvinInterval-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DELTA_KELVIN: return "autodesk.unit.symbol:deltaK-1.0.0";
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DEGREE_R_DIFFERENCE: return "autodesk.unit.symbol:degreeRInterval-1.0.1";
                    // Last symbol case. Any other UnitSymbolType value falls out of this switch to
                    // the throw.
                    case Autodesk.Revit.DB.UnitSymbolType.UST_DELTA_DEGREE_R: return "autodesk.unit.symbol:deltaDegreeR-1.0.1";
                }
            }
            // Reached when the stored value has no case in the table for its kind, or when the
            // kind matches none of the three branches. Callers of TypeId see this exception
            // instead of a string.
            throw new InvalidOperationException("Type id is not available");
        }
    }
}
