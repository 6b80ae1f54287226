using Brimeto.Ems.Cross;
using SQLite.Net.Attributes;

namespace Brimeto.Ems.Maps.Tiles
{
    /// <summary>
    /// One row of the MBTiles metadata table: a name and its value. The name is unique, so
    /// writing a name again replaces its value.
    /// </summary>
    [Code(Developers.Moth)]
    [Table("metadata")]
    class MbMetadataEntity
    {
        [Column("name"), Indexed(Name = "metadata_name", Order = 1, Unique = true)]
        public string Name { get; set; }
        [Column("value")]
        public string Value { get; set; }

        public MbMetadataEntity()
        {
        }

        public MbMetadataEntity(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
