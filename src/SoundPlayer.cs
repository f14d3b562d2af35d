using UnityEngine;

/// <summary>
/// One sound of the field, played on an AudioSource at the sound's map position. Its volume falls
/// off with the walk camera's distance within the radius, and it loops either always or with a
/// random pause between the sound's min and max pause.
/// </summary>
public class SoundPlayer : MonoBehaviour {
	/// <summary>
	/// World radius per normalized radius: the map shows the field at 0.6 of its size per radius,
	/// like SoundSprite.pixelRadius.
	/// </summary>
	public const float RADIUS_FACTOR = Global.SOUNDSCAPE_SIZE * 0.6f;

	public Sound sound;

	private AudioSource _audio;
	private PatchTerrain terrain;
	private float _closenessInterpolator;
	private float pauseEndTime = -1f;

	public void Init(Sound sound, PatchTerrain terrain) {
		this.sound = sound;
		this.terrain = terrain;
		_audio = gameObject.AddComponent<AudioSource>();
		_audio.playOnAwake = false;
		_audio.clip = sound.clip;
		_audio.pitch = sound.pitch;
		_audio.volume = 0f;
		normalizedPosition = sound.normalizedPosition;
	}

	public Vector3 position {
		get { return transform.position; }
		set {
			transform.position = value;
			float half = Global.SOUNDSCAPE_SIZE * 0.5f;
			sound.normalizedPosition = new Vect2(Mathf.InverseLerp(-half, half, value.x), Mathf.InverseLerp(half, -half, value.z));
			sound.soundfield.MakeDirty();
		}
	}

	/// <summary>
	/// 0..1 over the field, y running north to south; the height is the terrain's at that point.
	/// </summary>
	public Vect2 normalizedPosition {
		get { return sound.normalizedPosition; }
		set {
			sound.normalizedPosition = value;
			float half = Global.SOUNDSCAPE_SIZE * 0.5f;
			Vector3 world = new Vector3(Mathf.Lerp(-half, half, value.x), 0f, Mathf.Lerp(half, -half, value.y));
			if (terrain != null)
				world.y = terrain.SampleHeight(world);
			transform.position = world;
		}
	}

	public float normalizedRadius {
		get { return sound.normalizedRadius; }
		set { sound.normalizedRadius = value; }
	}

	public float normalizedDiameter {
		get { return sound.normalizedDiameter; }
	}

	public float radius {
		get { return sound.normalizedRadius * RADIUS_FACTOR; }
		set { sound.normalizedRadius = value / RADIUS_FACTOR; }
	}

	public float pitch {
		get { return sound.pitch; }
		set {
			sound.pitch = value;
			_audio.pitch = value;
		}
	}

	/// <summary>
	/// 1 at the sound's center, 0 at its radius and beyond.
	/// </summary>
	public float closenessInterpolator {
		get { return _closenessInterpolator; }
	}

	public bool isPlaying {
		get { return _audio != null && _audio.isPlaying; }
	}

	public float normalizedAudioTime {
		get {
			if (_audio == null || _audio.clip == null || _audio.clip.length <= 0f)
				return 0f;
			return _audio.time / _audio.clip.length;
		}
	}

	public float amplitude {
		get {
			if (!isPlaying || !sound.animation.isSet || sound.duration <= 0f)
				return 0f;
			return sound.GetAmplitudeAtTime(_audio.time);
		}
	}

	/// <summary>
	/// Stops the audio; Update starts it again while the player is active.
	/// </summary>
	public void Silence() {
		_audio.Stop();
		_audio.volume = 0f;
		pauseEndTime = -1f;
	}

	private void Update() {
		if (_audio.clip != sound.clip)
			_audio.clip = sound.clip;
		if (_audio.clip == null)
			return;

		_audio.pitch = sound.pitch;
		UpdateCloseness();
		_audio.volume = sound.volume * _closenessInterpolator;

		if (!sound.usingPause) {
			_audio.loop = true;
			pauseEndTime = -1f;
			if (!_audio.isPlaying)
				_audio.Play();
		} else {
			_audio.loop = false;
			if (_audio.isPlaying)
				return;
			if (pauseEndTime < 0f) {
				pauseEndTime = Time.time + Random.Range(sound.minPause, sound.maxPause) * Sound.MAX_PAUSE;
			} else if (Time.time >= pauseEndTime) {
				pauseEndTime = -1f;
				_audio.Play();
			}
		}
	}

	private void UpdateCloseness() {
		if (Global.walkCamera == null || radius <= 0f) {
			_closenessInterpolator = 0f;
			return;
		}
		float distance = Vector3.Distance(Global.walkCamera.transform.position, transform.position);
		_closenessInterpolator = 1f - Mathf.Clamp01(distance / radius);
	}
}
