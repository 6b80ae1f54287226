/*
 * Adds one measure per point to the multipoint. The measures are copied from the native object
 * after the base class has copied X and Y, and SetNumPoints resizes them together with X and Y.
 * CreateObject sends them in the M slot and leaves Z empty.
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
    internal class ShapeMultiPointM : ShapeMultiPoint, IShapeMultiPointM
    {
        #region Attributes

        protected double[] _measure;

        #endregion

        #region Constructors

        public ShapeMultiPointM(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _measure = new double[this.NumPoints];
            Marshal.Copy(shpObj.padfM, _measure, 0, this.NumPoints);
        }

        /// <summary>
        /// The base constructor first sets the type to MultiPoint; this line replaces it.
        /// </summary>
        public ShapeMultiPointM(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            this.Type = ShapeType.MultiPointM;
        }

        #endregion

        #region Modifiers & Accessors

        /// <summary>
        /// The base call comes first so that Vertices, X and Y are resized. The same positive-count
        /// rule then applies to the measures.
        /// </summary>
        public override void SetNumPoints(int num)
        {
            base.SetNumPoints(num);

            if (num > 0)
            {
                _measure = new double[num];
            }
        }

        #endregion

        #region IShapeMultiPointM Members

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

        /// <summary>
        /// Returns the live measure array, which callers fill after SetNumPoints.
        /// </summary>
        public double[] M { get { return _measure; } }

        #endregion

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, null, _measure);
        }

    }
}
