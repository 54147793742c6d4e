/*
 * Works like the exponential function, with duration / 50 ms steps, except the mapping returns its
 * input unchanged. "Linear" is the name saved and matched.
 */
using System.Windows.Forms;
using GTA;
using GTA.Native;

namespace UBT
{
    public class LinearDistributionFunction : DistributionFunction
    {
        public override Distribution GetDistribution(float x1Value, float x2Value, int duration)
        {
            return new NonLinearDistribution() { X1Value = x1Value, X2Value = x2Value, DurationMS = duration, TotalSteps = duration / CommonSettings.DefaultTickInterval, Mapping = (x, count) => x };
        }

        public override string ToString()
        {
            return "Linear";
        }
    }
}
