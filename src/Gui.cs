/*
 * Draws the in-battle HUD and the paused tactical overview with Unity's immediate-mode GUI, and
 * also shows the failure, surrender and mission-completion screens. Start chooses one of two
 * layouts: fixed 480x320 pixel coordinates, or a 1024x768 virtual space that OnGUI scales to the
 * real screen. It then loads textures and subscribes to scene-manager, radar, objective and ship
 * events. Those handlers copy health, cannon, ammo and buff state into private fields, and OnGUI
 * reads those fields every frame. The pause button raises OnPauseOn or OnPauseOff, which switch
 * between the combat HUD and the overview, where ships can be selected and given escort or attack
 * orders. The end of a mission is driven by the isPlayerDestroyed, isObjectiveAllyDestroyed and
 * isCompleted flags that OnGUI checks in that order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Signature of the OnPauseOn and OnPauseOff events, which are raised with no arguments when the
/// pause button toggles GlobalClass.isPause.
/// </summary>
public delegate void Pause();

/// <summary>
/// Layout selector. Start forces LowRes on the listed low-end devices and on GlobalClass.androidSD,
/// and OnGUI, RenderCombatGUI and RenderOverviewGUI branch on it every frame.
/// </summary>
public enum UnityPreview
{
    HighRes,
    LowRes
}


[RequireComponent(typeof(MissionCompletionObject))]
public class Gui: MonoBehaviour {

    /// <summary>
    /// Each value is the angle in degrees that RenderOverviewGUI passes to
    /// GUIUtility.RotateAroundPivot. GUI y grows downward, so DOWN is 90 and UP is 270. NONE (-1)
    /// is never used as an angle; it means the ship is on screen and no arrow is drawn.
    /// </summary>
    public enum ArrowDirection
    {
        NONE = -1,
        RIGHT = 0,
        DOWN_RIGHT = 45,
        DOWN = 90,
        DOWN_LEFT = 135,
        LEFT = 180,
        UP_LEFT = 225,
        UP = 270,
        UP_RIGHT = 315,
    }


    #region  Public fields

    #region HUD - unity itemms

    /// <summary>
    /// Set in the inspector, but Start overwrites it: with LowRes on qualifying devices, and with
    /// HighRes on every other device.
    /// </summary>
    public UnityPreview unityPreview;

    /// <summary>
    /// Start sets this to false. OnGUI draws nothing at all until it is true, and
    /// RenderCompletionGUI sets it back to false so the win screen takes over.
    /// </summary>
    public bool showGameGUI;

    /// <summary>
    /// Guards the single Resources.UnloadUnusedAssets call in OnGUI, so the call runs on the first
    /// frame the game GUI is shown and never again.
    /// </summary>
    bool unloadResourcesUnused;

   

    /// <summary>
    /// Styl
    /// </summary>
    public GUISkin Skin;

    /// <summary>
    /// Skin used by OnGUI in the low-res branch, where no GUI.matrix scaling is applied.
    /// </summary>
    public GUISkin Skin480x320;



    #endregion

    #region Missions itemms

    /// <summary>
    /// Fetched in Start from the component that RequireComponent guarantees is present on this
    /// GameObject.
    /// </summary>
    MissionCompletionObject missionCompletedStories;

    public GUIStyle StyleTitle480x320;
    public GUIStyle StyleTitle1024x768;

    public GUIStyle StyleDescription480x320;
    public GUIStyle StyleDescription1024x768;

    /// <summary>
    /// Start assigns whichever of the two title styles matches the chosen layout, so the
    /// dialog-drawing methods never branch on resolution for text styles.
    /// </summary>
    public GUIStyle StyleBufforTitle;//klon
    public GUIStyle StyleBufforDescription; //klon

    #region Player

    public Texture2D staticGUIText;
    public Rect staticGUIRect;

    public Texture2D staticGUIEnemyText;
    public Rect staticGUIEnemyRect;

    /// <summary>
    /// Value of the speed slider. It is seeded with the ship's base speed when the player ship is
    /// set, and RenderCombatGUI passes it to SetSpeed every frame.
    /// </summary>
    public float ChangeSpeed;//- zmienja predkosc statku

    public GameObject AdModControl;


    #endregion

    #region Fire & Sails
    public Texture2D LeftFireButtonTex;
    public Texture2D RightFireButtonTex;

    public Rect LeftButtonRect;
    public Rect RightButtonRect;

    public Texture2D NoSailsTex;
    public Texture2D HalfSailsTex;
    public Texture2D FullSailsTex;

    public Texture2D NoSailsOnTex;
    public Texture2D HalfSailsOnTex;
    public Texture2D FullSailsOnTex;

    /// <summary>
    /// Start copies the unselected (off) image of each ammo button here. Clicking a button swaps
    /// that button's field to its On texture and restores the other two from these copies.
    /// </summary>
    public Texture2D NoSailsBufforTex; //klon
    public Texture2D HalfSailsBufforTex; //klon
    public Texture2D FullSailsBufforTex; // klon
    
    public Rect NoSailsRect;
    public Rect HalfSailsRect;
    public Rect FullSailsRect;

    public Texture2D FireButtonBarTex;
    public Rect FireButtonBarRect;

    public Texture2D BottomBarTex;
    public Rect BottomBarRect;

    public Texture2D SailChangeBarTex;
    public Rect  SailChangeBarRect;

    public Texture2D ActiveSailsSelectionTex;
    public Rect ActiveSailsSelectionRect;

    public Texture2D BottomHolderTex;
    public Rect BottomHolderRect;

    public Texture2D BottomDecorationTex;
    public Rect BottomDecorationRect;

    #endregion
    #region Player info

    public Texture2D PlayerHpBorderTex;
    public Rect PlayerHpBorderRect;

    public Texture2D PlayerHpBarTex;
    public Rect PlayerHpBarRect;

    /// <summary>
    /// Width of the player health bar at 100% health. The bar width is the health fraction times
    /// this value, for example 0.6 * 213 = 127.8 in the high-res layout.
    /// </summary>
    float fullHpPlayerRectWidth;

    #region Player Icons

    public Texture2D PinkiTex;
    public Texture2D HolkTex;
    public Texture2D GalleonTex;
    public Texture2D ShipOfTheLineTex;
    public Texture2D FrigateTex;

    public Texture2D SpainTex;
    public Texture2D EnglandTex;
    public Texture2D PirateTex;

    public Texture2D SelectedPlayerShipTypeTex;

    public Rect SelectedPlayerShipTypeRect;

    public Texture2D SelectedPlayerFlagTex;

    public Rect SelectedPlayerFlagRect;


    #endregion
    #region Player cannons

    public Texture2D PlayerCannonsBackgroundTex;

    public Rect PlayerCannonsBackgroundRect;

    public Rect LeftCannonsAmountTextRect;

    public Rect RightCannonsAmountTextRect;

    /// <summary>
    /// Mirror of the ship's loaded left cannons. It is set when the player ship is assigned and
    /// kept current by the OnLeftCannonsChanged handler.
    /// </summary>
    float leftCannonAmount;

    float rightCannonAmount;
	#endregion
	#endregion


	#region Target Info

    public Texture2D TargetShipTypeTex;

    public Rect TargetShipTypeRect;

    public Texture2D Target_CannonsBackgroundTex;

    public Rect Target_CannonsBackgroundRect;

    /// <summary>
    /// Loaded cannon counts of the radar target. RegisterTarget takes a snapshot of them, and the
    /// target's cannon events keep them current afterwards.
    /// </summary>
    float target_leftCannonAmount;
    float target_rightCannonAmount;

    public Rect Target_LeftCannonsAmountTextRect;

    public Rect Target_RightCannonsAmountTextRect;

    public Texture2D TargetShipFlagTex;

    public Rect TargetShipFlagRect;

    public Texture2D TargetHpBarTex;
    public Rect TargetHpBarRect;
    /// <summary>
    /// Full-health width of the target bar. In high-res it is read from TargetHpBarRect's inspector
    /// width; in low-res it is fixed at 87.
    /// </summary>
    float fullHpTargetRectWidth;

    public Texture2D TargetBottomBorderTex;
    public Rect TargetBottomBorderRect;

	#endregion

	#region Pause GUI

	public Texture2D pauseTex;
	public Rect pauseRec;

	#endregion


	#region Selected Ship

	public Texture2D SelectedIconGuardTex;
	public Rect SelectedIconGuardRect;
	
	public Texture2D SelectedIconFightTex;
	public Rect SelectedIconFightRect;

	/// <summary>
	/// Full-health width of both health bars in the overview's selected-ship panel. The bar is this
	/// value times HealthPercenate.
	/// </summary>
	public float BaseHPBarWidth;

	public Rect SelectedShip_IconRect;
	public Rect SelectedShip_TargetIconRect;
	public Rect SelectedShip_HpBarRect;
	public Rect SelectedShip_TargetHpBarRect;
	public Rect SelectedShip_HpBarBorderRect;
	public Rect SelectedShip_TargetHpBarBorderRect;
	public Rect SelectedShip_FlagRect;
	public Rect SelectedShip_TargetFlagRect;
	public Rect SelectedShip_BarDecorationRect;
	public Rect SelectedShip_TargetBarDecorationRect;

	float SelectedShip_HealthPercentage;
	float SelectedShip_TargetHealthPercentage;

    #endregion

    #endregion
    #region Overview GUI

    public float BottomHolderLeftX;
    public float BottomHolderMiddleX;
    public float BottomHolderRightX;

    public Texture2D OverviewArrowTexture;

    public Vector2 OverviewArrowSize;

    #region GUI Styles

    public GUIStyle Style;
    public GUIStyle Style480x320;

    public GUIStyle ObjectiveQueueStyle;

    #endregion

    #endregion

    #endregion

    #region Private fields

    #region Target properties

    /// <summary>
    /// The ship the player steers. It is null until OnPlayerShipSet fires and after
    /// OnPlayerShipReset; IsControlling tests it, and every HUD element that dereferences it is
    /// drawn only when it is non-null.
    /// </summary>
    _Ship controlledShip;//- nasz statk

    /// <summary>
    /// The ship most recently reported by the radar. It becomes null when the radar reports no
    /// ships in range; IsTargetting tests it.
    /// </summary>
    _Ship targetShip;//- statek ktory sobie postrzeliwujemy
    #endregion

    #region Scroll

    Vector3 scrollPosition;

    #endregion

    #region Objective's Info

    /// <summary>
    /// Rectangle of the floating objective message. Update moves it upward while the message is
    /// visible, then puts its y back to ObjectiveInfoRectY.
    /// </summary>
    public Rect ObjectiveInfoRect;

    public float ObjectiveInfoRectY;

    bool showObjectiveInfo;
    string objectiveTextInfo;

    /// <summary>
    /// Start sets both values to 3.5 seconds. Update counts CurrentTime down while an objective
    /// message is visible and resets it to 3.5 when the message hides.
    /// </summary>
    public float CountdownTime;

    public float CurrentTime;

    #endregion

    #region Buffs

    bool playerShipSailsDamaged;
    bool playerShipOnFire;

    bool targetSailsDamaged;
    bool targetOnFire;

    public Texture2D FireBuffTex;

    public Texture2D SlowBuffTex;

    public Rect playerBuffRect;
    public Rect targetBuffRect;

    /// <summary>
    /// Buff icons in draw order. The fire and slow textures are appended or removed by the status
    /// handlers, and the combat HUD draws the first one at one x position and every later one at a
    /// second x position.
    /// </summary>
    List<Texture2D> playerBuffQueue;
    List<Texture2D> enemyBuffQueue;

    #endregion

    #region Pause Application

    /// <summary>
    /// True while the game is paused. OnGUI then draws the overview instead of the combat HUD.
    /// </summary>
    bool overviewMode;
    /// <summary>
    /// Ship clicked in the overview. Both pause handlers clear it, so every pause starts with
    /// nothing selected.
    /// </summary>
    _Ship selectedShip;
    _Ship selectedTargetShip;

    public Texture2D EnemyGlowTex;
    public Vector2 EnemyGlowIconSize;
    public Texture2D FriendlyGlowTex;
    public Vector2 FriendlyGlowIconSize;
    public Texture2D SelectedShipGlowTex;
    public Vector2 SelectedShipGlowSize;
    public Texture2D TargetShipGlowTex;
    public Vector2 TargetShipGlowSize;
    #endregion
    #region mouse positon

    public Vector2 mousePosition;

    #endregion

    #endregion

    #region Events


    public event Pause OnPauseOn;

    public event Pause OnPauseOff;

    #endregion

    #region Map3

    public Texture2D OldMapTex;
    public Rect OldMapRect;




    #endregion

    #region Properties

    /// <summary>
    /// Czy control nad statkiem naszym
    /// </summary>
    public bool IsControlling {
        // True once a player ship has been set and until it is reset.
        get {	
            return controlledShip != null;
        }
    }

    /// <summary>
    /// Czy kontrolujemy celownik najechany - drugi statek - 
    /// </summary>
    public bool IsTargetting {
        get {	
            return targetShip != null;
        }
    }

	#endregion

	#region CompletionMission gui

	public Texture2D MissionCompleted_BackgroundTex;
	public Rect MissionCompleted_BackgroundRect;
	
	public Texture2D MissionCompleted_SealTex;
	public Rect MissionCompleted_SealRect;

    public Texture2D MissionCompleted_StoryTex;
    public Rect MissionCompleted_StoryRect;

    /// <summary>
    /// Set by FinishMissionCountdownDone. It hides the fire buttons, and once no failure flag is
    /// set it makes OnGUI run RenderCompletionGUI.
    /// </summary>
    bool isCompleted;

	#endregion

    
    /// <summary>
    /// Ammo counts of the player ship, refreshed by the ammo-changed events. An ammo button only
    /// acts when its count is above 0.
    /// </summary>
    int sailBreakerAmmo;
    int incedinaryAmmo;

    public Rect SailBreakerAmmoRect;
    public Rect IncedinaryAmmoRect;

    /// <summary>
    /// Checked by OnGUI before every other end state. Once either flag is true, the failure
    /// sequence starts and is never undone by this class.
    /// </summary>
    public bool isPlayerDestroyed;
    public bool isObjectiveAllyDestroyed;


    public Texture2D dialogWindowText;
    public Rect dialogWindowRect;

    public Texture2D buttonOKText;
    public Rect buttonOKRect;

    public Texture2D buttonCancelText;
    public Rect buttonCancelRect;

    public Texture2D promtBackgroundText;
    public Rect promtBackgroundRect;

    public string WindowDialogTitle;
    public string WindowDialogDescription;

    public Rect descriptionTextRect;
    public Rect titleTextRect;
    public Rect MissionCompletedNarratorRect;
    Vector2 scrollPositionNarratorText;


	public Texture2D StrategyFightIconText;
	public Rect StrategyFightIconRect;

	public Texture2D StrategyLeftBoxText;
	public Rect StrategyLeftBoxRect;

	public Texture2D StrategyRightBoxText;
	public Rect StrategyRightBoxRect;



	#region Surrender GUI

	public Texture2D SurrenderText;

	public Rect SurrenderRect;

	/// <summary>
	/// Set by the surrender button. While it is true and no other end state applies, OnGUI draws
	/// the surrender dialog, which also freezes time.
	/// </summary>
	bool showSurrenderWindows;

	#endregion

	#region AllyShips GUI

	/// <summary>
	/// Allied Holk ships currently in the scene. The scene events add and remove them, and
	/// RenderCombatGUI also drops any whose Durability has reached 0.
	/// </summary>
	List<_Ship> AllyEscortedShips;
	
	public Rect AllyEscortedShipsRect;

	public Rect AllyEscortedShipsHealthRect;

	#endregion


	#region Accelerator Speed

	/// <summary>
	/// Copied from the Accelerometer on the "Scene Manager" object in Start. The surrender dialog's
	/// slider writes changes back to that component every frame.
	/// </summary>
	public float accMultiplier;

	public Rect accMultiplierRect;

	public Rect accDescriptionRect;

	bool isDragging;

	#endregion

	#region Adds

	/// <summary>
	/// Makes the failure sequence (ad refresh, banner, timer, camera end mode) run only once, even
	/// though OnGUI runs many times per frame.
	/// </summary>
	bool endMissionInvoked;

	public Texture2D FontProof;

	/// <summary>
	/// Timer added to this GameObject when a mission fails. When it fires, HandleOnTimerDone sets
	/// showMenuItem, so the failure dialog appears 3 seconds after the loss.
	/// </summary>
	Timer failureDialogTimer;
	bool showMenuItem;
	bool showAdds;
	#endregion

	/// <summary>
	/// Offsets and size of the highlight drawn around the selected ammo button; see
	/// CalculateSailSelectionRectangle.
	/// </summary>
	public float ActiveSailSection_OffsetX=3f;
	public float ActiveSailSelection_OffsetY=-24f;
	float ActiveSailSelection_Width=128f;
	float ActiveSailSelection_Height=200f;

	/// <summary>
	/// Ammo type the HUD currently shows as selected, kept in step with
	/// controlledShip.SelectedCannonball.
	/// </summary>
	CannonballType selectedAmmoType=CannonballType.STANDARD;
	bool sailBreakerAmmoReady=true;
	bool incedinaryAmmoReady=true;
	#region Unity functions
	


    void Awake() {
        
    }

	// Use this for initialization
	private void Start() {
		
		// Start must run before any scene event arrives, because the handlers use
		// AllyEscortedShips and both buff lists, which are created here.
		AllyEscortedShips = new List<_Ship>();

		showGameGUI = false;
        missionCompletedStories = gameObject.GetComponent<MissionCompletionObject>();
		
		showObjectiveInfo = false;
		// The objective message stays visible for 3.5 seconds; Update resets CurrentTime to the
		// same value.
		CurrentTime = CountdownTime = 3.5f;
		
        unloadResourcesUnused = false;


		isCompleted = false;

        SceneManager.RegisterGUIScript(this);

        // SceneManager.Mission must already exist here, or subscribing to its objective events
        // fails with a null reference.
        SceneManager.OnShipRegisteredOnScene+=new ShipRegisteredOnScene(SceneManager_OnShipRegisteredOnScene);
        SceneManager.OnPlayerShipSet+=new PlayerShipSet(HandleSceneManagerOnPlayerShipSet);
        SceneManager.OnPlayerShipReset+=new EmptyDelegate(HandleSceneManagerOnPlayerShipReset);
        SceneManager.OnRegisterRadar+=new RegisterRadar(HandleSceneManagerOnRegisterRadar);
        SceneManager.Mission.OnObjectiveCompleted+=new ObjectiveCompleted(HandleSceneManagerMissionOnObjectiveCompleted);
		SceneManager.Mission.OnObjectiveAllyDestroyed += new ObjectiveAllyDestroy(Mission_OnObjectiveAllyDestroyed);
        SceneManager.OnMissionCompleted+=new isMissionCompleted(HandleSceneManagerOnMissionCompleted);
        SceneManager.OnShipRemoveFromScene += new ShipRegisteredOnScene(SceneManager_OnShipRemoveFromScene);

        // The pause button raises these events; the class subscribes to them itself so that
        // pausing switches the view to the overview.
        OnPauseOn+=new Pause(HandleOnPauseOn);
        OnPauseOff+=new Pause(HandleOnPauseOff);

		// Needs a GameObject named "Scene Manager" with an Accelerometer component; without it
		// this line throws.
		accMultiplier = GameObject.Find("Scene Manager").GetComponent<Accelerometer>().AccelerationMultiplier;
		
		scrollPosition = Vector2.zero;
        playerBuffQueue = new List<Texture2D>();
        enemyBuffQueue = new List<Texture2D>();

        // The off images must be copied before FullSailsTex is overwritten just below. In the
        // opposite order, FullSailsBufforTex would hold the On image and the standard button could
        // never look unselected.
        NoSailsBufforTex = NoSailsTex;
        HalfSailsBufforTex = HalfSailsTex;
        FullSailsBufforTex = FullSailsTex;

        // Standard ammo starts out selected, so its button is shown with the On image.
        FullSailsTex = FullSailsOnTex;


        // Low-res is chosen for the two listed older device generations, for
        // GlobalClass.androidSD, or when the inspector already says LowRes. All rectangles in this
        // branch are in real 480x320 pixels.
        if(iPhoneSettings.generation==iPhoneGeneration.iPhone3GS ||iPhoneSettings.generation==iPhoneGeneration.iPodTouch3Gen|| GlobalClass.androidSD || unityPreview==UnityPreview.LowRes) {
            unityPreview=UnityPreview.LowRes;
         
            // Resting y of the objective message in this layout; Update puts ObjectiveInfoRect
            // back here after each message.
            ObjectiveInfoRectY = 160;
            
                
                //IPHONE 3GS
                Style=Style480x320;
                StyleBufforTitle=StyleTitle480x320;
                StyleBufforDescription=StyleDescription480x320;

                LeftButtonRect=new Rect(345,248,64,64);
                RightButtonRect=new Rect(417,248,64,64);
                NoSailsRect=new Rect(115,250,50,50);
                HalfSailsRect=new Rect(60,250,50,50);
                FullSailsRect=new Rect(7,250,50,50);

                staticGUIText=(Texture2D) Resources.Load("Textures/Gui/480x320/static_Gui");
                staticGUIRect=new  Rect(0,198,480,128);
                PlayerHpBarRect=new Rect(189,298,101,9);

                

                 SelectedPlayerShipTypeRect=new Rect(208,234,64,64);
                 SelectedPlayerFlagRect=new Rect(232,280,16,16);

                 LeftCannonsAmountTextRect=new Rect(195,252,40,40);
                 RightCannonsAmountTextRect=new Rect(275,252,40,40);

                EnemyGlowIconSize = new Vector2(54, 54);
                FriendlyGlowIconSize = new Vector2(54, 54);
                SelectedShipGlowSize = new Vector2(54, 54);


                staticGUIEnemyText=(Texture2D) Resources.Load("Textures/Gui/480x320/static_Gui_enemy");       
                staticGUIEnemyRect=new Rect (178,5,128,64);

                TargetShipTypeRect=new Rect(217,-5,55,55);
                TargetShipFlagRect=new Rect(236,35,16,16);

                TargetHpBarRect=new Rect(200,55,87,7);

                Target_LeftCannonsAmountTextRect=new Rect(200,6,40,40);
                Target_RightCannonsAmountTextRect=new Rect(278,6,40,40);

                pauseRec=new Rect(420,10,52,52);

                ObjectiveInfoRect=new Rect(125,200,300,100);


				SailBreakerAmmoRect=new Rect(87,271,40,40);
				IncedinaryAmmoRect=new Rect(145,271,40,40);


				#region Completion GUI

				titleTextRect=new Rect(150,100,180,50);
				descriptionTextRect=new Rect(100,135,280,256);

				dialogWindowText=(Texture2D)Resources.Load("Textures/Main_menu/480x320/Dialog_Window_Box");
				dialogWindowRect=new Rect(50,0,387,280);

				buttonOKText=(Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
				buttonOKRect=new Rect(111,166,128,128);

				buttonCancelText=(Texture2D)Resources.Load("Textures/Mission_Map/Icons/cancel");
				buttonCancelRect=new Rect(237,165,128,128);

				promtBackgroundText=(Texture2D)Resources.Load("Textures/Main_menu/480x320/Promt_background");
				promtBackgroundRect=new Rect(0,0,480,320);

				MissionCompleted_BackgroundRect=new Rect (70,0,350,320);	
				MissionCompleted_SealRect=new Rect(330,260,64,64);

				MissionCompletedNarratorRect=new Rect(100,50,270,500);
				scrollPositionNarratorText= new Vector2(100,50);
				#endregion	

				#region  Map3 portion



				OldMapTex=(Texture2D)Resources.Load("Textures/Gui/480x320/odlMap480x320");
				OldMapRect=new Rect (0,0,480,320);


				StrategyLeftBoxText=(Texture2D)Resources.Load("Textures/Gui/480x320/StrategyLeftBox480x320");
				StrategyRightBoxText=(Texture2D)Resources.Load("Textures/Gui/480x320/StrategyRightBox480x320");
				StrategyFightIconText=(Texture2D)Resources.Load("Textures/Gui/480x320/FightIcon480x320");

				StrategyLeftBoxRect=new Rect(0,240,181,76);
				StrategyRightBoxRect=new Rect(300,240,181,76);
				StrategyFightIconRect=new Rect(20,20,85,85);	
	

				SelectedShip_IconRect=new Rect(105,249,60,60);
				SelectedShip_HpBarRect=new Rect(5,283,100,10);
				SelectedShip_FlagRect=new Rect(90,235,24,24);


				SelectedShip_TargetIconRect=new Rect(315,249,60,60);
				SelectedShip_TargetHpBarRect=new Rect(375,283,100,10);
				SelectedShip_TargetFlagRect=new Rect(370,235,24,24);

				StrategyFightIconRect=new Rect(200,240,85,85);


				#endregion	

				#region Surrender Stuff

				SurrenderText=(Texture2D) Resources.Load("Textures/Gui/SurrenderIcon");

				SurrenderRect=new Rect(0,10,52,52);

				#endregion

				#region AllyShips Gui

				AllyEscortedShipsRect=new Rect(425,50,40,40);

				AllyEscortedShipsHealthRect=new Rect(430,60,30,5);

				#endregion

				#region Accelerometer Stuff

				accMultiplierRect=new Rect(185,25,128,25);

				accDescriptionRect=new Rect(145,6,200,25);

				#endregion
        }
        else {

            // Every rectangle in this branch is in 1024x768 virtual units; OnGUI scales them to
            // the real screen through GUI.matrix.
            unityPreview=UnityPreview.HighRes;
                
            StyleBufforTitle=StyleTitle1024x768;
            StyleBufforDescription=StyleDescription1024x768;

              //IPHONE 4

            ObjectiveInfoRectY = 500;
            
                staticGUIText=(Texture2D) Resources.Load("Textures/Gui/static_Gui");
                staticGUIRect=new  Rect(0,566,1024,256);    

                staticGUIEnemyText=(Texture2D) Resources.Load("Textures/Gui/480x320/static_Gui_enemy");       
                staticGUIEnemyRect=new Rect (385,25,256,128);

                PlayerHpBarRect=new Rect(414,712,213,21);

				NoSailsRect=new Rect(250,630,100,100);
				HalfSailsRect=new Rect(140,630,100,100);
				FullSailsRect=new Rect(40,630,100,100);


				
				#region Completion GUI

				titleTextRect=new Rect(260,340,512,256);
				descriptionTextRect=new Rect(350,390,340,110);

				dialogWindowText=(Texture2D)Resources.Load("Textures/Main_menu/Dialog_Window_Box");
				dialogWindowRect=new Rect(180,200,700,400);

				buttonOKText=(Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
				buttonOKRect=new Rect(365,460,140,140);

				buttonCancelText=(Texture2D)Resources.Load("Textures/Mission_Map/Icons/cancel");
				buttonCancelRect=new Rect(538,460,140,140);

				promtBackgroundText=(Texture2D)Resources.Load("Textures/Main_menu/Promt_background");
				promtBackgroundRect=new Rect(0,0,1024,768);

				MissionCompleted_BackgroundRect=new Rect (200,50,620,700);		
				MissionCompleted_SealRect=new Rect(680,630,123,128);


				MissionCompletedNarratorRect=new Rect(250,150,500,1000);
				#endregion	


				#region  Map3 portion



				OldMapTex=(Texture2D)Resources.Load("Textures/Gui/oldMap_1024x768");
				OldMapRect=new Rect (0,0,1024,768);


				StrategyLeftBoxText=(Texture2D)Resources.Load("Textures/Gui/StrategyLeftBox");
				StrategyRightBoxText=(Texture2D)Resources.Load("Textures/Gui/StrategyRightBox");
				StrategyFightIconText=(Texture2D)Resources.Load("Textures/Gui/StrategyFightIcon");

				StrategyLeftBoxRect=new Rect(0,600,418,185);
				StrategyRightBoxRect=new Rect(606,600,418,185);
				StrategyFightIconRect=new Rect(20,20,186,182);	
	

				SelectedShip_IconRect=new Rect(247,617,148,148);
                SelectedShip_HpBarRect = new Rect(10, 680, 213, 24);
                SelectedShip_FlagRect = new Rect(200, 593, 48, 48);


				SelectedShip_TargetIconRect=new Rect(625,617,148,148);
				SelectedShip_TargetHpBarRect=new Rect(800,680,213,24);
				SelectedShip_TargetFlagRect=new Rect(780,593,48,48);

				StrategyFightIconRect=new Rect(420,600,186,182);


				#endregion	

				#region Surrender Stuff

				SurrenderText=(Texture2D) Resources.Load("Textures/Gui/SurrenderIcon");

				SurrenderRect=new Rect(20,40,105,105);

				#endregion

				#region AllyShips Gui


				AllyEscortedShipsRect=new Rect(910,200,75,75);

				AllyEscortedShipsHealthRect=new Rect(925,270,50,10);

				#endregion

				#region Accelerometer Stuff

				accMultiplierRect=new Rect(400,100,256,25);

				accDescriptionRect=new Rect(320,60,400,25);

				#endregion
		}

        // The full bar widths must match the widths of the bar rectangles set above (213 high-res;
        // 87 and 101 low-res), because each health update sets width = fraction * full width.
        if(unityPreview==UnityPreview.HighRes) {
          
            fullHpTargetRectWidth = TargetHpBarRect.width;
            fullHpPlayerRectWidth = 213;
        }

        if(unityPreview==UnityPreview.LowRes) {
            fullHpTargetRectWidth = 87;
            fullHpPlayerRectWidth = 101;
           
        }
	}

	#endregion

	/// <summary>
	/// Only allied Holk ships are tracked, because the HUD's escorted-ship column lists only those.
	/// </summary>
	void SceneManager_OnShipRegisteredOnScene(_Ship s)
	{
		if(s.Type==ShipType.Holk)
		{
			if(s.Faction == ShipFaction.ALLY)
				AllyEscortedShips.Add(s);
		}
	}

	/// <summary>
	/// For escort objectives, each lost ally shows objectiveTextInfo. The mission fails once
	/// CurrentlyDestroyedObjects reaches TotalObjectsToDestroy, for example on the 2nd loss when
	/// the total is 2.
	/// </summary>
	void Mission_OnObjectiveAllyDestroyed (Objectives _obj)
	{
		showObjectiveInfo=true;

		if(_obj.Type==ObjectiveType.ESCORT)
		{

			objectiveTextInfo=_obj.infoDestroyAlly;

			if(_obj.CurrentlyDestroyedObjects>=_obj.TotalObjectsToDestroy)
			{
				isObjectiveAllyDestroyed=true;
			}
		}
	}
	
	void SceneManager_OnShipRemoveFromScene(_Ship s)
	{
		if(s.Type==ShipType.Holk)
		{
			if(s.Faction == ShipFaction.ALLY)
				AllyEscortedShips.Remove(s);
		}
	}
	
    /// <summary>
    /// Shows the objective's progress text. DESTROY_SHIP and COLLECT append a counter such as " ( 3
    /// / 5 )"; other types show InfoCompleted alone.
    /// </summary>
    void HandleSceneManagerMissionOnObjectiveCompleted(Objectives _obj) {
     showObjectiveInfo=true;

     if(_obj.Type==ObjectiveType.DESTROY_SHIP) 
     {
			objectiveTextInfo=_obj.InfoCompleted+" ( "+_obj.CurrentlyDestroyedObjects+" / "+_obj.TotalObjectsToDestroy+" )";
     }
     else if(_obj.Type==ObjectiveType.COLLECT)
     {
		  objectiveTextInfo=_obj.InfoCompleted+" ( "+_obj.ItemsCollected+" / "+_obj.ItemsToCollect+" )";
		}
		else if(_obj.Type==ObjectiveType.ESCORT)
		{
			objectiveTextInfo=_obj.InfoCompleted;
		}
     else
     {
        objectiveTextInfo=_obj.InfoCompleted;
     }
    }


    /// <summary>
    /// Each radar registered with the scene feeds this class its nearest-target changes.
    /// </summary>
    void HandleSceneManagerOnRegisterRadar(Radar r) {
        r.OnShipInRange+=new ShipInRange(HandleROnShipInRange);    
        r.OnNoShipsInRange+=new EmptyDelegate(HandleROnNoShipsInRange);    
    }

    void HandleROnNoShipsInRange() {
        UnregisterTarget();
    }

    void HandleROnShipInRange(_Ship target) {
        RegisterTarget(target);
    }

    /// <summary>
    /// Before switching to the new target, its handlers are removed from the previous target, so
    /// stale events cannot overwrite the new target's bars. Removing with a fresh delegate works
    /// because delegates compare equal when they have the same target and method.
    /// </summary>
    void RegisterTarget(_Ship target) {
        if(targetShip != null) {
            targetShip.OnRightCannonsChanged-=new ValueChanged(HandlerTargetOnRightCannonsChanged);
            targetShip.OnLeftCannonsChanged-=new ValueChanged(HandlerTargetOnLeftCannonsChanged);
            targetShip.OnShipHit-=new ShipHit(HandleTargetShipOnShipHit);
            targetShip.OnSailDamageStatusChanged-=new StatusChanged(HandleTargetShipOnSailDamageStatusChanged);
            targetShip.OnShipOnFireStatusChanged -= new StatusChanged(HandleTargetShipOnFireStatusChanged);
        }
        targetShip=target;

      

        // Cannon counts, fire and sail state are taken as a snapshot at switch time, because their
        // change events only report later transitions.
        target_leftCannonAmount=targetShip._LeftCannonsLoaded;
        target_rightCannonAmount=targetShip._RightCannonsLoaded;

        targetOnFire = targetShip._onFire;
        targetSailsDamaged = targetShip._sailsDamaged;

        // The enemy buff list is rebuilt from the new target's current flags, so no icon carries
        // over from the previous target.
        enemyBuffQueue.Clear();

        if(targetOnFire) {
            enemyBuffQueue.Add(FireBuffTex);
        }
        if(targetSailsDamaged) {
            enemyBuffQueue.Add(SlowBuffTex);
        }

        // Example: HealthPercenate 0.5 with the low-res full width of 87 gives a bar 43.5 px wide.
        TargetHpBarRect.width=targetShip.HealthPercenate*fullHpTargetRectWidth;
        targetShip.OnRightCannonsChanged+=new ValueChanged(HandlerTargetOnRightCannonsChanged);
        targetShip.OnLeftCannonsChanged+=new ValueChanged(HandlerTargetOnLeftCannonsChanged);
        targetShip.OnShipHit+=new ShipHit(HandleTargetShipOnShipHit);
        targetShip.OnSailDamageStatusChanged+=new StatusChanged(HandleTargetShipOnSailDamageStatusChanged);
        targetShip.OnShipOnFireStatusChanged +=new StatusChanged(HandleTargetShipOnFireStatusChanged);
        
        TargetShipTypeTex=SelectShipIcon(target.Type);
        TargetShipFlagTex=SelectShipFlag(target.OwningCountry);
    }

    /// <summary>
    /// Detaches every target handler before clearing targetShip. IsTargetting then becomes false
    /// and the enemy panel stops drawing.
    /// </summary>
    void UnregisterTarget() {
        if(targetShip != null) {
            targetShip.OnRightCannonsChanged-=new ValueChanged(HandlerTargetOnRightCannonsChanged);
            targetShip.OnLeftCannonsChanged-=new ValueChanged(HandlerTargetOnLeftCannonsChanged);
            targetShip.OnShipHit-=new ShipHit(HandleTargetShipOnShipHit);
            targetShip.OnSailDamageStatusChanged-=new StatusChanged(HandleTargetShipOnSailDamageStatusChanged);
            targetShip.OnShipOnFireStatusChanged-=new StatusChanged(HandleTargetShipOnFireStatusChanged);
        }
        targetShip=null;
    }

    /// <summary>
    /// The event already carries the health fraction, so the bar is resized without querying the
    /// ship.
    /// </summary>
    void HandleTargetShipOnShipHit(_Ship s,int damage,float remainingHealth,float maxHealth,float healthPercentage,ShipFaction dmgOrigin,_Ship attacker) {
        TargetHpBarRect.width = healthPercentage * fullHpTargetRectWidth;
    }

    
	/// <summary>
	/// Copies the new player ship's state into the HUD fields, then subscribes to its events. The
	/// ammo-selection highlight is placed on the button that matches the ship's current cannonball
	/// type.
	/// </summary>
	void HandleSceneManagerOnPlayerShipSet(_Ship player)
	{
		controlledShip = player;
		
        // Seeds the speed slider with full speed; RenderCombatGUI then applies the slider value
        // every frame.
        ChangeSpeed = controlledShip.GetBaseSpeed();//Initial speed of player

		
        leftCannonAmount = controlledShip._LeftCannonsLoaded;
        rightCannonAmount = controlledShip._RightCannonsLoaded;
                
        PlayerHpBarRect.width = controlledShip.HealthPercenate*fullHpPlayerRectWidth;
        playerShipOnFire = controlledShip._onFire;
        playerShipSailsDamaged = controlledShip._sailsDamaged;

        // The buff list is rebuilt from the new ship's current flags, as for the enemy queue.
        playerBuffQueue.Clear();
        if(playerShipOnFire) {
          playerBuffQueue.Add(FireBuffTex);
        }

        if(playerShipSailsDamaged) {
          playerBuffQueue.Add(SlowBuffTex);
        }

        incedinaryAmmo = controlledShip._IncedinaryAmmo;
		sailBreakerAmmo = controlledShip._SailBreakerAmmo;

      

        incedinaryAmmoReady = controlledShip.IsIncedinaryReady;
		sailBreakerAmmoReady = controlledShip.IsSailBreakerReady;

        selectedAmmoType = controlledShip.SelectedCannonball;

        // Each ammo type is drawn on a button whose field is named after a sail state: STANDARD on
        // the Full button, CHAIN on the Half button, INCEDINARY on the No button.
        if(selectedAmmoType == CannonballType.STANDARD)
        {
            ActiveSailsSelectionRect=CalculateSailSelectionRectangle(FullSailsRect);
        }
        else if (selectedAmmoType == CannonballType.CHAIN)
        {
            ActiveSailsSelectionRect=CalculateSailSelectionRectangle(HalfSailsRect);
        }
        else if (selectedAmmoType == CannonballType.INCEDINARY)
        {
            ActiveSailsSelectionRect=CalculateSailSelectionRectangle(NoSailsRect);
        }


		// The fired and reloaded events toggle the readiness flags. The sail-breaker flag decides
		// whether its button can be clicked.
		controlledShip.OnIncedinaryFired += new EmptyDelegate(HandleOnIncedinaryFired);
		controlledShip.OnIncedinaryReloaded += new EmptyDelegate(HandleOnIncedinaryReloaded);
		
		controlledShip.OnSailBreakerFired += new EmptyDelegate(HandleOnSailBreakerFired);
		controlledShip.OnSailBreakerReloaded += new EmptyDelegate(HandleOnSailBreakerReloaded);
        
        controlledShip.OnLeftCannonsChanged+=new ValueChanged(HandleControlledShipOnLeftCannonsChanged);
        controlledShip.OnRightCannonsChanged+=new ValueChanged(HandleControlledShipOnRightCannonsChanged);
		
        controlledShip.OnShipHit+=new ShipHit(HandleControlledShipOnShipHit);
        controlledShip.OnShipDestroyed+=new ShipDestroyed(HandleControlledShipOnShipDestroyed);
        controlledShip.OnSailDamageStatusChanged+=new StatusChanged(HandleControlledShipOnSailDamageStatusChanged);
        controlledShip.OnShipOnFireStatusChanged +=new StatusChanged(HandleControlledShipOnShipOnFireStatusChanged);
        

        controlledShip.OnSailBreakerAmmoValueChanged+=new AmmoValueChanged(HandleControlledShipOnSailBreakerAmmoValueChanged);
        controlledShip.OnIncedinaryAmmoValueChanged+=new AmmoValueChanged(HandleControlledShipOnIncedinaryAmmoValueChanged);

        SelectedPlayerShipTypeTex=SelectShipIcon(player.Type);
        SelectedPlayerFlagTex=SelectShipFlag(player.OwningCountry);
	}

	void HandleOnIncedinaryFired()
	{
		incedinaryAmmoReady = false;
	}

	void HandleOnIncedinaryReloaded()
	{
		incedinaryAmmoReady = true;
	}

	void HandleOnSailBreakerFired()
	{
		sailBreakerAmmoReady = false;
	}

	void HandleOnSailBreakerReloaded()
	{
		sailBreakerAmmoReady = true;
	}

    void HandleControlledShipOnShipHit(_Ship s,int damage,float remainingHealth,float maxHealth,float healthPercentage,ShipFaction dmgOrigin,_Ship attacker) {
        PlayerHpBarRect.width=healthPercentage*fullHpPlayerRectWidth;
    }

    void HandleControlledShipOnShipDestroyed(_Ship s) {
    }

    /// <summary>
    /// Removes every handler added in HandleSceneManagerOnPlayerShipSet, then clears
    /// controlledShip, which hides all player-dependent parts of the HUD.
    /// </summary>
    void HandleSceneManagerOnPlayerShipReset() {
        if(controlledShip != null) {
            controlledShip.OnLeftCannonsChanged-=new ValueChanged(HandleControlledShipOnLeftCannonsChanged);
            controlledShip.OnRightCannonsChanged-=new ValueChanged(HandleControlledShipOnRightCannonsChanged);
            controlledShip.OnShipHit-=new ShipHit(HandleControlledShipOnShipHit);
            controlledShip.OnShipDestroyed-=new ShipDestroyed(HandleControlledShipOnShipDestroyed);
            controlledShip.OnSailDamageStatusChanged-=new StatusChanged(HandleControlledShipOnSailDamageStatusChanged);
            controlledShip.OnShipOnFireStatusChanged-=new StatusChanged(HandleControlledShipOnShipOnFireStatusChanged);
            controlledShip.OnSailBreakerAmmoValueChanged-=new AmmoValueChanged(HandleControlledShipOnSailBreakerAmmoValueChanged);
            controlledShip.OnIncedinaryAmmoValueChanged-=new AmmoValueChanged(HandleControlledShipOnIncedinaryAmmoValueChanged);
            controlledShip.OnIncedinaryFired-=new EmptyDelegate(HandleOnIncedinaryFired);
			controlledShip.OnIncedinaryReloaded-=new EmptyDelegate(HandleOnIncedinaryReloaded);
			controlledShip.OnSailBreakerFired-=new EmptyDelegate(HandleOnSailBreakerFired);
			controlledShip.OnSailBreakerReloaded-=new EmptyDelegate(HandleOnSailBreakerReloaded);
        }
        controlledShip=null;
    }
	
		void Update()
		{
		   // The F key schedules the same completion callback that a finished mission schedules;
		   // the D key sets the ally-lost failure flag directly.
		   if(Input.GetKeyDown(KeyCode.F))
			{
				Invoke("FinishMissionCountdownDone",5f);
			}
			if(Input.GetKeyDown(KeyCode.D))
			{
            isObjectiveAllyDestroyed=true;
			}

        if(showObjectiveInfo) {
            CurrentTime-=Time.deltaTime;

            // The message rises 75 px per second, so over its 3.5 s life it moves up 262.5 px
            // before snapping back.
            ObjectiveInfoRect.y-=75*Time.deltaTime;
            

            if(CurrentTime <= 0) {
                CurrentTime=3.5f;
                showObjectiveInfo=false;
                ObjectiveInfoRect.y=ObjectiveInfoRectY;
            }
        }
       
		}
		
	/// <summary>
	/// OnGUI can run several times per frame (layout and repaint passes), so anything here that
	/// must happen once is guarded by a flag.
	/// </summary>
	void OnGUI() {

        if(iPhoneSettings.generation!=iPhoneGeneration.iPhone3GS && iPhoneSettings.generation!=iPhoneGeneration.iPodTouch3Gen && unityPreview!=UnityPreview.LowRes) {
            // Maps 1024x768 virtual units to the real screen. For example, on 2048x1536 the scale
            // is (2, 2), so a rect at x=40 draws at pixel 80.
            GUI.matrix=Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(Screen.width/1024.0f,Screen.height/768.0f,1));
            GUI.skin=Skin;
        }
        else {
            GUI.skin=Skin480x320;
        }
			if(showGameGUI == true)
			{
        
			if(!unloadResourcesUnused)
			{
				Resources.UnloadUnusedAssets();
				unloadResourcesUnused=true;
			}
					
				// Pausing switches to the overview; the end-of-mission dialogs are only checked
				// while the combat HUD is showing.
				if (overviewMode)
				{
						RenderOverviewGUI();
				}
				else
				{
						RenderCombatGUI();

                        // The failure sequence: on the first pass, refresh the ad, show the banner
                        // after 3 s, start a 3 s Timer, and put the camera in mission-end mode.
                        // The dialog is drawn only after the Timer sets showMenuItem.
                        if(isPlayerDestroyed)
                        {
							if(!endMissionInvoked)
							{
								endMissionInvoked=true;
								AdMobAndroid.refreshAd();
								Invoke("ShowAdds",3f);
								failureDialogTimer = gameObject.AddComponent<Timer>();
								failureDialogTimer.OnTimerDone+=new EmptyDelegate(HandleOnTimerDone);
								failureDialogTimer.Activate(3f);
						        if(SceneManager.SceneCamera != null) {
						            SceneManager.SceneCamera.MissionEndMode=true;
						        }
							}

                            if(showMenuItem)
                                RenderFailMissionWindow();
                        }else if(isObjectiveAllyDestroyed)
						{
							if(!endMissionInvoked)
							{
								endMissionInvoked=true;
								AdMobAndroid.refreshAd();
								Invoke("ShowAdds",3f);
								failureDialogTimer = gameObject.AddComponent<Timer>();
								failureDialogTimer.OnTimerDone+=new EmptyDelegate(HandleOnTimerDone);
								failureDialogTimer.Activate(3f);
						        if(SceneManager.SceneCamera != null) {
						            SceneManager.SceneCamera.MissionEndMode=true;
						        }
							}

							if(showMenuItem)
								RenderFailMissionObjectiveAlly();
						}
                        else if(isCompleted) {
                            RenderCompletionGUI();
                        }
						else if(showSurrenderWindows==true)
						{
							RenderSurrenderWindow();
						}
				}
			}
	}

	void ShowAdds()
	{
	    // Shows the ad banner; the dialog buttons hide it again before loading a level.
	    AdMobAndroid.hideBanner(false);

	}

	/// <summary>
	/// Runs once when the failure timer ends. It reveals the dialog, then detaches the handler and
	/// destroys the Timer component added in OnGUI.
	/// </summary>
	public void HandleOnTimerDone ()
	{
		showMenuItem=true;
		failureDialogTimer.OnTimerDone-=new EmptyDelegate(HandleOnTimerDone);
		DestroyObject(failureDialogTimer);
	
	}

    /// <summary>
    /// While this dialog is up, every ship's MovementSpeed is set to 0 on each GUI pass. OK reloads
    /// build level 3 and Cancel loads level 0; both clear the scene and the objective progress
    /// first.
    /// </summary>
    void RenderFailMissionObjectiveAlly() {
        foreach(_Ship s in SceneManager.ShipsOnScene) {
            s.GetComponent<_Ship>().MovementSpeed = 0;

        }
        WindowDialogTitle="Mission Faild";
        WindowDialogDescription="You lost too many allied ships. Would you like to try again?";

        GUI.DrawTexture(promtBackgroundRect,promtBackgroundText);
        GUI.DrawTexture(dialogWindowRect,dialogWindowText);

        GUI.Label(titleTextRect,WindowDialogTitle,StyleBufforTitle);
        GUI.Label(descriptionTextRect,WindowDialogDescription,StyleBufforDescription);

        if(GUI.Button(buttonOKRect,buttonOKText,Style)) {
            SceneManager.Clear();
            ResetMissionObjective();
			AdMobAndroid.hideBanner(true);
			Application.LoadLevel(3);
        }

        if(GUI.Button(buttonCancelRect,buttonCancelText,Style)) {
            SceneManager.Clear();
        	ResetMissionObjective();
			AdMobAndroid.hideBanner(true);
            Application.LoadLevel(0);
        }
    }

    void RenderFailMissionWindow() {
        foreach(_Ship s in SceneManager.ShipsOnScene) {
            s.GetComponent<_Ship>().MovementSpeed = 0;

        }
		WindowDialogTitle="Mission Faild";
        WindowDialogDescription="Your ship has been sunk. Would you like to try again?";

        GUI.DrawTexture(promtBackgroundRect,promtBackgroundText);
        GUI.DrawTexture(dialogWindowRect,dialogWindowText);

        GUI.Label(titleTextRect,WindowDialogTitle,StyleBufforTitle);
        GUI.Label(descriptionTextRect,WindowDialogDescription,StyleBufforDescription);

        if(GUI.Button(buttonOKRect,buttonOKText,Style)) {
            SceneManager.Clear();
            ResetMissionObjective();
			AdMobAndroid.hideBanner(true);
			Application.LoadLevel(3);
        }

        if(GUI.Button(buttonCancelRect,buttonCancelText,Style)) {
            ResetMissionObjective();
            SceneManager.Clear();
			AdMobAndroid.hideBanner(true);
            Application.LoadLevel(0);
        }

    }

    /// <summary>
    /// Zeroes the progress counters of every objective in the active mission, so a retry or a later
    /// attempt starts from zero.
    /// </summary>
    void ResetMissionObjective() {
        foreach(Objectives o in GlobalClass.GameDataAccess.Missions[GlobalClass.GameDataAccess.ActiveMissionID].Objectives) {
            o.isCompleted=false;
            o.CurrentlyDestroyedObjects=0;
            o.ItemsCollected=0;
            o.EscortFinish=0;
        }
    }

    /// <summary>
    /// Runs for a single pass only: it stops every ship, shows the banner, then sets showGameGUI to
    /// false so OnGUI draws nothing afterwards. The "Win Effect" child of the scene camera takes
    /// over the display.
    /// </summary>
    void RenderCompletionGUI() {

        foreach(_Ship s in SceneManager.ShipsOnScene) {
            s.GetComponent<_Ship>().MovementSpeed = 0;

        }
		AdMobAndroid.hideBanner(false);

        showGameGUI=false;

        // The scene camera must have a child named "Win Effect"; it is activated and then sent the
        // ShowBoxMessage message.
        SceneManager.SceneCamera.transform.FindChild("Win Effect").gameObject.SetActiveRecursively(true);
        SceneManager.SceneCamera.transform.FindChild("Win Effect").SendMessage("ShowBoxMessage");
			}

	void RenderSurrenderWindow()
	{

        // Time stops while the dialog is open. Only the Cancel button restores timeScale to 1; OK
        // leaves it at 0 and loads the mission map.
        Time.timeScale=0;//world effect

		WindowDialogTitle="Exit mission?";
		
		WindowDialogDescription="Do you really want abandon your mission ?";
		
	    
        GUI.DrawTexture(promtBackgroundRect,promtBackgroundText);
		GUI.Label(accDescriptionRect,"Accelerometer multiplier",StyleBufforDescription);

		// The slider keeps the multiplier between 1 and 30 and is written back to the
		// Accelerometer on every GUI pass, not only when it changes.
		accMultiplier=GUI.HorizontalSlider(accMultiplierRect,accMultiplier,1f,30f);

		GameObject.Find("Scene Manager").GetComponent<Accelerometer>().AccelerationMultiplier=accMultiplier;


  
		// The low-res dialog uses its own fixed rectangles, smaller than the shared dialog
		// rectangles set in Start.
		if(unityPreview==UnityPreview.LowRes)
		{
			GUI.DrawTexture(new Rect(100,80,300,200),dialogWindowText);
			
			GUI.Label(new Rect (160,145,180,50),WindowDialogTitle,StyleBufforTitle);
			GUI.Label(new Rect (122,179,250,256),WindowDialogDescription,StyleBufforDescription);
			

			if(GUI.Button(new Rect(150,199,93,93),buttonOKText,Style)) 
			{

				SceneManager.Clear();
				ResetMissionObjective();
				Application.LoadLevel("Mission Map");
				
			}
			
			if(GUI.Button(new Rect(249,199,93,93),buttonCancelText,Style))
			{
				//world effect
				Time.timeScale=1f;
				showSurrenderWindows=false;
				
			}
		}
		else
		{
        GUI.DrawTexture(dialogWindowRect,dialogWindowText);
			GUI.Label(titleTextRect,WindowDialogTitle,StyleBufforTitle);
			GUI.Label(descriptionTextRect,WindowDialogDescription,StyleBufforDescription);
		

        if(GUI.Button(buttonOKRect,buttonOKText,Style)) 
		{

            SceneManager.Clear();
            ResetMissionObjective();
            Application.LoadLevel("Mission Map");
			
        }
        
        if(GUI.Button(buttonCancelRect,buttonCancelText,Style))
		{
            //world effect
            Time.timeScale=1f;
            showSurrenderWindows=false;
			
        }
		}
	}

    /// <summary>
    /// Draws the combat HUD: the speed slider, objective text, player and target panels, buff
    /// icons, the escort list, and the pause, surrender, fire and ammo buttons. Button presses act
    /// on controlledShip directly.
    /// </summary>
    void RenderCombatGUI() {

        // Both if statements have no braces, so the else binds to the inner if. The whole slider
        // block, high-res and low-res, runs only when a player ship exists.
        if(IsControlling)
        if(iPhoneSettings.generation!=iPhoneGeneration.iPhone3GS && iPhoneSettings.generation!=iPhoneGeneration.iPodTouch3Gen && unityPreview!=UnityPreview.LowRes) {
            //Controls currents speed    

			float speedBothSails = controlledShip.GetBaseSpeed();
            // The slider's top value is the base speed and its bottom value is 0, so dragging up
            // goes faster.
            ChangeSpeed=GUI.VerticalSlider(new Rect(0,250,64,256),ChangeSpeed,speedBothSails,0f);
            controlledShip.SetSpeed(ChangeSpeed);
        }
        else {
            //IPhone 3GS
			
			float speedBothSails = controlledShip.GetBaseSpeed();
            ChangeSpeed=GUI.VerticalSlider(new Rect(0,75,50,128),ChangeSpeed,speedBothSails,0);
            controlledShip.SetSpeed(ChangeSpeed);
        }
        
        // The objective message uses the style that matches the layout; the low-res style is
        // unscaled.
        if(unityPreview==UnityPreview.HighRes) {
        
        if(showObjectiveInfo)
            GUI.Label(ObjectiveInfoRect,objectiveTextInfo,Style);
        }
        if(unityPreview==UnityPreview.LowRes) {
        
        if(showObjectiveInfo)
            GUI.Label(ObjectiveInfoRect,objectiveTextInfo,Style480x320);
        }
        if(IsControlling) {
            
            GUI.DrawTexture(staticGUIRect,staticGUIText);
            GUI.DrawTexture(PlayerHpBarRect,PlayerHpBarTex);    
            GUI.DrawTexture(SelectedPlayerShipTypeRect,SelectedPlayerShipTypeTex);
            GUI.Label(LeftCannonsAmountTextRect,leftCannonAmount.ToString(),Style);
            GUI.Label(RightCannonsAmountTextRect,rightCannonAmount.ToString(),Style);

            if(unityPreview==UnityPreview.HighRes) {
                // The buff rect is recreated every pass. The first buff is drawn at x=450 and each
                // later one at x=510, so with both fire and slow active they sit side by side.
                playerBuffRect=new Rect(450,540,64,64);

                int i=0;
                if(playerBuffQueue!=null) {
                    foreach(var tex in playerBuffQueue) {
                        if(i==0) {
                            GUI.DrawTexture(playerBuffRect,tex);
                        }
                        else {
                            playerBuffRect.x=510;
                            GUI.DrawTexture(playerBuffRect,tex);
                        }
                        i++;
                    }
                }
            }

            if(unityPreview==UnityPreview.LowRes) {
                playerBuffRect=new Rect(200,225,25,25);
                int i=0;
                if(playerBuffQueue!=null) {
                    foreach(var tex in playerBuffQueue) {
                        if(i==0) {
                            GUI.DrawTexture(playerBuffRect,tex);
                        }
                        else {
                            playerBuffRect.x=250;
                            GUI.DrawTexture(playerBuffRect,tex);
                        }
                        i++;
                    }
                }
            }


			// The column is restarted at a fixed y every pass, and each ship moves it down a step:
			// 80 units in high-res, 43 px in low-res.
			if(AllyEscortedShips!=null && AllyEscortedShips.Count > 0)
			{         if(unityPreview==UnityPreview.HighRes) {
                AllyEscortedShipsRect.y=180;
                AllyEscortedShipsHealthRect.y=252;
				}
				if(unityPreview==UnityPreview.LowRes) {
                AllyEscortedShipsRect.y=65;
                AllyEscortedShipsHealthRect.y=104;
				}

				// The loop iterates over an array copy, so removing a sunk ship from the list does
				// not break enumeration. A ship removed in this pass is still drawn this once.
				foreach(_Ship s in AllyEscortedShips.ToArray())
				{
					if(s.Durability<=0)
					{
						AllyEscortedShips.Remove(s);
					}

					if(unityPreview==UnityPreview.HighRes) {
						GUI.DrawTexture(AllyEscortedShipsRect,PinkiTex);
						// Example: HealthPercenate 0.5 gives a 25-unit bar, half of the 50-unit
						// full width.
						AllyEscortedShipsHealthRect.width=s.HealthPercenate*50;
						GUI.DrawTexture(AllyEscortedShipsHealthRect,PlayerHpBarTex);
						AllyEscortedShipsRect.y+=80;
						AllyEscortedShipsHealthRect.y+=80;
					}
					
					if(unityPreview==UnityPreview.LowRes) {
						GUI.DrawTexture(AllyEscortedShipsRect,PinkiTex);
						AllyEscortedShipsHealthRect.width=s.HealthPercenate*30;
						GUI.DrawTexture(AllyEscortedShipsHealthRect,PlayerHpBarTex);
						AllyEscortedShipsRect.y+=43;
						AllyEscortedShipsHealthRect.y+=43;
					}
				}
			}
        }
    
        if(IsControlling) {
            GUI.DrawTexture(SelectedPlayerFlagRect,SelectedPlayerFlagTex);
        }
    
        // The target panel is drawn only while the radar has a target. Its health bar width was
        // set when the target was registered and on each hit.
        if(IsTargetting) {
            //BOTTOM BORDER	
            GUI.DrawTexture(staticGUIEnemyRect,staticGUIEnemyText);
            GUI.DrawTexture(TargetShipTypeRect,TargetShipTypeTex);
            GUI.DrawTexture(TargetHpBarRect,TargetHpBarTex);
            GUI.DrawTexture(TargetShipFlagRect,TargetShipFlagTex);
        
            GUI.Label(Target_LeftCannonsAmountTextRect,target_leftCannonAmount.ToString(),Style);
            GUI.Label(Target_RightCannonsAmountTextRect,target_rightCannonAmount.ToString(),Style);
            GUI.Label(Target_LeftCannonsAmountTextRect,target_leftCannonAmount.ToString(),Style);
            GUI.Label(Target_RightCannonsAmountTextRect,target_rightCannonAmount.ToString(),Style);

            if(unityPreview==UnityPreview.HighRes) {
                targetBuffRect=new Rect(450,140,64,64);
                int i=0;
                foreach(var tex in enemyBuffQueue) {
                    if(i==0) {
                        GUI.DrawTexture(targetBuffRect,tex);
                    }
                    else {
                        targetBuffRect.x=510;
                        GUI.DrawTexture(targetBuffRect,tex);
                    }
                    i++;
                }
            }

            if(unityPreview==UnityPreview.LowRes) {
                targetBuffRect=new Rect(210,65,25,25);

                int i=0;
                foreach(var tex in enemyBuffQueue) {
                    if(i==0) {
                        GUI.DrawTexture(targetBuffRect,tex);
                    }
                    else {
                        targetBuffRect.x=250;
                        GUI.DrawTexture(targetBuffRect,tex);
                    }
                    i++;
                }
            }
        }

        

        
		// Toggles GlobalClass.isPause and the time scale together, then raises the matching event.
		// OnPauseOn switches to the overview, so the next pass draws RenderOverviewGUI.
		if(GUI.Button(pauseRec,pauseTex,Style))
		{
			bool isPauseOn = GlobalClass.isPause;
			
			if(isPauseOn ==true)
			{
			    GlobalClass.isPause=false;
                Time.timeScale=1;//world effect
                if(OnPauseOff != null) {
                    OnPauseOff();
                }
			   
			}
			else if(isPauseOn ==false)
			{
			    GlobalClass.isPause=true;
                Time.timeScale=0;//world effect
                if(OnPauseOn != null) {
                    OnPauseOn();
                }
			}
		} 

		// Only opens the dialog; OnGUI draws it on later passes while no other end state applies.
		if(GUI.Button(SurrenderRect,SurrenderText,Style))
		{
			if(showSurrenderWindows==false)
				showSurrenderWindows=true;
		}

		// GUI.Button is evaluated first, so the fire buttons are still drawn while paused, but a
		// press is ignored. Once the mission is complete, they are not drawn at all.
		if(!isCompleted)
		if(GUI.Button(LeftButtonRect,LeftFireButtonTex,Style) && GlobalClass.isPause == false)
		{
            if(IsControlling)
                controlledShip.FireLeft();
		} 

		if(!isCompleted)
		if(GUI.Button(RightButtonRect,RightFireButtonTex,Style) && GlobalClass.isPause == false)
		{
            if(IsControlling)
                controlledShip.FireRight();
		} 
		
		// The button is always drawn, but it acts only with incendiary ammo left and while
		// unpaused. Its image is swapped to On before controlledShip's own ammo count is checked.
		if(GUI.Button(NoSailsRect,NoSailsTex,Style) && incedinaryAmmo>0 && GlobalClass.isPause == false)
		{
			NoSailsTex = NoSailsOnTex;
			HalfSailsTex = HalfSailsBufforTex;
			FullSailsTex = FullSailsBufforTex;
            
            
            if(IsControlling && controlledShip._IncedinaryAmmo>0) {
                selectedAmmoType = CannonballType.INCEDINARY;
                controlledShip.SelectedCannonball=CannonballType.INCEDINARY;
                ActiveSailsSelectionRect=CalculateSailSelectionRectangle(NoSailsRect);
            }
		}

		// While sail-breaker ammo is reloading, the button is drawn as a plain texture, so it
		// cannot be clicked.
		if(sailBreakerAmmoReady == true)
		{
			if(GUI.Button(HalfSailsRect,HalfSailsTex,Style) && sailBreakerAmmo>0 && GlobalClass.isPause == false)
			{
				NoSailsTex = NoSailsBufforTex;
				HalfSailsTex = HalfSailsOnTex;
				FullSailsTex = FullSailsBufforTex;

                if(IsControlling && controlledShip._SailBreakerAmmo>0) {
                    selectedAmmoType = CannonballType.CHAIN;
                    controlledShip.SelectedCannonball=CannonballType.CHAIN;
                    ActiveSailsSelectionRect=CalculateSailSelectionRectangle(HalfSailsRect);
                }
			}
		}
		else
		{
			GUI.DrawTexture(HalfSailsRect,HalfSailsTex);
		}

		// Standard ammo needs no count check; selecting it restores the off images on the other
		// two buttons.
		if(GUI.Button(FullSailsRect,FullSailsTex,Style) && GlobalClass.isPause == false)
		{
			NoSailsTex = NoSailsBufforTex;
			HalfSailsTex = HalfSailsBufforTex;
			FullSailsTex = FullSailsOnTex;
            
            if(IsControlling) {
                selectedAmmoType = CannonballType.STANDARD;
                controlledShip.SelectedCannonball=CannonballType.STANDARD;
                ActiveSailsSelectionRect=CalculateSailSelectionRectangle(FullSailsRect);
            }
			
		}


        if(IsControlling) { 
		GUI.Label(SailBreakerAmmoRect,sailBreakerAmmo.ToString(),Style);
		GUI.Label(IncedinaryAmmoRect,incedinaryAmmo.ToString(),Style);
        }
    }

    /// <summary>
    /// For each ship: project it to GUI space; if it is off screen, clamp it to the edge and draw a
    /// rotated arrow; draw a faction glow and a clickable icon. The selected ship's panel is drawn
    /// after the loop.
    /// </summary>
    void RenderOverviewGUI() {
        /* Rysowanie wszystkich statkow w grze */
        foreach(_Ship s in SceneManager.ShipsOnScene) {
            
            //domyślna wartość wskazuje, że statek jest na ekranie
            ArrowDirection direction=ArrowDirection.NONE;
            
            //jakaś pozycja wirtualna statku - > przeliczamy na współrzędne ekranu 
            Vector3 screenPoint=SceneManager.SceneCamera.camera.WorldToScreenPoint(s.myTransform.position);
            // WorldToScreenPoint measures y from the bottom, while GUI y grows downward, so y is
            // flipped. For example, y=100 on a 768-high screen becomes 668.
            screenPoint.y=Screen.height-screenPoint.y;
            
            Vector3 guiScreenPoint=Vector3.zero;
            Vector2 guiOverviewArrow=Vector2.zero;
            //sprawdzamy czy statek jest na ekranie
            direction=FindOverflowArrowRotation(screenPoint);

            //jeżeli statek nie jest na ekranie
            if(direction!=ArrowDirection.NONE) {
                // The arrow is kept 27 px inside each edge (40 px at the bottom), and the icon
                // below is kept 47 px inside (60 px at the bottom), so the icon sits further in
                // than its arrow.
                guiScreenPoint.x=Mathf.Clamp(screenPoint.x,27,Screen.width-27);
                guiScreenPoint.y=Mathf.Clamp(screenPoint.y,27,Screen.height-40);
                guiScreenPoint.z=screenPoint.z;
                
                // ScreenToGUIPoint applies the inverse of the current GUI.matrix, so in high-res
                // the pixel position becomes 1024x768 virtual units.
                guiOverviewArrow=GUIUtility.ScreenToGUIPoint(new Vector2(guiScreenPoint.x,guiScreenPoint.y));
                //-------
                screenPoint.x=Mathf.Clamp(screenPoint.x,47,Screen.width-47);
                screenPoint.y=Mathf.Clamp(screenPoint.y,47,Screen.height-60);
            }

            Vector2 guiPos=GUIUtility.ScreenToGUIPoint(new Vector2(screenPoint.x,screenPoint.y));
            Rect buttonRec;

            if(unityPreview == UnityPreview.HighRes) {
                // The icon button is centred on the ship: 64 units wide in high-res, 32 px in
                // low-res.
                buttonRec=new Rect(guiPos.x-32,guiPos.y-32,64,64);
            }
            else {
                buttonRec=new Rect(guiPos.x-16,guiPos.y-16,32,32);
            }
            Texture2D icon=null;
            
            // When the selected ship has AI, its escort shows the guard icon and its attack target
            // shows the fight icon; every other ship shows its type icon.
            if(selectedShip != null && selectedShip.ai != null) {
                //eskortuje?

                if(s == selectedShip.ai.escort) {
                    icon=SelectedIconGuardTex;
                }
                else if(selectedShip.ai.aggro_target!=null && selectedShip.ai.aggro_target.Target!=null && selectedShip.ai.aggro_target.Target==s) {
                    icon=SelectedIconFightTex;
                }
                else {
                    icon=SelectShipIcon(s.Type);
                }
            }
            else {
                icon=SelectShipIcon(s.Type);

            }

            // The selected ship, its escort and its attack target each get the same glow, twice
            // the glow size across, centred on the ship.
            if(selectedShip!=null) {
            if(s==selectedShip) {
                GUI.DrawTexture(new Rect(guiPos.x-SelectedShipGlowSize.x,guiPos.y-SelectedShipGlowSize.y,SelectedShipGlowSize.x*2,SelectedShipGlowSize.y*2),SelectedShipGlowTex);
            }

            if(selectedShip.ai!=null) {

                if(s==selectedShip.ai.escort) {
                    GUI.DrawTexture(new Rect(guiPos.x-SelectedShipGlowSize.x,guiPos.y-SelectedShipGlowSize.y,SelectedShipGlowSize.x*2,SelectedShipGlowSize.y*2),SelectedShipGlowTex);
                }

                if(selectedShip.ai.aggro_target!=null && s==selectedShip.ai.aggro_target.Target) {
                    GUI.DrawTexture(new Rect(guiPos.x-SelectedShipGlowSize.x,guiPos.y-SelectedShipGlowSize.y,SelectedShipGlowSize.x*2,SelectedShipGlowSize.y*2),SelectedShipGlowTex);
                }
            }
            }
            //przyjaciel?

            if(s.Faction == ShipFaction.PLAYER ||s.Faction == ShipFaction.ALLY) {
                //Overflow
                if(direction!=ArrowDirection.NONE) {
                    Vector2 guiScreen=new Vector2(guiScreenPoint.x,guiScreenPoint.y);
                    // RotateAroundPivot changes GUI.matrix, so the matrix is saved and restored;
                    // otherwise the following icons would be drawn rotated.
                    Matrix4x4 tMatrix=GUI.matrix;
                    GUIUtility.RotateAroundPivot((int)direction,guiScreen);

                    if(unityPreview==UnityPreview.HighRes) {
                        GUI.DrawTexture(new Rect(guiOverviewArrow.x-48,guiOverviewArrow.y-48,96,96),OverviewArrowTexture);
                    }
                    else {
                        GUI.DrawTexture(new Rect(guiOverviewArrow.x-24,guiOverviewArrow.y-24,48,48),OverviewArrowTexture);
                    }

                    GUI.matrix=tMatrix;
                }
                
                GUI.DrawTexture(new Rect(guiPos.x-FriendlyGlowIconSize.x/2,guiPos.y-FriendlyGlowIconSize.y/2,FriendlyGlowIconSize.x,FriendlyGlowIconSize.y),FriendlyGlowTex);
            }
            else { //wróg?
                //Overflow
                if(direction!=ArrowDirection.NONE) {
                    Vector2 guiScreen=new Vector2(guiScreenPoint.x,guiScreenPoint.y);
                    Matrix4x4 tMatrix=GUI.matrix;
                    GUIUtility.RotateAroundPivot((int)direction,guiScreen);


                    if(unityPreview==UnityPreview.HighRes) {
                        GUI.DrawTexture(new Rect(guiOverviewArrow.x-48,guiOverviewArrow.y-48,96,96),OverviewArrowTexture);
                    }
                    else {
                        GUI.DrawTexture(new Rect(guiOverviewArrow.x-24,guiOverviewArrow.y-24,48,48),OverviewArrowTexture);
                    }


                    GUI.matrix=tMatrix;
                }
                
                GUI.DrawTexture(new Rect(guiPos.x-EnemyGlowIconSize.x/2,guiPos.y-EnemyGlowIconSize.y/2,EnemyGlowIconSize.x,EnemyGlowIconSize.y),EnemyGlowTex);
            }

            // Clicking the selected ship deselects it. With nothing selected, the click selects.
            // With an enemy or the player ship selected, the click switches selection. With an
            // ally selected, the click orders it instead: a friendly ship becomes its escort and
            // an enemy becomes its target, and the ally stays selected.
            if(GUI.Button(buttonRec,icon,Style)) {
                if(selectedShip==s) {
                    selectedShip=null;
                }
                else {
                    if(selectedShip==null) {
                        selectedShip=s;
                    }
                    else {
                        if(selectedShip.Faction == ShipFaction.ENEMY || selectedShip.Faction == ShipFaction.PLAYER) {
                            selectedShip=s;
                        }
                        else if(selectedShip.Faction == ShipFaction.ALLY) {
                            if(s.Faction == ShipFaction.ALLY || s.Faction == ShipFaction.PLAYER) {
                                selectedShip.ai.RegisterEscort(s);
                            }
                            else if(s.Faction == ShipFaction.ENEMY) {
                                selectedShip.ai.RegisterTarget(s,true);
                            }
                        }
                    }
                }
            }

            // Same toggle as the combat HUD. Unpausing raises OnPauseOff, which leaves the
            // overview and clears the selection.
            if(GUI.Button(pauseRec,pauseTex,Style)) {
                bool isPauseOn=GlobalClass.isPause;

                if(isPauseOn==true) {
                    GlobalClass.isPause=false;
                    Time.timeScale=1; //world effect
                    if(OnPauseOff!=null) {
                        OnPauseOff();
                    }
                }
                else if(isPauseOn==false) {
                    GlobalClass.isPause=true;
                    Time.timeScale=0;//world effect
                    if(OnPauseOn!=null) {
                        OnPauseOn();
                    }
                }
            }
        }


        //GUI for selected/active ship


        if(selectedShip != null) {
          
            // The left box shows the selected ship's type, health and flag. The right box appears
            // only when a counterpart ship is found.
            GUI.DrawTexture(StrategyLeftBoxRect,StrategyLeftBoxText);

            GUI.DrawTexture(SelectedShip_IconRect,SelectShipIcon(selectedShip.Type));
            SelectedShip_HpBarRect.width=BaseHPBarWidth*selectedShip.HealthPercenate;
            GUI.DrawTexture(SelectedShip_HpBarRect,PlayerHpBarTex);
            GUI.DrawTexture(SelectedShip_FlagRect,SelectShipFlag(selectedShip.OwningCountry));

            _Ship counterpartShip=null;
            
            // For an AI ship, the attack target takes priority over the escort. The player ship
            // has no AI, so its counterpart is the current radar target.
            if(selectedShip.ai != null) {
                
                if(selectedShip.ai.aggro_target!=null) {

                    counterpartShip=selectedShip.ai.aggro_target.Target;
                    GUI.DrawTexture(StrategyFightIconRect,StrategyFightIconText);
                }
                else {
                    if(selectedShip.ai.escort!=null) {
                        counterpartShip=selectedShip.ai.escort;
                        GUI.DrawTexture(SelectedIconGuardRect,SelectedIconGuardTex);
                    }
                }
            }
            else if (selectedShip.Faction == ShipFaction.PLAYER) {
                counterpartShip=targetShip;
            }

            if(counterpartShip!=null) {

                GUI.DrawTexture(StrategyRightBoxRect,StrategyRightBoxText);

                
                GUI.DrawTexture(SelectedShip_TargetIconRect,SelectShipIcon(counterpartShip.Type));

                SelectedShip_TargetHpBarRect.width=BaseHPBarWidth*counterpartShip.HealthPercenate;
                GUI.DrawTexture(SelectedShip_TargetHpBarRect,PlayerHpBarTex);
                GUI.DrawTexture(SelectedShip_TargetFlagRect,SelectShipFlag(counterpartShip.OwningCountry));
                
            }
            }
    }



	/// <summary>
	/// Finds the overflow arrow rotation.
	/// </summary>
	/// <returns>The overflow arrow rotation.</returns>
	/// <param name="screenPosition">Screen position.</param>
	ArrowDirection FindOverflowArrowRotation(Vector3 screenPosition) {
	    // Classifies a position given in GUI-style screen coordinates (y down). For example, (-10,
	    // 500) on a 1024x768 screen is LEFT (180), and (1100, -5) is UP_RIGHT (315). A point
	    // inside the screen returns NONE.
	    if(screenPosition.y<0) {
        
	        if(screenPosition.x<0)
	            return ArrowDirection.UP_LEFT;
            else if(screenPosition.x>Screen.width)
	            return ArrowDirection.UP_RIGHT;
	        else
	            return ArrowDirection.UP;
	    }
	    else if(screenPosition.y>Screen.height) {
	        if(screenPosition.x<0)
	            return ArrowDirection.DOWN_LEFT;
	        else if(screenPosition.x>Screen.width)
	            return ArrowDirection.DOWN_RIGHT;
	        else
	            return ArrowDirection.DOWN;
	    }
	    else {
	        if(screenPosition.x<0)
	            return ArrowDirection.LEFT;
	        else if(screenPosition.x>Screen.width)
	            return ArrowDirection.RIGHT;
	    }
	    return ArrowDirection.NONE;
	}

    /// <summary>
    /// Places the highlight at the button's corner plus the offsets. For example, the low-res
    /// FullSailsRect (7,250) gives (10,226) with size 128x200.
    /// </summary>
    Rect CalculateSailSelectionRectangle(Rect selectedSails) {
        return new Rect(selectedSails.x+ActiveSailSection_OffsetX,selectedSails.y+ActiveSailSelection_OffsetY,ActiveSailSelection_Width,ActiveSailSelection_Height);
    }

	#region Shows Ship's type icon
	
	/// <summary>
	/// Returns null for any type not listed, so the caller draws with a null texture.
	/// </summary>
	Texture2D SelectShipIcon(ShipType shipType)
	{
		switch(shipType)
		{
			case(ShipType.Pinki):
				return PinkiTex;
			case(ShipType.Holk):
				return HolkTex;
			case(ShipType.Galeon):
				return GalleonTex;
			case(ShipType.Fregata):
				return FrigateTex;
			case(ShipType.ShipOfTheLine):
				return ShipOfTheLineTex;
			default:
				return null;
		}
	}
	#endregion
	
	#region Shows Ship's faction flag

	/// <summary>
	/// Returns null for a country without a flag texture.
	/// </summary>
	Texture2D SelectShipFlag(Country c)
	{
		switch(c)
		{
			case(Country.England):
				return EnglandTex;
			case(Country.Pirate):
				return PirateTex;
			case(Country.Spain):
				return SpainTex;
			default:
				return null;
		}
	}
	
	#endregion	



    void HandleControlledShipOnRightCannonsChanged(float val) {
        rightCannonAmount=val;
    }

    void HandleControlledShipOnLeftCannonsChanged(float val) {
        leftCannonAmount=val;
    }

    void HandlerTargetOnRightCannonsChanged(float val) {
        target_rightCannonAmount=val;
    }

    void HandlerTargetOnLeftCannonsChanged(float val) {
        target_leftCannonAmount=val;
    }

    /// <summary>
    /// Each true status appends the icon, and each false status removes its first occurrence. The
    /// list order is therefore the order in which the statuses started.
    /// </summary>
    void HandleControlledShipOnShipOnFireStatusChanged(bool status) {
        if(status) {
            playerBuffQueue.Add(FireBuffTex);
            playerShipOnFire=true;
        }
        else {
            playerBuffQueue.Remove(FireBuffTex);
            playerShipOnFire=false;
        }
    }

    void HandleControlledShipOnSailDamageStatusChanged(bool status) {
        if(status) {
            playerBuffQueue.Add(SlowBuffTex);
            playerShipSailsDamaged=true;
        }
        else {
            playerBuffQueue.Remove(SlowBuffTex);
            playerShipSailsDamaged=false;
        }
    }

    void HandleTargetShipOnSailDamageStatusChanged(bool status) {
        if(status) {
            enemyBuffQueue.Add(SlowBuffTex);
            targetSailsDamaged=true;
        }
        else {
            enemyBuffQueue.Remove(SlowBuffTex);
            targetSailsDamaged=false;
        }
    }

    void HandleTargetShipOnFireStatusChanged(bool status) {
        if(status) {
            enemyBuffQueue.Add(FireBuffTex);
            targetOnFire=true;
        }
        else {
            enemyBuffQueue.Remove(FireBuffTex);
            targetOnFire=false;
        }

    }


    #region Event handling

    /// <summary>
    /// Entering pause opens the overview with no ship selected, so stale orders cannot be issued
    /// from a previous pause.
    /// </summary>
    void HandleOnPauseOn() {
        
        overviewMode=true;
        selectedShip=null;
        selectedTargetShip=null;
        
    }

    void HandleOnPauseOff() {

        overviewMode=false;
        selectedShip=null;
        selectedTargetShip=null;
    }

    /// <summary>
    /// When the last incendiary shot is used while it is selected, the selection falls back to
    /// standard. The ship then keeps firing, and the buttons show standard as chosen again.
    /// </summary>
    void HandleControlledShipOnIncedinaryAmmoValueChanged(int val) {
        incedinaryAmmo=val;

        // When the last incendiary shot is used, selection falls back to standard so the ship is
        // never left with an empty ammo type, and the buttons show standard as chosen again.
        if(val==0 && selectedAmmoType==CannonballType.INCEDINARY) {
            NoSailsTex = NoSailsBufforTex;
            FullSailsTex = FullSailsOnTex;
            controlledShip.SelectedCannonball=CannonballType.STANDARD;
            selectedAmmoType=CannonballType.STANDARD;
            ActiveSailsSelectionRect=CalculateSailSelectionRectangle(FullSailsRect);
        }
    }

    void HandleControlledShipOnSailBreakerAmmoValueChanged(int val) {
        sailBreakerAmmo=val;
        // Same fallback for chain shot: an empty sail-breaker count while CHAIN is selected
        // restores standard ammo and its highlight.
        if(val==0 && selectedAmmoType==CannonballType.CHAIN) {
            HalfSailsTex = HalfSailsBufforTex;
            FullSailsTex = FullSailsOnTex;
            controlledShip.SelectedCannonball=CannonballType.STANDARD;
            selectedAmmoType=CannonballType.STANDARD;
            ActiveSailsSelectionRect=CalculateSailSelectionRectangle(FullSailsRect);
        }
    }

    /// <summary>
    /// Schedules completion 5 seconds later through Invoke. Until isCompleted is set, a failure
    /// flag raised in the meantime still takes precedence in OnGUI.
    /// </summary>
    void HandleSceneManagerOnMissionCompleted() {

        AdMobAndroid.refreshAd();
        Invoke("FinishMissionCountdownDone",5f);
    }

    void FinishMissionCountdownDone() {
        isCompleted=true;
    }

    #endregion

    #region Color Interpolator

    /// <summary>
    /// Blends colours with Color.Lerp. The one-argument overload maps 0 to red and 1 to green, so a
    /// value of 0.5 gives an even mix of the two.
    /// </summary>
    public static class ColorInterpolator {
        
        #region Static fields

        private static readonly Color FULL_HP_COLOR=Color.green;

        private static readonly Color NO_HP_COLOR=Color.red;

        #endregion

        

        

        #region Static methods

        public static Color Interpolate(Color _from,Color _to,float _value) {
            return Color.Lerp(_from,_to,_value);
        }

        public static Color Interpolate(float _value) {
            return Color.Lerp(NO_HP_COLOR,FULL_HP_COLOR,_value);
        }

        #endregion
    }

    #endregion
}
