namespace Brimeto.Ems.Io
{
    /// <summary>
    /// One attribute value of a record.
    /// </summary>
    public interface IDBData
    {
    }
}
