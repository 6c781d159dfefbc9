// Stand-in for the engine's audio: AudioClip (a name and a length, no sound data), AudioSource (plays for
// the clip's length in unscaled time and prints "Play audio NAME") and AudioLowPassFilter (a switch only).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int frequency = 44100;

		/// Stand-in-only: a clip of a name and a length in seconds.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public int samples { get { return (int)(length * frequency); } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		bool playing;
		double end;

		public bool isPlaying { get { return playing; } }

		public void Play() { Play(0); }

		/// The delay is in samples at 44.1 kHz.
		public void Play(ulong delay)
		{
			if (clip == null) return;
			Engine.Print("Play audio " + clip.name);
			playing = true;
			end = Engine.realtime + delay / 44100.0 + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
		}

		public void Stop() { playing = false; }

		internal void Advance()
		{
			if (!loop && Engine.realtime + 1e-6 >= end) playing = false;
		}

		internal override void Hook(string message)
		{
			if (message == "OnDisable") Stop();
		}
	}

	public class AudioLowPassFilter : Behaviour { }
}
