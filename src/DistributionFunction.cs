namespace UBT
{
    /// <summary>
    /// Base class of the functions that build the time distribution
    /// </summary>
    public abstract class DistributionFunction
    {
        /// <summary>
        /// Builds a distribution that runs between the two values over the given duration in ms
        /// </summary>
        public abstract Distribution GetDistribution(float x1Value, float x2Value, int duration);
    }
}
