/*
 * Wraps one native coordinate-system record (ics) as an ICrs. The constructor reads the record
 * once into managed model objects: Datum, Geoid, ShiftGrid, Projection and both adjustments. It
 * also sorts the grid and model files it meets into predefined and customized lists and asks
 * CoreXManager for a transformer. The Transform and CombinedFactor methods pass coordinates to
 * that transformer, turning degrees into radians on the way in and back into degrees on the way
 * out for lat/long types. The ToJxl writers, ToSiteEntity and Dump read ics directly at call time
 * rather than the managed snapshot, so edits made later through Name or the local-site setters
 * show up there. Disposal releases both ics and the transformer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Brimeto.Ems.DomainModel.CoreX;

namespace Brimeto.Ems.Lsl.Internal
{
    /// <summary>
    /// Crs is the internal implementation of Lsi.ICrs
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    internal class Crs : DisposableObject, ICrs
    {
        /// <summary>
        /// Semi-major axis and flattening that ToJxlWriteDatum writes as the target ellipsoid for
        /// three- and seven-parameter datums.
        /// </summary>
        const double WGS84_A = 6378137.0;
        const double WGS84_B = 6356752.3142;
        const double WGS84_FLAT = 0.0033528106718309896;
        const double WGS84_IFLAT = 298.25722293286972;
        /// <summary>
        /// Native record that every getter, setter, writer and dump in this class reads. This
        /// object owns it and disposes it in ReleaseUnmanagedResources.
        /// </summary>
        private Brimeto.CsdManagementWrapper.ICoordinateSystem ics;
        /// <summary>
        /// Transformation engine built from ics. It is null when CoreXManager cannot build one, and
        /// every transform method checks for that before use. RecreateTransformer replaces it.
        /// </summary>
        private Brimeto.GeodeticXWrapper.IGeodeticXTransformer transformer;
        /// <summary>
        /// Constructor 
        /// </summary>
        public Crs(Brimeto.CsdManagementWrapper.ICoordinateSystem crs, DateTime updateTime)
        {
            // A null record is rejected before anything is read from it, because every later step
            // and every member of the class dereferences ics.
            Requires.NotNull(crs, "crs");

            this.ics = crs;
            this.UpdatedUtc = updateTime;

            // Id is the zone system id of the record, not the system id; SystemName comes from the
            // record's system name.
            Id = crs.ZoneSystemId();
            SystemName = crs.SystemName();

            // All model properties start null, so the early return for an unknown datum type
            // leaves them null rather than half-built.
            Datum = null;
            Geoid = null;
            ShiftGrid = null;
            Projection = null;
            HorizAdjustment = null;
            VertAdjustment = null;

            // workaround for supporting customized CRS:
            // we don't show CRS which uses projection/grid which is not supported by advance
            CanShowOrEdit = true;

            // Collect grid and model file names while the datum, geoid, shift grid and projection
            // are read. Sets drop repeats when two parts name the same file.
            HashSet<string> preDefGeofiles = new HashSet<string>();
            HashSet<string> customGeofiles = new HashSet<string>();

            // Maps the wrapper's datum enum onto DatumTransformationTypes. An unlisted datum type
            // marks the system as not showable and returns at once. That leaves Datum, Geoid,
            // ShiftGrid, Projection, the adjustments, both geofile lists and the transformer null,
            // so CanTransform is false.
            DatumTransformationTypes dtt = DatumTransformationTypes.None;
            switch (crs.DatumType())
            {
                case Brimeto.CsdManagementWrapper.csmDatumTypes.adjDATUM_MOLO_3:
                    dtt = DatumTransformationTypes.ThreeParameter;
                    break;

                case Brimeto.CsdManagementWrapper.csmDatumTypes.adjDATUM_MOLO_7:
                    dtt = DatumTransformationTypes.SevenParameter;
                    break;

                case Brimeto.CsdManagementWrapper.csmDatumTypes.adjDATUM_GRID:
                    dtt = DatumTransformationTypes.Grid;
                    break;

                case Brimeto.CsdManagementWrapper.csmDatumTypes.adjDATUM_NONE:
                    dtt = DatumTransformationTypes.None;
                    break;

                case Brimeto.CsdManagementWrapper.csmDatumTypes.adjDATUM_RTCM_GRID:
                    dtt = DatumTransformationTypes.RTDGrid;
                    break;

                default:
                    CanShowOrEdit = false;
                    return;
            }

            bool supported;
            // The projection lookup decides CanShowOrEdit from here on. Unlike an unknown datum
            // type, an unsupported zone type does not stop construction; the rest of the model is
            // still built, and the projection falls back to NoProjection.
            ProjectionTypes pt = GetProjectionTypeCoordinateSystem(crs, out supported);
            CanShowOrEdit = supported;

            switch (dtt)
            {
                case DatumTransformationTypes.None:
                    // With no datum transformation, a WGS84 datum of its own is used, so the EPSG
                    // codes written below stay this system's.
                    Datum = new Datum(CrsManager.Dt_WGS1984.Name, CrsManager.Dt_WGS1984.Ellipsoid, CrsManager.Dt_WGS1984.Direction, 0.0, 0.0, 0.0);
                    break;

                case DatumTransformationTypes.ThreeParameter:
                    // The three translations are passed as read, with direction LocalToWGS84.
                    // GetProperEllipsoid receives the ellipse name, semi-major axis and inverse
                    // flattening to pick or build the ellipsoid.
                    Datum = new Datum(crs.DatumName(),
                        CrsManager.GetProperEllipsoid(crs.EllipseName(), crs.EllipseA(), crs.EllipseInverseFlat()),
                        DatumTransformationDirections.LocalToWGS84,
                        crs.DatumTranslationX(), crs.DatumTranslationY(), crs.DatumTranslationZ());
                    break;

                case DatumTransformationTypes.SevenParameter:
                    // Rotations are wrapped as Radian values, and the scale factor becomes a
                    // parts-per-million difference. For example, a scale of 1.000002 gives
                    // (1.000002 - 1.0) * 1e6 = 2 ppm. ToJxlWriteDatum applies the same conversion
                    // before reversing.
                    Datum = new Datum(crs.DatumName(),
                        CrsManager.GetProperEllipsoid(crs.EllipseName(), crs.EllipseA(), crs.EllipseInverseFlat()),
                        DatumTransformationDirections.LocalToWGS84,
                        crs.DatumTranslationX(), crs.DatumTranslationY(), crs.DatumTranslationZ(),
                        (Radian)crs.DatumRotationX(), (Radian)crs.DatumRotationY(), (Radian)crs.DatumRotationZ(),
                        (crs.DatumScale() - 1.0) * 1e6);
                    break;

                case DatumTransformationTypes.Grid:
                    // A grid datum names separate latitude, longitude and height shift files. Each
                    // file goes to the predefined set when CrsManager knows it as a predefined
                    // datum grid, and to the customized set otherwise. AddGeofile skips blank
                    // names.
                    var latitudeGridFile = crs.DatumLatitudeShiftGridFileName();
                    var longitudeGridFile = crs.DatumLongitudeShiftGridFileName();
                    var heightGridFile = crs.DatumHeightShiftGridFileName();
                    Datum = new Datum(crs.DatumName(), CrsManager.GetProperEllipsoid(crs.EllipseName(), crs.EllipseA(), crs.EllipseInverseFlat()), latitudeGridFile, longitudeGridFile, heightGridFile);
                    AddGeofile(CrsManager.FindPreDatumGrid(latitudeGridFile) != null ? preDefGeofiles : customGeofiles, latitudeGridFile);
                    AddGeofile(CrsManager.FindPreDatumGrid(longitudeGridFile) != null ? preDefGeofiles : customGeofiles, longitudeGridFile);
                    AddGeofile(CrsManager.FindPreDatumGrid(heightGridFile) != null ? preDefGeofiles : customGeofiles, heightGridFile);
                    break;

                case DatumTransformationTypes.RTDGrid:
                    // An RTD-grid datum takes a single file name, and that file is not added to
                    // either geofile list.
                    Datum = new Datum(crs.DatumName(), CrsManager.GetProperEllipsoid(crs.EllipseName(), crs.EllipseA(), crs.EllipseInverseFlat()), crs.DatumRtdFileName());
                    break;

                default:
                    break;
            }

            // The EPSG codes are copied whenever a datum exists, including the WGS84 datum built
            // for the no-transformation case. The wrapper values are cast to int.
            if (Datum != null)
            {
                Datum.LocalGeogCSEPSG = (int)crs.LocalGeogCSEPSG();
                Datum.LocalGeocCSEPSG = (int)crs.LocalGeocCSEPSG();
                Datum.LocalDatumEPSG = (int)crs.LocalDatumEPSG();
                Datum.DatumTransfoEPSG = (int)crs.DatumTransfoEPSG();
                Datum.GlobalGeogCSEPSG = (int)crs.GlobalGeogCSEPSG();
                Datum.GlobalGeocCSEPSG = (int)crs.GlobalGeocCSEPSG();
                Datum.GlobalDatumEPSG = (int)crs.GlobalDatumEPSG();
            }

            // A geoid whose file CrsManager recognises reuses the predefined model and counts as a
            // predefined file. Otherwise a new GeoidModel is built from the record's geoid name
            // and file name and counted as customized.
            if (crs.HasGeoid())
            {
                var geoidName = crs.GeoidName();
                var geoidFileName = crs.GeoidFileName();
                Geoid = CrsManager.FindPreGeoidModel(geoidFileName);
                if (Geoid != null)
                {
                    // true grid
                    AddGeofile(preDefGeofiles, geoidFileName);
                }
                else
                {
                    Geoid = new GeoidModel(geoidName, geoidFileName);
                    AddGeofile(customGeofiles, geoidFileName);
                }
            }
            else
            {
                // GeoidModel.None and ShiftGrid.None below are used instead of null when the
                // record has no geoid or shift grid. So after a full construction these properties
                // are never null.
                Geoid = GeoidModel.None;
            }

            if (crs.ZoneHasShiftGridFile())
            {
                var shiftGridFileName = crs.ZoneShiftGridFileName();
                ShiftGrid = CrsManager.FindPreShiftGrid(shiftGridFileName);
                if (ShiftGrid != null)
                {
                    // true shift grid
                    AddGeofile(preDefGeofiles, shiftGridFileName);
                }
                else
                {
                    // A customized shift grid is named after its file without the extension; for
                    // example, a file abc.ggf gives the name abc.
                    ShiftGrid = new ShiftGrid(System.IO.Path.GetFileNameWithoutExtension(shiftGridFileName), shiftGridFileName);
                    AddGeofile(customGeofiles, shiftGridFileName);
                }
            }
            else
            {
                ShiftGrid = ShiftGrid.None;
            }

            // Only a real projection builds a Projection. NoProjection, which covers
            // grid-scale-only zones and unsupported ones, leaves Projection null.
            if (pt != ProjectionTypes.NoProjection)
            {
                List<ProjParamDesc> exParams = new List<ProjParamDesc>();
                List<object> exValues = new List<object>();

                // The descriptor list for this projection type fixes both the order and the set of
                // parameters. The loop below adds exactly one value per descriptor, so _params[i]
                // and _values[i] stay paired.
                var _params = CrsManager.GetParamDescsByTypeInternal(pt).ToList();
                List<object> _values = new List<object>();

                for (int i = 0; i < _params.Count; i++)
                {
                    var param = _params[i];
                    object value = null;

                    if (param == CrsManager.Ppd_Is_South_Azimuth)
                    {
                        value = ics.ZoneIsSouthAzimuth();
                    }
                    else if (param == CrsManager.Ppd_Is_North_Positive)
                    {
                        // The flags are inverted here: north-positive is true when the record is
                        // not a south grid, and east-positive is true when it is not a west grid.
                        value = !ics.ZoneIsSouthGrid();
                    }
                    else if (param == CrsManager.Ppd_Is_East_Positive)
                    {
                        value = !ics.ZoneIsWestGrid();
                    }
                    else if (param == CrsManager.Ppd_Ori_Lat)
                    {
                        // Angles come from the record in radians and are stored in degrees; for
                        // example, an origin latitude of π/4 becomes 45.
                        value = Radian.ToDegree(crs.ZoneOriginLatitude());
                    }
                    else if (param == CrsManager.Ppd_Ori_Lon)
                    {
                        value = Radian.ToDegree(crs.ZoneOriginLongitude());
                    }
                    else if (param == CrsManager.Ppd_Scale)
                    {
                        value = crs.ZoneOriginScale();
                    }
                    else if (param == CrsManager.Ppd_False_Easting)
                    {
                        value = crs.ZoneOriginEast();
                    }
                    else if (param == CrsManager.Ppd_False_Northing)
                    {
                        value = crs.ZoneOriginNorth();
                    }
                    else if (param == CrsManager.Ppd_Lat_Parallel_1)
                    {
                        value = Radian.ToDegree(crs.ZoneNorthParallel());
                    }
                    else if (param == CrsManager.Ppd_Lat_Parallel_2)
                    {
                        value = Radian.ToDegree(crs.ZoneSouthParallel());
                    }
                    else if (param == CrsManager.Ppd_Is_Rectified_Coordinates)
                    {
                        value = ics.ZoneRectify();
                    }
                    else if (param == CrsManager.Ppd_Origin_Type)
                    {
                        // The oblique Mercator origin type is stored as one of two display
                        // strings. Any origin type other than the equator value maps to "Origin at
                        // center of projection"; the azimuth type below follows the same rule.
                        value = (ics.ZoneOriginType() == Brimeto.CsdManagementWrapper.csmMercAngleOriginType.adjORIGIN_TYPE_EQUATOR) ? "Origin at equator" : "Origin at center of projection";
                    }
                    else if (param == CrsManager.Ppd_Azimuth)
                    {
                        value = Radian.ToDegree(ics.ZoneAzimuth());
                    }
                    else if (param == CrsManager.Ppd_Azimuth_Type)
                    {
                        value = (ics.ZoneAzimuthType() == Brimeto.CsdManagementWrapper.csmMercAngleAzimuthType.adjAZ_TYPE_AT_EQUATOR) ? "Origin at equator" : "Origin at center of projection";
                    }
                    else if (param == CrsManager.Ppd_Pt1_Lat)
                    {
                        value = Radian.ToDegree(ics.ZonePointOneLatitude());
                    }
                    else if (param == CrsManager.Ppd_Pt1_Lon)
                    {
                        value = Radian.ToDegree(ics.ZonePointOneLongitude());
                    }
                    else if (param == CrsManager.Ppd_Pt2_Lat)
                    {
                        value = Radian.ToDegree(ics.ZonePointTwoLatitude());
                    }
                    else if (param == CrsManager.Ppd_Pt2_Lon)
                    {
                        value = Radian.ToDegree(ics.ZonePointTwoLongitude());
                    }
                    else if (param == CrsManager.Ppd_Pole)
                    {
                        // The pole is chosen from the sign of the origin latitude. A latitude of
                        // exactly 0 is not greater than 0, so it yields "South".
                        value = (ics.ZoneOriginLatitude() > 0) ? "North" : "South";
                    }
                    else if (param == CrsManager.Ppd_Ferro_Constant)
                    {
                        value = Radian.ToDegree(crs.ZoneFerroConstant());
                    }
                    else if (param == CrsManager.Ppd_Denmark_Area)
                    {
                        // Any Denmark value other than the three named areas, including the
                        // explicit none value, is logged as an error and stored as "Jutland", so
                        // the parameter is never left null.
                        switch (ics.ZoneDenmarkCoordinateSystem())
                        {
                            case Brimeto.CsdManagementWrapper.csmDenmarkSystem.adjDENMARK_JUTLAND:
                                value = "Jutland";
                                break;

                            case Brimeto.CsdManagementWrapper.csmDenmarkSystem.adjDENMARK_ZEELAND:
                                value = "Zeeland";
                                break;

                            case Brimeto.CsdManagementWrapper.csmDenmarkSystem.adjDENMARK_BORNHOLM:
                                value = "Bornholm";
                                break;

                            case Brimeto.CsdManagementWrapper.csmDenmarkSystem.adjDENMARK_NONE:
                            default:
                                Log.Logger<Crs>(this).Error("Wrong parameter for Denmark system");
                                value = "Jutland";
                                break;
                        }
                    }
                    else if (param == CrsManager.Ppd_Proj_Gridfile)
                    {
                        // The projection grid file is stored as the value and also classified. It
                        // counts as predefined when CrsManager finds it as a predefined projection
                        // grid, and as customized otherwise.
                        value = ics.ZoneGridFileName();
                        var fn = value as string;
                        AddGeofile(CrsManager.FindPreProjectionGrid(fn) != null ? preDefGeofiles : customGeofiles, fn);
                    }
                    else if (param == CrsManager.Ppd_ProjCSEPSG)
                    {
                        // Both EPSG codes go into the extra parameter and value lists. A 0
                        // placeholder keeps the main lists paired until the loop below removes
                        // these entries.
                        exParams.Add(param);
                        exValues.Add((int)ics.ProjCSEPSG());
                        value = 0;
                    }
                    else if (param == CrsManager.Ppd_CompdCSEPSG)
                    {
                        exParams.Add(param);
                        exValues.Add((int)ics.CompdCSEPSG());
                        value = 0;
                    }

                    // Descriptors that match no branch still get a null value, so every descriptor
                    // in the list has an entry.
                    _values.Add(value);
                }

                // The loop walks backwards so that RemoveAt does not shift the positions of
                // entries not yet checked. Removing from both lists at the same index keeps the
                // pairs aligned.
                for (int i = _params.Count - 1; i >= 0; i--)
                {
                    if (_params[i] == CrsManager.Ppd_ProjCSEPSG || _params[i] == CrsManager.Ppd_CompdCSEPSG)
                    {
                        _params.RemoveAt(i);
                        _values.RemoveAt(i);
                    }
                }

                // The main lists hold the editable parameters; the extra lists carry the EPSG
                // codes separately.
                Projection = new Projection(pt, _params, _values, exParams, exValues);
            }

            if (!crs.HasHorizAdjustment())
            {
                HorizAdjustment = HorizontalAdjustment.None;
            }
            else
            {
                // The rotation is wrapped as Radian. The other values are passed in the order
                // origin north, origin east, translation north, translation east, then scale.
                HorizAdjustment = new HorizontalAdjustment(crs.HorizAdjustmentOriginNorth(), crs.HorizAdjustmentOriginEast(),
                crs.HorizAdjustmentTranslationNorth(), crs.HorizAdjustmentTranslationEast(),
                (Radian)crs.HorizAdjustmentRotation(), crs.HorizAdjustmentScale());
            }

            if (!crs.HasVertAdjustment())
            {
                VertAdjustment = VerticalAdjustment.None;
            }
            else
            {
                double OriN = crs.VertAdjustmentOriginNorth();
                double OriE = crs.VertAdjustmentOriginEast();
                double SlopeN = crs.VertAdjustmentSlopeNorth();
                double SlopeE = crs.VertAdjustmentSlopeEast();
                double K = crs.VertAdjustmentConstantAdjustment();

                // A constant-only adjustment is used when any origin or slope value fails the
                // CoreX validity check, or when all four are zero. For example, origins and slopes
                // all 0 with a constant of 0.12 give VerticalAdjustment(0.12). The constant itself
                // is not checked.
                if (!Defaults.IsValidCoreXValue(OriN) || !Defaults.IsValidCoreXValue(OriE) || !Defaults.IsValidCoreXValue(SlopeN) || !Defaults.IsValidCoreXValue(SlopeE)
                    || (OriN == 0.0 && OriE == 0.0 && SlopeN == 0.0 && SlopeE == 0.0))
                {
                    VertAdjustment = new VerticalAdjustment(K);
                }
                else
                {
                    VertAdjustment = new VerticalAdjustment(OriN, OriE, SlopeN, SlopeE, K);
                }
            }

            // The lists are fixed copies of the sets at construction time and are not updated by
            // later changes to ics.
            PreDefinedGeofiles = preDefGeofiles.ToList();
            CustomizedGeofiles = customGeofiles.ToList();

            // The transformer is built last, from the same record, and may be null. CanTransform
            // and every transform method depend on it.
            transformer = CoreXManager.GetTransformer(crs);
        }

        /// <summary>
        /// Releases the native record and the transformer, skipping whichever is null, and then
        /// lets the base class release its own resources.
        /// </summary>
        protected override void  ReleaseUnmanagedResources()
        {
            if (ics != null)
            {
                ics.Dispose();
            }

            if (transformer != null)
            {
                transformer.Dispose();
            }

            base.ReleaseUnmanagedResources();
        }
       
        #region ICrs

        public bool CanShowOrEdit { get; private set; }
        /// <summary>
        /// CanTransformRtx also requires a datum with a positive global datum EPSG code. That is
        /// never the case after the early return for an unknown datum type, because Datum is then
        /// null.
        /// </summary>
        public bool CanTransform { get { return transformer != null; } }
        public bool CanTransformRtx { get { return transformer != null && Datum != null && Datum.GlobalDatumEPSG > 0; } }
        public IReadOnlyList<string> PreDefinedGeofiles { get; private set; }
        public IReadOnlyList<string> CustomizedGeofiles { get; private set; }

        /// <summary>
        /// Id, SystemName and UpdatedUtc are copied at construction, and SetSystemName below does
        /// not update SystemName.
        /// </summary>
        public int Id { get; internal set; }

        public string SystemName { get; internal set; }

        /// <summary>
        /// Name reads and writes the record live. Setting it changes both the record name and the
        /// zone name, and ToJxl and ToSiteEntity pick up the new zone name.
        /// </summary>
        public string Name
        {
            get
            {
                return ics.RecordName();
            }

            set
            {
                ics.SetRecordName(value);
                ics.SetZoneName(value);
            }
        }

        /// <summary>
        /// Datum and the model properties that follow are assigned only in the constructor. Later
        /// edits to ics are not reflected in them.
        /// </summary>
        public Datum Datum { get; private set; }

        public GeoidModel Geoid { get; private set; }

        public ShiftGrid ShiftGrid { get; private set; }

        public Projection Projection { get; private set; }

        public HorizontalAdjustment HorizAdjustment { get; private set; }

        public VerticalAdjustment VertAdjustment { get; private set; }

        public DateTime UpdatedUtc { get; internal set; }

        /// <summary>
        /// Recreates the internal transformation engine and returns if successful
        /// </summary>
        public bool RecreateTransformer()
        {
            // The old transformer is disposed before a new one is built from ics as it is now. The
            // result reports whether that build produced a transformer; when it returns false,
            // CanTransform turns false as well.
            if (transformer != null)
            {
                transformer.Dispose();
            }

            transformer = CoreXManager.GetTransformer(ics);

            return transformer != null;
        }

        /// <summary>
        /// Without a transformer all three outputs are NaN and the result is false. Otherwise the
        /// outputs are whatever the transformer wrote, and the result is true only when it reports
        /// no error.
        /// </summary>
        public bool Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, out double toX, out double toY, out double toZ)
        {
            if (transformer == null)
            {
                toX = Double.NaN;
                toY = Double.NaN;
                toZ = Double.NaN;
                return false;
            }

            // Any coordinate type whose enum name contains "LL" is treated as lat/long in degrees.
            // Its first two values are converted to radians; for example, 45 becomes about 0.7854.
            // The third value, the height, passes through unchanged.
            if (fromType.ToString().Contains("LL"))
            {
                fromX = Degree.ToRadian(fromX);
                fromY = Degree.ToRadian(fromY);
            }

            // Only a successful call converts the angles back to degrees. On failure, the out
            // values are left as the transformer set them.
            if (transformer.Transform(fromType, fromX, fromY, fromZ, toType, out toX, out toY, out toZ) == Brimeto.GeodeticXWrapper.geoErrorCode.geo_noErr)
            {
                // Let the Crs layer work out the angles for LL output
                if (toType.ToString().Contains("LL"))
                {
                    toX = Radian.ToDegree(toX);
                    toY = Radian.ToDegree(toY);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The two epochs are passed by reference, so the transformer can read fromTime and update
        /// toTime. Otherwise this overload follows the same degree and radian rules as the plain
        /// Transform.
        /// </summary>
        public bool Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ,
             CoordinateTypes toType, ref double toTime, out double toX, out double toY, out double toZ)
        {
            if (transformer == null)
            {
                toX = Double.NaN;
                toY = Double.NaN;
                toZ = Double.NaN;
                return false;
            }

            if (fromType.ToString().Contains("LL"))
            {
                fromX = Degree.ToRadian(fromX);
                fromY = Degree.ToRadian(fromY);
            }

            // The outputs are set to NaN before the call because they are passed to the
            // transformer by ref, which requires them to be assigned. If the transformer fails
            // without writing them, they stay NaN.
            toX = Double.NaN;
            toY = Double.NaN;
            toZ = Double.NaN;
            if (transformer.Transform(fromType, ref fromTime, fromX, fromY, fromZ, toType, ref toTime, ref toX, ref toY, ref toZ) == Brimeto.GeodeticXWrapper.geoErrorCode.geo_noErr)
            {
                // Let the Crs layer work out the angles for LL output
                if (toType.ToString().Contains("LL"))
                {
                    toX = Radian.ToDegree(toX);
                    toY = Radian.ToDegree(toY);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Without a transformer the factor is 1.0 and the result is false. Lat/long input in
        /// degrees is converted to radians as in Transform, and the factor itself is not converted.
        /// </summary>
        public bool CombinedFactor(CoordinateTypes fromType, double fromX, double fromY, double fromZ, out double combinedScaleFactor)
        {
            if (transformer == null)
            {
                combinedScaleFactor = 1.0;
                return false;
            }
            if (fromType.ToString().Contains("LL"))
            {
                fromX = Degree.ToRadian(fromX);
                fromY = Degree.ToRadian(fromY);
            }

            return transformer.CombinedFactor(fromType, fromX, fromY, fromZ, out combinedScaleFactor) == Brimeto.GeodeticXWrapper.geoErrorCode.geo_noErr;
        }


        /// <summary>
        /// Appends a CoordinateSystem element under the given environment element.
        /// isSouthAzimuthGridOnly matters only for the "Grid scale 1.0" zone.
        /// </summary>
        public void ToJxl(XElement environmentElement, bool isSouthAzimuthGridOnly)
        {
            ToJxlWriteEnvironment(environmentElement, isSouthAzimuthGridOnly);
        }
        #endregion

        #region Jxl helper

        private void ToJxlWriteEnvironment(XElement environmentElement, bool isSouthAzimuthGridOnly)
        {
            XElement crs = AddSingleXElement(environmentElement, "CoordinateSystem");
            ToJxlWriteCoordinateSystem(crs, isSouthAzimuthGridOnly);
        }

        /// <summary>
        /// Zone names are compared with three fixed strings. Those zones are written with empty
        /// system, zone and datum names, and with fixed ellipsoid, projection, datum and adjustment
        /// content in the writers below. The child elements are always added in the order
        /// Ellipsoid, Projection, LocalSite, Datum, HorizontalAdjustment, VerticalAdjustment.
        /// </summary>
        private void ToJxlWriteCoordinateSystem(XElement crs, bool isSouthAzimuthGridOnly)
        {
            string systemName = ics.SystemName();
            string zoneName = ics.ZoneName();

            if (zoneName == "No datum no projection" || zoneName == "Grid scale 1.0" || zoneName == "No_Grid_Empty")
            {
                AddSingleXElement(crs, "SystemName", String.Empty);
                AddSingleXElement(crs, "ZoneName", String.Empty);
                AddSingleXElement(crs, "DatumName", String.Empty);
            }
            else
            {
                AddSingleXElement(crs, "SystemName", systemName);
                AddSingleXElement(crs, "ZoneName", zoneName);
                AddSingleXElement(crs, "DatumName", ics.DatumName());
            }

            //Ellipsoid[]
            XElement ellipsoid = AddSingleXElement(crs, "Ellipsoid");
            ToJxlWriteEllipsoid(ellipsoid, zoneName);

            //Projection[]
            XElement projection = AddSingleXElement(crs, "Projection");
            ToJxlWriteProjection(projection, zoneName, isSouthAzimuthGridOnly);

            //LocalSite[]
            XElement local_site = AddSingleXElement(crs, "LocalSite");
            ToJxlWriteLocalSite(local_site);

            //Datum[]
            XElement datum = AddSingleXElement(crs, "Datum");
            ToJxlWriteDatum(datum, zoneName);

            //HorizontalAdjustment[]
            XElement ha = AddSingleXElement(crs, "HorizontalAdjustment");
            ToJxlWriteHorizontalAdjustment(ha, zoneName);

            //VerticalAdjustment[]
            XElement va = AddSingleXElement(crs, "VerticalAdjustment");
            ToJxlWriteVerticalAdjustment(va, zoneName);
        }

        /// <summary>
        /// Writes the semi-major axis and flattening in invariant culture, with flattening computed
        /// as 1 / inverse flattening; for example, an inverse of 298.257 gives about 0.0033529. The
        /// WGS84 ellipsoid is used for the no-datum and No_Grid_Empty zones. Empty values are
        /// written for "Grid scale 1.0" and for RTCM grid datums.
        /// </summary>
        public void ToJxlWriteEllipsoid(XElement ellipsoid, String zoneName)
        {
            String earth_radius;
            String semiMajorA;
            String flattening;

            if (zoneName == "No datum no projection" || zoneName == "No_Grid_Empty")
            {
                semiMajorA = CrsManager.Dt_WGS1984.Ellipsoid.SemiMajorA.ToString(System.Globalization.CultureInfo.InvariantCulture);
                flattening = (1.0 / CrsManager.Dt_WGS1984.Ellipsoid.InverseFlat).ToString(System.Globalization.CultureInfo.InvariantCulture);
                earth_radius = semiMajorA;
            }
            else if (zoneName == "Grid scale 1.0")
            {
                earth_radius = String.Empty;
                flattening = String.Empty;
            }
            else if (ics.DatumType() == Brimeto.CsdManagementWrapper.csmDatumTypes.adjDATUM_RTCM_GRID)
            {
                earth_radius = String.Empty;
                flattening = String.Empty;
            }
            else
            {
                semiMajorA = ics.EllipseA().ToString(System.Globalization.CultureInfo.InvariantCulture);
                flattening = (1.0 / ics.EllipseInverseFlat()).ToString(System.Globalization.CultureInfo.InvariantCulture);
                earth_radius = semiMajorA;
            }

            AddSingleXElement(ellipsoid, "EarthRadius", earth_radius);
            AddSingleXElement(ellipsoid, "Flattening", flattening);
        }

        /// <summary>
        /// The no-datum and No_Grid_Empty zones are written as NoProjection. The no-datum zone
        /// keeps the record's azimuth and grid directions, while No_Grid_Empty always writes south
        /// azimuth false and IncreasingNorthEast.
        /// </summary>
        public void ToJxlWriteProjection(XElement projection, String zoneName, Boolean isSouthAzimuthGridOnly)
        {
            if (zoneName == "No datum no projection" || zoneName == "No_Grid_Empty")
            {
                AddSingleXElement(projection, "Type", "NoProjection");

                if (zoneName == "No datum no projection")
                {
                    // bool.ToString returns "True" or "False", so ToLower makes "true" or "false".
                    // GridOrientation joins the north/south and east/west words; for example, a
                    // south grid that is not west gives IncreasingSouthEast.
                    var azimuth = ics.ZoneIsSouthAzimuth().ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower();
                    var orientation = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Increasing{0}{1}",
                        ics.ZoneIsSouthGrid() ? "South" : "North", ics.ZoneIsWestGrid() ? "West" : "East");

                    AddSingleXElement(projection, "SouthAzimuth", azimuth);
                    AddSingleXElement(projection, "GridOrientation", orientation);
                }
                else
                {
                    AddSingleXElement(projection, "SouthAzimuth", "false");
                    AddSingleXElement(projection, "GridOrientation", "IncreasingNorthEast");
                }
            }
            else if (zoneName == "Grid scale 1.0")
            {
                // A scale-only zone always writes a scale of 1.0. The caller's flag drives both
                // directions at once: true gives SouthAzimuth true and IncreasingSouthWest, false
                // gives IncreasingNorthEast.
                AddSingleXElement(projection, "Type", "ScaleOnly");
                AddSingleXElement(projection, "Scale", "1.0");
                
                AddSingleXElement(projection, "SouthAzimuth", isSouthAzimuthGridOnly.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower());
                AddSingleXElement(projection, "GridOrientation", String.Format(System.Globalization.CultureInfo.InvariantCulture, "Increasing{0}{1}",
                         isSouthAzimuthGridOnly ? "South" : "North", isSouthAzimuthGridOnly ? "West" : "East"));
            }
            else
            {
                // The projection type is worked out again from ics rather than taken from the
                // Projection property, so it reflects the record at the time of writing. The
                // supported flag is not used here.
                bool supported;
                ProjectionTypes pt = GetProjectionTypeCoordinateSystem(ics, out supported);
                AddSingleXElement(projection, "Type", GetProjectionTypeStr(pt, ics));

                // Only these types write Scale. Lambert2Parallel and Albers equal-area conic are
                // left out here, but they are included in the origin block below.
                if (pt == ProjectionTypes.Mercator || pt == ProjectionTypes.TransverseMercator || pt == ProjectionTypes.Lambert1Parallel
                    || pt == ProjectionTypes.ObliqueMercatorAngle || pt == ProjectionTypes.ObliqueConformalCylindrical
                    || pt == ProjectionTypes.ObliqueStereographic || pt == ProjectionTypes.UPS || pt == ProjectionTypes.CassiniSoldner
                    || pt == ProjectionTypes.Krovak || pt == ProjectionTypes.StereographicDouble)
                {
                    AddSingleXElement(projection, "Scale", ics.ZoneOriginScale().ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                // The shift grid file name is written for every projected zone, whether or not the
                // zone has a shift grid.
                AddSingleXElement(projection, "ShiftGridFileName", ics.ZoneShiftGridFileName());

                if (pt == ProjectionTypes.Mercator || pt == ProjectionTypes.TransverseMercator || pt == ProjectionTypes.Lambert1Parallel
                    || pt == ProjectionTypes.Lambert2Parallel || pt == ProjectionTypes.ObliqueMercatorAngle || pt == ProjectionTypes.ObliqueConformalCylindrical
                    || pt == ProjectionTypes.ObliqueStereographic || pt == ProjectionTypes.AlbersEqualAreaConic || pt == ProjectionTypes.UPS
                    || pt == ProjectionTypes.Krovak || pt == ProjectionTypes.CassiniSoldner || pt == ProjectionTypes.StereographicDouble)
                {
                    // Origin latitude and longitude are written in degrees, and the false northing
                    // and easting are written as stored, all in invariant culture.
                    AddSingleXElement(projection, "CentralLatitude", Radian.ToDegree(ics.ZoneOriginLatitude()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "CentralLongitude", Radian.ToDegree(ics.ZoneOriginLongitude()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "FalseNorthing", ics.ZoneOriginNorth().ToString(System.Globalization.CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "FalseEasting", ics.ZoneOriginEast().ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                // The record's north parallel is written as Parallel1 and its south parallel as
                // Parallel2.
                if (pt == ProjectionTypes.Lambert2Parallel || pt == ProjectionTypes.AlbersEqualAreaConic)
                {
                    AddSingleXElement(projection, "Parallel1", Radian.ToDegree(ics.ZoneNorthParallel()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "Parallel2", Radian.ToDegree(ics.ZoneSouthParallel()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                // Only the angle form of oblique Mercator writes an azimuth, the azimuth and
                // origin references and the rectify flag. The two-point form writes none of these.
                // Any reference value that is neither the projection centre nor the equator is
                // written as Unknown.
                if (pt == ProjectionTypes.ObliqueMercatorAngle)
                {
                    AddSingleXElement(projection, "Azimuth", Radian.ToDegree(ics.ZoneAzimuth()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    Brimeto.Ems.CoreX.AzimuthType azimuthType = ics.ZoneAzimuthType();
                    if (azimuthType == Brimeto.Ems.CoreX.AzimuthType.PROJECTION_CENTRE)
                    {
                        AddSingleXElement(projection, "AzimuthAt", "ProjectionCentre");
                    }
                    else if (azimuthType == Brimeto.Ems.CoreX.AzimuthType.EQUATOR)
                    {
                        AddSingleXElement(projection, "AzimuthAt", "Equator");
                    }
                    else
                    {
                        AddSingleXElement(projection, "AzimuthAt", "Unknown");
                    }
                    Brimeto.Ems.CoreX.OriginType originType = ics.ZoneOriginType();
                    if (originType == Brimeto.Ems.CoreX.OriginType.PROJECTION_CENTRE)
                    {
                        AddSingleXElement(projection, "OriginAt", "ProjectionCentre");
                    }
                    else if (originType == Brimeto.Ems.CoreX.OriginType.EQUATOR)
                    {
                        AddSingleXElement(projection, "OriginAt", "Equator");
                    }
                    else
                    {
                        AddSingleXElement(projection, "OriginAt", "Unknown");
                    }
                    AddSingleXElement(projection, "Rectify", ics.ZoneRectify().ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower());
                }

                if (pt == ProjectionTypes.Krovak)
                {
                    AddSingleXElement(projection, "FerroConstant", Radian.ToDegree(ics.ZoneFerroConstant()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                // Any Denmark area that is not one of the three named areas is written as None
                // here. The constructor instead stores Jutland in that case.
                if (pt == ProjectionTypes.Denmark)
                {
                    Brimeto.Ems.CoreX.DenmarkZoneType area = ics.ZoneDenmarkCoordinateSystem();
                    if (area == Brimeto.Ems.CoreX.DenmarkZoneType.ZEELAND)
                    {
                        AddSingleXElement(projection, "Area", "Zeeland");
                    }
                    else if (area == Brimeto.Ems.CoreX.DenmarkZoneType.JUTLAND)
                    {
                        AddSingleXElement(projection, "Area", "Jutland");
                    }
                    else if (area == Brimeto.Ems.CoreX.DenmarkZoneType.BORNHOLM)
                    {
                        AddSingleXElement(projection, "Area", "Bornholm");
                    }
                    else
                    {
                        AddSingleXElement(projection, "Area", "None");
                    }
                }

                // Only projection-grid zones write the grid file name. That file is also what the
                // constructor classified into the geofile lists.
                if (pt == ProjectionTypes.ProjectionGrid)
                {
                    AddSingleXElement(projection, "ProjectionGridFile", ics.ZoneGridFileName().ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                //We need to save this even we don't have shift grid file. Indicates if it is south azimuth.
                AddSingleXElement(projection, "SouthAzimuth", ics.ZoneIsSouthAzimuth().ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower());
                AddSingleXElement(projection, "GridOrientation", String.Format(System.Globalization.CultureInfo.InvariantCulture, "Increasing{0}{1}",
                    ics.ZoneIsSouthGrid() ? "South" : "North", ics.ZoneIsWestGrid() ? "West" : "East"));
            }
        }

        /// <summary>
        /// With local site parameters, the location in degrees, the height, the ground scale factor
        /// and both offsets are written. The type reports whether the ground scale factor is
        /// calculated or keyed in. Without them, the type is Grid, the three location elements are
        /// empty and the factor and offsets are left out.
        /// </summary>
        public void ToJxlWriteLocalSite(XElement local_site)
        {
            if (ics.HasLocalSiteParameters())
            {
                AddSingleXElement(local_site, "Type", ics.LocalSiteIsGroundScaleFactorComputed() ? "CalculatedGroundScaleFactor" : "KeyedInGroundScaleFactor");
                AddSingleXElement(local_site, "ProjectLocationLatitude", Radian.ToDegree(ics.LocalSiteLocationLatitude()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "ProjectLocationLongitude", Radian.ToDegree(ics.LocalSiteLocationLongitude()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "ProjectLocationHeight", ics.LocalSiteLocationHeight().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "GroundScaleFactor", ics.LocalSiteGroundScaleFactor().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "NorthingOffset", ics.LocalSiteNorthingOffset().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "EastingOffset", ics.LocalSiteEastingOffset().ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                AddSingleXElement(local_site, "Type", "Grid");
                AddSingleXElement(local_site, "ProjectLocationLatitude", "");
                AddSingleXElement(local_site, "ProjectLocationLongitude", "");
                AddSingleXElement(local_site, "ProjectLocationHeight", "");
            }
        }

        /// <summary>
        /// The three special zones write NoDatum. Any other zone writes its datum type, and every
        /// type except none is labelled WGS84ToLocal.
        /// </summary>
        public void ToJxlWriteDatum(XElement datum, String zoneName)
        {
            if (zoneName == "No datum no projection" || zoneName == "Grid scale 1.0" || zoneName == "No_Grid_Empty")
            {
                AddSingleXElement(datum, "Type", "NoDatum");
            }
            else
            {
                Brimeto.Ems.CoreX.DatumType datum_type = ics.DatumType();
                AddSingleXElement(datum, "Type", GetDatumTypeStr(datum_type));
                if (datum_type == Brimeto.Ems.CoreX.DatumType.GRID || datum_type == Brimeto.Ems.CoreX.DatumType.SEVEN_PARAMETER
                    || datum_type == Brimeto.Ems.CoreX.DatumType.THREE_PARAMETER || datum_type == Brimeto.Ems.CoreX.DatumType.RTCM_GRID)
                {
                    AddSingleXElement(datum, "Direction", "WGS84ToLocal");
                }
                if (datum_type == Brimeto.Ems.CoreX.DatumType.GRID)
                {
                    // A grid datum is identified by its datum name, and an RTCM grid by its RTD
                    // file name with the extension removed.
                    AddSingleXElement(datum, "GridName", ics.DatumName());
                }
                else if (datum_type == Brimeto.Ems.CoreX.DatumType.RTCM_GRID)
                {
                    AddSingleXElement(datum, "GridName", GetDatumRtdFileName(ics.DatumRtdFileName()));
                }
                if (datum_type == Brimeto.Ems.CoreX.DatumType.THREE_PARAMETER || datum_type == Brimeto.Ems.CoreX.DatumType.SEVEN_PARAMETER)
                {
                    // Three- and seven-parameter datums always write the WGS84 ellipsoid here. The
                    // flattening uses 14 decimals, which gives 0.00335281067183.
                    AddSingleXElement(datum, "EarthRadius", string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0}", WGS84_A));
                    AddSingleXElement(datum, "Flattening", String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0:F14}", WGS84_FLAT));
                }

                if (datum_type == Brimeto.Ems.CoreX.DatumType.THREE_PARAMETER)
                {
                    // The stored translations describe local to WGS84, as the constructor uses
                    // them. Reverse3Paras turns them into the WGS84-to-local direction that is
                    // written. If the reversal fails, the three translations are written empty.
                    Calculation.Param3 param3 = new Calculation.Param3(ics.DatumTranslationX(),
                                                ics.DatumTranslationY(), ics.DatumTranslationZ());
                    Calculation.Param3 reverseParam;
                    if (CalculationManager.Reverse3Paras(param3, out reverseParam))
                    {
                        AddSingleXElement(datum, "TranslationX", reverseParam.DX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "TranslationY", reverseParam.DY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "TranslationZ", reverseParam.DZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        AddSingleXElement(datum, "TranslationX", "");
                        AddSingleXElement(datum, "TranslationY", "");
                        AddSingleXElement(datum, "TranslationZ", "");
                    }
                }
                else if (datum_type == Brimeto.Ems.CoreX.DatumType.SEVEN_PARAMETER)
                {
                    // The seven parameters are packed with the scale as ppm, for example 1.000002
                    // becomes 2, and the rotations as Radian. Reverse7Paras turns them into the
                    // WGS84-to-local direction.
                    Calculation.Param7 param7 = new Calculation.Param7(ics.DatumTranslationX(), ics.DatumTranslationY(), ics.DatumTranslationZ(),
                        (ics.DatumScale() - 1.0) * 1e6, (Radian)ics.DatumRotationX(), (Radian)ics.DatumRotationY(), (Radian)ics.DatumRotationZ());
                    Calculation.Param7 reverseParam;
                    if (CalculationManager.Reverse7Paras(param7, out reverseParam))
                    {
                        // The reversed rotations are converted to degrees and the ppm scale back
                        // to a factor; for example, a DK of -2 gives 1.0 + (-2 / 1e6) = 0.999998.
                        // If the reversal fails, all seven values are written empty.
                        AddSingleXElement(datum, "RotationX", ((Degree)reverseParam.EX).Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "RotationY", ((Degree)reverseParam.EY).Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "RotationZ", ((Degree)reverseParam.EZ).Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "TranslationX", reverseParam.DX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "TranslationY", reverseParam.DY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "TranslationZ", reverseParam.DZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        AddSingleXElement(datum, "Scale", (1.0 + reverseParam.DK / 1e6).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        AddSingleXElement(datum, "RotationX", "");
                        AddSingleXElement(datum, "RotationY", "");
                        AddSingleXElement(datum, "RotationZ", "");
                        AddSingleXElement(datum, "TranslationX", "");
                        AddSingleXElement(datum, "TranslationY", "");
                        AddSingleXElement(datum, "TranslationZ", "");
                        AddSingleXElement(datum, "Scale", "");
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the text after the last dot; for example, a.b.rtd gives a.b, and a name
        /// with no dot is returned unchanged.
        /// </summary>
        private string GetDatumRtdFileName(string rtdFileName)
        {
            if (rtdFileName.Contains('.'))
            {
                return rtdFileName.Substring(0, rtdFileName.LastIndexOf('.'));
            }
            else
            {
                return rtdFileName;
            }
        }

        /// <summary>
        /// A plane adjustment is written only for ordinary zones whose record has a horizontal
        /// adjustment. The rotation is converted from radians to degrees, and the other values are
        /// written as stored.
        /// </summary>
        public void ToJxlWriteHorizontalAdjustment(XElement ha, String zoneName)
        {
            if (zoneName == "No datum no projection" || zoneName == "Grid scale 1.0" || zoneName == "No_Grid_Empty")
            {
                AddSingleXElement(ha, "Type", "NoAdjustment");
            }
            else if (ics.HasHorizAdjustment())
            {
                AddSingleXElement(ha, "Type", "PlaneAdjustment");
                AddSingleXElement(ha, "OriginNorth", ics.HorizAdjustmentOriginNorth().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "OriginEast", ics.HorizAdjustmentOriginEast().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "TranslationNorth", ics.HorizAdjustmentTranslationNorth().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "TranslationEast", ics.HorizAdjustmentTranslationEast().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "Rotation", Radian.ToDegree(ics.HorizAdjustmentRotation()).ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "ScaleFactor", ics.HorizAdjustmentScale().ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                AddSingleXElement(ha, "Type", "NoAdjustment");
            }
        }

        /// <summary>
        /// The type comes from two checks: whether the record has a vertical adjustment and whether
        /// its geoid name is non-empty. With both it is GeoidModelAndInclinedPlane, with only the
        /// adjustment InclinedPlane, with only the geoid GeoidModel, and otherwise NoAdjustment.
        /// The three special zones always write NoAdjustment.
        /// </summary>
        public void ToJxlWriteVerticalAdjustment(XElement va, String zoneName)
        {
            if (zoneName == "No datum no projection" || zoneName == "Grid scale 1.0" || zoneName == "No_Grid_Empty")
            {
                AddSingleXElement(va, "Type", "NoAdjustment");
            }
            else if (ics.HasVertAdjustment())
            {
                if (!String.IsNullOrEmpty(ics.GeoidName()))
                {
                    AddSingleXElement(va, "Type", "GeoidModelAndInclinedPlane");
                }
                else
                {
                    AddSingleXElement(va, "Type", "InclinedPlane");
                }
                AddSingleXElement(va, "OriginNorth", ics.VertAdjustmentOriginNorth().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(va, "OriginEast", ics.VertAdjustmentOriginEast().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(va, "SlopeNorthPerUnit", ics.VertAdjustmentSlopeNorth().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(va, "SlopeEastPerUnit", ics.VertAdjustmentSlopeEast().ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddSingleXElement(va, "ConstantAdjustment", ics.VertAdjustmentConstantAdjustment().ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                if (!String.IsNullOrEmpty(ics.GeoidName()))
                {
                    AddSingleXElement(va, "Type", "GeoidModel");
                }
                else
                {
                    AddSingleXElement(va, "Type", "NoAdjustment");
                }
            }

            // This step runs after every branch, the special zones included, so any zone with a
            // geoid name also gets a GeoidName element.
            if (!String.IsNullOrEmpty(ics.GeoidName()))
            {
                AddSingleXElement(va, "GeoidName", ics.GeoidName());
            }
        }

        /// <summary>
        /// Creates a child element, appends it to the parent and returns it so callers can nest
        /// under it. A null value leaves the element with no content, which is how the container
        /// elements are made.
        /// </summary>
        private XElement AddSingleXElement(XElement parent, String child_name, String child_value = null)
        {
            XElement child = new XElement(XName.Get(child_name));
            if (child_value != null)
            {
                child.Value = child_value;
            }
            parent.Add(child);
            return child;
        }


        #endregion

        /// <summary>
        /// Changes only the record's system name and returns the wrapper's success flag; the
        /// SystemName property keeps its constructor value.
        /// </summary>
        internal bool SetSystemName(string customizedSystem)
        {
            return ics.SetSystemName(customizedSystem);
        }

        /// <summary>
        /// Copies every record field into a SiteEntity as ics returns it, without the degree
        /// conversion that the constructor and JXL writers apply to angles. The entity is a
        /// detached snapshot and does not follow later changes to the record.
        /// </summary>
        internal SiteEntity ToSiteEntity()
        {
            SiteEntity siteEntity = new SiteEntity
            {
                GroupName = ics.SystemName(),
                GroupID = ics.SystemId(),
                ZoneName = ics.ZoneName(),
                ZoneID = ics.ZoneSystemId(),
                Name = ics.RecordName(),
                DatumName = ics.DatumName(),
                DatumId = ics.DatumSystemId(),
                EllipsoidName = ics.EllipseName(),
                EllipsoidID = ics.EllipseSystemId(),
                EllipsoidA = ics.EllipseA(),
                EllipsoidInverseFlat = ics.EllipseInverseFlat(),
                EllipsoidEPSG = ics.EllipsoidEPSG(),
                DatumType = ics.DatumType(),
                DatumTranslationX = ics.DatumTranslationX(),
                DatumTranslationY = ics.DatumTranslationY(),
                DatumTranslationZ = ics.DatumTranslationZ(),
                DatumRotationX = ics.DatumRotationX(),
                DatumRotationY = ics.DatumRotationY(),
                DatumRotationZ = ics.DatumRotationZ(),
                DatumScale = ics.DatumScale(),
                DatumLatitudeShiftGridFileName = ics.DatumLatitudeShiftGridFileName(),
                DatumLongitudeShiftGridFileName = ics.DatumLongitudeShiftGridFileName(),
                DatumHeightShiftGridFileName = ics.DatumHeightShiftGridFileName(),
                DatumRtdFileName = ics.DatumRtdFileName(),

                DatumTransfoEPSG = ics.DatumTransfoEPSG(),
                GlobalDatumEPSG = ics.GlobalDatumEPSG(),
                GlobalGeogCSEPSG = ics.GlobalGeogCSEPSG(),
                GlobalGeocCSEPSG = ics.GlobalGeocCSEPSG(),
                LocalGeogCSEPSG = ics.LocalGeogCSEPSG(),
                LocalGeocCSEPSG = ics.LocalGeocCSEPSG(),
                LocalDatumEPSG = ics.LocalDatumEPSG(),


                ZoneType = ics.ZoneType(),
                CompdCSEPSG = ics.CompdCSEPSG(),
                ZoneOriginLatitude = ics.ZoneOriginLatitude(),
                ZoneOriginLongitude = ics.ZoneOriginLongitude(),
                ZoneOriginNorth = ics.ZoneOriginNorth(),
                ZoneOriginEast = ics.ZoneOriginEast(),
                ZoneOriginScale = ics.ZoneOriginScale(),
                ZoneNorthParallel = ics.ZoneNorthParallel(),
                ZoneSouthParallel = ics.ZoneSouthParallel(),
                ZoneFerroConstant = ics.ZoneFerroConstant(),
                ZonePointOneLatitude = ics.ZonePointOneLatitude(),
                ZonePointOneLongitude = ics.ZonePointOneLongitude(),
                ZonePointTwoLatitude = ics.ZonePointTwoLatitude(),
                ZonePointTwoLongitude = ics.ZonePointTwoLongitude(),
                ZoneAzimuthType = ics.ZoneAzimuthType(),
                ZoneRectify = ics.ZoneRectify(),
                ZoneOriginType = ics.ZoneOriginType(),
                ZoneAzimuth = ics.ZoneAzimuth(),
                ZoneDenmarkCoordinateSystem = ics.ZoneDenmarkCoordinateSystem(),
                ZoneNorthGridFileName = ics.ZoneNorthGridFileName(),
                ZoneEastGridFileName = ics.ZoneEastGridFileName(),
                ZoneGridFileName = ics.ZoneGridFileName(),
                ZoneShiftGridFileName = ics.ZoneShiftGridFileName(),
                ZoneIsSouthGrid = ics.ZoneIsSouthGrid(),
                ZoneIsWestGrid = ics.ZoneIsWestGrid(),
                ZoneIsSouthAzimuth = ics.ZoneIsSouthAzimuth(),

                ProjCSEPSG = ics.ProjCSEPSG(),

                LocalSiteNorthingOffset = ics.LocalSiteNorthingOffset(),
                LocalSiteEastingOffset = ics.LocalSiteEastingOffset(),
                LocalSiteGroundScaleFactor = ics.LocalSiteGroundScaleFactor(),
                LocalSiteLocationLatitude = ics.LocalSiteLocationLatitude(),
                LocalSiteLocationLongitude = ics.LocalSiteLocationLongitude(),
                LocalSiteLocationHeight = ics.LocalSiteLocationHeight(),
                LocalSiteIsGroundScaleFactorComputed = ics.LocalSiteIsGroundScaleFactorComputed(),

                DatumHasHeightShiftGridFile = ics.DatumHasHeightShiftGridFile(),
                DatumIsReadOnly = ics.DatumIsReadOnly(),
                EllipseIsReadOnly = ics.EllipseIsReadOnly(),
                GeoidIsReadOnly = ics.GeoidIsReadOnly(),
                HasHorizAdjustment = ics.HasHorizAdjustment(),
                HasVertAdjustment = ics.HasVertAdjustment(),
                HasLocalSiteParameters = ics.HasLocalSiteParameters(),
                VertAdjustmentIsReadOnly = ics.VertAdjustmentIsReadOnly(),
                ZoneHasNorthParallel = ics.ZoneHasNorthParallel(),
                ZoneHasOriginScale = ics.ZoneHasOriginScale(),
                ZoneHasShiftGridFile = ics.ZoneHasShiftGridFile(),
                ZoneHasSouthParallel = ics.ZoneHasSouthParallel(),
                ZoneIsReadOnly = ics.ZoneIsReadOnly(),
                HasGeoid = ics.HasGeoid(),
                GeoidName = ics.GeoidName(),
                GeoidFileName = ics.GeoidFileName(),
                VertCSEPSG = ics.VertCSEPSG(),
                VertDatumEPSG = ics.VertDatumEPSG(),
                GeoidID = ics.GeoidSystemId(),
                HorizAdjustmentOriginNorth = ics.HorizAdjustmentOriginNorth(),
                HorizAdjustmentOriginEast = ics.HorizAdjustmentOriginEast(),
                HorizAdjustmentTranslationNorth = ics.HorizAdjustmentTranslationNorth(),
                HorizAdjustmentTranslationEast = ics.HorizAdjustmentTranslationEast(),
                HorizAdjustmentRotation = ics.HorizAdjustmentRotation(),
                HorizAdjustmentScale = ics.HorizAdjustmentScale(),
                VertAdjustmentOriginNorth = ics.VertAdjustmentOriginNorth(),
                VertAdjustmentOriginEast = ics.VertAdjustmentOriginEast(),
                VertAdjustmentConstantAdjustment = ics.VertAdjustmentConstantAdjustment(),
                VertAdjustmentSlopeNorth = ics.VertAdjustmentSlopeNorth(),
                VertAdjustmentSlopeEast = ics.VertAdjustmentSlopeEast(),
                ValidRegionMaxLat = ics.ValidRegionMaxLat(),
                ValidRegionMinLat = ics.ValidRegionMinLat(),
                ValidRegionMaxLng = ics.ValidRegionMaxLng(),
                ValidRegionMinLng = ics.ValidRegionMinLng()
            };
            return siteEntity;
        }
        #region Utils

        /// <summary>
        /// Builds one "Label: value" line per record field, for diagnostics. The values are joined
        /// by string concatenation, so numbers are formatted with the current culture, not the
        /// invariant culture used in the JXL output.
        /// </summary>
        internal string Dump()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SystemName: " + ics.SystemName());
            sb.AppendLine("SystemId: " + ics.SystemId());
            sb.AppendLine("ZoneName: " + ics.ZoneName());
            sb.AppendLine("ZoneSystemId: " + ics.ZoneSystemId());
            sb.AppendLine("RecordName: " + ics.RecordName());
            sb.AppendLine("DatumName: " + ics.DatumName());
            sb.AppendLine("DatumSystemId: " + ics.DatumSystemId());
            sb.AppendLine("EllipseName: " + ics.EllipseName());
            sb.AppendLine("EllipseSystemId: " + ics.EllipseSystemId());
            sb.AppendLine("EllipseA: " + ics.EllipseA());
            sb.AppendLine("EllipseInverseFlat: " + ics.EllipseInverseFlat());
            sb.AppendLine("EllipsoidEPSG: " + ics.EllipsoidEPSG());
            sb.AppendLine("DatumType: " + ics.DatumType());
            sb.AppendLine("DatumTranslationX: " + ics.DatumTranslationX());
            sb.AppendLine("DatumTranslationY: " + ics.DatumTranslationY());
            sb.AppendLine("DatumTranslationZ: " + ics.DatumTranslationZ());
            sb.AppendLine("DatumRotationX: " + ics.DatumRotationX());
            sb.AppendLine("DatumRotationY: " + ics.DatumRotationY());
            sb.AppendLine("DatumRotationZ: " + ics.DatumRotationZ());
            sb.AppendLine("DatumScale: " + ics.DatumScale());
            sb.AppendLine("DatumLatitudeShiftGridFileName: " + ics.DatumLatitudeShiftGridFileName());
            sb.AppendLine("DatumLongitudeShiftGridFileName: " + ics.DatumLongitudeShiftGridFileName());
            sb.AppendLine("DatumHeightShiftGridFileName: " + ics.DatumHeightShiftGridFileName());
            sb.AppendLine("DatumRtdFileName: " + ics.DatumRtdFileName());
            sb.AppendLine("DatumTransfoEPSG: " + ics.DatumTransfoEPSG());
            sb.AppendLine("GlobalDatumEPSG: " + ics.GlobalDatumEPSG());
            sb.AppendLine("GlobalGeogCSEPSG: " + ics.GlobalGeogCSEPSG());
            sb.AppendLine("GlobalGeocCSEPSG: " + ics.GlobalGeocCSEPSG());
            sb.AppendLine("LocalGeogCSEPSG: " + ics.LocalGeogCSEPSG());
            sb.AppendLine("LocalGeocCSEPSG: " + ics.LocalGeocCSEPSG());
            sb.AppendLine("LocalDatumEPSG: " + ics.LocalDatumEPSG());
            sb.AppendLine("ZoneType: " + ics.ZoneType());
            sb.AppendLine("CompdCSEPSG: " + ics.CompdCSEPSG());
            sb.AppendLine("ZoneOriginLatitude: " + ics.ZoneOriginLatitude());
            sb.AppendLine("ZoneOriginLongitude: " + ics.ZoneOriginLongitude());
            sb.AppendLine("ZoneOriginNorth: " + ics.ZoneOriginNorth());
            sb.AppendLine("ZoneOriginEast: " + ics.ZoneOriginEast());
            sb.AppendLine("ZoneOriginScale: " + ics.ZoneOriginScale());
            sb.AppendLine("ZoneNorthParallel: " + ics.ZoneNorthParallel());
            sb.AppendLine("ZoneSouthParallel: " + ics.ZoneSouthParallel());
            sb.AppendLine("ZoneFerroConstant: " + ics.ZoneFerroConstant());
            sb.AppendLine("ZonePointOneLatitude: " + ics.ZonePointOneLatitude());
            sb.AppendLine("ZonePointOneLongitude: " + ics.ZonePointOneLongitude());
            sb.AppendLine("ZonePointTwoLatitude: " + ics.ZonePointTwoLatitude());
            sb.AppendLine("ZonePointTwoLongitude: " + ics.ZonePointTwoLongitude());
            sb.AppendLine("ZoneAzimuthType: " + ics.ZoneAzimuthType());
            sb.AppendLine("ZoneRectify: " + ics.ZoneRectify());
            sb.AppendLine("ZoneOriginType: " + ics.ZoneOriginType());
            sb.AppendLine("ZoneAzimuth: " + ics.ZoneAzimuth());
            sb.AppendLine("ZoneDenmarkCoordinateSystem: " + ics.ZoneDenmarkCoordinateSystem());
            sb.AppendLine("ZoneNorthGridFileName: " + ics.ZoneNorthGridFileName());
            sb.AppendLine("ZoneEastGridFileName: " + ics.ZoneEastGridFileName());
            sb.AppendLine("ZoneGridFileName: " + ics.ZoneGridFileName());
            sb.AppendLine("ZoneShiftGridFileName: " + ics.ZoneShiftGridFileName());
            sb.AppendLine("ZoneIsSouthGrid: " + ics.ZoneIsSouthGrid());
            sb.AppendLine("ZoneIsWestGrid: " + ics.ZoneIsWestGrid());
            sb.AppendLine("ZoneIsSouthAzimuth: " + ics.ZoneIsSouthAzimuth());
            sb.AppendLine("ProjCSEPSG: " + ics.ProjCSEPSG());
            sb.AppendLine("HasLocalSiteParameters(): " + ics.HasLocalSiteParameters());
            sb.AppendLine("LocalSiteNorthingOffset: " + ics.LocalSiteNorthingOffset());
            sb.AppendLine("LocalSiteEastingOffset: " + ics.LocalSiteEastingOffset());
            sb.AppendLine("LocalSiteGroundScaleFactor: " + ics.LocalSiteGroundScaleFactor());
            sb.AppendLine("LocalSiteLocationLatitude: " + ics.LocalSiteLocationLatitude());
            sb.AppendLine("LocalSiteLocationLongitude: " + ics.LocalSiteLocationLongitude());
            sb.AppendLine("LocalSiteLocationHeight: " + ics.LocalSiteLocationHeight());
            sb.AppendLine("LocalSiteIsGroundScaleFactorComputed: " + ics.LocalSiteIsGroundScaleFactorComputed());
            sb.AppendLine("GeoidName: " + ics.GeoidName());
            sb.AppendLine("GeoidFileName: " + ics.GeoidFileName());
            sb.AppendLine("VertCSEPSG: " + ics.VertCSEPSG());
            sb.AppendLine("VertDatumEPSG: " + ics.VertDatumEPSG());
            sb.AppendLine("GeoidSystemId: " + ics.GeoidSystemId());
            sb.AppendLine("HorizAdjustmentOriginNorth: " + ics.HorizAdjustmentOriginNorth());
            sb.AppendLine("HorizAdjustmentOriginEast: " + ics.HorizAdjustmentOriginEast());
            sb.AppendLine("HorizAdjustmentTranslationNorth: " + ics.HorizAdjustmentTranslationNorth());
            sb.AppendLine("HorizAdjustmentTranslationEast: " + ics.HorizAdjustmentTranslationEast());
            sb.AppendLine("HorizAdjustmentRotation: " + ics.HorizAdjustmentRotation());
            sb.AppendLine("HorizAdjustmentScale: " + ics.HorizAdjustmentScale());
            sb.AppendLine("VertAdjustmentOriginNorth: " + ics.VertAdjustmentOriginNorth());
            sb.AppendLine("VertAdjustmentOriginEast: " + ics.VertAdjustmentOriginEast());
            sb.AppendLine("VertAdjustmentConstantAdjustment: " + ics.VertAdjustmentConstantAdjustment());
            sb.AppendLine("VertAdjustmentSlopeNorth: " + ics.VertAdjustmentSlopeNorth());
            sb.AppendLine("VertAdjustmentSlopeEast: " + ics.VertAdjustmentSlopeEast());

            return sb.ToString();
        }

        /// <summary>
        /// Blank or whitespace-only names are ignored, and a name already in the set is not added
        /// again, so each file appears at most once per list.
        /// </summary>
        private void AddGeofile(HashSet<string> set, string name)
        {
            if (!String.IsNullOrWhiteSpace(name) && !set.Contains(name))
            {
                set.Add(name);
            }
        }

        /// <summary>
        /// Maps the wrapper zone type onto ProjectionTypes and reports whether it is supported.
        /// Grid-scale-only zones give NoProjection and are supported. The Australian map grid and
        /// any unlisted zone type give NoProjection and are unsupported.
        /// </summary>
        private ProjectionTypes GetProjectionTypeCoordinateSystem(Brimeto.CsdManagementWrapper.ICoordinateSystem crs, out bool supported)
        {
            ProjectionTypes pt = ProjectionTypes.NoProjection;
            supported = true;

            switch (crs.ZoneType())
            {
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_GRID_SCALE_ONLY:
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_ALBERS_EQUAL_AREA:
                    pt = ProjectionTypes.AlbersEqualAreaConic;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_CASSINI_SOLDNER:
                    pt = ProjectionTypes.CassiniSoldner;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_KROVAK:
                    pt = ProjectionTypes.Krovak;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_LAMBERT_CONFORMAL_CONIC:
                    // A Lambert conformal conic zone counts as two-parallel only when the record
                    // has both a north and a south parallel; otherwise it is one-parallel.
                    if (crs.ZoneHasNorthParallel() && crs.ZoneHasSouthParallel())
                    {
                        pt = ProjectionTypes.Lambert2Parallel;
                    }
                    else
                    {
                        pt = ProjectionTypes.Lambert1Parallel;
                    }
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_MERCATOR:
                    pt = ProjectionTypes.Mercator;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_NEW_ZEALAND:
                    pt = ProjectionTypes.NewZealandMapGrid;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_OBLIQUE_MERCATOR:
                    // An oblique Mercator zone defined by two points maps to the two-point type.
                    // Any other azimuth type maps to the angle type, which is the only one that
                    // gets the azimuth elements in ToJxlWriteProjection.
                    if (crs.ZoneAzimuthType() == Brimeto.CsdManagementWrapper.csmMercAngleAzimuthType.adjAZ_TYPE_TWO_POINTS)
                    {
                        pt = ProjectionTypes.ObliqueMercatorTwoPoints;
                    }
                    else
                    {
                        pt = ProjectionTypes.ObliqueMercatorAngle;
                    }
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_OBLIQUE_STEREOGRAPHIC:
                    pt = ProjectionTypes.ObliqueStereographic;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_OBLIQUE_CONFORMAL_CYLINDRICAL:
                    pt = ProjectionTypes.ObliqueConformalCylindrical;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_POLAR_STEREOGRAPHIC:
                    pt = ProjectionTypes.UPS;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_NETHERLANDS:
                    pt = ProjectionTypes.RDStereographic;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_TRANSVERSE_MERCATOR:
                    pt = ProjectionTypes.TransverseMercator;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_FERRO:
                    pt = ProjectionTypes.StereographicDouble;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_DENMARK:
                    pt = ProjectionTypes.Denmark;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_HUNGARIAN_EOV:
                    pt = ProjectionTypes.HungarianEOV;
                    break;
                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_PROJECTION_GRID:
                    pt = ProjectionTypes.ProjectionGrid;
                    break;

                case Brimeto.CsdManagementWrapper.csmZoneTypes.adjZONE_AUSTRALIAN_MAP_GRID:
                default:
                    supported = false;
                    break;
            }

            return pt;
        }

        /// <summary>
        /// Gives the JXL name of each projection type, and any type not listed is written as
        /// NoProjection. Only the polar stereographic type reads the record: a negative origin
        /// latitude gives UPSSouth, and zero or positive gives UPSNorth.
        /// </summary>
        private string GetProjectionTypeStr(ProjectionTypes pt, Brimeto.CsdManagementWrapper.ICoordinateSystem ics)
        {
            switch (pt)
            {
                case ProjectionTypes.Mercator:
                    return "Mercator";
                case ProjectionTypes.TransverseMercator:
                    return "TransverseMercator";
                case ProjectionTypes.Lambert1Parallel:
                    return "Lambert1Parallel";
                case ProjectionTypes.Lambert2Parallel:
                    return "Lambert2Parallel";
                case ProjectionTypes.ObliqueMercatorAngle:
                    return "ObliqueMercatorAngle";
                case ProjectionTypes.ObliqueMercatorTwoPoints:
                    return "ObliqueMercatorTwoPoints";
                case ProjectionTypes.ObliqueConformalCylindrical:
                    return "ObliqueConformalCylindrical";
                case ProjectionTypes.ObliqueStereographic:
                    return "ObliqueStereographic";
                case ProjectionTypes.UPS:
                    if (ics.ZoneOriginLatitude() < 0)
                    {
                        return "UPSSouth";
                    }
                    else
                    {
                        return "UPSNorth";
                    }
                case ProjectionTypes.RDStereographic:
                    return "RDStereographic";
                case ProjectionTypes.AlbersEqualAreaConic:
                    return "AlbersEqualAreaConic";
                case ProjectionTypes.CassiniSoldner:
                    return "CassiniSoldner";
                case ProjectionTypes.Krovak:
                    return "Krovak";
                case ProjectionTypes.NewZealandMapGrid:
                    return "NewZealandMapGrid";
                case ProjectionTypes.Denmark:
                    return "Denmark";
                case ProjectionTypes.HungarianEOV:
                    return "HungarianEOV";
                case ProjectionTypes.StereographicDouble:
                    return "StereographicDouble";
                case ProjectionTypes.ProjectionGrid:
                    return "ProjectionGrid";
                default:
                    return "NoProjection";
            }
        }

        /// <summary>
        /// Gives the JXL name of each datum type. Both the explicit none value and any unlisted
        /// value are written as NoDatum.
        /// </summary>
        private string GetDatumTypeStr(Brimeto.Ems.CoreX.DatumType datum_type)
        {
            switch (datum_type)
            {
                case Brimeto.Ems.CoreX.DatumType.GRID:
                    return "GridDatum";
                case Brimeto.Ems.CoreX.DatumType.RTCM_GRID:
                    return "RTCMGrid";
                case Brimeto.Ems.CoreX.DatumType.SEVEN_PARAMETER:
                    return "SevenParameter";
                case Brimeto.Ems.CoreX.DatumType.THREE_PARAMETER:
                    return "ThreeParameter";
                case Brimeto.Ems.CoreX.DatumType.NONE:
                    return "NoDatum";
                default:
                    return "NoDatum";
            }
        }

        #endregion

        #region Local site

        /// <summary>
        /// The setters run in order and &amp;&amp; stops at the first one that returns false.
        /// Values set before that failure stay in the record, so a false result can leave a partly
        /// updated local site.
        /// </summary>
        public bool SetLocalSite(double lat, double lon, double height, double northOffset, double eastOffset)
        {
            return ics.SetLocalSiteLocationLatitude(lat) &&
            ics.SetLocalSiteLocationLongitude(lon) &&
            ics.SetLocalSiteLocationHeight(height) &&
            ics.SetLocalSiteNorthingOffset(northOffset) &&
            ics.SetLocalSiteEastingOffset(eastOffset);
        }
        /// <summary>
        /// Reads the ground scale factor live from the record, so it reflects any earlier
        /// SetLocalSiteGroundScaleFactor call.
        /// </summary>
        public double GetLocalSiteGroundScaleFactor()
        {
            return ics.LocalSiteGroundScaleFactor();
        }

        public bool SetLocalSiteGroundScaleFactor(double groundScaleFactor)
        {
            return ics.SetLocalSiteGroundScaleFactor(groundScaleFactor);
        }

        /// <summary>
        /// Sets whether the record treats the ground scale factor as calculated, and returns the
        /// wrapper's success flag. ToJxlWriteLocalSite uses this flag to choose the local site
        /// type.
        /// </summary>
        public bool SetLocalSiteIsGroundScaleFactorComputed(bool computed)
        {
            return ics.SetLocalSiteIsGroundScaleFactorComputed(computed);
        }
        #endregion
    }
}
