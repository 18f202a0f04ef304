/*
 * Fades a material's "_Intensity" up to one unit above its baseline while the drivetrain is in its
 * first reverse gear, and back down to the baseline otherwise. Awake or Initialize sets the
 * baseline, and FixedUpdate ramps toward it.
 */
using UnityEngine;

public class ReverseLights : MonoBehaviour
{
	[HideInInspector]
	public Drivetrain drivetrain;
	public Material ReverseMat;
	public float InitialIntensity = 0f;
	private float startValue;
	private float intensityValue;

	// Use this for initialization
	void Awake ()
	{
		drivetrain = transform.GetComponent<Drivetrain>();
		// A zero InitialIntensity keeps the material's own intensity as the baseline; any other
		// value overwrites the material.
		if (ReverseMat && InitialIntensity == 0f) {
			startValue = ReverseMat.GetFloat ("_Intensity");
		}  else {
			startValue = InitialIntensity;
			if (ReverseMat) {
				ReverseMat.SetFloat("_Intensity", startValue);
			}
		}
		intensityValue = startValue;
	}

	public void Initialize(Material mat)
	{
		ReverseMat = mat;
		if (InitialIntensity == 0f) {
			intensityValue = mat.GetFloat ("_Intensity");
		} else {
			intensityValue = InitialIntensity;
			ReverseMat.SetFloat ("_Intensity", intensityValue);
		}
		startValue = intensityValue;
	}
	
	void FixedUpdate ()
	{
		if (ReverseMat) {
			
			if (drivetrain.firstReverse == drivetrain.gear) {
				
				if (intensityValue < startValue + 1f) {
					// The rate is ten units per second, so with a 0.02 step each call adds 0.2 and
					// the full rise takes five calls.
					intensityValue += Time.deltaTime / 0.1f;
					ReverseMat.SetFloat ("_Intensity", intensityValue);
				}
			} else if (intensityValue > startValue) {
				intensityValue -= Time.deltaTime / 0.1f;
				ReverseMat.SetFloat ("_Intensity", intensityValue);
			}
		}
	}
}
