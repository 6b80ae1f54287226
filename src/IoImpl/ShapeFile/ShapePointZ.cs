/*
 * Adds a Z value to the measured point, so CreateObject passes one-element X, Y, Z and M arrays to
 * ShapeLib.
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
    internal class ShapePointZ : ShapePointM, IShapePointZ
    {
        #region Attributes

        protected double[] _zCoord = new double[1];

        #endregion

        #region Constructors

        public ShapePointZ(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            Marshal.Copy(shpObj.padfZ, _zCoord, 0, 1);
        }

        public ShapePointZ(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // Runs last in the constructor chain: ShapePoint sets Point with one vertex,
            // ShapePointM sets PointM, and this line leaves the type as PointZ.
            this.Type = ShapeType.PointZ;
        }

        #endregion

        #region IShapePointZ Members

        /// <summary>
        /// Reads and writes element 0 of the Z array, which its field initializer allocates.
        /// </summary>
        public double Z { get { return _zCoord[0]; } set { _zCoord[0] = value; } } 

        #endregion

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, _zCoord, _measure);
        }

    }
}
