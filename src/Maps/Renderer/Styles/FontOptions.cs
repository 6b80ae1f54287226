using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// The weight and slant of a text font.
    /// </summary>
    [Code(Developers.Moth)]
    [Flags]
    public enum FontOptions
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = Bold | Italic
    }
}
