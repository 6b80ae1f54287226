// Stands in for Xamarin.Android's Android.Graphics.PathEffect and DashPathEffect: the dash
// pattern is kept for a caller to read back.
namespace Android.Graphics
{
    public class PathEffect
    {
    }

    /// <summary>
    /// Dashes a path with on and off lengths taken in turn from the intervals, starting at phase.
    /// </summary>
    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase)
        {
            Intervals = (float[])intervals.Clone();
            Phase = phase;
        }

        public float[] Intervals { get; private set; }
        public float Phase { get; private set; }
    }
}
