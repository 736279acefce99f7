using UnityEngine;
using System.Collections.Generic;

public delegate void RegisterGUI(Gui gui);

public delegate void PlayerShipSet(_Ship playerShip);
public delegate void EmptyDelegate();
public delegate void RegisterRadar(Radar radar);
public delegate void RegisterSceneCamera(StandardCamera camera);
public delegate void ShipRegisteredOnScene(_Ship ship);
public delegate void ItemCollected(string itemName, Transform CollectedBy);
public delegate void MissionSet(Missions mission);



/// <summary>
/// Static registry for one scene. It holds the registered objects and forwards their events, so
/// listeners subscribe here instead of to each object.
/// </summary>
public static class SceneManager {

    public static event PlayerShipSet OnPlayerShipSet;
    public static event EmptyDelegate OnPlayerShipReset;
    public static event RegisterRadar OnRegisterRadar;
    public static event RegisterSceneCamera OnRegisterCamera;
    public static event ShipRegisteredOnScene OnShipRegisteredOnScene;
    public static event ShipRegisteredOnScene OnShipRemoveFromScene;
    public static event DetectShip OnDetectShip;
    public static event RegisterGUI OnRegisterGUI;
    public static event isMissionCompleted OnMissionCompleted;
    public static event MissionSet OnMissionSet;
    public static event ItemCollected OnItemCollectedByPlayer;

    //_Ship zarejestrowany jako player ship. SetPlayerShip jest wywoływana przez _Ship.Startup
    public static _Ship PlayerShip { get; set; }

    //Lista statków umieszczonych na scenie. Przy każdorazowym wywołaniu RegisteShip(statek), wyzwalane
    //jest zdarzenie OnShipRegisteredOnScene
    public static List<_Ship> ShipsOnScene { get; set; }

    //Informacje o waypoint'ach na scenie. Waypoint's są rejestrowane na podstawie'indeksu każdy ma indeks inny niż 0
    //Jeżeli :ostatni w serii waypoint's (wysoki index) ma ustawione loop = true, wtedy waypoint's będą zapętlone.
    public static List<Waypoint> Waypoints { get; set; }

    //Radar na scenie. Tylko jeden na scenie
    public static Radar SceneRadar { get; set; }

    public static MissionManager Mission { get; set; }
    //Kontroller kamery. Jeżeli pozycja sceny podlega zmianą, proszę zarejestrować się na zdarzenie
    //OnRegisterCamera i zmienić nastawy kontrolera kamery
    public static StandardCamera SceneCamera { get; set; }

    //Interfejs użytkownika. Na jego zdarzenia proszę się zarejestrować jeżeli akcja obiektu powinna skutkować 
    //akcją GUI
    public static Gui UserInterface { get; set; }

    /// <summary>
    /// Keeps Waypoints sorted by ascending Index, so list position gives travel order. A duplicate
    /// Index throws, except for the very first waypoint added.
    /// </summary>
    public static void SetWaypoint(Waypoint w)
    {
        if (Waypoints == null)
        {
            Waypoints = new List<Waypoint>();
            Waypoints.Add(w);
        }
        else
        {
            if (Waypoints.Exists(i => i.Index == w.Index))
            {
                throw new UnityException("Istnieje już waypoint o podanym indeksie");
            }

            Waypoints.Add(w);
            // The list is re-sorted after every add, so waypoints may register in any order.
            Waypoints.Sort(new WaypointComparer());
        }
    }

    //Zwraca następny waypoint na podstawie kolejności. 
    //Jeżeli waypoint nie należy do zarejestrowanej serii wtedy zwracany null
    //Jeżeli current nie ma następnika wtedy zwracany null
    //Jeżeli current == null zwraca waypoint z najmniejszym indeksem
    public static Waypoint GetNextWaypoint(Waypoint current)
    {
        if (Waypoints == null || Waypoints.Count == 0)
            return null;

        if (current == null)
            return Waypoints[0];

        // IndexOf compares by reference, so only an instance that was registered itself is found.
        int currentIndex = Waypoints.IndexOf(current);

        if (currentIndex == -1)
            return null;

        // On the last waypoint, only that waypoint's Loop flag decides whether travel wraps to the
        // lowest index.
        if (currentIndex >= Waypoints.Count - 1)
        {
            if (current.Loop)
                return Waypoints[0];
            else
                return null;
        }

        return Waypoints[currentIndex + 1];
    }

    public static void RegisterGUIScript(Gui g)
    {
        UserInterface = g;

        if (OnRegisterGUI != null)
            OnRegisterGUI(UserInterface);
    }

