using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

// FPS monitor for min/max and also median & average FPS tracking
// Note 1: would work for long lived applications forever
// Note 2: if _trackMedian is true then _medianList can grow infinite, so it should be used only for debugging, not for longlived apps

namespace Selvovan.FPSTracking {
    public class FPSMonitor {
        private const int InitialMinFPS       = int.MaxValue;
        private const int DefaultMinMaxBufferSize = 10;

        private int _averageFPS;
        private int _minFPS;
        private int _maxFPS;
        private bool _isMonitoring;

        private List<short> _medianList;
        
        private bool       _trackMedian;
        private float _accumulatedFrames;
        private float _accumulatedTime;

        private FPSBuffer _minMaxFPSBuffer;

        public int MedianFPS => FindMedian(_medianList);
        public int MinFPS    => _minFPS;
        public int MaxFPS    => _maxFPS;
        public int AverageFPS => _averageFPS;

        public bool IsMonitoring { get => _isMonitoring; set => _isMonitoring = value; }

        public FPSMonitor(bool trackMedian) {
            _trackMedian = trackMedian;
            _medianList = new List<short>();
            _minFPS = InitialMinFPS;
            _minMaxFPSBuffer = new FPSBuffer(DefaultMinMaxBufferSize);
        }

        public void SampleFrame(float frameTime) {
            if (!_isMonitoring) {
                return;
            }

            _accumulatedTime += frameTime;
            _accumulatedFrames++;

            // Reads once per second or more; the rate is frames divided by the real elapsed time,
            // so a 1.5s frame with 1 frame gives 0.
            if (_accumulatedTime >= 1) {
                // Clamped to short range because median values are stored as shorts.
                var currentFPS = Math.Min(Math.Max((int)(_accumulatedFrames / _accumulatedTime), 0), short.MaxValue);

                // optionally track median FPS (could be time consuming with HUGE _medianList.Count values over the time, so better disable for long lived applications)
                if (_trackMedian) {
                    UpdateMedianData(currentFPS);
                }

                UpdateMinMaxFPS(currentFPS);
                UpdateAverageFPS(currentFPS);

                _accumulatedTime   = 0f;
                _accumulatedFrames = 0f;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void UpdateMinMaxFPS(int currentFPS) {
            _minMaxFPSBuffer.AddValue(currentFPS);
            // Until every buffer slot has been written, the single reading is used instead.
            var average = _minMaxFPSBuffer.BufferFilled ? _minMaxFPSBuffer.Average : currentFPS;

            // Min starts at int.MaxValue so the first reading always replaces it.
            _minFPS = average < _minFPS ? average : _minFPS;
            _maxFPS = average > _maxFPS ? average : _maxFPS;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void UpdateAverageFPS(int currentFPS) {
            // Holds only the latest one-second reading, not a long-run mean.
            _averageFPS = currentFPS;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void UpdateMedianData(int currentFPS) {
            _medianList.Add((short)currentFPS);
        }

        /// <summary>
        /// Sorts a copy so the recorded order stays unchanged; even counts give the truncated mean
        /// of the two middle values.
        /// </summary>
        public static int FindMedian(List<short> values) {
            if (values == null || values.Count == 0) {
                return 0;
            }

            var sorted = new List<short>(values);
            sorted.Sort();

            var middle = sorted.Count / 2;
            return sorted.Count % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2;
        }
    }
}
