/*
 * Simulates one sailing warship: it steers, moves, reloads and fires broadsides, takes damage,
 * burns and loses sail speed, and reports each change through events. Each frame, Update runs a
 * fixed pipeline in which the turn input sets a target speed, the transform is rotated and moved,
 * speed eases toward the target, cannons reload and sail changes and repairs finish. Inspector
 * fields such as MovementSpeed act as caps, and private clamped properties hold the live values
 * and raise an event whenever they are set. Damage lowers durability, which maps to a damage
 * level, and reaching zero raises the destroyed event, which halts the pipeline for good. Start
 * must run before any firing or damage, because it creates the reload timers, finds the smoke
 * emitter and wires up the handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public enum DamageLevel
{
	NoDamage,
	HalfDamage,
	Destroyed
}

public enum Country
{
	Pirate,
	Spain,
	England,
	Unknown,
	Last
}

public enum ShipFaction
{
	PLAYER,
	ENEMY,
	ALLY,
	NEUTRAL
}

public enum FiringDirection
{
	Left,
	Right
}

public enum ShipType
{
	Pinki,
	Holk,
	Fregata,
	ShipOfTheLine,
	Galeon,
	Any
}

public enum CannonballType
{
	STANDARD,
	CHAIN,
	INCEDINARY
}

/// <summary>
/// Sail settings: SetSpeedValue maps them to the base speed, half of it, or zero.
/// </summary>
public enum Speed
{
	FULL,
	HALF,
	STOPPED
}

public delegate void ValueChanged(float value);
public delegate void StatusChanged(bool status);
public delegate void AmmoValueChanged(int value);
public delegate void CannonballTypeChanged(CannonballType type);
/// <summary>
/// Receives the ship hit, the raw damage, its durability after the hit, its maximum durability,
/// their ratio, and who fired the shot; attacker is null for fire ticks.
/// </summary>
public delegate void ShipHit(_Ship ship, int damage, float remainingHealth, float maxHealth, float healthPercentage, ShipFaction dmgOrigin, _Ship attacker);
public delegate void WaypointReached(_Ship ship, Waypoint waypoint);
public delegate void FireCannons(float amount, float maxAmount);
public delegate void SailsChanged(Speed speed);
public delegate void ShipDestroyed(_Ship ship);
public delegate void ShipDamageLevelChanged(_Ship ship, DamageLevel level);

/// <summary>
/// Unity component for one ship. Public speed and combat fields act as upper bounds, and the
/// matching private properties hold the values in play, clamped to those bounds.
/// </summary>
[RequireComponent(typeof(ShipToShipCollider))]
[AddComponentMenu("Ships/Ship")]
public class _Ship : MonoBehaviour 
{
	#region Events
	public AudioSource hitSound;
	public AudioSource CannonShootSound;
    public AudioSource destroyShipSound;

	public event ValueChanged 		OnMovementSpeedChanged;
	public event ValueChanged 		OnTurningSpeedChanged;
	public event ValueChanged 		OnAccelerationChanged;
	public event ValueChanged 		OnDurabilityChanged;
	public event ValueChanged 		OnTargetSpeedChanged;
	public event ValueChanged 		OnSailChangeDelayChanged;
	public event ValueChanged 		OnWindResistanceChanged;
	public event ValueChanged 		OnCannonDamageChanged;
	public event ValueChanged 		OnCannonReloadTimeChanged;
	public event ValueChanged 		OnCannonAmountChanged;
	public event ValueChanged		OnTurnValueChanged;
	public event StatusChanged		OnSailDamageStatusChanged;
	public event StatusChanged		OnShipOnFireStatusChanged;
	public event AmmoValueChanged 	OnSailBreakerAmmoValueChanged;
	public event AmmoValueChanged 	OnIncedinaryAmmoValueChanged;
	public event EmptyDelegate		OnIncedinaryFired;
	public event EmptyDelegate		OnSailBreakerFired;
	public event EmptyDelegate		OnIncedinaryReloaded;
	public event EmptyDelegate		OnSailBreakerReloaded;
	public event CannonballTypeChanged 	OnCannonballTypeChanged;
	public event EmptyDelegate 		OnLeftCannonsReloaded;
	public event EmptyDelegate 		OnRightCannonsReloaded;
	public event ValueChanged		OnLeftCannonsChanged;
	public event ValueChanged		OnRightCannonsChanged;
	public event EmptyDelegate		OnLeftCannonsEmpty;
	public event EmptyDelegate		OnRightCannonsEmpty;
	public event ShipHit			OnShipHit;
	public event WaypointReached	OnWaypiontReached;
	public event FireCannons		OnFireRightCannons;
	public event FireCannons		OnFireLeftCannons;
	public event SailsChanged		OnSailsChanged;
	public event ShipDestroyed		OnShipDestroyed;
	public event ShipDamageLevelChanged OnShipDamageLevelChanged;
		
	#endregion
	#region Fields

	/// <summary>
	/// Unlike BaseMode, this field has an initializer, so a ship added without inspector edits
	/// starts in target-seeking mode.
	/// </summary>
	public AI.Mode	StartMode 		= AI.Mode.LOOK_FOR_TARGETS;
	
	/// <summary>
	/// CannonPowerY and CannonPowerZ are the mean vertical and forward launch velocities given to
	/// each ball, and the Random fields are the plus-or-minus spread around them.
	/// </summary>
	public float 	CannonPowerZ 				= 4.75f;
	public float 	CannonPowerY 				= 1.0f;
	public float 	CannonPowerRandomZ 			= 0.15f;
	public float 	CannonPowerRandomY 			= 0.25f;
	
	/// <summary>
	/// Seconds the chain-shot and incendiary timers count down after a special shot before that
	/// ammo type is ready again.
	/// </summary>
	public float 	SailBreakerReloadTime 		= 1.0f;
	public float 	IncedinaryReloadTime 		= 1.0f;

	private CannonballType _selectedCannonball	= CannonballType.STANDARD;
	
	/// <summary>
	/// Added to or taken from the current turn once per Update call, not scaled by frame time, so
	/// the turn ramp is tied to frame rate.
	/// </summary>
	public float	_TurnChangeSpeed 			= 0.3f;
	public float	_randomFireXOffset 			= 0.3f;
	private float	_randomFireYOffset 			= 0.05f;
	
	public AI.Mode	BaseMode;
	
	public _Ship	DefaultEscort;
	
	public bool 	debug;
	
	public float 	DefendRange 	= 0.0f;
	
	public Texture2D	NoDamageTex;
	public Texture2D	HalfDamageTex;
	public Texture2D	FullDamageTex;
	
	/// <summary>
	/// Inspector maximums. Each private property below clamps its live value to the matching field
	/// here, so changing one of these fields moves the cap without touching the live value.
	/// </summary>
	public float 	MovementSpeed;
	public float 	TurningSpeed;
	public float 	Acceleration; 
	
	public float 	Durability;
	public float 	SailChangeDelay;
	
	public float 	WindResistance;
	
	public float 	CannonDamage;
	public float 	CannonAmount;
	public float 	CannonReloadTime;
	
	public int		SailBreakerAmmo;
	public int		IncedinaryAmmo;
	
	public float 	CannonballSpawnOffsetX;
	public float 	CannonballSpawnOffsetZ;
	public float 	CannonballSpawnOffsetY;
	
	public ShipFaction 	Faction;
	public ShipType		Type;
	public Country 		OwningCountry;
	public bool			isMissionObjectvie;
	
	/// <summary>
	/// Muzzle points for one side. In SpawnCannonball, x shifts the ball along the hull and y lifts
	/// it. One entry is picked at random for every ball fired.
	/// </summary>
	public List<Vector2> cannonPositions;
	
	/// <summary>
	/// Sail speed captured in Start before anything changes MovementSpeed. SetSpeedValue and
	/// SetSpeed derive every later cap from it.
	/// </summary>
	private float 	_BaseSpeed;
	
	private float 	__MovementSpeed;
	private float 	__TargetSpeed;
	private float 	__TurningSpeed;
	private float 	__Acceleration; 
	
	private float 	__Durability;
	private float 	__SailChangeDelay;
	
	private float 	__WindResistance;
	
	private float 	__CannonDamage;
	private float 	__CannonAmount;
	
	private int 	__sailBreakerAmmo;
	private int		__incedinaryAmmo;
	
	/// <summary>
	/// Number of loaded cannons per side, stored as a float. ReloadCannons adds one at a time, and
	/// firing empties a side completely.
	/// </summary>
	private float 	__leftCannonsLoaded;
	private float 	__rightCannonsLoaded;
	private float 	__CannonReloadTime;
	
	private Timer	sailBreakerReload;
	private Timer	incedinaryReload;
	
	/// <summary>
	/// Seconds accumulated toward loading the next cannon on each side. Firing resets them to zero.
	/// </summary>
	private float 	_leftReload;
	private float 	_rightReload;
	
	/// <summary>
	/// Seconds left before a requested sail change takes effect. A zero value means no change is
	/// pending.
	/// </summary>
	private float 	__SailChangeCounter;
	private Speed	__TargetSailPosition;
	private Speed	__CurrentSailPosition;
	
	/// <summary>
	/// Set false when a special shot is fired. Only the reload timer callbacks set them true again.
	/// </summary>
	private bool	incedinaryReady 	= true;
	private bool	sailBreakerReady 	= true;
	private float	cannonPowerMultiplier;
	
	private bool	destroyed;
	private DamageLevel __damageLevel;
	#endregion
	#region Properties
	private float _MovementSpeed
	{
		get
		{
			return this.__MovementSpeed;
		}
		// Clamps into the range [MovementSpeed/2, MovementSpeed], so the live speed never drops
		// below half of the current cap. For example, a cap of 10 gives the range 5 to 10, and a
		// cap of 0 forces 0.
		set
		{
			// Clamp in permittable range
			if (value > this.MovementSpeed)
			{
				value = this.MovementSpeed;
			}
			else if (value < this.MovementSpeed/2)
			{
				value = this.MovementSpeed/2;
			}
			this.__MovementSpeed = value;
			
			if (this.OnMovementSpeedChanged != null)
			{
				this.OnMovementSpeedChanged(this.__MovementSpeed);
			}
		}
	}
	
	public float _TargetSpeed
	{
		get
		{
			return this.__TargetSpeed;
		}
		// Clamped to [0, MovementSpeed]. UpdateTurnValue rewrites it every frame, so outside
		// writes only last until the next frame.
		set
		{
			// Clamp in permittable range
			if (value > this.MovementSpeed)
			{
				value = this.MovementSpeed;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__TargetSpeed = value;
			
			if (this.OnTargetSpeedChanged != null)
			{
				this.OnTargetSpeedChanged(this.__TargetSpeed);
			}
		}
	}
	
	private float _TurningSpeed
	{
		get
		{
			return this.__TurningSpeed;
		}
		set
		{
			// Clamp in permittable range
			if (value > this.TurningSpeed)
			{
				value = this.TurningSpeed;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			this.__TurningSpeed = value;
			
			if (this.OnTurningSpeedChanged != null)
			{
				this.OnTurningSpeedChanged(this.__TurningSpeed);
			}
		}
	}
	
	private float _Acceleration
	{
		get
		{
			return this.__Acceleration;
		}
		set
		{
			if (value > this.Acceleration)
			{
				value = this.Acceleration;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__Acceleration = value;
			
			if (this.OnAccelerationChanged != null)
			{
				this.OnAccelerationChanged(this.__Acceleration);
			}
		}
	}
	
	private float _Durability
	{
		get
		{
			return this.__Durability;
		}
		// On the step to zero or below, the destroyed event is raised before the stored value
		// changes. The previous value must still be above zero, so the event fires only once.
		// Example: max 100, current 30, 40 damage gives -10, which is clamped to 0; the event
		// fires because 30 > 0, and then the durability event reports 0.
		set
		{
			if (value > this.Durability)
			{
				value = this.Durability;
			}
			else if (value <= 0.0f)
			{
				value = 0.0f;
				
				if(this.OnShipDestroyed != null && this.__Durability > 0.0f)
				{
					this.OnShipDestroyed(this);
				}
			}

			this.__Durability = value;
			
			if (this.OnDurabilityChanged != null)
			{
				this.OnDurabilityChanged(this.__Durability);
			}
		}
	}
	
	private float _SailChangeDelay
	{
		get
		{
			return this.__SailChangeDelay;
		}
		set
		{
			if (value > this.SailChangeDelay)
			{
				value = this.SailChangeDelay;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__SailChangeDelay = value;
			
			if (this.OnSailChangeDelayChanged != null)
			{
				this.OnSailChangeDelayChanged(this.__SailChangeDelay);
			}
		}
	}
	
	private float _WindResistance
	{
		get
		{
			return this.__WindResistance;
		}
		set
		{
			if (value > this.WindResistance)
			{
				value = this.WindResistance;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__WindResistance = value;
			
			if (this.OnWindResistanceChanged != null)
			{
				this.OnWindResistanceChanged(this.__WindResistance);
			}
		}
	}
	
	private float _CannonDamage
	{
		get
		{
			return this.__CannonDamage;
		}
		set
		{
			if (value > CannonDamage)
			{
				value = CannonDamage;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__CannonDamage = value;
			
			if (this.OnCannonDamageChanged != null)
			{
				this.OnCannonDamageChanged(this.__CannonDamage);
			}
		}
	}
	
	private float _CannonAmount
	{
		get
		{
			return this.__CannonAmount;
		}
		set
		{
			if (value > CannonAmount)
			{
				value = CannonAmount;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__CannonAmount = value;
			
			if (this.OnCannonAmountChanged != null)
			{
				this.OnCannonAmountChanged(this.__CannonAmount);
			}
		}
	}
	
	public int _SailBreakerAmmo
	{
		get
		{
			return this.__sailBreakerAmmo;
		}
		// Negative values are raised to 0, and the selected shot falls back to STANDARD, so a
		// chain round can no longer be selected once none are left.
		set
		{
			if (value < 0)
			{
				value = 0;
				this.SelectedCannonball = CannonballType.STANDARD;
			}
			
			this.__sailBreakerAmmo = value;
			
			if (this.OnSailBreakerAmmoValueChanged != null)
			{
				this.OnSailBreakerAmmoValueChanged(this.__sailBreakerAmmo);
			}
		}
	}
	
	public int _IncedinaryAmmo
	{
		get
		{
			return this.__incedinaryAmmo;
		}
		// Same rule as the chain ammo: negatives become 0 and the selection drops back to
		// STANDARD.
		set
		{
			if (value < 0)
			{
				value = 0;
				this.SelectedCannonball = CannonballType.STANDARD;
			}
			
			this.__incedinaryAmmo = value;
			
			if (this.OnIncedinaryAmmoValueChanged != null)
			{
				this.OnIncedinaryAmmoValueChanged(this.__incedinaryAmmo);
			}
		}	
	}
	
	public float _LeftCannonsLoaded
	{
		get
		{
			return this.__leftCannonsLoaded;
		}
		// Any value at or above CannonAmount is clamped to the maximum and raises the reloaded
		// event as well as the changed event. Any value at or below zero is clamped to 0 and
		// raises the empty event. The initial fill in Start therefore raises the reloaded event
		// once.
		set
		{
			// Update clamped value
			if (value >= CannonAmount)
			{
				value = CannonAmount;

				// Handle event
				if (this.OnLeftCannonsChanged != null)
				{
					this.OnLeftCannonsChanged(value);
				}
				if (this.OnLeftCannonsReloaded != null)
				{
					this.OnLeftCannonsReloaded();
				}
			}			
			else if (value <= 0.0f)
			{
				value = 0.0f;

				if (this.OnLeftCannonsChanged != null)
				{
					this.OnLeftCannonsChanged(value);
				}
				if (this.OnLeftCannonsEmpty != null)
				{
					this.OnLeftCannonsEmpty();
				}
			}
			else{
				if (this.OnLeftCannonsChanged != null)
				{
					this.OnLeftCannonsChanged(value);
				}
			}
			
			// Update internal value
			this.__leftCannonsLoaded = value;
		}
	}
	
	public float _RightCannonsLoaded
	{
		get
		{
			return this.__rightCannonsLoaded;
		}
		// Mirror of the left side: it clamps to [0, CannonAmount] and raises the changed event
		// plus the reloaded or empty event at the ends.
		set
		{
			// Update clamped value
			if (value >= CannonAmount)
			{
				value = CannonAmount;

				// Handle event
				if (this.OnRightCannonsChanged != null)
				{
					this.OnRightCannonsChanged(value);
				}
				if (this.OnRightCannonsReloaded != null)
				{
					this.OnRightCannonsReloaded();
				}
			}
			else if (value <= 0.0f)
			{
				value = 0.0f;

				if (this.OnRightCannonsChanged != null)
				{
					this.OnRightCannonsChanged(value);
				}
				if (this.OnRightCannonsEmpty != null)
				{
					this.OnRightCannonsEmpty();
				}
			}
			else{
				if (this.OnRightCannonsChanged != null)
				{
					this.OnRightCannonsChanged(value);
				}
			}
			
			// Update internal value
			this.__rightCannonsLoaded = value;
		}
	}
	
	private float _CannonReloadTime
	{
		get
		{
			return this.__CannonReloadTime;
		}
		set
		{
			if (value > CannonReloadTime)
			{
				value = CannonReloadTime;
			}
			else if (value < 0.0f)
			{
				value = 0.0f;
			}
			
			this.__CannonReloadTime = value;
			
			if (this.OnCannonReloadTimeChanged != null)
			{
				this.OnCannonReloadTimeChanged(this.__CannonReloadTime);
			}
		}
	}
	
	/// <summary>
	/// Current durability divided by the maximum, from 0 to 1. HandleOnDurabilityChanged reads it
	/// to choose the damage level.
	/// </summary>
	public float HealthPercenate
	{
		get
		{
			return (this._Durability / this.Durability);
		}
	}
	
	public float LeftCannonsLoadedPercent
	{
		get
		{
			// A full side returns exactly 1, which also covers a ship with zero cannons, where 0
			// == 0 avoids the 0/0 division.
			if (this._LeftCannonsLoaded == CannonAmount)
			{
				return 1.0f;
			}
			return (this._LeftCannonsLoaded / CannonAmount);
		}
	}
	
	public float RightCannonsLoadedPercent
	{
		get
		{
			if (this._RightCannonsLoaded == CannonAmount)
			{
				return 1.0f;
			}
			return (this._RightCannonsLoaded / CannonAmount);
		}
	}
	
	public CannonballType SelectedCannonball
	{
		get
		{
			return this._selectedCannonball;
		}
		// The event is raised with the new value before it is stored, and only when the value
		// differs. Temporary switches, such as the one in FireLeft, raise it as well.
		set
		{
			
			if (this._selectedCannonball != value)
			{
				if (this.OnCannonballTypeChanged != null)
				{
					this.OnCannonballTypeChanged(value);
				}
				
				this._selectedCannonball = value;
			}
		}
	}
	
	public DamageLevel _ShipDamageLevel
	{
		get{
			return this.__damageLevel;
		}
		// Setting the current level again is ignored, so listeners hear only real transitions.
		set{
			
			if (value == this.__damageLevel) 
			{
				return;
			}
			
			this.__damageLevel = value;
			
			if (this.OnShipDamageLevelChanged != null)
			{
				OnShipDamageLevelChanged(this, value);
			}
			
			this.__damageLevel = value;
		}
	}
	
	public bool IsIncedinaryReady
	{
		get
		{
			return this.incedinaryReady;
		}
	}
	
	public bool IsSailBreakerReady
	{
		get
		{
			return this.sailBreakerReady;
		}
	}
	#endregion
	
	[HideInInspector]
	public AI ai;
	[HideInInspector]
	public Transform myTransform;
	
	private float _TurnValue 	= 0;
	private float _CurrentTurn 	= 0;
	
	private bool movementBlocked = false;
	
	private ParticleEmitter smokeEmitter;

	private float cachedSpeed;

	public bool		_sailsDamaged;
	public bool		_onFire;
	private float	_sailsDamagedTime;
	private float	_sailsDamagedDebuffStart;
	private int		_onFireDamage;
	private int		_onFireTicks;
	private bool	finalSoundPlayed;

	/// <summary>
	/// Caches the transform. Only ENEMY and ALLY ships get an AI component, so for PLAYER and
	/// NEUTRAL ships ai stays null and Start skips the AI wiring.
	/// </summary>
	private void Awake()
	{
		this.myTransform = gameObject.GetComponent<Transform>();
		
		if (Faction == ShipFaction.ENEMY || Faction == ShipFaction.ALLY)
		{
			this.cachedSpeed = MovementSpeed;
			this.ai = gameObject.AddComponent<AI>();

		}
	}
	
	#region Event Handlers
	private void Start()
	{
		int index = 0;
		// Audio sources are bound by component order: the first is the cannon shot, the second is
		// the hit and the third is the destruction sound. Fewer sources leave the later ones as
		// set in the inspector.
		foreach (AudioSource source in this.GetComponents<AudioSource>())
		{
			if(index == 0)
			{
				CannonShootSound = source;
			}

			if(index == 1)
			{
				hitSound = source;
			}
            if (index == 2)
            {
                destroyShipSound = source;
            }
			
			index++;
		}

		// Loads the intact, half-damaged and wrecked textures for the hull type and country.
		// Unknown or Last countries and the Any type match no case, so the textures set in the
		// inspector stay.
		switch(this.Type)
		{
			case ShipType.Pinki:
				switch(this.OwningCountry)
				{
					case Country.England:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-diffuse-england") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-40-england") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-100-england") as Texture2D;
						break;
					case Country.Spain:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-diffuse-spain") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-40-spain") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-100-spain") as Texture2D;
						break;
					case Country.Pirate:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-diffuse-pirate") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-40-pirate") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-100-pirate") as Texture2D;
						break;
				}
				break;
			case ShipType.Holk:
				switch(this.OwningCountry)
				{
					case Country.England:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-diffuse-england") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-40-england") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-100-england") as Texture2D;
						break;
					case Country.Spain:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-diffuse-spain") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-40-spain") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-100-spain") as Texture2D;
						break;
					case Country.Pirate:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-diffuse-pirate") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-40-pirate") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-100-pirate") as Texture2D;
						break;
				}
				break;
			case ShipType.Fregata:
				switch(this.OwningCountry)
				{
					case Country.England:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-diffuse-england") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-40-england") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-100-england") as Texture2D;
						break;
					case Country.Spain:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-diffuse-spain") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-40-spain") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-100-spain") as Texture2D;
						break;
					case Country.Pirate:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-diffuse-pirate") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-40-pirate") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-100-pirate") as Texture2D;
						break;
				}
				break;
			case ShipType.ShipOfTheLine:
				switch(this.OwningCountry)
				{
					case Country.England:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england-40") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england-100") as Texture2D;
						break;
					case Country.Spain:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain-40") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain-100") as Texture2D;
						break;
					case Country.Pirate:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate-40") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate-100") as Texture2D;
						break;
				}
				break;
			case ShipType.Galeon:
				switch(this.OwningCountry)
				{
					case Country.England:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-diffuse-england") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-40-england") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-100-england") as Texture2D;
						break;
					case Country.Spain:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-diffuse-spain") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-40-spain") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-100-spain") as Texture2D;
						break;
					case Country.Pirate:
						this.NoDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-diffuse-pirate") as Texture2D;
						this.HalfDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-40-pirate") as Texture2D;
						this.FullDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-100-pirate") as Texture2D;
						break;
				}
				break;
		}

		// Each setter clamps against its own public field, so assigning that field fills the live
		// value to its maximum. These assignments raise the change events, and they run before any
		// handler below is subscribed.
		this._BaseSpeed 		= MovementSpeed;
		this._TargetSpeed 		= this.MovementSpeed;
		this._MovementSpeed 	= this.MovementSpeed;
		this.cachedSpeed 		= this.MovementSpeed;
		
		this._IncedinaryAmmo	= this.IncedinaryAmmo;
		this._SailBreakerAmmo	= this.SailBreakerAmmo;

		this._TurningSpeed 		= this.TurningSpeed;
		this._Acceleration 		= this.Acceleration;
		
		this._Durability		= this.Durability;
		this._SailChangeDelay	= this.SailChangeDelay;
		
		this._WindResistance	= this.WindResistance;
		
		this._CannonDamage 		= this.CannonDamage;
		this._CannonAmount 		= this.CannonAmount;
		
		// A chained assignment: the right side's clamped result is then assigned to the left side,
		// so both start full.
		this._LeftCannonsLoaded= this._RightCannonsLoaded = this.CannonAmount;
		this._CannonReloadTime 	= this.CannonReloadTime;

		this._TurnValue 		= this._CurrentTurn 	= 0;
		
		// Written to the field directly, so the start level raises no damage-level event.
		this.__damageLevel = DamageLevel.NoDamage;
		
		this.cannonPowerMultiplier = GetCannonPowerMultiplier();



		// Each special shot type gets its own Timer on this GameObject. When its countdown ends,
		// the matching ready flag is set again.
		sailBreakerReload  				= gameObject.AddComponent<Timer>();
		sailBreakerReload.CountdownTime = this.SailBreakerReloadTime;
		sailBreakerReload.OnTimerDone 	+= this.HandleOnSailBreakerTimerDone;

		incedinaryReload  				= gameObject.AddComponent<Timer>();
		incedinaryReload.CountdownTime  = this.IncedinaryReloadTime;
		incedinaryReload.OnTimerDone  	+= this.HandleOnIncedinaryTimerDone;
		
		
		this.OnShipDestroyed += this.HandleOnShipDestroyed;
		this.OnSailDamageStatusChanged += this.HandleOnSailDamageStatusChanged;
		
		// Requires a child object named CannonSmoke with a ParticleEmitter. SpawnCannonball moves
		// it and emits one puff for each ball.
		this.smokeEmitter = this.transform.FindChild("CannonSmoke").GetComponent<ParticleEmitter>();
		
		SceneManager.RegisterShipOnScene(this);
		
		// The collider's block and unblock events drive both this ship's movementBlocked flag and,
		// for AI ships, the AI's own handlers.
		ShipToShipCollider collider = this.gameObject.GetComponent<ShipToShipCollider>();
		collider.OnMovementBlocked += this.HandleOnMovementBlocked;
		collider.OnMovementUnblocked += this.HandleOnMovementUnblocked;
		
		this.OnDurabilityChanged += this.HandleOnDurabilityChanged;
			
		if (Faction == ShipFaction.PLAYER)
		{
			SceneManager.SetPlayerShip(this);
		}
		
		if(this.ai != null)
		{
			collider.OnMovementBlocked += this.ai.HandleOnMovementBlocked;
			collider.OnMovementUnblocked += this.ai.HandleOnMovementUnblocked;
			collider.OnSideCollision += this.ai.HandleOnSideCollision;
		}
		
	}
		
	/// <summary>
	/// Order matters: the target speed is computed from last frame's turn, the ship rotates, it
	/// moves at last frame's speed, and only then does the speed move toward the target. A
	/// destroyed ship skips everything, including reloads and sail repair.
	/// </summary>
	private void Update()
	{
		if (this.destroyed) return;
		
		this.UpdateTurnValue();
		this.Turn();
		this.Move();
		this.Accelerate();
		this.TurnAngle();
		this.ReloadCannons();
		this.UpdateSailChange();
		this.RepairSails();
	}
	

	#endregion
	
	/// <summary>
	/// Changes the cap, not the live speed. The value is clamped to [0, base speed], and the live
	/// speed then follows at the acceleration rate.
	/// </summary>
	public void SetSpeed(float speed)
	{
		speed = Mathf.Clamp(speed,0.0f,this._BaseSpeed);
		this.MovementSpeed = speed;
	}

	public float GetBaseSpeed()
	{
		return this._BaseSpeed;
	}
	
	/// <summary>
	/// Restores the speed cached in Start, or in Awake for AI ships, which undoes SetSpeed and any
	/// sail setting.
	/// </summary>
	public void SetMaxSpeed()
	{
		this.MovementSpeed = this.cachedSpeed;
	}

	/// <summary>
	/// The input is clamped to [-1, 1]. UpdateTurnValue steps toward it, and positive values rotate
	/// clockwise when seen from above.
	/// </summary>
	public void SetTurnValue(float turnValue)
	{
		turnValue 	= Mathf.Clamp(turnValue, -1.0f, 1.0f);
		_TurnValue 	= turnValue;
	}
	
	/// <summary>
	/// Accepted only when no change is pending and the setting differs from the current one;
	/// otherwise it returns false. Example: with a delay of 2, the new setting applies on the first
	/// frame after about 2 seconds. With a delay of 0, it applies on the next frame.
	/// </summary>
	public bool SetDesiredSailPosition(Speed s)
	{
		if (this.__SailChangeCounter == 0.0f && s != this.__CurrentSailPosition)
		{
			this.__TargetSailPosition 	= s;
			this.__SailChangeCounter 	= this._SailChangeDelay;
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void ActivateWaypointReached(Waypoint current)
	{
		if (this.OnWaypiontReached != null)
		{
			this.OnWaypiontReached(this, current);
		}
	}
	
	/// <summary>
	/// The hit sound is not restarted while it is still playing. The hit event reports durability
	/// after clamping, and damage keeps arriving after destruction without raising the destroyed
	/// event again.
	/// </summary>
	public void ApplyDamage(int damage, ShipFaction dmgOrigin, _Ship attacker)
	{
		if(GlobalClass.GameDataAccess.soundOn)
		{
			if(!this.hitSound.isPlaying)
				this.hitSound.Play();
		}

		this._Durability -= damage;
		
		if(this.OnShipHit != null)
		{
			this.OnShipHit(this, damage, this._Durability, this.Durability, this.HealthPercenate, dmgOrigin, attacker);
		}
	}
	
	/// <summary>
	/// A chain hit restarts the sail debuff window, measured from now. The status event routes to
	/// HandleOnSailDamageStatusChanged, which recomputes the cap from the sail setting, so repeated
	/// hits halve it only once.
	/// </summary>
	public void ApplyDamage(int damage, ShipFaction dmgOrigin, float sailDamageSeconds, _Ship attacker)
	{	
		this.ApplyDamage(damage, dmgOrigin, attacker);
		
		this._sailsDamaged 			= true;
		this._sailsDamagedDebuffStart = Time.time;
		this._sailsDamagedTime 		= sailDamageSeconds;
		
		if(this.OnSailDamageStatusChanged != null)
		{
			this.OnSailDamageStatusChanged(this._sailsDamaged);
		}	
	}

	/// <summary>
	/// A new incendiary hit replaces the damage and tick count of any burn already running, and the
	/// repeating call is restarted so only one burn runs at a time.
	/// </summary>
	public void ApplyDamage(int damage, ShipFaction dmgOrigin, int fireDamage, int fireDamageTicks, _Ship attacker)
	{
		this.ApplyDamage(damage, dmgOrigin, attacker);
		
		this._onFire = true;
		if(this.OnShipOnFireStatusChanged != null)
		{
			this.OnShipOnFireStatusChanged(this._onFire);
		}	
		
		this._onFireDamage 	= fireDamage;
		this._onFireTicks 	= fireDamageTicks;
		
		this.CancelInvoke("ApplyFireDamage");
		this.InvokeRepeating("ApplyFireDamage", 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Runs every second, starting one second after the hit. Example: 4 ticks of 5 deal 20 damage
	/// at 1 to 4 seconds, and the fifth call, at 5 seconds, finds no ticks left and puts the fire
	/// out. Each tick goes through ApplyDamage, so it plays the hit sound and raises the hit event.
	/// </summary>
	public void ApplyFireDamage()
	{
		if (this._onFireTicks <= 0)
		{
			this.CancelInvoke("ApplyFireDamage");
			this._onFire = false;
			this._onFireDamage = 0;
			this._onFireTicks = 0;
			
			if(this.OnShipOnFireStatusChanged != null)
			{
				this.OnShipOnFireStatusChanged(this._onFire);
			}
			
			return;
		}
		
		this._onFireTicks--;
		this.ApplyDamage(this._onFireDamage, ShipFaction.NEUTRAL, null);
	}
	
	/// <summary>
	/// The condition reads as now &gt; start + duration. Example: a hit at 10 s lasting 6 s clears
	/// on the first frame after 16 s, and that status event restores the full cap.
	/// </summary>
	public void RepairSails()
	{
		if (this._sailsDamaged && Time.time-this._sailsDamagedTime > this._sailsDamagedDebuffStart)
		{
			this._sailsDamaged = false;
			this._sailsDamagedDebuffStart = 0;
			this._sailsDamagedTime = 0;
			
			if(this.OnSailDamageStatusChanged != null)
			{
				this.OnSailDamageStatusChanged(this._sailsDamaged);
			}
		}
	}

	/// <summary>
	/// Fires the whole loaded left side as standard balls, then one extra chain or incendiary ball
	/// if one is selected, in stock and ready. The special shot does not need loaded cannons.
	/// </summary>
	public void FireLeft()
	{
		if (this._LeftCannonsLoaded > 0.0f && GlobalClass.GameDataAccess.soundOn)
		{
			this.CannonShootSound.Play();
		}

		CannonballType save = this.SelectedCannonball;
		
		if (this._LeftCannonsLoaded > 0.0f)
		{
			if (this.OnFireLeftCannons != null)
			{
				this.OnFireLeftCannons(this._LeftCannonsLoaded, this.CannonAmount);
			}
			// Any partial reload progress is lost when the side fires.
			this._leftReload = 0.0f;
		}
	
		// The selection is forced to STANDARD so SpawnCannonball creates plain balls for the
		// broadside. This raises the type-changed event, and restoring the saved type raises it
		// again.
		this.SelectedCannonball = CannonballType.STANDARD;
		
		// One ball per loaded cannon. For example, 4 loaded cannons give 4 balls. A fractional
		// remainder such as 0.5 still spawns a ball before the setter clamps the count to 0.
		while (this._LeftCannonsLoaded > 0.0f)
		{
			this._LeftCannonsLoaded--;
			this.SpawnCannonball(FiringDirection.Left);
		}
		
		this.SelectedCannonball = save;
		
		if (this.SelectedCannonball == CannonballType.CHAIN)
		{
			if(this._SailBreakerAmmo > 0 && this.sailBreakerReady)
			{
				this.SpawnCannonball(FiringDirection.Left);
				
				this._SailBreakerAmmo--;
				this.sailBreakerReady = false;
				
				if(this.OnSailBreakerFired != null)
				{
					this.OnSailBreakerFired();
				}
				
				// The timer starts only while ammo remains. With ammo at zero, the ready flag
				// stays false, and the selection falls back to STANDARD.
				if(this._SailBreakerAmmo > 0)
				{
					sailBreakerReload.Activate();
				}
				
				if(this._SailBreakerAmmo == 0)
				{
					this.SelectedCannonball = CannonballType.STANDARD;
				}
			}
		}
		
		else if (this.SelectedCannonball == CannonballType.INCEDINARY)
		{
			if(this._IncedinaryAmmo > 0 && this.incedinaryReady)
			{
				this.SpawnCannonball(FiringDirection.Left);
				
				this._IncedinaryAmmo--;
				this.incedinaryReady = false;
				
				if(this.OnIncedinaryFired != null)
				{
					this.OnIncedinaryFired();
				}
				
				if(this._IncedinaryAmmo > 0)
				{
					incedinaryReload.Activate();
				}
				
				if(this._IncedinaryAmmo == 0)
				{
					this.SelectedCannonball = CannonballType.STANDARD;
				}
			}
		}
	}
	
	/// <summary>
	/// The right-hand mirror of FireLeft, with the same broadside, reset and special-shot rules.
	/// </summary>
	public void FireRight()
	{
		if (this._RightCannonsLoaded > 0.0f && GlobalClass.GameDataAccess.soundOn)
		{
			this.CannonShootSound.Play();
		}

		CannonballType save = this.SelectedCannonball;
		
		if (this._RightCannonsLoaded > 0.0f)
		{
			if (this.OnFireRightCannons != null)
			{
				this.OnFireRightCannons(this._RightCannonsLoaded, this.CannonAmount);
			}
			this._rightReload = 0.0f;
		}
		
		this.SelectedCannonball = CannonballType.STANDARD;
		
		while (this._RightCannonsLoaded > 0.0f)
		{
			this._RightCannonsLoaded--;
			this.SpawnCannonball(FiringDirection.Right);
		}
		
		this.SelectedCannonball = save;
		
		if (this.SelectedCannonball == CannonballType.CHAIN)
		{
			if(this._SailBreakerAmmo > 0 && this.sailBreakerReady)
			{
				this.SpawnCannonball(FiringDirection.Right);
				
				this._SailBreakerAmmo--;
				this.sailBreakerReady = false;
				
				if(this.OnSailBreakerFired != null)
				{
					this.OnSailBreakerFired();
				}
				
				if(this._SailBreakerAmmo > 0)
				{
					sailBreakerReload.Activate();
				}
				
				if(this._SailBreakerAmmo == 0)
				{
					this.SelectedCannonball = CannonballType.STANDARD;
				}
			}
		}
		
		else if (this.SelectedCannonball == CannonballType.INCEDINARY)
		{
			if(this._IncedinaryAmmo > 0 && this.incedinaryReady)
			{
				this.SpawnCannonball(FiringDirection.Right);
				
				this._IncedinaryAmmo--;
				this.incedinaryReady = false;
				
				if(this.OnIncedinaryFired != null)
				{
					this.OnIncedinaryFired();
				}
				
				if(this._IncedinaryAmmo > 0)
				{
					incedinaryReload.Activate();
				}
				
				if(this._IncedinaryAmmo == 0)
				{
					this.SelectedCannonball = CannonballType.STANDARD;
				}
			}
		}
	}

	/// <summary>
	/// A ship with no cannon positions fires nothing. Random.Range with int arguments excludes the
	/// upper bound, so the index stays within 0 to Count-1.
	/// </summary>
	private void SpawnCannonball(FiringDirection direction)
	{

		if(this.cannonPositions == null || this.cannonPositions.Count == 0)
		{
			return;
		}

		Vector2 cannonPosition = this.cannonPositions[UnityEngine.Random.Range(0, this.cannonPositions.Count)];

		// The left side negates x because its offset frame faces the other way, so the ball ends
		// up at the same point along the hull as on the right.
		if(direction == FiringDirection.Left)
		{
			this.SpawnCannonball(-cannonPosition.x,
								cannonPosition.y,
								this.CannonballSpawnOffsetZ, direction);
		}
		else{
			this.SpawnCannonball(cannonPosition.x,
								cannonPosition.y,
								this.CannonballSpawnOffsetZ, direction);
		}
	}
	
	/// <summary>
	/// Creates a ball of the selected type from the pool's prefabs, places it at the muzzle offset,
	/// and gives it damage, velocity, owner and any type-specific effects.
	/// </summary>
	private void SpawnCannonball(float offsetX, float offsetY, float offsetZ, FiringDirection direction)
	{
		GameObject cannonball;

		if(SelectedCannonball == CannonballType.STANDARD)
		{
		cannonball = Instantiate(ObjectPool.instance.ObjectToPool, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else if(SelectedCannonball == CannonballType.CHAIN)
		{
			cannonball = Instantiate(ObjectPool.instance.ObjectToPool2, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else{
			cannonball = Instantiate(ObjectPool.instance.ObjectToPool3, Vector3.zero, Quaternion.identity) as GameObject;
		}

		Vector3 position = this.myTransform.position;
		
		
		Quaternion rotation;
		Quaternion offsetRotation;
		
		if (direction == FiringDirection.Right)
		{
			// The ball's heading turns from 70 degrees off the bow toward the beam as the turn
			// grows. Example: a turn of 0 gives 70 degrees, and a full turn of ±1 gives 85
			// degrees. The position offsets use an exact 90 degree frame instead.
			rotation 	= this.myTransform.rotation * Quaternion.Euler(0, 70.0f+(15 * Mathf.Abs(_TurnValue)), 0);
			offsetRotation = this.myTransform.rotation * Quaternion.Euler(0, 90.0f , 0);
		}
		else
		{
			rotation 	= this.myTransform.rotation * Quaternion.Euler(0,-70.0f-(15 * Mathf.Abs(_TurnValue)), 0);
			offsetRotation = this.myTransform.rotation * Quaternion.Euler(0, -90.0f , 0);
		}		
		
		// In the sideways frame, forward points out from the hull by offsetZ, up lifts the point
		// by offsetY, and right runs toward the stern by offsetX.
		position 		+= offsetRotation * Vector3.forward * offsetZ;
		position 		+= offsetRotation * Vector3.up * offsetY;
		position 		+= offsetRotation * Vector3.right * offsetX;
		
		cannonball.transform.position 	= position;
		cannonball.transform.rotation 	= rotation;
		
		this.smokeEmitter.transform.position = position;
		this.smokeEmitter.transform.rotation = rotation;

		this.smokeEmitter.localVelocity	= new Vector3(0.0f, 0.5f, 0.4f);
		// The smoke takes on 65 percent of the ship's live speed along its heading, so it drifts
		// with the moving hull.
		this.smokeEmitter.worldVelocity	= this.myTransform.forward * (this._MovementSpeed * 0.65f);
 		this.smokeEmitter.rndVelocity	= new Vector3(0.2f, 0.2f, 0.2f);
		
		this.smokeEmitter.Emit(1);
		
		Cannonball cScript = cannonball.GetComponent<Cannonball>();
		
		// The cast applies to CannonDamage before the division. Example: 23 gives an offset of
		// 23/5 = 4, and the damage is 23 + Random.Range(-4, 4), which is 19 to 26 because the int
		// upper bound is excluded.
		int dmgOffset 	= (int)CannonDamage/5;
		cScript.damage 	= (int)CannonDamage + UnityEngine.Random.Range(-dmgOffset, dmgOffset);
		cScript.Origin 	= this.Faction;
		cScript.Velocity= new Vector3(0.0f,
									  UnityEngine.Random.Range(this.CannonPowerY - this.CannonPowerRandomY, this.CannonPowerY + this.CannonPowerRandomY),
									  UnityEngine.Random.Range(this.CannonPowerZ - this.CannonPowerRandomZ, this.CannonPowerZ + this.CannonPowerRandomZ));
		
		cScript.Owner 	= this;
		
		if(SelectedCannonball == CannonballType.STANDARD)
		{
			cScript.Type = CannonballType.STANDARD;
		}
		else if(SelectedCannonball == CannonballType.INCEDINARY)
		{
			// Incendiary balls carry 4 ticks of 5 fire damage, and chain balls carry 6 seconds of
			// sail damage. These values match the parameters of the ApplyDamage overloads.
			cScript.Type 		= CannonballType.INCEDINARY;
			cScript.fireTicks 	= 4;
			cScript.fireDamage 	= 5;
		}
		else if(SelectedCannonball == CannonballType.CHAIN)
		{
			cScript.Type 			= CannonballType.CHAIN;
			cScript.sailDamageTime 	= 6;
		}
	}
	
	/// <summary>
	/// The countdown runs only while a change is pending. When it reaches zero, the new setting
	/// becomes current, the cap is recomputed and listeners are told.
	/// </summary>
	private void UpdateSailChange()
	{
		if (this.__TargetSailPosition != this.__CurrentSailPosition)
		{
			this.__SailChangeCounter -= Time.deltaTime;
			
			if (this.__SailChangeCounter <= 0.0f)
			{
				this.__SailChangeCounter = 0.0f;
				this.__CurrentSailPosition = this.__TargetSailPosition;
				
				this.SetSpeedValue(this.__CurrentSailPosition);
				
				if (this.OnSailsChanged != null)
				{
					this.OnSailsChanged(this.__CurrentSailPosition);
				}
			}
		}
	}
	
	/// <summary>
	/// Rewrites the public cap from the base speed. Example: with a base of 10, HALF gives 5, or
	/// 2.5 with damaged sails. The live speed then eases toward the new cap.
	/// </summary>
	private void SetSpeedValue(Speed s)
	{
		switch (s)
		{
			case Speed.FULL:
				this.MovementSpeed = this._BaseSpeed;
			break;
			
			case Speed.HALF:
				this.MovementSpeed = this._BaseSpeed/2;
			break;
			
			case Speed.STOPPED:
				this.MovementSpeed = 0;
			break;
			
			default:
			break;
		}
		
		if (this._sailsDamaged)
		{
			MovementSpeed = MovementSpeed/2;
		}
	}
	
	private void UpdateTurnValue()
	{
		// Turning costs up to a quarter of the cap. Example: a cap of 8 with a current turn of ±1
		// gives a target of 6, and 0.5 gives 7.
		this._TargetSpeed =  this.MovementSpeed * (1.0f - (Mathf.Abs(this._CurrentTurn)/4));
		
		if (this._CurrentTurn == this._TurnValue)
		{
			return;
		}
		
		// Steps toward the requested turn by _TurnChangeSpeed per frame and clamps any overshoot.
		// Example: with a step of 0.3, the turn goes from 0 to 0.3, 0.6, 0.9 and then 1.0 over
		// four frames.
		if (this._CurrentTurn < this._TurnValue)
		{
			this._CurrentTurn += this._TurnChangeSpeed;			
			
			// If current move past _TurnValue
			if (this._CurrentTurn > this._TurnValue)
			{
				this._CurrentTurn = this._TurnValue;
			}
			
			if (this.OnTurnValueChanged != null)
			{
				this.OnTurnValueChanged(this._CurrentTurn);
			}
		}
		
		else if (this._CurrentTurn > this._TurnValue)
		{
			this._CurrentTurn -= _TurnChangeSpeed;			
			
			// If current move past _TurnValue
			if (this._CurrentTurn < this._TurnValue)
			{
				this._CurrentTurn = this._TurnValue;
			}
			
			if (this.OnTurnValueChanged != null)
			{
				this.OnTurnValueChanged(this._CurrentTurn);
			}
		}
	}
	
	private void ReloadCannons()
	{
		if (this._LeftCannonsLoaded != this.CannonAmount)
		{
			this._leftReload += Time.deltaTime;
			
			// Each full reload period loads one cannon and carries the leftover time forward.
			// Example: with a 2 s reload, 4.5 s accumulated and 0 of 4 loaded, the side ends with
			// 2 loaded and 0.5 s carried over.
			while (this._leftReload > this._CannonReloadTime)
			{
				// Reload new cannon
				if (this._LeftCannonsLoaded < this.CannonAmount)
				{
					this._LeftCannonsLoaded++;
					
					this._leftReload -= this._CannonReloadTime;
				}
				// Amount of cannons loaded so limit the cumulated time
				else
				{
					// Once the side fills inside the loop, the leftover time is dropped so the
					// loop ends.
					this._leftReload = 0;
				}
			}
			
		}
		
		if (this._RightCannonsLoaded != this.CannonAmount)
		{
			this._rightReload += Time.deltaTime;
			
			while (this._rightReload > this._CannonReloadTime)
			{
				// Reload new cannon
				if (this._RightCannonsLoaded < this.CannonAmount)
				{
					this._RightCannonsLoaded ++;
					
					this._rightReload -= this._CannonReloadTime;
				}
				// Amount of cannons loaded so limit the cumulated time
				else
				{
					this._rightReload = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the live speed toward the target by Acceleration times frame time. There is no snap to
	/// the target, and the setter's clamp bounds the result.
	/// </summary>
	private void Accelerate()
	{
		// Deaccelerate
		if (_MovementSpeed > _TargetSpeed)
		{
			this._MovementSpeed -= this._Acceleration * Time.deltaTime;
		}
		// Accelerate
		else if (this._MovementSpeed < this._TargetSpeed)
		{
			this._MovementSpeed += this._Acceleration * Time.deltaTime;
		}
	}
	
	private void TurnAngle()
	{
	}
	
	/// <summary>
	/// Rotates about world up by the current turn times the turning speed in degrees per second.
	/// </summary>
	private void Turn()
	{
		this.myTransform.Rotate(Vector3.up, this._CurrentTurn * this._TurningSpeed * Time.deltaTime, Space.World);	
	}
	
	/// <summary>
	/// While the collider reports a block, the ship stops moving forward but can still turn.
	/// </summary>
	private void Move()
	{
		if (!this.movementBlocked)
		{
			this.myTransform.Translate(Vector3.forward * this._MovementSpeed * Time.deltaTime ,Space.Self);
		}
	}
	
	/// <summary>
	/// Cancels the AI's pending Invoke calls and disables the component. Ships without an AI are
	/// unaffected.
	/// </summary>
	private void DisableAI()
	{
		AI ai = this.transform.GetComponent<AI>();
        if(ai != null)
        {
            ai.CancelInvoke();
            ai.enabled = false;
        }
		
	}
	
	/// <summary>
	/// Fregata, Galeon and ShipOfTheLine give 1.5. Holk, Pinki and any other type give 1.0.
	/// </summary>
	private float GetCannonPowerMultiplier()
	{
		switch(Type)
		{
		case ShipType.Fregata:
			return 1.5f;
		case ShipType.Galeon:
			return 1.5f;
		case ShipType.Holk:
			return 1.0f;
		case ShipType.Pinki:
			return 1.0f;
		case ShipType.ShipOfTheLine:
			return 1.5f;
		}

		return 1.0f;
	}
	
	/// <summary>
	/// Raised from inside the durability setter, before the zero is stored. The flag stops the
	/// destruction sound from playing twice. The cap is set to 0, the frame update stops, and the
	/// child named ShadowCenterOfMass is deactivated.
	/// </summary>
	private void HandleOnShipDestroyed(_Ship s)
	{
		if(GlobalClass.GameDataAccess.soundOn && !this.destroyShipSound.isPlaying && !this.finalSoundPlayed)
		{
			this.destroyShipSound.Play();
		}
		
		this.finalSoundPlayed = true;
		
		this.DisableAI();
		this.SetSpeed(0.0f);
		
		this.destroyed = true;
		
		foreach(Transform child in this.myTransform)
		{
			if(child.name == "ShadowCenterOfMass")
			{
				child.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// The angle from the collider is ignored; only the blocked state matters here.
	/// </summary>
	private void HandleOnMovementBlocked(float angle)
	{		
		this.movementBlocked = true;
	}
	
	private void HandleOnMovementUnblocked()
	{
		this.movementBlocked = false;
	}
	
	/// <summary>
	/// Health above 40 percent means no damage, any health left above zero means half damage, and
	/// zero means destroyed. Example: 40 out of 100 is 0.4, which is not above 0.4, so the level is
	/// HalfDamage.
	/// </summary>
	private void HandleOnDurabilityChanged(float val)
	{
		if (HealthPercenate > 0.4f)
		{
			this._ShipDamageLevel = DamageLevel.NoDamage;
		}
		
		else if (HealthPercenate > 0.0f)
		{
			this._ShipDamageLevel = DamageLevel.HalfDamage;
		}
		else
		{
			this._ShipDamageLevel = DamageLevel.Destroyed;
		}
	}
	
	private void HandleOnSailDamageStatusChanged(bool status)
	{
		if (status)
		{
			// The speed of the current sail setting, halved while the sails are damaged; clearing
			// the debuff restores the setting's full speed.
			this.SetSpeedValue(this.__CurrentSailPosition);
		}
		else
		{
			this.SetSpeedValue(this.__CurrentSailPosition);
		}
	}
	
	/// <summary>
	/// Timer callback that makes chain shot available again and notifies listeners.
	/// </summary>
	private void HandleOnSailBreakerTimerDone()
	{
		this.sailBreakerReady = true;
		
		if(this.OnSailBreakerReloaded != null)
		{
			this.OnSailBreakerReloaded();
		}
	}
	
	/// <summary>
	/// Timer callback that makes incendiary shot available again and notifies listeners.
	/// </summary>
	private void HandleOnIncedinaryTimerDone()
	{
		this.incedinaryReady = true;
		
		if(this.OnIncedinaryReloaded != null)
		{
			this.OnIncedinaryReloaded();
		}
	}
}
