using System.Runtime.CompilerServices;

// FPS counter with fixed time frames for accumulation for reducing bias from short spikes

namespace Selvovan.FPSTracking {
    /// <summary>
    /// Counts frames per fixed window; once a frame crosses the window end, frames are split by
    /// time so the overflow carries into the next window.
    /// </summary>
    public class AccumulativeFPSCounter : IFPSCounter {
        private int _framesCount;
        private float _accumulatedTime;
        private readonly float _accumulationTimeFrame;

        public int CurrentFPS { get; private set; }

        public AccumulativeFPSCounter(float accumulationTimeFrame) {
            _accumulationTimeFrame = accumulationTimeFrame;
        }

        public void SampleFrame(float frameTime) {
            _framesCount++;
            _accumulatedTime += frameTime;

            var timeToSkip = _accumulatedTime - _accumulationTimeFrame;
            if (timeToSkip < 0) return;

            // Share of frames lying past the window end, e.g. 12 frames over 1.2s with a 1s window
            // gives 12 * 0.2/1.2 = 2.
            var newFramesCount = (int)(_framesCount * (timeToSkip / _accumulatedTime));
            _framesCount -= newFramesCount;

            // Frames left in the closed window divided by its length; with 10 frames and a 1s
            // window this reads 10.
            CurrentFPS = (int)(_framesCount * (1 / _accumulationTimeFrame));

            _accumulatedTime = timeToSkip;
            _framesCount = newFramesCount;
        }

        public void ResetValues() {
            CurrentFPS = 0;
            _accumulatedTime = 0;
            _framesCount = 0;
        }
    }
}
