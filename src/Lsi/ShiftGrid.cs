using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A shift grid applied to grid coordinates: its name and its file.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class ShiftGrid
    {
        /// <summary>
        /// Stands for no shift grid.
        /// </summary>
        public static readonly ShiftGrid None = new ShiftGrid("None", String.Empty);

        public ShiftGrid(string name, string fileName)
        {
            Name = name;
            FileName = fileName;
        }

        public string Name { get; private set; }

        public string FileName { get; private set; }
    }
}
