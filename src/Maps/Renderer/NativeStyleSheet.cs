/*
 * Translates a renderer StyleSheet into Android Paint objects, one set per drawing role: points,
 * lines, polygon outlines and fills, images, four text groups (annotation, info, menu, button)
 * each with text, background and border paints, and selection highlights. The public constructor
 * builds every paint once from the style values and exposes it through a read-only property, so
 * drawing code only reads them. The static FontScale multiplies the point size and text sizes at
 * construction time. Disposal releases the paints through ReleaseManagedResources.
 */
using Android.Graphics;
using Brimeto.Ems.Base;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer
{
    [Code (Developers.Moth)]
    class NativeStyleSheet : DisposableObject
    {
        /// <summary>
        /// Shared by all instances and read only inside the constructor, so it must be set before a
        /// sheet is built; changing it later leaves sheets already built unchanged.
        /// </summary>
        public static float FontScale = 1;
        /// <summary>
        /// Colored from PointColor; circle points are drawn as outlines, any other point type as a
        /// filled shape.
        /// </summary>
        public Paint PointPaint { get; private set; }
        /// <summary>
        /// Already multiplied by FontScale when stored, so callers use it as is.
        /// </summary>
        public float PointSize { get; private set; }
        public Paint LinePaint { get; private set; }
        public float LineWidth { get; private set; }
        public Paint PolygonPaint { get; private set; }
        /// <summary>
        /// Null unless the style's FillType is Solid, so polygon drawing has to check it before
        /// filling.
        /// </summary>
        public Paint PolygonFillPaint { get; private set; }
        public Paint ImagePaint { get; private set; }

        public float AnnoTextAngle { get; private set; }
        public Paint AnnoTextPaint { get; private set; }
        public Paint AnnoTextBackPaint { get; private set; }
        public Paint AnnoTextBorderPaint { get; private set; }
        /// <summary>
        /// Copied from AnnoTextMargin and, unlike the text size, not multiplied by FontScale.
        /// </summary>
        public float AnnoTextMargin { get; private set; }

        public Paint InforTextPaint { get; private set; }
        public Paint InforTextBackPaint { get; private set; }
        public Paint InforTextBorderPaint { get; private set; }

        public Paint MenuTextPaint { get; private set; }
        public Paint MenuTextBackPaint { get; private set; }
        public Paint MenuTextBorderPaint { get; private set; }

        public Paint ButtonTextPaint { get; private set; }
        public Paint ButtonTextBackPaint { get; private set; }
        public Paint ButtonTextBorderPaint { get; private set; }

        public Paint SelectedPointPaint { get; private set; }
        public Paint SelectedLinePaint { get; private set; }
        public Paint SelectedPolygonPaint { get; private set; }

        /// <summary>
        /// Bold, Italic and BoldItalic map one to one onto Android typeface styles; every other
        /// value falls through to Normal.
        /// </summary>
        private static TypefaceStyle GetTypefaceStyle (FontOptions options)
        {
            switch (options)
            {
                case FontOptions.Bold:
                    return TypefaceStyle.Bold;
                case FontOptions.Italic:
                    return TypefaceStyle.Italic;
                case FontOptions.BoldItalic:
                    return TypefaceStyle.BoldItalic;
                default: //(this is really "Regular" (whose value is 0).  None flags are ignored)
                    return TypefaceStyle.Normal;
            }
        }
        /// <summary>
        /// Built with the private constructor, so only ImagePaint is set; every other paint
        /// property of this instance is null.
        /// </summary>
        public static readonly NativeStyleSheet Default = new NativeStyleSheet ();
        /// <summary>
        /// Creates the image paint shared by both constructors: a plain fill with default flags.
        /// </summary>
        private NativeStyleSheet ()
        {
            ImagePaint = new Paint { };
            ImagePaint.SetStyle (Paint.Style.Fill);
        }
        /// <summary>
        /// Chains to the private constructor for ImagePaint, then builds every other paint from
        /// styleSheet; a null styleSheet is rejected before any other paint is made.
        /// </summary>
        public NativeStyleSheet (StyleSheet styleSheet)
            : this ()
        {
            Requires.NotNull (styleSheet, "styleSheet");
            Paint pointPaint = new Paint (PaintFlags.AntiAlias);
            pointPaint.Color = new Color (styleSheet.PointColor);
            if (styleSheet.PointType == PointType.Circle)
            {
                pointPaint.SetStyle (Paint.Style.Stroke);
                pointPaint.StrokeWidth = styleSheet.PointLineWidth;
            }
            else
            {
                pointPaint.SetStyle (Paint.Style.Fill);
            }
            // Scaled once here; e.g. PointSize 5 with FontScale 2 gives 10, which is both the
            // stored PointSize and the paint's stroke width.
            PointSize = styleSheet.PointSize * FontScale;
            pointPaint.StrokeWidth = PointSize;

            PointPaint = pointPaint;

            Paint linePaint = new Paint ();
            linePaint.Color = new Color (styleSheet.LineColor);
            linePaint.AntiAlias = true;
           linePaint.SetStyle (Paint.Style.Stroke);
            linePaint.StrokeWidth = styleSheet.LineWidth;
            // Null or empty LineDashes leaves a solid line. Otherwise the values are copied into
            // the float array DashPathEffect takes and read as alternating on and off lengths from
            // phase 0; e.g. {10, 5} draws 10 on, then 5 off.
            if (styleSheet.LineDashes != null && styleSheet.LineDashes.Length > 0)
            {
                float[] intervals = new float[styleSheet.LineDashes.Length];
                for (int i = 0; i < intervals.Length; i++) intervals[i] = styleSheet.LineDashes[i];
                PathEffect lpe = new DashPathEffect (intervals, 0);
                linePaint.SetPathEffect (lpe);
            }
            LinePaint = linePaint;
            LineWidth = styleSheet.LineWidth;

            // Polygon outline: an antialiased stroke in OutlineColor with its own OutlineWidth and
            // optional OutlineDashes, built the same way as the line dashes.
            Paint polygonPaint = new Paint (PaintFlags.AntiAlias);
            polygonPaint.StrokeWidth = styleSheet.OutlineWidth;
            if (styleSheet.OutlineDashes != null && styleSheet.OutlineDashes.Length > 0)
            {
                float[] intervals = new float[styleSheet.OutlineDashes.Length];
                for (int i = 0; i < intervals.Length; i++) intervals[i] = styleSheet.OutlineDashes[i];
                PathEffect lpe = new DashPathEffect (intervals, 0);
                polygonPaint.SetPathEffect (lpe);
            }
            polygonPaint.SetStyle (Paint.Style.Stroke);
            polygonPaint.Color = new Color (styleSheet.OutlineColor);
            PolygonPaint = polygonPaint;
            // Only a Solid fill type gets a fill paint; any other fill type leaves
            // PolygonFillPaint null and polygons are drawn as outlines only.
            if (styleSheet.FillType == FillType.Solid)
            {
                Paint polygonFillPaint = new Paint ();
                polygonFillPaint.SetStyle (Paint.Style.Fill);
                polygonFillPaint.Color = new Color (styleSheet.FillColor);
                PolygonFillPaint = polygonFillPaint;
            }
            else PolygonFillPaint = null;


            AnnoTextAngle = styleSheet.AnnoTextDirection;
            // Text paints use FillAndStroke with stroke width 0, which Android draws as a
            // hairline, and left alignment, so the x passed to text drawing is the left edge of
            // the text. The size is the style size times FontScale, e.g. 12 with scale 1.5 gives
            // 18.
            Paint annoTextPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.AnnoTextColor),
                StrokeWidth = 0,
                TextAlign = Paint.Align.Left,
                TextSize = styleSheet.AnnoTextFontSize * FontScale,
            };
            annoTextPaint.SetStyle (Paint.Style.FillAndStroke);
            // Typeface.Create takes the family name from the style and the style mapped by
            // GetTypefaceStyle.
            annoTextPaint.SetTypeface (Typeface.Create (styleSheet.AnnoTextFontFamily, GetTypefaceStyle (styleSheet.AnnoTextFontOptions)));
            AnnoTextPaint = annoTextPaint;

            // The background paint is a plain fill without antialiasing; the border paint is an
            // antialiased stroke of the style's border width, which is not scaled by FontScale.
            Paint annoTextBackPaint = new Paint { Color = new Color (styleSheet.AnnoTextBackColor) };
            annoTextBackPaint.SetStyle (Paint.Style.Fill);
            AnnoTextBackPaint = annoTextBackPaint;

            Paint annoTextBorderPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.AnnoTextBorderColor),
                StrokeWidth = styleSheet.AnnoTextBorderWidth,
            };
            annoTextBorderPaint.SetStyle (Paint.Style.Stroke);
            AnnoTextBorderPaint = annoTextBorderPaint;
            AnnoTextMargin = styleSheet.AnnoTextMargin;

            // The info, menu and button groups repeat the annotation pattern with their own color,
            // font, size and border values; only annotation text has an angle and a margin.
            Paint inforTextPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.InforTextColor),
                StrokeWidth = 0,
                TextAlign = Paint.Align.Left,
                TextSize = styleSheet.InforTextFontSize * FontScale,
            };
            inforTextPaint.SetStyle (Paint.Style.FillAndStroke);
            inforTextPaint.SetTypeface (Typeface.Create (styleSheet.InforTextFontFamily, GetTypefaceStyle (styleSheet.InforTextFontOptions)));
            InforTextPaint = inforTextPaint;

            Paint inforTextBackPaint = new Paint { Color = new Color (styleSheet.InforTextBackColor) };
            inforTextBackPaint.SetStyle (Paint.Style.Fill);
            InforTextBackPaint = inforTextBackPaint;

            Paint inforTextBorderPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.InforTextBorderColor),
                StrokeWidth = styleSheet.InforTextBorderWidth,
            };
            inforTextBorderPaint.SetStyle (Paint.Style.Stroke);
            InforTextBorderPaint = inforTextBorderPaint;

            Paint menuTextPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.MenuTextColor),
                StrokeWidth = 0,
                TextAlign = Paint.Align.Left,
                TextSize = styleSheet.MenuTextFontSize * FontScale,
            };
            menuTextPaint.SetStyle (Paint.Style.FillAndStroke);
            menuTextPaint.SetTypeface (Typeface.Create (styleSheet.MenuTextFontFamily, GetTypefaceStyle (styleSheet.MenuTextFontOptions)));
            MenuTextPaint = menuTextPaint;

            Paint menuTextBackPaint = new Paint { Color = new Color (styleSheet.MenuTextBackColor) };
            menuTextBackPaint.SetStyle (Paint.Style.Fill);
            MenuTextBackPaint = menuTextBackPaint;

            Paint menuTextBorderPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.MenuTextBorderColor),
                StrokeWidth = styleSheet.MenuTextBorderWidth,
            };
            menuTextBorderPaint.SetStyle (Paint.Style.Stroke);
            MenuTextBorderPaint = menuTextBorderPaint;

            Paint buttonTextPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.ButtonTextColor),
                StrokeWidth = 0,
                TextAlign = Paint.Align.Left,
                TextSize = styleSheet.ButtonTextFontSize * FontScale,
            };
            buttonTextPaint.SetStyle (Paint.Style.FillAndStroke);
            buttonTextPaint.SetTypeface (Typeface.Create (styleSheet.ButtonTextFontFamily, GetTypefaceStyle (styleSheet.ButtonTextFontOptions)));
            ButtonTextPaint = buttonTextPaint;

            Paint buttonTextBackPaint = new Paint { Color = new Color (styleSheet.ButtonTextBackColor) };
            buttonTextBackPaint.SetStyle (Paint.Style.Fill);
            ButtonTextBackPaint = buttonTextBackPaint;

            Paint buttonTextBorderPaint = new Paint (PaintFlags.AntiAlias)
            {
                Color = new Color (styleSheet.ButtonTextBorderColor),
                StrokeWidth = styleSheet.ButtonTextBorderWidth,
            };
            buttonTextBorderPaint.SetStyle (Paint.Style.Stroke);
            ButtonTextBorderPaint = buttonTextBorderPaint;
            // Selection paints share one color for all shape kinds and widen the normal width by
            // SelectedWidthRatio, e.g. line width 2 with ratio 3 gives 6.
            Paint pointSelected = new Paint (PaintFlags.AntiAlias);
            pointSelected.Color = new Color (styleSheet.SelectedColor);
            if (styleSheet.SelectedPointType == PointType.Circle)
            {
                pointSelected.SetStyle (Paint.Style.Stroke);
            }
            else
            {
                pointSelected.SetStyle (Paint.Style.Fill);
            }
            // Uses the raw styleSheet.PointSize rather than the scaled PointSize, so with
            // FontScale 2, PointSize 4 and ratio 2 the width is 8, not 16. The selected shape
            // follows SelectedPointType, not PointType.
            pointSelected.StrokeWidth = styleSheet.PointSize * styleSheet.SelectedWidthRatio;
            SelectedPointPaint = pointSelected;

            Paint lineSelected = new Paint (PaintFlags.AntiAlias);
            lineSelected.Color = new Color (styleSheet.SelectedColor);
            lineSelected.SetStyle (Paint.Style.Stroke);
            lineSelected.StrokeWidth = styleSheet.LineWidth * styleSheet.SelectedWidthRatio;
            // The selected line reuses LineDashes, so the highlight keeps the dash pattern of the
            // normal line.
            if (styleSheet.LineDashes != null && styleSheet.LineDashes.Length > 0)
            {
                float[] intervals = new float[styleSheet.LineDashes.Length];
                for (int i = 0; i < intervals.Length; i++) intervals[i] = styleSheet.LineDashes[i];
                PathEffect lpe = new DashPathEffect (intervals, 0);
                lineSelected.SetPathEffect (lpe);
            }

            SelectedLinePaint = lineSelected;

            Paint polygonSelected = new Paint (PaintFlags.AntiAlias);
            polygonSelected.StrokeWidth = styleSheet.OutlineWidth * styleSheet.SelectedWidthRatio;
            // The selected outline likewise reuses OutlineDashes; no selected fill paint is built,
            // so a selected polygon gets only a wider outline.
            if (styleSheet.OutlineDashes != null && styleSheet.OutlineDashes.Length > 0)
            {
                float[] intervals = new float[styleSheet.OutlineDashes.Length];
                for (int i = 0; i < intervals.Length; i++) intervals[i] = styleSheet.OutlineDashes[i];
                PathEffect lpe = new DashPathEffect (intervals, 0);
                polygonSelected.SetPathEffect (lpe);
            }
            polygonSelected.SetStyle (Paint.Style.Stroke);
            polygonSelected.Color = new Color (styleSheet.SelectedColor);
            SelectedPolygonPaint = polygonSelected;
        }

        /// <summary>
        /// Disposes each paint built by the public constructor plus ImagePaint, then lets the base
        /// class finish. PolygonFillPaint is the only one checked for null because it exists only
        /// for solid fills.
        /// </summary>
        protected override void ReleaseManagedResources ()
        {
            PointPaint.Dispose ();
            LinePaint.Dispose ();
            PolygonPaint.Dispose ();
            if (PolygonFillPaint != null) PolygonFillPaint.Dispose ();
            ImagePaint.Dispose ();
            AnnoTextPaint.Dispose ();
            AnnoTextBackPaint.Dispose ();
            AnnoTextBorderPaint.Dispose ();
            InforTextPaint.Dispose ();
            InforTextBackPaint.Dispose ();
            InforTextBorderPaint.Dispose ();
            MenuTextPaint.Dispose ();
            MenuTextBackPaint.Dispose ();
            MenuTextBorderPaint.Dispose ();
            ButtonTextPaint.Dispose ();
            ButtonTextBackPaint.Dispose ();
            ButtonTextBorderPaint.Dispose ();
            SelectedPointPaint.Dispose ();
            SelectedLinePaint.Dispose ();
            SelectedPolygonPaint.Dispose ();
            base.ReleaseManagedResources ();
        }
    }
}
