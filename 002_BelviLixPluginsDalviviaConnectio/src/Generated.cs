/*
 * Plain data types that describe projects, AHUs and groups of string properties, each a key and a
 * value, with or without a measurement unit. RootProject adds two queries that count an AHU as
 * calculated when its State is 1 or 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public class Project {

        public  List<BelviLix.Plugins.Dalvivia.ConnectionModule.Group>  Groups { get; set; }

        public  string  Id { get; set; }
    }

    public class Property {

        public  string  Key { get; set; }

        public  string  MeasurementUnit { get; set; }

        public  string  Value { get; set; }
    }

    public class PropertyWithoutMeasurementUnit {

        public  string  Key { get; set; }

        public  string  Value { get; set; }
    }

    public class Group {

        public Group() {
            // Properties starts as an empty list, so callers can add to it directly on a new
            // group.
            this.Properties = new List<BelviLix.Plugins.Dalvivia.ConnectionModule.Property>();
        }

        public  List<BelviLix.Plugins.Dalvivia.ConnectionModule.Property>  Properties { get; set; }
    }

    public class GroupWithoutMeasurementUnit {

        public GroupWithoutMeasurementUnit() {
            this.Properties = new List<BelviLix.Plugins.Dalvivia.ConnectionModule.PropertyWithoutMeasurementUnit>();
        }

        public  List<BelviLix.Plugins.Dalvivia.ConnectionModule.PropertyWithoutMeasurementUnit>  Properties { get; set; }
    }

    public class Ahu {

        public  string  AhuId { get; set; }

        /// <summary>
        /// RootProject treats the values 1 and 2 of State as calculated.
        /// </summary>
        public   int State { get; set; }

        public  List<BelviLix.Plugins.Dalvivia.ConnectionModule.Group>  Groups { get; set; }
    }

    public class NewAhu {

        public  string  ProjectId { get; set; }

        public  string  AhuType { get; set; }

        public  bool  Active { get; set; }
    }

    public class RootAhu {

        public  BelviLix.Plugins.Dalvivia.ConnectionModule.Ahu  Ahu { get; set; }
    }

    public class AllProjects {

        public  List<BelviLix.Plugins.Dalvivia.ConnectionModule.Project>  Projects { get; set; }
    }

    public class RootProject {

        public  string  ProjectId { get; set; }

        public  string  AhuId { get; set; }

        public  BelviLix.Plugins.Dalvivia.ConnectionModule.Project  Project { get; set; }

        public  List<BelviLix.Plugins.Dalvivia.ConnectionModule.Ahu>  Ahus { get; set; }

        /// <summary>
        /// This is true when at least one AHU has State 1 or 2, and false for an empty list; Ahus
        /// must not be null.
        /// </summary>
        public  bool  IsProjectCalculated {
            get {
                if (Ahus.Count() >= 1)
                    return Ahus.Any(a => a.State == 1 || a.State == 2);
                return false;
            }
        }

        /// <summary>
        /// Returns false for an empty list, a blank ID or an ID with no match; otherwise the first
        /// AHU with that AhuId decides. Example: for Ahus holding ("a", State 2), "a" gives true
        /// and "b" gives false.
        /// </summary>
        public  bool  IsSelectedAhuCalculated(string ahuID) {
            if (Ahus.Count() < 1 || string.IsNullOrWhiteSpace(ahuID))
                return false;

            var selectedAhu = Ahus.FirstOrDefault(a => a.AhuId == ahuID);
            if (selectedAhu != null && (selectedAhu.State == 1 || selectedAhu.State == 2))
                return true;

            return false;
        }
    }
}
