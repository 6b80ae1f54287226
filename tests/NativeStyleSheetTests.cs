/*
 * Checks that NativeStyleSheet turns a StyleSheet into Android Paint objects: colours, stroke or
 * fill style, widths, dash intervals, typefaces and text sizes, with point and text sizes scaled
 * by the static FontScale. Style builds one fully set StyleSheet and fills the four text kinds'
 * properties by reflection from their name prefixes. Get and Check read paints back by property
 * name and compare them field by field. Further tests cover dashes and fill turned off, the
 * FontOptions to TypefaceStyle mapping, disposal releasing every paint's native handle, and
 * refusal of a null style.
 */
using System;
using System.Linq;
using Android.Graphics;
using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Styles;
using Xunit;

namespace Brimeto.Ems.Tests
{
    // One class, so the tests that change the static FontScale never run beside the others.
    public class NativeStyleSheetTests
    {
        /// <summary>
        /// Prefixes shared by property names on StyleSheet and NativeStyleSheet, also used as font
        /// family names, so a typeface's FamilyName shows which text kind it came from.
        /// </summary>
        private static readonly string[] Texts = { "AnnoText", "InforText", "MenuText", "ButtonText" };

        // Text kind k (1 to 4) takes colour 10k, size 10k+1, back colour 10k+2, border colour 10k+3 and width 10k+4.
        private static StyleSheet Style(PointType point = PointType.Circle, FontOptions font = FontOptions.Bold)
        {
            var style = new StyleSheet
            {
                PointColor = 1, PointType = point, PointSize = 5, PointLineWidth = 9,
                LineColor = 2, LineWidth = 2, LineDashes = new[] { 4, 2 },
                OutlineColor = 3, OutlineWidth = 3, OutlineDashes = new[] { 6, 3 },
                FillType = FillType.Solid, FillColor = 4, AnnoTextDirection = 30, AnnoTextMargin = 15,
                SelectedColor = 50, SelectedPointType = point, SelectedWidthRatio = 3,
            };
            for (int k = 1; k <= 4; k++)
            {
                var values = new (string, object)[] { ("Color", 10 * k), ("FontSize", 10f * k + 1), ("FontFamily", Texts[k - 1]),
                    ("FontOptions", font), ("BackColor", 10 * k + 2), ("BorderColor", 10 * k + 3), ("BorderWidth", 10f * k + 4) };
                foreach (var (name, value) in values)
                {
                    // Property names join a prefix and a suffix; for k = 3, "MenuText" +
                    // "FontSize" is set to 31.
                    typeof(StyleSheet).GetProperty(Texts[k - 1] + name).SetValue(style, value);
                }
            }
            return style;
        }

        private static Paint Get(NativeStyleSheet sheet, string name)
        {
            return (Paint)typeof(NativeStyleSheet).GetProperty(name).GetValue(sheet);
        }

        private static void Check(Paint paint, int color, Paint.Style style, float width, params float[] dashes)
        {
            // ToArgb gives the colour as an int, so the small ints set in Style compare directly.
            Assert.Equal(color, paint.Color.ToArgb());
            // Paint.Style values are compared by reference.
            Assert.Same(style, paint.GetStyle());
            Assert.Equal(width, paint.StrokeWidth);
            // A paint without a DashPathEffect counts as having no intervals, so dash-free checks
            // simply pass no dashes.
            Assert.Equal(dashes, (paint.PathEffect as DashPathEffect)?.Intervals ?? new float[0]);
        }

