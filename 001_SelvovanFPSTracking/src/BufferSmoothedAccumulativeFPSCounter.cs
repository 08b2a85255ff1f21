using System.Runtime.CompilerServices;

// FPS counter with fixed time frames for accumulation for reducing bias from short spikes and average smoothing for reducing lag between FPS state changes

namespace Selvovan.FPSTracking {
    public class BufferSmoothedAccumulativeFPSCounter : IFPSCounter {
        private int _framesCount;
        private float _accumulatedTime;
        private readonly float _accumulationTimeFrame;

        private FPSBuffer _fpsBuffer;
        private readonly int _bufferSize;

        public int CurrentFPS { get; private set; }

        public BufferSmoothedAccumulativeFPSCounter(float accumulationTimeFrame, int bufferSize) {
            _accumulationTimeFrame = accumulationTimeFrame;
            _bufferSize = bufferSize;
            _fpsBuffer = new FPSBuffer(bufferSize);
        }

        public void SampleFrame(float frameTime) {
            _framesCount++;
            _accumulatedTime += frameTime;

            var timeToSkip = _accumulatedTime - _accumulationTimeFrame;
            if (timeToSkip < 0) return;

            var newFramesCount = (int)(_framesCount * (timeToSkip / _accumulatedTime));
            _framesCount -= newFramesCount;

            // Stores the closed window's rate; this is what the buffer averages.
            var windowFPS = (int)(_framesCount * (1 / _accumulationTimeFrame));
            _fpsBuffer.AddValue(windowFPS);

            // Until every buffer slot has been written, the average would include empty slots, so
            // the single-window rate is used instead.
            CurrentFPS = _fpsBuffer.BufferFilled
                             ? _fpsBuffer.Average
                             : windowFPS;

            _accumulatedTime = timeToSkip;
            _framesCount = newFramesCount;
        }

        public void ResetValues() {
            _fpsBuffer = new FPSBuffer(_bufferSize);
            CurrentFPS = 0;
            _accumulatedTime = 0;
            _framesCount = 0;
        }
    }
}
