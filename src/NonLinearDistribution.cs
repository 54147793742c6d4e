using System;
using System.Linq;
using System.Threading;
using System.Timers;

namespace UBT
{
    /// <summary>
    /// Non linear distribution
    /// </summary>
    public class NonLinearDistribution : Distribution
    {
        /// <summary>
        /// Simple mapping function
        /// </summary>
        /// <param name="xValue">The current X value</param>
        /// <param name="totalSteps">The total steps</param>
        public delegate float SimpleMapping(float xValue, int totalSteps);

        /// <summary>
        /// Gets or sets the mapping used
        /// This mapping function is the key component to defining the behaviour
        /// of this distribution.
        /// </summary>
        public SimpleMapping Mapping { get; set; }

        /// <summary>
        /// Timer that controls ticks
        /// </summary>
        private readonly System.Timers.Timer funcTimer;

        /// <summary>
        /// Current function data
        /// </summary>
        private float[] funcData;
        
        /// <summary>
        /// Indicated whether to run to x2 value
        /// False indicates to run to x1 value
        /// </summary>
        private bool runToX2;

        /// <summary>
        /// Indicates whether the algorithm is iterating
        /// </summary>
        private volatile bool runSync;

        /// <summary>
        /// Current function data position
        /// </summary>
        private int currentPos;

        /// <summary>
        /// Used to synchronize iteration
        /// </summary>
        private readonly object iterSync = new object();
        
        public NonLinearDistribution()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so Tick handlers run off
            // the caller's thread.
            funcTimer = new System.Timers.Timer();
            funcTimer.Elapsed += FuncTimerTick;
        }
        
        /// <summary>
        /// Runs to x1
        /// </summary>
        public override void RunToX1()
        {
            // While set, Setup and DoIteration spin-wait so the direction is not read while it
            // changes.
            runSync = true;
            try
            {
                runToX2 = false;
                funcTimer.Start();
            }
            finally
            {
                runSync = false;
            }
        }

        /// <summary>
        /// Runs to x2
        /// </summary>
        public override void RunToX2()
        {
            runSync = true;
            try
            {
                runToX2 = true;
                funcTimer.Start();
            }
            finally
            {
                runSync = false;
            }
        }

        /// <summary>
        /// Sets up current function data
        /// </summary>
        /// <param name="x1Default">Whether to start at point x1</param>
        public override void Setup(bool x1Default)
        {
            while (runSync) ; //Don't continue while function is executing

            int totalSteps = TotalSteps;

            // Integer division. For example, 1000 ms over 30 steps gives a 33 ms interval.
            // TotalSteps must be above 0, and DurationMS must be at least TotalSteps, because the
            // timer rejects an interval of 0.
            funcTimer.Interval = DurationMS / totalSteps;
            // Samples x over [0, 2). For example, 4 steps give 0, 0.5, 1 and 1.5.
            float pStep = (CommonSettings.DistrFuncHi / totalSteps);
            var funcDat = new float[totalSteps];

            for (int i = 0; i < totalSteps; i++ )
                funcDat[i] = Mapping(CommonSettings.DistrFuncLow + (i * pStep), totalSteps);

            float funcMinScale = funcDat.Min();
            float funcMaxScale = funcDat.Max();
            float funcScale = X2Value - X1Value;

            //This stage puts the map in correct scale
            float mapGraphK2 = ((funcMaxScale * X1Value) - (X2Value * funcMinScale)) / funcScale;
            // Linear rescale that sends the smallest sample to X1Value and the largest to X2Value.
            // For example, with samples 0..4, X1 0.05 and X2 1: K3 = 0.2375, K2 ≈ 0.2105, and 0
            // maps to 0.05. Needs a non-constant mapping and X1Value ≠ X2Value.
            float mapGraphK3 = funcScale / (funcMaxScale - funcMinScale);

            funcData = funcDat.Select(x => (x + mapGraphK2) * mapGraphK3).ToArray();
            
            // Index 0 holds X1Value only when Mapping rises across the sampled range.
            if (x1Default)
                currentPos = 0;
            else
                currentPos = funcData.Length - 1;
        }

        /// <summary>
        /// Closes this iterator and stops its timer
        /// </summary>
        public override void Close()
        {
            base.Close();
            funcTimer.Close();
        }

        private void FuncTimerTick(object obj, EventArgs args)
        {
            // Stops the timer once the end in the current direction is reached. A later RunToX1 or
            // RunToX2 restarts it.
            if (!DoIteration())
            {
                funcTimer.Stop();
                // RunToX1 or RunToX2 may have turned the direction and started the timer just
                // before this Stop, so a step in the new direction starts it again.
                if (DoIteration())
                    funcTimer.Start();
            }
        }

        /// <summary>
        /// Performs one iteration, if needed
        /// Returns whether the algorithm should continue
        /// </summary>
        private bool DoIteration()
        {
            while (runSync) ; // We must not actually enter the critical section

            // Guards the position update and the tick. Ticks can overlap on pool threads, so each
            // step is raised once, in order, after the previous one is handled.
            lock (iterSync)
            {
                if (runToX2)
                {
                    // Stays within the array: the position never passes the last index, or index 0
                    // when going the other way.
                    if (currentPos >= funcData.Length - 1) // We reached the final position
                    {
                        return false;
                    }
                    currentPos++;
                }
                else //Run to x1
                {
                    if (currentPos <= 0) // We reached the final position
                    {
                        return false;
                    }
                    currentPos--;
                }

                RaiseTick(funcData[currentPos]);
            }

            return true;
        }
    }
}
