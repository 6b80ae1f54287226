using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// An ellipsoid given by its semi-major axis in metres and its inverse flattening.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class Ellipsoid
    {
        public Ellipsoid(string name, double semiMajorA, double inverseFlat)
        {
            Name = name;
            SemiMajorA = semiMajorA;
            InverseFlat = inverseFlat;
        }

        public string Name { get; private set; }

        public double SemiMajorA { get; private set; }

        public double InverseFlat { get; private set; }
    }
}
