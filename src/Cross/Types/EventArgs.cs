namespace Brimeto.Ems.Cross.Types
{
    /// <summary>
    /// Event data holding one value.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class EventArgs<T> : System.EventArgs
    {
        public T Value { get; private set; }

        public EventArgs(T value)
        {
            Value = value;
        }
    }
}
