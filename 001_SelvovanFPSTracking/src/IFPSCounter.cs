/*
 * Counters take each frame's duration and expose a whole-number FPS reading.
 */
namespace Selvovan.FPSTracking
{
    public interface IFPSCounter
    {
        int CurrentFPS { get; }
        void ResetValues();
        void SampleFrame(float frameTime);
    }
}
