namespace Brimeto.Ems.Io
{
    /// <summary>
    /// The field types of a record's attribute table.
    /// </summary>
    public interface IDBFieldTypes
    {
    }
}
