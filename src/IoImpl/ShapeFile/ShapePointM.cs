/*
 * Adds a single measure value to the point. It is kept in a one-element array like X and Y and
 * passed in the M slot of SHPCreateObject, with no Z.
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
    internal class ShapePointM : ShapePoint, IShapePointM
    {
        #region Attributes

        protected double[] _measure = new double[1];

        #endregion

        #region Constructors

        public ShapePointM(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // The base constructor has already copied X and Y, so only the measure is left to
            // copy.
            Marshal.Copy(shpObj.padfM, _measure, 0, 1);
        }

        public ShapePointM(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // Replaces the Point type set by the ShapePoint constructor, which also set Vertices
            // to 1.
            this.Type = ShapeType.PointM;
        } 

        #endregion

        #region IShapePointM Members

        public double M { get { return _measure[0]; } set { _measure[0] = value; } } 

        #endregion

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, null, _measure);
        }

    }
}
