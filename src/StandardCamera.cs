/*
 * Drives the main camera. In normal play it chases the player ship with damped movement, and while
 * paused it switches to an overhead overview the player can pan by touch or mouse drag. Start
 * registers the camera with SceneManager and subscribes to its player ship, radar and GUI events.
 * The ship handler sets the followed transform and per-type offsets, the radar handlers switch the
 * combat view, and pausing on or off toggles the overview. LateUpdate places the camera each frame
 * unless the overview is on, and cannon-fire events feed a sideways shake of the look point.
 */
using UnityEngine;

[RequireComponent( typeof(Camera) )]
public class StandardCamera : MonoBehaviour
{
	public bool TopDownViewInCombat;
	public float FollowDistance;
	public float FollowHeight;
	public float TopDistance;
	public float TopHeight;
	public float RotationDamping;
	public float HeightDamping;
	public float PositionDamping;
	public bool Shake;
	public float ShakeStrength;
	public float ShakeOffset;
	public bool SnapToTarget;
    public float OverviewHeight = 20.0f;

    private float playerShipHeightOffset;
    public bool MissionEndMode;

    public bool UseMouse = true;
    public float ScrollSpeed = 1.0f;

	/// <summary>
	/// Transform the camera follows; UpdateCameraPosition does nothing until the player ship event
	/// sets it.
	/// </summary>
	private Transform ObservedTransform;
	private Transform myTransform;

	/// <summary>
	/// Ship reported by the radar; it is only tested for null to choose the top-down combat view.
	/// </summary>
	private _Ship target = null;
	private float shakeForce;
	private float shakeTarget;
	private bool overviewMode;
	private Vector3 lastPos;
	private Quaternion lastRot;

    public bool isShipInformation = true;

    private Vector3 scrollPosition = Vector3.zero;
    private Vector3 scrollOffset = Vector3.zero;
    private bool isDragging = false;

    // Use this for initialization
	void Start ()
    {
        SceneManager.SetCamera(this);
        SceneManager.OnPlayerShipSet += HandleSceneManagerOnPlayerShipSet;
        SceneManager.OnRegisterRadar += HandleSceneManagerOnRegisterRadar;
        SceneManager.OnRegisterGUI += HandleSceneManagerOnRegisterGUI;
        
        myTransform = gameObject.GetComponent<Transform>();
	}
	
    void Update()
    {
        if (!overviewMode)
            return;

        //for touch
        if (!UseMouse)
        {
            if (Input.touchCount <= 0)
                return;

            Touch currentTouch = Input.GetTouch(0);

            // Jeżeli gracz właśnie zaczął dotykać ekranu
            if (currentTouch.phase == TouchPhase.Began)
            {
                // rejestrujemy sobie informacje o tym, że gramy
                isDragging = true;
                // zerujemy pozycje scrollu
                scrollOffset = scrollPosition = Vector3.zero;
            }
            else if (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled)
            {
                // wyrejestrownie informacji o tym, że gracz gra
                isDragging = false;
                // zerowanie zmiennych
                scrollOffset = scrollPosition = Vector3.zero;
            }
            // gdy gracz przesuwa palcem
            else if (currentTouch.phase == TouchPhase.Moved || currentTouch.phase == TouchPhase.Stationary)
            {
                // A touch drag moves the camera by the finger's per-frame delta times ScrollSpeed;
                // Translate works in the camera's own space here.
                scrollOffset = currentTouch.deltaPosition * ScrollSpeed;

                // przesuwamy o deltę
                myTransform.Translate(scrollOffset);
            }
        }

        // for mouse
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                isDragging = true;
                scrollPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
                scrollOffset = Vector3.zero;
                scrollPosition = Vector3.zero;
            }

