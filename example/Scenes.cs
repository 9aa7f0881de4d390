// Builds the game's two scenes in code, as the Unity editor would hold them: each object named after
// the field that holds it, fields filled as the inspector would and events wired as a designer would.
using System;
using System.Linq;
using System.Reflection;
using Invector;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
    /// <summary>
    /// Host.Load calls this before every load; registering again replaces the builders under the
    /// same indices, 0 for the menu and 1 for the city.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(0, Menu);
        SceneManager.Register(1, City);
    }

    static void Menu()
    {
        // The menu script sits on a root object; its fields are then filled one by one through
        // Field, which names each object after the field.
        var menu = Make("MainMenu", null, true, typeof(MainMenuManager)).GetComponent<MainMenuManager>();
        Make("ConsoliAds", null, true, typeof(ConsoliAds));
        // Field returns the object it made, so it can serve as the parent of the next ones.
        GameObject first = Field(menu, "FirstScreenPanel");
        Make("TitlePanel", first, false, typeof(EasyTween));
        Make("ButtonPanel", first, false, typeof(EasyTween));
        Loading(menu);
        // Popups start inactive; the menu script shows them itself.
        GameObject settings = Field(menu, "SettingsPopup", null, false);
        // The toggle's new value is not passed on: each listener just calls the menu's method.
        Field(menu, "SoundToggle", settings).GetComponent<Toggle>().onValueChanged.AddListener(on => menu.Sound());
        Field(menu, "BloodToggle", settings).GetComponent<Toggle>().onValueChanged.AddListener(on => menu.Blood());
        Field(menu, "ControlPopup", null, false);
        Field(menu, "ExitPopup", null, false);
        GameObject selection = Field(menu, "LevelSelectionPopup", null, false, typeof(EasyTween));
        GameObject list = Field(menu, "LevelButtonList", selection);
        // Fifteen level buttons, each made non-interactable with a Lock child under it.
        for (int i = 0; i < 15; i++)
        {
            GameObject button = Make("LevelButton" + i, list, true, typeof(Button));
            button.GetComponent<Button>().interactable = false;
            Make("Lock", button);
        }
        Field(menu, "LevelDiscriptionText", selection);
        // Given a RectTransform, so Show also prints its anchoredPosition3D.
        Field(menu, "BorderButton", selection, true, typeof(RectTransform));
        Field(menu, "Listener", menu.gameObject);
    }

    static void City()
    {
        // GameManager and LevelManager share one object, so one path reaches both.
        GameObject manager = Make("GameManager", null, true, typeof(GameManager), typeof(LevelManager));
        var gm = manager.GetComponent<GameManager>();
        Make("ConsoliAds", null, true, typeof(ConsoliAds));

        GameObject shared = Field(gm, "SharedCanvas");
        Field(gm, "EnterCarButton", shared, false);
        Field(gm, "ExitCarButton", shared, false);
        Field(gm, "PauseButton", shared);
        GameObject instruction = Field(gm, "InstructionPopup", shared, false, typeof(EasyTween));
        Field(gm, "InstructionPopupText", instruction);
        Field(gm, "InstructionPopupOkButton", instruction);
        // The inner call makes ObjectivePopup under the shared canvas and returns it as the parent
        // of its text; the same nesting follows for the task, timer and level complete popups.
        Field(gm, "ObjectivePopupText", Field(gm, "ObjectivePopup", shared));
        Field(gm, "TaskPopupText", Field(gm, "TaskPopup", shared, false, typeof(EasyTween)));
        Field(gm, "TimerPopupText", Field(gm, "TimerPopup", shared, false));
        Field(gm, "LevelCompletePopupContinueButton", Field(gm, "LevelCompletePopup", null, false, typeof(EasyTween)));
        Field(gm, "LevelFailPopup", null, false, typeof(EasyTween));
        Field(gm, "PausePopup", null, false, typeof(EasyTween));
        Field(gm, "BustedImage", null, false);
        Loading(gm);

        GameObject carCanvas = Field(gm, "RandomationCanvas", null, false);
        // Three inactive layouts, ControlType0 to ControlType2, each with inactive PositionA and
        // PositionB children.
        for (int i = 0; i < 3; i++)
        {
            GameObject layout = Field(gm, "ControlType" + i, carCanvas, false);
            Make("PositionA", layout, false);
            Make("PositionB", layout, false);
        }
        Field(gm, "BorderButton", carCanvas, true, typeof(RectTransform));
        GameObject carCamera = Field(gm, "CarCamera", null, false);
        Field(gm, "Listener2", carCamera);
        // The car's canvas and camera, in that order, form the group of objects used while
        // driving.
        Set(gm, "CarElements", new[] { carCanvas, carCamera });
        Set(gm, "DefaultCar", Car("DefaultCar", new Vector3(10, 0, 0)));
        // The police car is kept in no field, so it is reached only by name, such as
        // PoliceCar/EntrancePoint.
        Car("PoliceCar", new Vector3(-10, 0, 0));

        GameObject footCanvas = Field(gm, "InvectorCanvas", null, true, typeof(RectTransform));
        Field(gm, "ZoomButton", footCanvas, false);
        // Camera and sensitivity manager share one object, and the manager's VTPcamera is linked
        // by hand because it is set outside Field.
        GameObject camera = Make("ThirdPersonCamera", null, true, typeof(vThirdPersonCamera), typeof(SensivityManager));
        var sensivity = camera.GetComponent<SensivityManager>();
        sensivity.VTPcamera = camera.GetComponent<vThirdPersonCamera>();
        var slider = Field(sensivity, "SensivitySlider", footCanvas).GetComponent<Slider>();
        // Set before the listener is added, so this assignment cannot reach ValueChangeCheck; 3
        // equals the camera state's default xMouseSensitivity.
        slider.value = 3;
        slider.onValueChanged.AddListener(value => sensivity.ValueChangeCheck());
        Field(sensivity, "SensivityText", footCanvas);
        Field(gm, "Listener1", camera);
        GameObject player = Make("ThirdPersonCharacter", null, true, typeof(CustomPlayerStats), typeof(SphereCollider));
        Set(player.GetComponent<CustomPlayerStats>(), "gameManager", gm);
        gm.ThirdPersonCharacter = player.transform;
        // Canvas, camera and player form the group of objects used while on foot.
        Set(gm, "InvectorElements", new[] { footCanvas, camera, player });
        GameObject miniMapCanvas = Make("MiniMapCanvas");
        Field(gm, "MiniMap", miniMapCanvas);
        Make("MiniMapFrame", miniMapCanvas);

        // Fifteen inactive events, stored in LevelManager.Events in index order, so Event0 is
        // Events[0].
        var events = new GameObject[15];
        for (int i = 0; i < events.Length; i++)
        {
            events[i] = Event(gm, i);
        }
        Set(manager.GetComponent<LevelManager>(), "Events", events);

        GameObject enemy = Make("Enemy", null, true, typeof(Animator), typeof(CustomNpc), typeof(v_AIController));
        var npc = enemy.GetComponent<CustomNpc>();
        npc.PlaySpecialAnimation = true;
        npc.gameManager = gm;
        Set(npc, "AnimationName", "Taunt");
        // The child body part points back to the enemy's CustomNpc.
        Make("EnemyBodyPart", enemy, true, typeof(BodyParts)).GetComponent<BodyParts>().Npc = npc;

        // The template pedestrian is active itself but sits under the inactive Prefabs object, so
        // it stays inactive in the hierarchy.
        GameObject pedestrian = Make("Pedestrian", Make("Prefabs", null, false), true, typeof(NavMeshAgent), typeof(Animator), typeof(Pedestrian));
        GameObject body = Make("BodyPart", pedestrian, true, typeof(Rigidbody), typeof(SphereCollider), typeof(PedestrianBodyPart));
        Set(body.GetComponent<PedestrianBodyPart>(), "PT", pedestrian.GetComponent<Pedestrian>());
        // Three spawn points at (0, 0, 30), (20, 0, 30) and (40, 0, 30).
        var points = Enumerable.Range(1, 3).Select(i => Make("SpawnPoint" + i, null, true, typeof(SpawnPedestrian), typeof(SphereCollider))).ToArray();
        for (int i = 0; i < points.Length; i++)
        {
            var spawn = points[i].GetComponent<SpawnPedestrian>();
            points[i].transform.position = new Vector3(20 * i, 0, 30);
            Set(spawn, "AllowedToSpawnPedestrian", true);
            // Each point names the next as NextPoint, and (i + 1) % 3 closes the ring: SpawnPoint3
            // leads back to SpawnPoint1.
            Set(spawn, "NextPoint", points[(i + 1) % points.Length].transform);
            Set(spawn, "PedestrianParent", points[i].transform);
            Set(spawn, "Pedestrians", new[] { pedestrian });
        }
        Set(Make("Marker", null, true, typeof(DrawGizmosOnly)).GetComponent<DrawGizmosOnly>(), "size", 0.5f);

        var database = Make("ItemDatabase", null, true, typeof(InvDatabase)).GetComponent<InvDatabase>();
        // Indices 0, 1 and 2 with the default databaseID 0, so by InvDatabase.FindByID's split the
        // IDs 0, 1 and 2 are Sword, Helmet and Armor.
        database.items.AddRange(new[] { Item("Sword", InvBaseItem.Slot.Weapon, 1, 5), Item("Helmet", InvBaseItem.Slot.Head, 2, 4), Item("Armor", InvBaseItem.Slot.Body, 1, 3) });
        GameObject equipment = Make("Equipment", null, true, typeof(InvEquipment), typeof(EquipItems));
        // IDs 0 and 1, so the equipment starts from the Sword and the Helmet.
        equipment.GetComponent<EquipItems>().itemIDs = new[] { 0, 1 };
        Make("RandomItemButton", null, true, typeof(EquipRandomItem)).GetComponent<EquipRandomItem>().equipment = equipment.GetComponent<InvEquipment>();
        var slot = Make("WeaponSlot", null, true, typeof(UIEquipmentSlot)).GetComponent<UIEquipmentSlot>();
        slot.equipment = equipment.GetComponent<InvEquipment>();
        slot.slot = InvBaseItem.Slot.Weapon;
    }

    /// <summary>
    /// A car the player can use, parked on layer 18 with its entrance, lights, mesh, sparks and the
    /// area around it where pedestrians appear.
    /// </summary>
    static GameObject Car(string name, Vector3 position)
    {
        GameObject car = Make(name, null, true, typeof(Rigidbody), typeof(Collider), typeof(CustomVehicleStats), typeof(AudioSource), typeof(MobileInputGet), typeof(VehicleParent), typeof(PlaySpark));
        car.layer = 18;
        var stats = car.GetComponent<CustomVehicleStats>();
        Set(stats, "PlayerCanUse", true);
        Set(stats, "textures", new[] { new Texture { name = "SirenRed" }, new Texture { name = "SirenBlue" } });
        // Placed at (2, 0, 0) while the car is still at the origin; moving the car last moves its
        // children along, so for DefaultCar the entrance ends at (12, 0, 0).
        GameObject entrance = Field(stats, "EntrancePoint", car, true, typeof(SphereCollider));
        entrance.tag = "CarEntrancePoint";
        entrance.transform.position = new Vector3(2, 0, 0);
        Field(stats, "mesh", car, true, typeof(MeshRenderer));
        Field(stats, "BackLights_1", car, false);
        Field(stats, "BackLights_2", car, false);
        // Tagged Spawn on layer 8, apart from the car's own layer 18.
        GameObject spawnUnits = Field(stats, "SpawnUnits", car, false, typeof(SphereCollider));
        spawnUnits.tag = "Spawn";
        spawnUnits.layer = 8;
        Field(car.GetComponent<VehicleParent>(), "sparks", car);
        Set(car.GetComponent<PlaySpark>(), "vp", car.GetComponent<VehicleParent>());
        // The vehicle's input and sound start switched off.
        car.GetComponent<MobileInputGet>().enabled = false;
        car.GetComponent<AudioSource>().enabled = false;
        car.transform.position = position;
        return car;
    }

    /// <summary>
    /// Even events are random ones: reach the checkpoint before the time runs out. Odd events are
    /// special ones: start in the car, which can't be left until the vehicle and the enemy are down.
    /// </summary>
    static GameObject Event(GameManager gm, int number)
    {
        // Events start inactive, spaced 10 apart along z from 50: Event0 at z 50, Event3 at 80.
        GameObject ev = Make("Event" + number, null, false, typeof(CustomTrigger), typeof(SphereCollider));
        ev.transform.position = new Vector3(0, 0, 50 + 10 * number);
        var trigger = ev.GetComponent<CustomTrigger>();
        if (number % 2 == 0)
        {
            // Each lambda captures this call's own number, so each event's text names itself.
            On(trigger, "OnStart", () => gm.ObjectivePanel("Event " + number + ": reach the checkpoint"));
            On(trigger, "OnStart", () => gm.InstructionPanel("Drive to the checkpoint before the time runs out."));
            On(trigger, "OnStart", () => gm.StartTimer(90));
            On(trigger, "OnEnter", gm.StopTimer);
            On(trigger, "OnEnter", () => gm.TaskUpdatePanel("Checkpoint reached"));
            // The checkpoint stops the timer, updates the task and clears the event in that order,
            // as listeners run in the order they were added.
            On(trigger, "OnEnter", () => gm.EventCleared(false));
            return ev;
        }
        // Only odd events get a GoalVerifier: one vehicle and one enemy must go down before the
        // player may leave the car.
        var goal = ev.AddComponent<GoalVerifier>();
        Set(goal, "gameManager", gm);
        Set(goal, "NumberOfVehicleToDestroy", 1);
        Set(goal, "NumberOfEnemiesToKill", 1);
        On(goal, "OnLevelComplete", () => gm.AllowedToGetOutOfCar(true));
        On(goal, "OnLevelComplete", () => gm.TaskUpdatePanel("Goal reached"));
        On(trigger, "OnStart", () => gm.ObjectivePanel("Event " + number + ": destroy the vehicle and the enemy"));
        // On start the player is put in the car and then kept from leaving it.
        On(trigger, "OnStart", gm.StartInCar);
        On(trigger, "OnStart", () => gm.AllowedToGetOutOfCar(false));
        return ev;
    }

    static InvBaseItem Item(string name, InvBaseItem.Slot slot, int minLevel, int maxLevel)
    {
        return new InvBaseItem { name = name, slot = slot, minItemLevel = minLevel, maxItemLevel = maxLevel };
    }

    /// <summary>
    /// Shared by both scenes: MainMenuManager and GameManager must each have fields with these
    /// names.
    /// </summary>
    static void Loading(Component owner)
    {
        GameObject popup = Field(owner, "LoadingPopup", null, false);
        Field(owner, "LoadingImage1", popup, true, typeof(Image));
        Field(owner, "LoadingImage2", popup, true, typeof(Image));
        Field(owner, "LoadingImage3", popup, true, typeof(Image));
        Field(owner, "TipText1", popup);
        Field(owner, "TipText2", popup);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var made = new GameObject(name, components);
        // The parent is set before SetActive, so an inactive parent is already in place when the
        // object's own state is set.
        if (parent != null) made.transform.parent = parent.transform;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Makes an object named after the owner's field and puts it, its transform or its component of
    /// the field's type in that field.
    /// </summary>
    static GameObject Field(Component owner, string field, GameObject parent = null, bool active = true, params Type[] components)
    {
        FieldInfo f = FieldOf(owner, field);
        Type type = f.FieldType;
        // A component type other than Transform is added to the new object; a GameObject or
        // Transform field takes the object or its transform instead, so a Text field gets a new
        // Text and a GameObject field gets the object itself.
        bool isPart = typeof(Component).IsAssignableFrom(type) && type != typeof(Transform);
        GameObject made = Make(field, parent, active, isPart ? components.Append(type).ToArray() : components);
        f.SetValue(owner, type == typeof(GameObject) ? made : type == typeof(Transform) ? made.transform : made.GetComponent(type));
        return made;
    }

    static void Set(object owner, string field, object value)
    {
        // The value is stored as given, with no conversion, so it must already be of the field's
        // type.
        FieldOf(owner, field).SetValue(owner, value);
    }

    /// <summary>
    /// Adds the call to the UnityEvent already held in the owner's field, after any added earlier.
    /// </summary>
    static void On(object owner, string field, UnityAction call)
    {
        ((UnityEvent)FieldOf(owner, field).GetValue(owner)).AddListener(call);
    }

    /// <summary>
    /// The owner's field of that name, public or private, declared by its type or a base type.
    /// </summary>
    public static FieldInfo FieldOf(object owner, string field)
    {
        // Walks the base types because GetField does not return private fields declared by a base
        // type.
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new MissingFieldException(owner.GetType().Name, field);
    }
}
