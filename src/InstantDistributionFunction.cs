/*
 * Returns a LinearDistribution with only the two values and the duration, and no step count or
 * mapping. "Instant" is the saved and matched name.
 */
using System.Windows.Forms;
using GTA;
using GTA.Native;

namespace UBT
{
    public class InstantDistributionFunction : DistributionFunction
    {
        public override Distribution GetDistribution(float x1Value, float x2Value, int duration)
        {
            return new LinearDistribution() { X1Value = x1Value, X2Value = x2Value, DurationMS = duration };
        }

        public override string ToString()
        {
            return "Instant";
        }
    }
}
