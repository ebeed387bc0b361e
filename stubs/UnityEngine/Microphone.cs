// Stand-in for Unity's Microphone: nothing is heard; the recording clip holds the level that the
// host sets with SetLevel, and the recording position runs with time.
namespace UnityEngine
{
    public static class Microphone
    {
        static AudioClip s_clip;
        static float s_level, s_startTime;

        static Microphone() { Player.ResetHooks += () => { s_clip = null; s_level = 0f; }; }

        // Host: the level the microphone hears from now on (-1 to 1).
        public static void SetLevel(float level)
        {
            s_level = level;
            if (s_clip != null) Fill();
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
            s_startTime = Time.time;
            Fill();
            return s_clip;
        }

        public static int GetPosition(string deviceName)
        {
            return s_clip == null ? 0 : (int)((Time.time - s_startTime) * s_clip.frequency) % s_clip.samples;
        }

        static void Fill()
        {
            var data = new float[s_clip.samples];
            for (int i = 0; i < data.Length; i++) data[i] = s_level;
            s_clip.SetData(data, 0);
        }
    }
}
