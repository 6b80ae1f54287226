/*
 * Represents a shape with no geometry. It adds nothing to the base class and gives ShapeLib zero
 * parts, zero vertices and no arrays.
 */
using System;
using ShapeLib;
using Brimeto.Ems.Io;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;
using System.Collections.Generic;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Cross.Developers.Noel)]
    internal class ShapeNull : Shape, IShapeNull
    {
        #region Constructors

        public ShapeNull(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
        }

        public ShapeNull(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            this.Type = ShapeType.Null;
            // The vertex count is set to 0 to match the zero count CreateObject passes to
            // ShapeLib.
            this.Vertices = 0;
        }

        #endregion

        internal override IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, 0, null, null, null, null);
        }
    }
}
