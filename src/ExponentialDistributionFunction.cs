/*
 * Builds a distribution with duration / 50 ms steps (600 ms gives 12) whose mapping squares its
 * input. "Exponential" is the name saved and matched.
 */
using System.Windows.Forms;
using GTA;
using GTA.Native;

namespace UBT
{
    public class ExponentialDistributionFunction : DistributionFunction
    {
        public override Distribution GetDistribution(float x1Value, float x2Value, int duration)
        {
            return new NonLinearDistribution() { X1Value = x1Value, X2Value = x2Value, DurationMS = duration, TotalSteps = duration / CommonSettings.DefaultTickInterval, Mapping = (x, count) => x * x };
        }

        public override string ToString()
        {
            return "Exponential";
        }

    }
}