    //Proszę zarejestrować statek playera.
    public static void SetPlayerShip(_Ship s)
    {
        if(PlayerShip != null)
            PlayerShip.OnShipDestroyed -= HandlePlayerShipOnShipDestroyed;

        if(s == null)
        {
            PlayerShip = null;
            
            if(OnPlayerShipReset != null)
                OnPlayerShipReset();
        }
        else
        {
            PlayerShip = s;
            // The former player ship's subscription was removed above, so only the current ship
            // marks the player as destroyed.
            PlayerShip.OnShipDestroyed += HandlePlayerShipOnShipDestroyed;
            if (OnPlayerShipSet != null)
                OnPlayerShipSet(PlayerShip);
        }
    }

    //Proszę zarejestrować statek przez wywołanie tej metody.
    //Zdarzenie OnShipRegisteredOnScene będzie wyzwalane przy każdym wywołaniu tej metody
    public static void RegisterShipOnScene(_Ship s)
    {
        if (ShipsOnScene == null)
            ShipsOnScene = new List<_Ship>();

        ShipsOnScene.Add(s);
        // Destroyed ships remove themselves from ShipsOnScene through this handler, which also
        // unsubscribes itself.
        s.OnShipDestroyed += HandleShipOnShipDestroyed;

        if (OnShipRegisteredOnScene != null)
            OnShipRegisteredOnScene(s);
    }

    //Rejestracja radaru
    public static void SetRadar(Radar r)
    {
        SceneRadar = r;
        // Radar detections are passed on through OnDetectShip, so listeners survive a radar being
        // replaced.
        SceneRadar.OnDetectShip += HandleRadarOnDetectShip;
        
        if(OnRegisterRadar != null)
            OnRegisterRadar(SceneRadar);
    }

    //Rejestracja managera misji. Podaj jaka misja jest aktulanie misja
    public static void SetMission(MissionManager m, Missions mission)
    {
        Mission = m;
        m.OnMissionCompleted += HandleMOnMissionCompleted;
        if (OnMissionSet != null)
        {
            OnMissionSet(mission);
        }
    }

    private static void HandleRadarOnDetectShip(_Ship s)
    {
        if (OnDetectShip != null)
            OnDetectShip(s);
    }

    private static void HandleMOnMissionCompleted()
    {
        if (OnMissionCompleted != null)
            OnMissionCompleted();
    }

    //Rejestracja kamery. Przydatne przy wszelkich wyzwalaniach zdarzeń z kamery, hide obejct, itd.
    public static void SetCamera(StandardCamera camera)
    {
        SceneCamera = camera;

        if (OnRegisterCamera != null)
            OnRegisterCamera(SceneCamera);
    }

    //Rejestracja podnoszenia przedmiotów
    public static void RegisterCollectableItem(CollectableItem item)
    {
        item.OnItemCollected += HandleItemOnItemCollected;
    }

    public static void RegisterWaypointProgress(WaypointWithCollectibleItems wp)
    {
        wp.OnItemCollected += HandleItemOnItemCollected;
    }

    private static void HandleItemOnItemCollected(string itemName, Transform CollectedBy)
    {
        if (OnItemCollectedByPlayer != null)
            OnItemCollectedByPlayer(itemName, CollectedBy);
    }

    /// <summary>
    /// Drops every subscriber and empties the ship and waypoint lists. Mission, radar, camera and
    /// interface references stay set until they are registered again.
    /// </summary>
    public static void Clear()
    {
        PlayerShip = null;
        if(ShipsOnScene != null)
        ShipsOnScene.Clear();
        if(Waypoints != null)
        Waypoints.Clear();
        
        OnPlayerShipSet = null;
        OnPlayerShipReset = null;
        OnRegisterRadar = null;
        OnRegisterCamera = null;
        OnShipRegisteredOnScene = null;
        OnShipRemoveFromScene = null;
        OnDetectShip = null;
        OnRegisterGUI = null;
        OnMissionCompleted = null;
        OnMissionSet = null;
        OnItemCollectedByPlayer = null;

    }

    private static void HandleShipOnShipDestroyed(_Ship ship)
    {
        // Unsubscribing first means a second destroyed event from the same ship does nothing.
        ship.OnShipDestroyed -= HandleShipOnShipDestroyed;
        ShipsOnScene.Remove(ship);

        if (OnShipRemoveFromScene != null)
            OnShipRemoveFromScene(ship);
    }

    public static void HandlePlayerShipOnShipDestroyed(_Ship s)
    {
        // Requires RegisterGUIScript to have run before the player ship is destroyed, or this
        // throws on null.
        UserInterface.isPlayerDestroyed = true;
    }
}
