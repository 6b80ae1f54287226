/*
 * Adds a Z value per point on top of the measured multipoint, so each instance carries X, Y, M and
 * Z arrays, all of length NumPoints. The constructors and SetNumPoints complete the M and base
 * steps before handling Z, and CreateObject passes both Z and M to ShapeLib.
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
    internal class ShapeMultiPointZ : ShapeMultiPointM, IShapeMultiPointZ
    {
        #region Attributes

        protected double[] _zCoord;

        #endregion

        #region Constructors

        public ShapeMultiPointZ(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _zCoord = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfZ, _zCoord, 0, this.NumPoints);
        }

        public ShapeMultiPointZ(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // This runs after ShapeMultiPointM has set MultiPointM, so the type ends up as
            // MultiPointZ.
            this.Type = ShapeType.MultiPointZ;
        }

        #endregion

        #region Modifiers & Accessors

        /// <summary>
        /// The base call resizes X, Y and M. A count of zero or less leaves all four arrays as they
        /// were.
        /// </summary>
        public override void SetNumPoints(int num)
        {
            base.SetNumPoints(num);

            if (num > 0)
            {
                _zCoord = new double[num];
            }
        }

        #endregion

        #region IShapeMultiPointZ Members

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

        public double[] Z { get { return _zCoord; } }

        #endregion

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, _zCoord, _measure);
        }

    }
}