        [Fact]
        public void BuildsEveryPaintFromTheStyleAndDisposesEachOnce()
        {
            var sheet = new NativeStyleSheet(Style());

            // A Circle point is stroked, and its width is PointSize 5, not PointLineWidth 9.
            Check(sheet.PointPaint, 1, Paint.Style.Stroke, 5);
            Assert.Equal(5, sheet.PointSize);
            Check(sheet.LinePaint, 2, Paint.Style.Stroke, 2, 4, 2);
            Assert.Equal(2, sheet.LineWidth);
            Check(sheet.PolygonPaint, 3, Paint.Style.Stroke, 3, 6, 3);
            // The fill paint is solid with width 0.
            Check(sheet.PolygonFillPaint, 4, Paint.Style.Fill, 0);
            Assert.Same(Paint.Style.Fill, sheet.ImagePaint.GetStyle());
            Assert.Equal(30, sheet.AnnoTextAngle);
            Assert.Equal(15, sheet.AnnoTextMargin);
            for (int k = 1; k <= 4; k++)
            {
                Paint text = Get(sheet, Texts[k - 1] + "Paint");
                // Text paints fill and stroke with width 0; size, family and style come from the
                // kind's own properties.
                Check(text, 10 * k, Paint.Style.FillAndStroke, 0);
                Assert.Equal(10 * k + 1, text.TextSize);
                Assert.Equal(Texts[k - 1], text.Typeface.FamilyName);
                Assert.Equal(TypefaceStyle.Bold, text.Typeface.Style);
                Check(Get(sheet, Texts[k - 1] + "BackPaint"), 10 * k + 2, Paint.Style.Fill, 0);
                Check(Get(sheet, Texts[k - 1] + "BorderPaint"), 10 * k + 3, Paint.Style.Stroke, 10 * k + 4);
            }
            Check(sheet.SelectedPointPaint, 50, Paint.Style.Stroke, 15);
            Check(sheet.SelectedLinePaint, 50, Paint.Style.Stroke, 6, 4, 2);
            Check(sheet.SelectedPolygonPaint, 50, Paint.Style.Stroke, 9, 6, 3);
            Assert.NotNull(NativeStyleSheet.Default.ImagePaint);
            // The Default sheet has an image paint but no point paint.
            Assert.Null(NativeStyleSheet.Default.PointPaint);

            var paints = typeof(NativeStyleSheet).GetProperties().Where(p => p.PropertyType == typeof(Paint))
                .Select(p => Get(sheet, p.Name)).ToList();
            // All 20 Paint properties are distinct objects, so disposing the sheet releases each
            // one once, and every handle ends up zero.
            Assert.Equal(20, paints.Distinct().Count());
            sheet.Dispose();
            Assert.All(paints, p => Assert.Equal(IntPtr.Zero, p.Handle));
        }

        [Fact]
        public void FilledPointsSolidLinesAndNoFill()
        {
            // A Square point is filled rather than stroked.
            var style = Style(point: PointType.Square);
            // Null dashes and empty dashes both leave the paint without a path effect.
            style.LineDashes = null;
            style.OutlineDashes = new int[0];
            // FillType.None gives no fill paint at all.
            style.FillType = FillType.None;
            var sheet = new NativeStyleSheet(style);

            Check(sheet.PointPaint, 1, Paint.Style.Fill, 5);
            Check(sheet.SelectedPointPaint, 50, Paint.Style.Fill, 15);
            Assert.All(new[] { sheet.LinePaint, sheet.PolygonPaint, sheet.SelectedLinePaint, sheet.SelectedPolygonPaint }, p => Assert.Null(p.PathEffect));
            Assert.Null(sheet.PolygonFillPaint);
            sheet.Dispose();
        }

        [Theory]
        [InlineData(FontOptions.Regular, TypefaceStyle.Normal)]
        [InlineData(FontOptions.Bold, TypefaceStyle.Bold)]
        [InlineData(FontOptions.Italic, TypefaceStyle.Italic)]
        [InlineData(FontOptions.BoldItalic, TypefaceStyle.BoldItalic)]
        [InlineData((FontOptions)4, TypefaceStyle.Normal)]
        public void FontOptionsGiveTheTypefaceStyle(FontOptions options, TypefaceStyle expected)
        {
            var sheet = new NativeStyleSheet(Style(font: options));

            Assert.All(Texts, t => Assert.Equal(expected, Get(sheet, t + "Paint").Typeface.Style));
        }

        [Fact]
        public void FontScaleScalesPointAndTextSizesOfSheetsBuiltAfter()
        {
            try
            {
                // FontScale is read when the sheet is built; changing it to 3 afterwards must not
                // affect this sheet.
                NativeStyleSheet.FontScale = 2;
                var sheet = new NativeStyleSheet(Style());
                NativeStyleSheet.FontScale = 3;

                // PointSize 5 scales to 10, text sizes 11 and 41 scale to 22 and 82, LineWidth
                // stays 2, and the selected point width stays 5*3 = 15 without the font scale.
                Assert.Equal(10, sheet.PointSize);
                Assert.Equal(10, sheet.PointPaint.StrokeWidth);
                Assert.Equal(22, sheet.AnnoTextPaint.TextSize);
                Assert.Equal(82, sheet.ButtonTextPaint.TextSize);
                Assert.Equal(2, sheet.LineWidth);
                Assert.Equal(15, sheet.SelectedPointPaint.StrokeWidth);
            }
            finally
            {
                // Reset even when an assertion fails, since FontScale is static and would leak
                // into other tests.
                NativeStyleSheet.FontScale = 1;
            }
        }

        [Fact]
        public void NullStyleIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => new NativeStyleSheet(null));
        }
    }
}
