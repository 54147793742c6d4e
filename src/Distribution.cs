using System;

namespace UBT
{
    /// <summary>
    /// Base class used to iterate a value between two points at regular time intervals
    /// </summary>
    public abstract class Distribution
    {
        /// <summary>
        /// Raised with each new value
        /// </summary>
        public event Action<float> Tick;

        /// <summary>
        /// Total duration of the map iteration in ms
        /// </summary>
        public int DurationMS { get; set; }

        /// <summary>
        /// Value of point x1
        /// </summary>
        public float X1Value { get; set; }

        /// <summary>
        /// Value of point x2
        /// </summary>
        public float X2Value { get; set; }

        /// <summary>
        /// Sets the total amount of steps to execute
        /// </summary>
        public int TotalSteps { get; set; }

        /// <summary>
        /// Runs the iteration to x1
        /// </summary>
        public abstract void RunToX1();

        /// <summary>
        /// Runs the iteration to x2
        /// </summary>
        public abstract void RunToX2();

        /// <summary>
        /// Should be called after properties are set, to generate necessary information
        /// </summary>
        /// <param name="x1Default">Whether x1 should be encountered by default</param>
        public abstract void Setup(bool x1Default);

        /// <summary>
        /// Closes this iterator and releases all resources
        /// </summary>
        public virtual void Close()
        {
            // Removes every subscriber. Derived classes that own timers must stop them themselves.
            Tick = null;
        }

        /// <summary>
        /// Called when iterator notifies map tick
        /// </summary>
        /// <param name="value">Iterator value</param>
        protected void RaiseTick(float value)
        {
            // With no subscribers, a tick is dropped rather than throwing.
            if (Tick != null)
                Tick(value);
        }
    }
}
