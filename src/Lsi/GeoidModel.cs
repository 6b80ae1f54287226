using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A geoid model: its name and the file holding its grid.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class GeoidModel
    {
        /// <summary>
        /// Stands for no geoid model.
        /// </summary>
        public static readonly GeoidModel None = new GeoidModel("None", String.Empty);

        public GeoidModel(string name, string fileName)
        {
            Name = name;
            FileName = fileName;
        }

        public string Name { get; private set; }

        public string FileName { get; private set; }
    }
}
