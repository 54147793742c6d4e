using System.Timers;

namespace UBT
{
    /// <summary>
    /// Linear distribution
    /// </summary>
    public class LinearDistribution : Distribution
    {
        /// <summary>
        /// Current value of the function
        /// </summary>
        protected float currValue;

        /// <summary>
        /// Runs to x1
        /// </summary>
        public override void RunToX1()
        {
            // Raises only on a change, so pressing the same key again does not set the time scale
            // again. currValue starts at 0, so the first run always raises.
            if (currValue != X1Value)
            {
                currValue = X1Value;
                RaiseTick(X1Value);
            }
        }

        /// <summary>
        /// Runs to x2
        /// </summary>
        public override void RunToX2()
        {
            if (currValue != X2Value)
            {
                currValue = X2Value;
                RaiseTick(X2Value);
            }
        }

        /// <summary>
        /// Nothing to precompute, because the change is instant. DurationMS and TotalSteps are not
        /// used here.
        /// </summary>
        public override void Setup(bool x1Default)
        {
        }
    }
}
