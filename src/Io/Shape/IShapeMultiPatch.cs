using Brimeto.Ems.Cross;
using ShapeLib;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A multipatch record: points split by part starts into patches of a given part type.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapeMultiPatch
    {
        int NumParts { get; }

        int NumPoints { get; }

        /// <summary>
        /// Sizes the part starts and types; a count of zero or less is ignored.
        /// </summary>
        void SetNumParts(int num);

        /// <summary>
        /// Sizes the coordinate arrays; a count of zero or less is ignored.
        /// </summary>
        void SetNumPoints(int num);

        double BoundingBoxXMin { get; set; }

        double BoundingBoxYMin { get; set; }

        double BoundingBoxXMax { get; set; }

        double BoundingBoxYMax { get; set; }

        double BoundingBoxMMin { get; set; }

        double BoundingBoxMMax { get; set; }

        double BoundingBoxZMin { get; set; }

        double BoundingBoxZMax { get; set; }

        double[] X { get; }

        double[] Y { get; }

        double[] Z { get; }

        /// <summary>
        /// Sets where a part starts; part 0 starts at 0 and every start lies below the point count.
        /// </summary>
        void SetPart(int index, int value);

        int GetPart(int index);

        void SetPartType(int index, PartType type);

        PartType GetPartType(int index);

        /// <summary>
        /// Sets a part's type and start together, under the same checks as SetPart.
        /// </summary>
        void SetPartTypeAndValue(int index, PartType type, int value);
    }
}
