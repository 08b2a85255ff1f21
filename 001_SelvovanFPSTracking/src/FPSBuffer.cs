/*
 * Keeps a fixed-size ring of integer FPS readings with a running sum, so AddValue updates the
 * average in constant time by swapping out the overwritten slot; callers read Average only after
 * BufferFilled turns true.
 */
using System.Runtime.CompilerServices;

namespace Selvovan.FPSTracking {
    public class FPSBuffer {
        private int[] _recordedFrames;
        private int _currentBufferIndex;
        private bool _bufferFilled;

        private int _sum;
        private int _average;

        public int Average => _average;

        public bool BufferFilled => _bufferFilled;

        public FPSBuffer(int bufferSize) {
            _recordedFrames = new int[bufferSize];
        }

        public void AddValue(int value) {
            _sum -= _recordedFrames[_currentBufferIndex];
            _sum += value;

            _recordedFrames[_currentBufferIndex] = value;

            _currentBufferIndex++;

            if (_currentBufferIndex == _recordedFrames.Length) {
                _bufferFilled = true;
                _currentBufferIndex = 0;
            }

            // Divides by the whole length, so 55, 60 and 62 in three slots give 177/3 = 59.
            _average = _sum / _recordedFrames.Length;
        }
    }
}
