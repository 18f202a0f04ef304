/*
 * Records the world position and rotation of the listed transforms, and of their children when
 * Recursive is set, on each physics step, then replays a chosen moment by interpolating between
 * samples. Record clears old samples, can pad them with copies of the current pose to cover a time
 * offset, and takes an immediate sample. Stop fixes the end time. ShowTime turns a 0–1 fraction
 * into sample indices and applies them to every transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneRecorder : MonoBehaviour {

	private class RecordSample {
		public Vector3 pos;
		public Quaternion rot;
		public float time;
		public RecordSample(Vector3 p, Quaternion r, float t) {
			pos = p;
			rot = r;
			time = t;
		}
	}

	public bool Recursive = true;
	
	private bool _record = false;
	private float _startTime = 0;
	private float _endTime = 0;
	private float _offset;
	public Transform[] Objects;
	private Dictionary<Transform, List<RecordSample>> _samples;

	/// <summary>
	/// Built once from Objects, so later changes to Objects are not seen; Dictionary.Add throws if
	/// a transform is reached twice.
	/// </summary>
	private Dictionary<Transform, List<RecordSample>> Samples {
		get {
			if (_samples == null) {
				_samples = new Dictionary<Transform, List<RecordSample>> ();
				foreach (var t in Objects) {
					Collect (t);
				}
			}
			return _samples;
		}
	}

	private void Collect(Transform t) {
		_samples.Add (t, new List<RecordSample> ());
		if (Recursive) {
			for (int i = 0; i < t.childCount; i++) {
				Collect (t.GetChild (i));
			}
		}
	}

	public float StartTime {
		get {
			return _startTime;
		}
	}

	public float EndTime {
		get {
			return _endTime;
		}
	}

	private void FixedUpdate() {
		if (_record) {
			foreach (var t in Samples.Keys) {
				var samples = Samples [t];
				samples.Add (new RecordSample (t.position, t.rotation, Time.time));
			}
		}
	}

	public void Record(float offset = 0) {
		_record = true;
		_startTime = Time.time - 0.02f + offset;
		foreach (var t in Samples.Keys) {
			var samples = Samples [t];
			samples.Clear ();
		}

		if (offset != 0) {
			FixedUpdate();
			// n is the number of physics steps the offset spans; with offset 0.1 and
			// fixedDeltaTime 0.02, n is 5, and the list is padded to 5 entries.
			int n = Mathf.RoundToInt(Mathf.Abs(offset / Time.fixedDeltaTime));
			foreach (var t in Samples.Keys) {
				var samples = Samples [t];
				var lastSample = samples[samples.Count-1];
				// RecordSample is a class, so this shifts the stored sample, and the copies made
				// below inherit the shifted time.
				lastSample.time -= 0.02f + offset;
				for (int i = samples.Count; i < n; i++) {
					samples.Add(new RecordSample(lastSample.pos, lastSample.rot, lastSample.time));
				}
			}
		}

		FixedUpdate();

		foreach (var t in Samples.Keys) {
			var samples = Samples[t];
			samples[samples.Count-1].time -= 0.02f;
		}
		
		enabled = true;
	}

	public void Stop() {
		_record = false;
		_endTime = Time.time;
		enabled = false;
	}

	public void ShowTime(float time) {
		if (Samples.Count == 0) {
			return;
		}
		float t2 = _startTime + (_endTime - _startTime) * time;
		
		// Indices are taken from this object's own list, so its transform must be among the
		// recorded keys, and every list is assumed to have the same length.
		var samples = Samples[transform];
		// With 10 samples and time 0.55, idx1 is 5 - 1 = 4 and idx2 is 5.
		int idx1 = (int)(samples.Count * time);
		idx1--;
		if (idx1 < 0) {
			idx1 = 0;
		}
		int idx2 = idx1;
		if (idx2 < (samples.Count - 1)) {
			idx2 = idx1 + 1;
		}

		var dt = samples[idx2].time - samples[idx1].time;
		float localTime = 0;
		if (dt > 0) {
			// Not clamped, so a target time outside the pair extrapolates.
			localTime = (t2 - samples[idx1].time) / dt;
		}
		Interpolate(idx1, idx2, localTime);
	}

	private void Interpolate(int idx1, int idx2, float t) {

		foreach (var tr in Samples.Keys) {
			var samples = Samples[tr];
			tr.rotation = Quaternion.Slerp (samples[idx1].rot, samples[idx2].rot, t);
			tr.position = Vector3.Lerp(samples[idx1].pos, samples[idx2].pos, t);
		}
	}
}
