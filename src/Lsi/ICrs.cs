using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A coordinate reference system: a zone with its datum, geoid, shift grid, projection and
    /// adjustments, read from a coordinate-system record, which converts coordinates between the
    /// kinds of CoordinateTypes and exports itself to JobXML.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public interface ICrs
    {
        /// <summary>
        /// False when the system uses a datum or projection this app does not support.
        /// </summary>
        bool CanShowOrEdit { get; }
        bool CanTransform { get; }
        bool CanTransformRtx { get; }

        /// <summary>
        /// The geofiles the system needs that ship with the app.
        /// </summary>
        IReadOnlyList<string> PreDefinedGeofiles { get; }

        /// <summary>
        /// The geofiles the system needs that the user supplies.
        /// </summary>
        IReadOnlyList<string> CustomizedGeofiles { get; }

        int Id { get; }
        string SystemName { get; }
        string Name { get; set; }
        Datum Datum { get; }
        GeoidModel Geoid { get; }
        ShiftGrid ShiftGrid { get; }
        Projection Projection { get; }
        HorizontalAdjustment HorizAdjustment { get; }
        VerticalAdjustment VertAdjustment { get; }
        DateTime UpdatedUtc { get; }

        /// <summary>
        /// Builds the transformation engine again from the record; false when it can't be built.
        /// </summary>
        bool RecreateTransformer();

        /// <summary>
        /// Converts a coordinate; latitudes and longitudes are in degrees. False when it can't.
        /// </summary>
        bool Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, out double toX, out double toY, out double toZ);

        /// <summary>
        /// Converts a coordinate at a time; the times pass through the engine.
        /// </summary>
        bool Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, ref double toTime, out double toX, out double toY, out double toZ);

        /// <summary>
        /// The combined scale factor (grid scale times elevation factor) at a point.
        /// </summary>
        bool CombinedFactor(CoordinateTypes fromType, double fromX, double fromY, double fromZ, out double combinedScaleFactor);

        /// <summary>
        /// Writes the system as a JobXML CoordinateSystem element under the environment element.
        /// </summary>
        void ToJxl(XElement environmentElement, bool isSouthAzimuthGridOnly);
    }
}
