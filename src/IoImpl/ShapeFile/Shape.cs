using System;
using ShapeLib;
using Brimeto.Ems.Io;
using Brimeto.Ems.Cross;
using System.Collections.Generic;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// The part every shape record shares: type, id, counts, bounds and the record's attribute
    /// data. Each kind writes itself out as a native shapelib object.
    /// </summary>
    [Code(Cross.Developers.Noel)]
    internal abstract class Shape
    {
        #region Constructors

        /// <summary>
        /// Takes type, id, counts and bounds from a native record and keeps its attribute data.
        /// </summary>
        protected Shape(IDBFieldTypes dbfTypeBuilder, SHPObject shpObj, List<IDBData> meta)
        {
            FieldTypes = dbfTypeBuilder;
            Data = meta;
            Type = shpObj.nSHPType;
            Id = shpObj.nShapeId;
            NParts = shpObj.nParts;
            Vertices = shpObj.nVertices;
            BoxXMin = shpObj.dfXMin;
            BoxYMin = shpObj.dfYMin;
            BoxZMin = shpObj.dfZMin;
            BoxMMin = shpObj.dfMMin;
            BoxXMax = shpObj.dfXMax;
            BoxYMax = shpObj.dfYMax;
            BoxZMax = shpObj.dfZMax;
            BoxMMax = shpObj.dfMMax;
        }

        /// <summary>
        /// Starts a new record for writing, with no attribute data yet and an id of -1, which
        /// shapelib reads as unassigned.
        /// </summary>
        protected Shape(IDBFieldTypes dbfTypeBuilder)
        {
            FieldTypes = dbfTypeBuilder;
            Data = new List<IDBData>();
            Id = -1;
        }

        #endregion

        #region Properties

        public IDBFieldTypes FieldTypes { get; private set; }

        public List<IDBData> Data { get; private set; }

        public ShapeType Type { get; protected set; }

        public int Id { get; set; }

        public int Vertices { get; protected set; }

        public int NParts { get; protected set; }

        public double BoxXMin { get; protected set; }

        public double BoxYMin { get; protected set; }

        public double BoxZMin { get; protected set; }

        public double BoxMMin { get; protected set; }

        public double BoxXMax { get; protected set; }

        public double BoxYMax { get; protected set; }

        public double BoxZMax { get; protected set; }

        public double BoxMMax { get; protected set; }

        #endregion

        /// <summary>
        /// Makes the native shapelib object of this record. The caller frees it with
        /// ShapeLib.SHPDestroyObject.
        /// </summary>
        internal abstract IntPtr CreateObject();
    }
}
