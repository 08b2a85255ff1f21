using System.Runtime.CompilerServices;

// FPS counter with fixed time frames for accumulation for reducing bias from short spikes and average smoothing for reducing lag between FPS state changes

namespace Selvovan.FPSTracking {
    public class BufferSmoothedAccumulativeFPSCounter : IFPSCounter {
        private int _framesCount;
        private float _accumulatedTime;
        private readonly float _accumulationTimeFrame;

        private FPSBuffer _fpsBuffer;

        public int CurrentFPS { get; private set; }

        /// <summary>
        /// The buffer holds raw per-window frame counts, so its average equals FPS only when the
        /// window is one second long.
        /// </summary>
        public void SampleFrame(float frameTime) {
            _framesCount++;
            _accumulatedTime += frameTime;

            var timeToSkip = _accumulatedTime - _accumulationTimeFrame;
            if (timeToSkip < 0) return;

            var newFramesCount = (int)(_framesCount * (1 - timeToSkip / _accumulatedTime));
            _framesCount -= newFramesCount;

            // Stores the closed window's frame count, not a rate; this is what the buffer
            // averages.
            _fpsBuffer.AddValue(_framesCount);

            // Until every buffer slot has been written, the average would include empty slots, so
            // the single-window rate is used instead.
            CurrentFPS = _fpsBuffer.BufferFilled
                             ? _fpsBuffer.Average
                             : (int)(_framesCount * (1 / _accumulationTimeFrame));

            _accumulatedTime = timeToSkip;
            _framesCount = newFramesCount;
        }

        public void ResetValues() {
            // Resetting to default leaves the field null, so the next completed window fails at
            // AddValue.
            _fpsBuffer = default;
            CurrentFPS = 0;
            _accumulatedTime = 0;
            _framesCount = 0;
        }
    }
}
