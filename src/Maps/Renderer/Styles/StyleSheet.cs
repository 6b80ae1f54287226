using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// The drawing style of a map layer: colours are ARGB ints, dashes are on and off lengths,
    /// sizes and widths are in pixels.
    /// </summary>
    [Code(Developers.Moth)]
    public class StyleSheet
    {
        #region Points, lines and polygons

        public int PointColor { get; set; }
        public PointType PointType { get; set; }
        public float PointSize { get; set; }
        public float PointLineWidth { get; set; }

        public int LineColor { get; set; }
        public float LineWidth { get; set; }
        /// <summary>
        /// The dash pattern of lines; null or empty draws them solid.
        /// </summary>
        public int[] LineDashes { get; set; }

        public int OutlineColor { get; set; }
        public float OutlineWidth { get; set; }
        /// <summary>
        /// The dash pattern of polygon outlines; null or empty draws them solid.
        /// </summary>
        public int[] OutlineDashes { get; set; }
        public FillType FillType { get; set; }
        public int FillColor { get; set; }

        #endregion

        #region Text

        /// <summary>
        /// The angle of annotation labels in degrees.
        /// </summary>
        public float AnnoTextDirection { get; set; }
        public int AnnoTextColor { get; set; }
        public float AnnoTextFontSize { get; set; }
        public string AnnoTextFontFamily { get; set; }
        public FontOptions AnnoTextFontOptions { get; set; }
        public int AnnoTextBackColor { get; set; }
        public int AnnoTextBorderColor { get; set; }
        public float AnnoTextBorderWidth { get; set; }
        public float AnnoTextMargin { get; set; }

        public int InforTextColor { get; set; }
        public float InforTextFontSize { get; set; }
        public string InforTextFontFamily { get; set; }
        public FontOptions InforTextFontOptions { get; set; }
        public int InforTextBackColor { get; set; }
        public int InforTextBorderColor { get; set; }
        public float InforTextBorderWidth { get; set; }

        public int MenuTextColor { get; set; }
        public float MenuTextFontSize { get; set; }
        public string MenuTextFontFamily { get; set; }
        public FontOptions MenuTextFontOptions { get; set; }
        public int MenuTextBackColor { get; set; }
        public int MenuTextBorderColor { get; set; }
        public float MenuTextBorderWidth { get; set; }

        public int ButtonTextColor { get; set; }
        public float ButtonTextFontSize { get; set; }
        public string ButtonTextFontFamily { get; set; }
        public FontOptions ButtonTextFontOptions { get; set; }
        public int ButtonTextBackColor { get; set; }
        public int ButtonTextBorderColor { get; set; }
        public float ButtonTextBorderWidth { get; set; }

        #endregion

        #region Selection

        /// <summary>
        /// The colour of selected points, lines and polygons.
        /// </summary>
        public int SelectedColor { get; set; }
        public PointType SelectedPointType { get; set; }
        /// <summary>
        /// How many times wider a selected shape is drawn than its normal width.
        /// </summary>
        public float SelectedWidthRatio { get; set; }

        #endregion
    }
}
