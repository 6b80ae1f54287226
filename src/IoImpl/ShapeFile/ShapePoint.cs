/*
 * Holds a single point as one-element X and Y arrays, so they can be passed straight to
 * SHPCreateObject, which takes coordinate arrays. The X and Y properties read and write element 0,
 * and the reading constructor copies exactly one value from each native array.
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
    internal class ShapePoint : Shape, IShapePoint
    {
        #region Attributes

        /// <summary>
        /// Allocated when the object is created, so unlike the multipoint arrays these can be used
        /// from the builder constructor with no sizing call.
        /// </summary>
        protected double[] _xCoord = new double[1];

        protected double[] _yCoord = new double[1];

        #endregion

        #region Constructors

        public ShapePoint(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            Marshal.Copy(shpObj.padfX, _xCoord, 0, 1);
            Marshal.Copy(shpObj.padfY, _yCoord, 0, 1);
        }

        public ShapePoint(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            this.Type = ShapeType.Point;
            // Fixed at 1, because CreateObject passes Vertices as the length of the one-element
            // arrays.
            this.Vertices = 1;
        } 

        #endregion

        #region IShapePoint Members

        public double X { get { return _xCoord[0]; } set { _xCoord[0] = value; } }

        public double Y { get { return _yCoord[0]; } set { _yCoord[0] = value; } } 

        #endregion

        #region Methods

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, null, null);
        }

        #endregion
    }
}
