/*
 * Holds a multipatch shape as managed X, Y, Z and measure arrays, plus one start index and one
 * type for each part. The arrays are either copied from a native SHPObject or, for writing, sized
 * by SetNumParts and SetNumPoints and then filled through SetPart, SetPartTypeAndValue and the X,
 * Y and Z arrays. CreateObject hands the counts and all arrays back to ShapeLib. The counts
 * themselves live in the base class as NParts and Vertices.
 */
using System;
using ShapeLib;
using Brimeto.Ems.Io;
using Brimeto.Ems.Io.Shape;
using System.Runtime.InteropServices;
using Brimeto.Ems.Cross;
using System.Collections.Generic;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Cross.Developers.Noel)]
    internal class ShapeMultiPatch : Shape, IShapeMultiPatch
    {
        #region Attributes

        protected double[] _xCoord;

        protected double[] _yCoord;

        protected double[] _measure;

        protected double[] _zCoord;

        /// <summary>
        /// Each entry is the point index where a part begins, as in the shapefile format. SetPart
        /// keeps entry 0 at 0, so with parts {0, 4} and ten points, part 0 covers points 0 to 3 and
        /// part 1 covers points 4 to 9.
        /// </summary>
        protected int[] _parts;

        /// <summary>
        /// Stays the same length as _parts, because SetNumParts replaces both arrays together.
        /// </summary>
        protected PartType[] _partTypes;

        #endregion

        #region Constructors

        /// <summary>
        /// Every array is sized by NumPoints or NumParts, which read the Vertices and NParts values
        /// present after the base constructor has run.
        /// </summary>
        public ShapeMultiPatch(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _xCoord = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfX, _xCoord, 0, this.NumPoints);

            _yCoord = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfY, _yCoord, 0, this.NumPoints);

            _measure = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfM, _measure, 0, this.NumPoints);

            _zCoord = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfZ, _zCoord, 0, this.NumPoints);

            _parts = new int[this.NumParts];
            Marshal.Copy(shpObj.paPartStart, _parts, 0, this.NumParts);

            _partTypes = new PartType[this.NumParts];
            // Marshal.Copy has no overload for enum arrays, so the types are copied as ints into
            // this buffer and cast one by one in the loop below.
            var intParts = new int[this.NumParts];
            Marshal.Copy(shpObj.paPartType, intParts, 0, this.NumParts);

            for (int i = 0; i < this.NumParts; i++)
            {
                _partTypes[i] = (PartType)intParts[i];
            }
        }

        public ShapeMultiPatch(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // All arrays stay null here, so SetNumParts and SetNumPoints have to run before any
            // part or coordinate is set.
            this.Type = ShapeType.MultiPatch;
        }

        #endregion

        #region IShapeMultiPatch Members

        public int NumParts
        {
            get { return this.NParts; }
        }

        public int NumPoints
        {
            get { return Vertices; }
        }

        /// <summary>
        /// A count of zero or less is ignored without error. A positive count replaces both part
        /// arrays, so any starts and types already set are lost.
        /// </summary>
        public void SetNumParts(int num)
        {
            if (num > 0)
            {
                NParts = num;
                _parts = new int[num];
                _partTypes = new PartType[num];
            }
        }

        /// <summary>
        /// Replaces all four arrays with new zeroed ones. Arrays obtained earlier from X, Y or Z
        /// then no longer belong to this shape, and a count of zero or less changes nothing.
        /// </summary>
        public void SetNumPoints(int num)
        {
            if (num > 0)
            {
                Vertices = num;
                _xCoord = new double[num];
                _yCoord = new double[num];
                _zCoord = new double[num];
                _measure = new double[num];
            }
        }

        public double BoundingBoxXMin
        {
            get { return this.BoxXMin; }
            set { BoxXMin = value; }
        }

        public double BoundingBoxYMin
        {
            get { return this.BoxYMin; }
            set { BoxYMin = value; }
        }

        public double BoundingBoxXMax
        {
            get { return this.BoxXMax; }
            set { BoxXMax = value; }
        }

        public double BoundingBoxYMax
        {
            get { return this.BoxYMax; }
            set { BoxYMax = value; }
        }

        public double BoundingBoxMMin
        {
            get { return this.BoxMMin; }
            set { BoxMMin = value; }
        }

        public double BoundingBoxMMax
        {
            get { return this.BoxMMax; }
            set { BoxMMax = value; }
        }

        public double BoundingBoxZMin
        {
            get { return this.BoxZMin; }
            set { BoxZMin = value; }
        }

        public double BoundingBoxZMax
        {
            get { return this.BoxZMax; }
            set { BoxZMax = value; }
        }

        public double[] X { get { return _xCoord; } }

        public double[] Y { get { return _yCoord; } }

        public double[] Z { get { return _zCoord; } }

        /// <summary>
        /// With NumPoints 10, SetPart(1, 4) stores 4, SetPart(1, 10) throws, and SetPart(0, 3)
        /// throws because the first part must start at 0. The upper bound is checked only when
        /// NumPoints is positive, so calling SetNumPoints first gives the full check.
        /// </summary>
        public void SetPart(int index, int value)
        {
            if (index < 0 || index >= this.NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }

            if ((index == 0) && (value != 0))
            {
                throw new ArgumentException("part[0] must be 0");
            }

            if (value < 0)
            {
                throw new ArgumentException("part value must be positive");
            }

            if ((value >= this.NumPoints) && (this.NumPoints > 0))
            {
                throw new ArgumentException("part value must smaller than NumPoints");
            }

            _parts[index] = value;
        }

        public int GetPart(int index)
        {
            if (index < 0 || index >= this.NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _parts[index];
        }

        public void SetPartType(int index, PartType type)
        {
            if (index < 0 || index >= this.NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }
            _partTypes[index] = type;
        }

        public PartType GetPartType(int index)
        {
            if (index < 0 || index >= this.NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _partTypes[index];
        }

        /// <summary>
        /// The same checks as SetPart all run before either array is written, so a rejected call
        /// leaves both the type and the start unchanged.
        /// </summary>
        public void SetPartTypeAndValue(int index, PartType type, int value)
        {
            if (index < 0 || index >= this.NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }

            if ((index == 0) && (value != 0))
            {
                throw new ArgumentException("part[0] must be 0");
            }

            if (value < 0)
            {
                throw new ArgumentException("part value must be positive");
            }

            if ((value >= this.NumPoints) && (this.NumPoints > 0))
            {
                throw new ArgumentException("part value must smaller than NumPoints");
            }

            _partTypes[index] = type;
            _parts[index] = value;
        }

        #endregion

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, NumParts, _parts, _partTypes, Vertices, _xCoord, _yCoord, _zCoord, _measure);
        }
    }
}
