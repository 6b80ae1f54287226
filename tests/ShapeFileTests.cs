/*
 * Round-trips each shape kind through the native shapelib object form. A shape is filled in,
 * CreateObject builds an SHPObject in unmanaged memory, the struct is copied out with
 * Marshal.PtrToStructure and passed to the same type's record constructor, and the native object
 * is destroyed. The tests then compare coordinates, M and Z values, part offsets and types, and
 * the bounding boxes that come back. They also check the exceptions the multipatch part setters
 * throw and that refused calls leave the existing parts unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Brimeto.Ems.Io;
using Brimeto.Ems.IoImpl.ShapeFile;
using ShapeLib;
using Xunit;
using Native = Brimeto.Ems.IoImpl.ShapeFile.ShapeLib;

namespace Brimeto.Ems.Tests
{
    public class ShapeFileTests
    {
        /// <summary>
        /// Writes the shape to a native shapelib object, reads that back through the same kind's
        /// record constructor and frees the native object.
        /// </summary>
        private static T RoundTrip<T>(T written) where T : Shape
        {
            IntPtr ptr = written.CreateObject();
            // A zero pointer means no native object was built.
            Assert.NotEqual(IntPtr.Zero, ptr);
            try
            {
                var native = Marshal.PtrToStructure<SHPObject>(ptr);
                // Picks the constructor by its arguments: null first, then the copied struct, then
                // an empty IDBData list.
                var read = (T)Activator.CreateInstance(typeof(T), null, native, new List<IDBData>());
                Assert.Equal(written.Type, read.Type);
                Assert.Equal(written.Id, read.Id);
                Assert.Equal(written.Vertices, read.Vertices);
                return read;
            }
            finally
            {
                // Frees the native object even when an assertion above fails.
                Native.SHPDestroyObject(ptr);
            }
        }

        [Fact]
        public void NullRecordRoundTrips()
        {
            var read = RoundTrip(new ShapeNull(null) { Id = 4 });

            Assert.Equal(ShapeType.Null, read.Type);
            // A null record carries no parts.
            Assert.Equal(0, read.NParts);
        }

        [Theory]
        [InlineData(ShapeType.Point)]
        [InlineData(ShapeType.PointM)]
        [InlineData(ShapeType.PointZ)]
        public void PointRecordsRoundTrip(ShapeType type)
        {
            ShapePoint shape = type == ShapeType.Point ? new ShapePoint(null)
                : type == ShapeType.PointM ? new ShapePointM(null) : new ShapePointZ(null);
            shape.Id = 7;
            shape.X = 1.5;
            shape.Y = -2.5;
            (shape as ShapePointM)?.M = 3.25;
            (shape as ShapePointZ)?.Z = 4.75;

            var read = RoundTrip(shape);

            Assert.Equal(type, read.Type);
            Assert.Equal(1, read.Vertices);
            // A single point's box collapses onto the point: maximum x is 1.5 and minimum y is
            // -2.5.
            Assert.Equal(new[] { 1.5, -2.5, 1.5, -2.5 }, new[] { read.X, read.Y, read.BoxXMax, read.BoxYMin });
            if (read is ShapePointM m)
            {
                Assert.Equal(3.25, m.M);
                Assert.Equal(3.25, m.BoxMMax);
            }
            if (read is ShapePointZ z)
            {
                Assert.Equal(4.75, z.Z);
                Assert.Equal(4.75, z.BoxZMin);
            }
        }

        [Theory]
        [InlineData(ShapeType.MultiPoint)]
        [InlineData(ShapeType.MultiPointM)]
        [InlineData(ShapeType.MultiPointZ)]
        public void MultiPointRecordsRoundTrip(ShapeType type)
        {
            ShapeMultiPoint shape = type == ShapeType.MultiPoint ? new ShapeMultiPoint(null)
                : type == ShapeType.MultiPointM ? new ShapeMultiPointM(null) : new ShapeMultiPointZ(null);
            shape.Id = 2;
            // Sizes the coordinate arrays to 3 before the copies below fill them.
            shape.SetNumPoints(3);
            new[] { 1.0, 3.0, 2.0 }.CopyTo(shape.X, 0);
            new[] { -2.0, 5.0, 0.5 }.CopyTo(shape.Y, 0);
            (shape as ShapeMultiPointM)?.M.SetValue(9.0, 1);
            (shape as ShapeMultiPointZ)?.Z.SetValue(-4.0, 2);

            var read = RoundTrip(shape);

            Assert.Equal(type, read.Type);
            Assert.Equal(3, read.NumPoints);
            Assert.Equal(shape.X, read.X);
            Assert.Equal(shape.Y, read.Y);
            // Box from the coordinates: x runs from 1 to 3 and y from -2 to 5.
            Assert.Equal(new[] { 1.0, -2.0, 3.0, 5.0 },
                new[] { read.BoundingBoxXMin, read.BoundingBoxYMin, read.BoundingBoxXMax, read.BoundingBoxYMax });
            if (read is ShapeMultiPointM m)
            {
                Assert.Equal(new[] { 0.0, 9.0, 0.0 }, m.M);
                Assert.Equal(9.0, m.BoundingBoxMMax);
            }
            if (read is ShapeMultiPointZ z)
            {
                Assert.Equal(new[] { 0.0, 0.0, -4.0 }, z.Z);
                Assert.Equal(-4.0, z.BoundingBoxZMin);
            }
        }

        [Fact]
        public void MultiPatchRoundTrips()
        {
            var shape = new ShapeMultiPatch(null) { Id = 5 };
            shape.SetNumPoints(6);
            shape.SetNumParts(2);
            new[] { 0.0, 1.0, 0.0, 10.0, 11.0, 10.0 }.CopyTo(shape.X, 0);
            new[] { 0.0, 0.0, 1.0, -3.0, -3.0, -2.0 }.CopyTo(shape.Y, 0);
            new[] { 1.0, 1.0, 1.0, 2.0, 2.0, 7.0 }.CopyTo(shape.Z, 0);
            // Part 0 is a triangle fan starting at vertex 0; part 1 starts at vertex 3 and is set
            // as an outer ring.
            shape.SetPartTypeAndValue(0, PartType.TriangleFan, 0);
            shape.SetPart(1, 3);
            shape.SetPartType(1, PartType.OuterRing);

            var read = RoundTrip(shape);

            Assert.Equal(ShapeType.MultiPatch, read.Type);
            Assert.Equal(6, read.NumPoints);
            Assert.Equal(2, read.NumParts);
            Assert.Equal(shape.X, read.X);
            Assert.Equal(shape.Y, read.Y);
            Assert.Equal(shape.Z, read.Z);
            Assert.Equal(new[] { 0, 3 }, new[] { read.GetPart(0), read.GetPart(1) });
            Assert.Equal(new[] { PartType.TriangleFan, PartType.OuterRing }, new[] { read.GetPartType(0), read.GetPartType(1) });
            // The box spans all six points: X 0 to 11, Y -3 to 1 and Z 1 to 7.
            Assert.Equal(new[] { 0.0, -3.0, 1.0, 11.0, 1.0, 7.0 },
                new[] { read.BoundingBoxXMin, read.BoundingBoxYMin, read.BoundingBoxZMin,
                        read.BoundingBoxXMax, read.BoundingBoxYMax, read.BoundingBoxZMax });
        }

        [Theory]
        [InlineData(2, 3, typeof(ArgumentOutOfRangeException))]
        [InlineData(-1, 0, typeof(ArgumentOutOfRangeException))]
        [InlineData(0, 2, typeof(ArgumentException))]
        [InlineData(1, -1, typeof(ArgumentException))]
        [InlineData(1, 4, typeof(ArgumentException))]
        public void MultiPatchPartSettersRefuse(int index, int value, Type expected)
        {
            var shape = new ShapeMultiPatch(null);
            shape.SetNumPoints(4);
            shape.SetNumParts(2);
            shape.SetPartTypeAndValue(1, PartType.Ring, 2);

            Assert.Throws(expected, () => shape.SetPart(index, value));
            Assert.Throws(expected, () => shape.SetPartTypeAndValue(index, PartType.TriangleStrip, value));
            // Part 1 keeps its start of 2 and its Ring type after every refused call.
            Assert.Equal(2, shape.GetPart(1));
            Assert.Equal(PartType.Ring, shape.GetPartType(1));
        }
    }
}
