using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Spaces
{
    /// <summary>
    /// HVAC room settings
    /// </summary>
    [XmlRoot( "room_settings" )]
    public class RoomSettings
    {
        /// <summary>
        /// Number of people at the room.
        /// </summary>
        [XmlElement( "num_people" )]
        public double NumberOfPeople { get; set; }

        /// <summary>
        /// Room type.
        /// </summary>
        [XmlElement( "type" )]
        public RoomType Type { get; set; }

        /// <summary>
        /// Validate settings against Revit settings.
        /// </summary>
        /// <param name="settingsList">Collected room settings from elements with same type.</param>
        /// <returns>Room settings, or null if none exist or they differ.</returns>
        public RoomSettings Validate( List<RoomSettings> settingsList )
        {
            // A null list throws here rather than returning null.
            var count = settingsList.Count;
            switch (count )
            {
                case 0:
                    return null;
                // A single entry is returned without comparison.
                case 1:
                    return settingsList.First();
                default:
                    // Adjacent pairs are compared, which is enough to prove all entries equal
                    // because equality is transitive.
                    for( var i = 0; i < settingsList.Count - 1; i++ )
                    {
                        // A null room type on any entry throws here.
                        if( !settingsList[i].NumberOfPeople.Equals( settingsList[i + 1].NumberOfPeople ) ||
                            settingsList[i].Type.Id != settingsList[i + 1].Type.Id ||
                            settingsList[i].Type.Name != settingsList[i + 1].Type.Name )
                        {
                            return null;
                        }
                    }
                    // All entries match, so the first stands for the whole group.
                    return settingsList.First();
            }
        }
    }
}
