using System;
using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.Cross;
using Brimeto.GeodeticXWrapper;

namespace Brimeto.Ems.Lsl.Internal
{
    /// <summary>
    /// Builds the transformation engine (GeodeticX) for coordinate-system records.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    internal class CoreXManager
    {
        /// <summary>
        /// The engine's transformer for the record, or null when the engine can't build one from
        /// the record's values.
        /// </summary>
        public static IGeodeticXTransformer GetTransformer(ICoordinateSystem crs)
        {
            Requires.NotNull(crs, "crs");
            try
            {
                return new GeodeticXTransformer(crs);
            }
            catch (Exception ex)
            {
                Log.Logger<CoreXManager>(null).ErrorException("Can't build the transformer of " + crs.RecordName(), ex);
                return null;
            }
        }
    }
}