            if (isDragging)
            {
                // A mouse drag moves the camera by the change in pointer position since the
                // previous frame. With ScrollSpeed 1, a 10-pixel move to the right translates the
                // camera 10 units along its local x.
                scrollOffset = Input.mousePosition - scrollPosition;
                scrollOffset = scrollOffset * ScrollSpeed;
                scrollPosition = Input.mousePosition;

                // przesuwamy o deltę
                myTransform.Translate(scrollOffset);
            }
        }
    }

    void LateUpdate()
    {
        // Mission end forces the top view even in overview mode. Otherwise nothing is placed while
        // the overview is on, so the panning done in Update is not overwritten.
        if (MissionEndMode)
        {
            UpdateCameraPosition(TopDistance, TopHeight);
            return;
        }

        if (!overviewMode)
        {
            if (target != null && TopDownViewInCombat)
            {
                UpdateCameraPosition(TopDistance, TopHeight);
            }
            else
            {
                UpdateCameraPosition(FollowDistance, FollowHeight);
            }
        }
    }

	private void UpdateCameraPosition(float distance, float height)
    {
        if (ObservedTransform == null)
        {
            return;
        }

		// Each damping factor is multiplied by deltaTime and used as a lerp fraction. With
		// RotationDamping 3 and a 0.02-second frame, the camera covers 6% of the remaining yaw
		// difference per frame.
		float wantedRotationAngle = ObservedTransform.transform.eulerAngles.y;
		float wantedHeight = ObservedTransform.transform.position.y + height;
		
		float currentRotationAngle = myTransform.eulerAngles.y;
		float currentHeight = myTransform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, RotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, HeightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		Vector3 theCameraPos = ObservedTransform.position;
		// The chase point sits distance units behind the target along the damped yaw, on the
		// horizontal plane.
		theCameraPos -= currentRotation * Vector3.forward * distance;
		
		// X and z are damped separately from height, so each axis eases toward its own goal at
		// PositionDamping.
		theCameraPos.z = Mathf.Lerp(myTransform.position.z, theCameraPos.z, PositionDamping * Time.deltaTime);
		theCameraPos.x = Mathf.Lerp(myTransform.position.x, theCameraPos.x, PositionDamping * Time.deltaTime);
		
		// Set the height of the camera
		theCameraPos.y = currentHeight;

		myTransform.position = theCameraPos;
		
		// Always look at the target
		if (Shake)
		{
			UpdateShakeValue();
		    // While shaking, the look point moves sideways by shakeForce.
		    myTransform.LookAt(ObservedTransform.position + new Vector3(shakeForce, playerShipHeightOffset, 0));
		}
		else
        {
            // The look point is raised by the ship-type height offset, so the camera aims above
            // the ship's transform position.
            myTransform.LookAt(ObservedTransform.position + new Vector3(0, playerShipHeightOffset, 0));
		}
	}

	/// <summary>
	/// With ShakeOffset 0.5, ShakeStrength 5 and 0.02-second frames, firing the right cannons
	/// raises shakeForce by 0.1 per frame to 0.5 in five frames, then brings it back to 0 in five
	/// more.
	/// </summary>
	private void UpdateShakeValue()
    {
		// Resting state: there is nothing to do until a cannon event sets a new target.
		if (shakeForce == shakeTarget && shakeTarget == 0)
        {
			return;
		}

		if (shakeForce <= shakeTarget)
        {
			shakeForce += ShakeStrength * Time.deltaTime;
			
			if (shakeForce >= shakeTarget)
            {
				// When the peak is reached the target falls back to 0, so the next frames swing
				// back toward centre; reaching 0 again, the force rests there.
				shakeForce = shakeTarget;
				shakeTarget = 0;	
			}
		}
		else if (shakeForce >= shakeTarget)
        {
			shakeForce -= ShakeStrength * Time.deltaTime;
			
			if (shakeForce <= shakeTarget)
            {
				shakeForce = shakeTarget;
				shakeTarget = 0;
			}
		}
	}

    public void ToggleOverview()
    {
        // wyłączam overview
        if (overviewMode)
        {
            overviewMode = false;
            camera.orthographic = false;
            myTransform.position = lastPos;
            myTransform.rotation = lastRot;
        }
        // załączam overview
        else
        {
            overviewMode = true;
            // The follow pose is saved so that leaving the overview restores it exactly.
            lastPos = myTransform.position;
            lastRot = myTransform.rotation;

            // The overview point is at the absolute height OverviewHeight, just behind the ship.
            // The 0.1 step back keeps the look direction off the exact vertical, so LookAt gives a
            // heading that follows the ship's forward.
            Vector3 overviewPosition = ObservedTransform.position - ObservedTransform.forward * 0.1f;
            overviewPosition.y = OverviewHeight;
            myTransform.position = overviewPosition;
            myTransform.LookAt(ObservedTransform);
        }
    }

    /// <summary>
    /// Besides storing the ship, this sets per-type offsets that overwrite the Inspector values for
    /// known types. When SnapToTarget is on outside the overview, it also places the camera at the
    /// follow pose at once instead of easing in; for a Fregata that is 8 units behind and 6 above
    /// the ship.
    /// </summary>
    private void HandleSceneManagerOnPlayerShipSet(_Ship player)
    {
        player.OnFireLeftCannons += HandlePlayerOnFireLeftCannons;
        player.OnFireRightCannons += HandlePlayerOnFireRightCannons;
        playerShipHeightOffset = GetHeightOffset(player.Type);
        GetCameraOffset(player.Type, ref FollowDistance, ref FollowHeight, ref TopDistance, ref TopHeight);

        ObservedTransform = player.transform;

        if (overviewMode == false && SnapToTarget == true)
        {
            float wantedRotationAngle = ObservedTransform.transform.eulerAngles.y;
            float wantedHeight = ObservedTransform.transform.position.y + FollowHeight;
            Vector3 cameraPos = ObservedTransform.position;
            cameraPos.y = wantedHeight;
            Quaternion rotation = Quaternion.Euler(0, wantedRotationAngle, 0);

            cameraPos -= rotation * Vector3.forward * FollowDistance;

            myTransform.position = cameraPos;
            myTransform.rotation = rotation;
        }
    }

    /// <summary>
    /// Types not listed give a height offset of 0.
    /// </summary>
    private float GetHeightOffset(ShipType type)
    {
        switch (type)
        {
            case ShipType.Pinki:
                return 2.0f;
            case ShipType.Holk:
                return 2.0f;
            case ShipType.Fregata:
                return 3.0f;
            case ShipType.Galeon:
                return 3.0f;
            case ShipType.ShipOfTheLine:
                return 3.0f;
            default:
                break;
        }

        return 0.0f;
    }

    /// <summary>
    /// Unlisted types leave all four ref values as they were.
    /// </summary>
    private void GetCameraOffset(ShipType type, ref float followZ, ref float followY, ref float topZ, ref float topY)
    {
        switch (type)
        {
            case ShipType.Pinki:
                followZ = 7;
                followY = 4;
                topZ = 4;
                topY = 7;
                break;
            case ShipType.Holk:
                followZ = 7;
                followY = 4;
                topZ = 4;
                topY = 7;
                break;
            case ShipType.Fregata:
                followZ = 8;
                followY = 6;
                topZ = 4;
                topY = 10;
                break;
            case ShipType.Galeon:
                followZ = 9;
                followY = 8;
                topZ = 5;
                topY = 11;
                break;
            case ShipType.ShipOfTheLine:
                followZ = 10;
                followY = 10;
                topZ = 5;
                topY = 11;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Right cannons push the shake toward positive x and left cannons toward negative x; with
    /// Shake off, the events are ignored.
    /// </summary>
    private void HandlePlayerOnFireRightCannons(float amount, float maxAmount)
    {
        if (Shake)
        {
            shakeTarget = ShakeOffset;
        }
    }

    private void HandlePlayerOnFireLeftCannons(float amount, float maxAmount)
    {
        if (Shake)
        {
            shakeTarget = -ShakeOffset;
        }
    }

    private void HandleSceneManagerOnRegisterRadar(Radar r)
    {
        r.OnShipInRange += HandleRadarOnShipInRange;
        r.OnNoShipsInRange += HandleRadarOnNoShipsInRange;
    }

    private void HandleRadarOnShipInRange(_Ship target)
    {
        this.target = target;
    }

    private void HandleRadarOnNoShipsInRange()
    {
        target = null;
    }

    private void HandleSceneManagerOnRegisterGUI(Gui g)
    {
        g.OnPauseOn += HandleGUIPauseChanged;
        g.OnPauseOff += HandleGUIPauseChanged;
    }

    /// <summary>
    /// Both pause on and pause off arrive here, so each pause change flips the overview.
    /// </summary>
    private void HandleGUIPauseChanged()
    {
        ToggleOverview();
    }
}
