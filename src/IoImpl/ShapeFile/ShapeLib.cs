using System;
using System.Runtime.InteropServices;
using ShapeLib;
using Brimeto.Ems.Cross;

namespace ShapeLib
{
    /// <summary>
    /// Shape types, numbered as in the shapefile format.
    /// </summary>
    [Code(Developers.Noel)]
    public enum ShapeType
    {
        Null = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }

    /// <summary>
    /// Multipatch part types, numbered as in the shapefile format.
    /// </summary>
    [Code(Developers.Noel)]
    public enum PartType
    {
        TriangleStrip = 0,
        TriangleFan = 1,
        OuterRing = 2,
        InnerRing = 3,
        FirstRing = 4,
        Ring = 5
    }

    /// <summary>
    /// One shape as shapelib holds it, field for field in the native order. The pointers belong to
    /// shapelib and are freed with SHPDestroyObject.
    /// </summary>
    [Code(Developers.Noel)]
    [StructLayout(LayoutKind.Sequential)]
    public struct SHPObject
    {
        public ShapeType nSHPType;
        public int nShapeId;
        public int nParts;
        public IntPtr paPartStart;
        public IntPtr paPartType;
        public int nVertices;
        public IntPtr padfX;
        public IntPtr padfY;
        public IntPtr padfZ;
        public IntPtr padfM;
        public double dfXMin;
        public double dfYMin;
        public double dfZMin;
        public double dfMMin;
        public double dfXMax;
        public double dfYMax;
        public double dfZMax;
        public double dfMMax;
        public int bMeasureIsUsed;
        public int bFastModeReadObject;
    }
}

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// The calls into shapelib (Debian's libshp2) that the shape records use.
    /// </summary>
    [Code(Developers.Noel)]
    internal static class ShapeLib
    {
        private const string Library = "libshp.so.2";

        /// <summary>
        /// Makes a native shape from the given arrays and computes its bounds. A null array stands
        /// for zeros; Z and M are kept only for types that carry them.
        /// </summary>
        [DllImport(Library)]
        public static extern IntPtr SHPCreateObject(ShapeType nSHPType, int nShapeId, int nParts,
            int[] panPartStart, PartType[] panPartType, int nVertices,
            double[] padfX, double[] padfY, double[] padfZ, double[] padfM);

        /// <summary>
        /// Frees a native shape made by SHPCreateObject.
        /// </summary>
        [DllImport(Library)]
        public static extern void SHPDestroyObject(IntPtr psObject);
    }
}
