using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// Describes one parameter of a projection. Each parameter has one shared descriptor, so
    /// descriptors compare by reference.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class ProjParamDesc
    {
        public ProjParamDesc(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
