using System.Collections.Generic;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A projection: its type, its parameters with their values (angles in degrees), and the extra
    /// parameters with their values that carry the EPSG codes.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class Projection
    {
        public Projection(ProjectionTypes type, IList<ProjParamDesc> parameters, IList<object> values,
            IList<ProjParamDesc> extraParameters, IList<object> extraValues)
        {
            Requires.Argument(parameters.Count == values.Count, "values", "Each parameter needs one value");
            Requires.Argument(extraParameters.Count == extraValues.Count, "extraValues", "Each extra parameter needs one value");
            Type = type;
            Parameters = new List<ProjParamDesc>(parameters);
            Values = new List<object>(values);
            ExtraParameters = new List<ProjParamDesc>(extraParameters);
            ExtraValues = new List<object>(extraValues);
        }

        public ProjectionTypes Type { get; private set; }
        public IReadOnlyList<ProjParamDesc> Parameters { get; private set; }
        public IReadOnlyList<object> Values { get; private set; }
        public IReadOnlyList<ProjParamDesc> ExtraParameters { get; private set; }
        public IReadOnlyList<object> ExtraValues { get; private set; }
    }
}
