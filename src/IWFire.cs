/*
 * Runs a fire-fighting minigame on a placed asset. Initialize picks one LOD from the saved
 * FireObjectData and sets up its fires. StartFireFight hides the vehicle, places the hose and
 * gives the player a camera. Each frame, Update aims the hose from UI input, uses up the vehicle's
 * water and moves steam to where water hits. It then lets each Fire regrow or lose health, which
 * drives its particles and audio. StopFireFight gives control back, and Reset returns the asset to
 * its unburned look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Effects;

public class IWFire : IWAsset
{
	public int Number;
	public string Name;
	public GameObject DefaultObject;
	public ParticleSystem Steam;
	public GameObject Hose;
	public Transform VehiclePos;

	public FireLod[] Lods;
	public FireCategory FireCat = FireCategory.eNormal;

	public static IWFire current;

	private FireLod _activelod;
	private int _lodIdx;
	private IWGameManager _iwg;
	private FireUI _ui;
	private VehicleInputManager _vim;
	private FireTriggerHelper _firetrigger;
	private FireObjectData _fod;
	private Hose _hose;
	private AudioSource _waterAudio;

	[Serializable]
	public class Fire
	{
		public float MinHealth;
		public float MaxHealth;
		public WaterParticles FireCollider;
		private float _activehp;
		private float _activemaxhp;
		private float _waterPower;
		private HUDText _ht;
		private AudioSource _fireAudio;

		public ParticleSystem[] Particles;
		private ParticleSettings[] _settings;

		public ParticleSettings[] PS { get { return _settings; } set { _settings = value; } }
		public float ActiveHealth { get { return _activehp; } }
		public float ActiveMaxHealth { get { return _activemaxhp; } }
		public void SetWaterPower(float waterPower, HUDText ht)
		{
			_waterPower=waterPower;
			_ht=ht;
		}
		public void Initialize(FireObjectData fod)
		{
			// Burned fires start at zero health, and unburned ones at half their maximum.
			_activemaxhp=UnityEngine.Random.Range(MinHealth, MaxHealth);
			if(!fod.Burned)
				_activehp=_activemaxhp/2.0f;
			else
				_activehp=0;
			// Caches the authored multipliers only once, so a later Initialize scales from the
			// original values and not from already-shrunk ones.
			if(PS==null)
			{
				PS=new ParticleSettings[Particles.Length];
				for(int i=0; i<Particles.Length; i++)
				{
					ParticleSystem p=Particles[i];
					ParticleSystem.MainModule main=p.main;
					PS[i]=new ParticleSettings();
					PS[i]._sizemul=main.startSizeMultiplier;
					PS[i]._speedmul=main.startSpeedMultiplier;
					PS[i]._lifemul=main.startLifetimeMultiplier;
					Renderer pr=p.GetComponent<Renderer>();
					pr.shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
					pr.receiveShadows=false;
				}
			}
			float p2=fod.Burned ? 0 : 1;
			for(int i=0; i<Particles.Length; i++)
			{
				ParticleSystem p=Particles[i];
				ParticleSystem.MainModule main=p.main;
				ParticleSettings ps=PS[i];
				main.startSizeMultiplier=ps._sizemul*p2;
				main.startSpeedMultiplier=ps._speedmul*p2;
				// Lifetime sits halfway between the scaled value and 1: with _lifemul 2, full fire
				// gives 1.5 and a dead fire 0.5.
				main.startLifetimeMultiplier=Mathf.Lerp(ps._lifemul*p2, 1, 0.5f);
			}
			if(_fireAudio==null)
				_fireAudio=FireCollider.GetComponent<AudioSource>();
			if(_fireAudio)
			{
				_fireAudio.volume=0.01f;
				_fireAudio.Play();
			}
		}

		/// <summary>
		/// Example: waterPower 6 with 3 hits removes 18 hp/s against the 10 hp/s regrowth, a net
		/// loss of 8 hp/s.
		/// </summary>
		public void Update(float deltaTime)
		{
			float oldHp=_activehp;
			// Health at exactly zero stops both regrowth and water damage, so an extinguished fire
			// stays out.
			if(_activehp>0 && _activehp<_activemaxhp)
				_activehp+=deltaTime*10;
			if(FireCollider.HitCount>0 && _activehp>0)
				_activehp-=deltaTime*(FireCollider.HitCount)*_waterPower;
			if(_activehp<0)
			{
				_activehp=0;
				_ht.Add("Extinguished!", SSTools.darkgreen, 1);
				// Returning here skips the particle update, so the flames shrink to zero on the
				// next frame.
				return;
			}
			else
			{
				if(_activehp>_activemaxhp)
					_activehp=_activemaxhp;
				if(_ht)
				{
					float deltaHp=_activehp-oldHp;
					_ht.Add(deltaHp, deltaHp<0 ? Color.blue : Color.red, 0.25f);
				}
			}

			// Lerp clamps, so p is the health fraction limited to 0..1.
			float p=Mathf.Lerp(0, 1, ActiveHealth/ActiveMaxHealth);
			for(int i=0; i<Particles.Length; i++)
			{
				ParticleSystem p2=Particles[i];
				ParticleSystem.MainModule main=p2.main;
				ParticleSettings ps=PS[i];
				main.startSizeMultiplier=ps._sizemul*p;
				main.startSpeedMultiplier=ps._speedmul*p;
				main.startLifetimeMultiplier=Mathf.Lerp(ps._lifemul*p, 1, 0.5f);
			}
			if(_fireAudio)
			{
				_fireAudio.volume=0.5f*p;
			}
		}
	}

	[Serializable]
	public class FireLod
	{
		public GameObject LodObject;
		public Camera FireCam;
		public Transform HoseLocation;
		public Fire[] Fires;

		public float MaxFireHealth { get { float v=0; foreach(Fire f in Fires) v+=f.ActiveMaxHealth; return v; } }
		public float FireHealth { get { float v=0; foreach(Fire f in Fires) v+=f.ActiveHealth; return v; } }

		public void UpdateFires(float deltaTime) { foreach(Fire f in Fires) f.Update(deltaTime); }

		public int WaterHitCount { get { int c=0;
				foreach(Fire f in Fires)
					c+=f.FireCollider.HitCount;
				return c;
			} }
		public Vector3 WaterHitLocation { get {
				Vector3 pos=Vector3.zero;
				int c=0;
				foreach(Fire f in Fires)
				{
					if(f.FireCollider.HitCount>0)
					{
						pos+=f.FireCollider.HitLocation;
						c++;
					}
				}
				// Only called when WaterHitCount is above zero, so at least one fire adds to c.
				return pos/c;
			} }
		public void Initialize(FireObjectData fod)
		{
			foreach(Fire f in Fires)
				f.Initialize(fod);
		}
		/// <summary>
		/// Fire i uses the UI's HealthTarget[i] and HealthText[i], so the UI needs at least as many
		/// entries as Fires.
		/// </summary>
		public void SetWaterPower(float waterPower, FireUI ui)
		{
			for(int i=0; i<Fires.Length; i++)
			{
				ui.HealthTarget[i].target=Fires[i].Particles[0].transform;
				Fires[i].SetWaterPower(waterPower, ui.HealthText[i]);
			}
		}
	}

	public class ParticleSettings
	{
		public float _speedmul;
		public float _sizemul;
		public float _lifemul;
	}

	private void Awake()
	{
		_iwg=GameManager.Instance() as IWGameManager;
		_firetrigger=GetComponentInChildren<FireTriggerHelper>();
		_hose=Hose.GetComponent<Hose>();
		_waterAudio=Steam.GetComponent<AudioSource>();
	}

	public FireLod ActiveLod
	{
		get
		{
			return _activelod;
		}
	}

	public FireObjectData FOD { get { return _fod; } }
	public int LodIdx { get { return _lodIdx; } }
	/// <summary>
	/// True only once every fire in the active LOD is at zero health.
	/// </summary>
	public bool Extinguished { get { return _activelod.FireHealth==0; } }

	public bool EnableTrigger
	{
		set
		{
			_firetrigger.gameObject.SetActive(value);
		}
	}

	public void Initialize(FireObjectData fod)
	{
		_fod=fod;
		_lodIdx=fod.FireLod;
		_activelod=Lods[fod.FireLod];
		_activelod.Initialize(fod);
		_activelod.LodObject.SetActive(true);
		DefaultObject.SetActive(false);
		// A FireTime of zero leaves the trigger off and disables this component, so Update never
		// runs.
		_firetrigger.gameObject.SetActive(fod.FireTime!=0);
		enabled=fod.FireTime!=0;
	}

	public void Reset()
	{
		DefaultObject.SetActive(true);
		foreach(FireLod l in Lods)
			l.LodObject.SetActive(false);
		if(Steam)
			Steam.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		Hose.SetActive(false);
		_firetrigger.gameObject.SetActive(false);
		_vim=null;
		_fod=null;
	}

	public int GetMaxLod()
	{
		return Lods.Length-1;
	}

	public void StartFireFight(VehicleInputManager vim, FireUI ui)
	{
		_ui=ui;
		_vim=vim;
		_vim.gameObject.SetActive(false);
		// Suppressant triples the gain at 1: Suppressant 1 with PumpPower 2 gives (1+2)*2 = 6.
		_activelod.SetWaterPower((1+(vim.Suppressant*2))*vim.PumpPower, ui);
		_activelod.FireCam.enabled=true;
		for(int i=0; i<ui.HealthTarget.Length; i++)
		{
			ui.HealthTarget[i].gameCamera=_activelod.FireCam;
			ui.HealthTarget[i].enabled=true;
		}
		_firetrigger.gameObject.SetActive(false);
		Hose.SetActive(true);
		Hose.transform.localRotation=_activelod.HoseLocation.localRotation;
		Hose.transform.position=_activelod.HoseLocation.position;
		if(_waterAudio)
		{
			// Starts silent, and Update raises the volume as water hits the fire.
			_waterAudio.volume=0;
			_waterAudio.Play();
		}
	}
	public void StopFireFight()
	{
		_activelod.FireCam.enabled=false;
		Hose.SetActive(false);
		_vim.gameObject.SetActive(true);
		_vim=null;
		_ui=null;
		// An extinguished fire keeps its trigger off, so it cannot be entered again.
		if(!Extinguished)
			_firetrigger.gameObject.SetActive(true);
		if(_waterAudio)
			_waterAudio.Stop();
	}

	public override object SerializeCustom()
	{
		return new List<object>() { Number };
	}

	public override void DeSerializeCustom(object custom)
	{
		IList p=custom as IList;
		if(p!=null)
		{
			// Only the first list element is read, and it becomes the asset Number.
			Number=Convert.ToInt32(p[0]);
		}
		Reset();
		if(_iwg!=null)
		{
			_iwg.OnFireAssetLoaded(this);
		}
	}

	protected void Update()
	{
		ParticleSystem.EmissionModule em=Steam.emission;
		if(_activelod!=null)
		{
			if(_ui!=null)
			{
				if(_ui.Drag)
					Hose.transform.rotation=_activelod.HoseLocation.rotation*Quaternion.Euler(_ui.ValueY*-80, _ui.ValueX*70, 0);
				else 
					if(_ui.IsTouch)
				{
					Ray ray=_activelod.FireCam.ScreenPointToRay(new Vector3(_ui.TouchPosition.x, _ui.TouchPosition.y, 0));
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit))
					{
						Hose.transform.LookAt(hit.point);
					}
				}
				_ui.SetProgress(_activelod.FireHealth, _activelod.MaxFireHealth);
				if(_vim!=null)
				{
					if(_hose.enabled)
					{
						// Once water runs out the hose is switched off, and this method never
						// switches it back on.
						_hose.enabled=(_vim.Water>0);
						if(!_hose.enabled)
							_hose.Stop();
					}
					_vim.Water-=_hose.Power*_vim.PumpPower*Time.deltaTime;
					_iwg.UpdateWaterAmount(_vim.Water, _vim.WaterCapacity, false);
				}
			}
			if(_activelod.WaterHitCount>0)
			{
				Steam.transform.position=_activelod.WaterHitLocation;
				Steam.Emit(_activelod.WaterHitCount);
				em.rateOverTimeMultiplier=_activelod.WaterHitCount*0.5f;
				if(_waterAudio)
				{
					// Volume reaches its 0.75 peak at 15 hits; 5 hits give 0.25.
					_waterAudio.volume=Mathf.Lerp(0, 0.75f, _activelod.WaterHitCount/15.0f);
				}
			}
			else
				em.rateOverTimeMultiplier=0;
			_activelod.UpdateFires(Time.deltaTime);
		}
	}
}
