/*
 * Holds a multipoint shape as parallel X and Y arrays. They are either copied from a native
 * SHPObject or, for writing, sized with SetNumPoints and then written through X and Y.
 * CreateObject sends them to ShapeLib with no parts and no Z or measure values, and the M and Z
 * subclasses extend each of these steps.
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
    internal class ShapeMultiPoint : Shape, IShapeMultiPoint
    {
        #region Attributes

        protected double[] _xCoord;

        protected double[] _yCoord;

        #endregion

        #region Constructors

        public ShapeMultiPoint(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _xCoord = new double[this.NumPoints];
            _yCoord = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfX, _xCoord, 0, this.NumPoints);
            Marshal.Copy(shpObj.padfY, _yCoord, 0, this.NumPoints);
        }

        /// <summary>
        /// The coordinate arrays remain null until SetNumPoints is called.
        /// </summary>
        public ShapeMultiPoint(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            this.Type = ShapeType.MultiPoint;
        }

        #endregion

        #region Modifiers & Accessors

        public int NumPoints
        {
            get { return Vertices; }
        }

        /// <summary>
        /// This is virtual so the M and Z subclasses can resize their extra arrays in the same
        /// call. A count of zero or less is ignored, and a positive count replaces the arrays and
        /// drops any earlier values.
        /// </summary>
        public virtual void SetNumPoints(int num)
        {
            if (num > 0)
            {
                Vertices = num;
                _xCoord = new double[num];
                _yCoord = new double[num];
            }
        }

        #endregion

        #region IShapeMultiPoint Members

        /// <summary>
        /// These return the live arrays, not copies, so callers set coordinates by writing into
        /// them.
        /// </summary>
        public double[] X { get { return _xCoord; } }

        public double[] Y { get { return _yCoord; } }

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

        #endregion

        #region Methods

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, null, null);
        }

        #endregion
    }
}
