/*
 * Loads the city scene and checks single game components by sending them host messages, trigger
 * and collision events, property sets and timed waits, then reading back components, private
 * fields and console output. Several tests call StartInCar first so that DefaultCar and its
 * SpawnUnits child are the bodies that meet triggers. Thresholds are probed with one value on each
 * side, such as the 0.5 second light swap or the car speed needed for a knockdown. City takes the
 * event number: City(0) runs event 0, and the default of 99 loads no event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityStandardAssets.Utility;
using Xunit;

public class ScriptTests : GameTest
{
    [Fact]
    public void PoliceLightsSwapEveryHalfSecondAndTheSirenSwitches()
    {
        City();
        // Here the material's ToString names its emission map, so the light colour can be compared
        // as text.
        Material material = Get<MeshRenderer>("PoliceCar/mesh").materials[0];
        Assert.Equal("Material(_EmissionMap=SirenRed)", material.ToString());
        Do("wait 0.5");
        Assert.Equal("Material(_EmissionMap=SirenBlue)", material.ToString());
        Do("wait 0.5");
        Assert.Equal("Material(_EmissionMap=SirenRed)", material.ToString());
        Do("PoliceCar PlaySiren true");
        Assert.True(Get<AudioSource>("PoliceCar").enabled);
        // Starting from PlaySiren true, two toggles leave the source disabled, which a plain
        // inversion of the enabled state would not.
        Do("PoliceCar SirenToggle", "PoliceCar SirenToggle");
        Assert.False(Get<AudioSource>("PoliceCar").enabled);
    }

    [Fact]
    public void CustomTriggerFiresForTheAcceptedLayerOnlyAndOnce()
    {
        City(0);
        int exits = 0;
        ((UnityEvent)Field(Get<CustomTrigger>("Event0"), "OnExit")).AddListener(() => exits++);
        Do("wait 0.1");
        Assert.Equal("Event 0: reach the checkpoint", Text("ObjectivePopupText"));
        // Neither the character nor the SpawnUnits child is accepted: the collider stays enabled,
        // no exit is counted, and the timer keeps running.
        Do("Event0 OnTriggerEnter ThirdPersonCharacter", "GameManager StartInCar", "wait 0.1", "Event0 OnTriggerEnter DefaultCar/SpawnUnits", "Event0 OnTriggerExit DefaultCar/SpawnUnits");
        Assert.True(Get<GameManager>("GameManager").IsTimerActive());
        Assert.True(Get<Collider>("Event0").enabled);
        Assert.Equal(0, exits);

        // The car body is accepted. After 0.5 seconds the timer has stopped, the task text is
        // shown, OnExit has fired once, and the collider is off so the trigger cannot fire again.
        Do("Event0 OnTriggerEnter DefaultCar", "Event0 OnTriggerExit DefaultCar", "wait 0.5");
        Assert.False(Get<GameManager>("GameManager").IsTimerActive());
        Assert.Equal("Checkpoint reached", Text("TaskPopupText"));
        Assert.Equal(1, exits);
        Assert.False(Get<Collider>("Event0").enabled);
    }

    [Fact]
    public void PedestrianAppearsWalksHidesAndIsKnockedDownOnlyByAFastBody()
    {
        City();
        Do("GameManager StartInCar", "wait 0.1");
        GameObject pedestrian = Obj("SpawnPoint1/Pedestrian(Clone)");
        Assert.False(pedestrian.activeSelf);
        // Entering the spawn point shows its pedestrian, which is heading for SpawnPoint2 and has
        // passed x 3 after one second.
        Do("SpawnPoint1 OnTriggerEnter DefaultCar/SpawnUnits", "wait 1");
        Assert.True(pedestrian.activeSelf);
        Assert.Equal(Obj("SpawnPoint2").transform, pedestrian.GetComponent<Pedestrian>().Target);
        Assert.True(pedestrian.transform.position.x > 3);
        // Leaving the pedestrian's own trigger hides it, and a re-entry shows the same object back
        // near its start, below x 1.
        Do("SpawnPoint1/Pedestrian(Clone) OnTriggerExit DefaultCar/SpawnUnits");
        Assert.False(pedestrian.activeSelf);
        Do("SpawnPoint1 OnTriggerEnter DefaultCar/SpawnUnits", "wait 0.1");
        Assert.True(pedestrian.activeSelf);
        Assert.True(pedestrian.transform.position.x < 1);

        // The two car velocities differ only in z, 5 against 5.1, so the knockdown limit lies
        // between them.
        Do("set DefaultCar Rigidbody.velocity 5,0,5", "SpawnPoint1/Pedestrian(Clone)/BodyPart OnCollisionEnter DefaultCar");
        Assert.False(pedestrian.GetComponent<Pedestrian>().IsDead);
        Do("set DefaultCar Rigidbody.velocity 5,0,5.1", "SpawnPoint1/Pedestrian(Clone)/BodyPart OnCollisionEnter DefaultCar");
        Assert.True(pedestrian.GetComponent<Pedestrian>().IsDead);
        Assert.False(pedestrian.GetComponent<NavMeshAgent>().enabled || pedestrian.GetComponent<Animator>().enabled || pedestrian.GetComponent<Pedestrian>().enabled);
        // The body part takes over the car's velocity, so its z reads 5.1.
        Assert.Equal(5.1f, Get<Rigidbody>("SpawnPoint1/Pedestrian(Clone)/BodyPart").velocity.z);
        // Once dead, the pedestrian stays visible when the car leaves its trigger.
        Do("SpawnPoint1/Pedestrian(Clone) OnTriggerExit DefaultCar/SpawnUnits");
        Assert.True(pedestrian.activeSelf);

        // Re-entering after a death gives the spawn point a new Pedestrian(Clone).
        Do("SpawnPoint1 OnTriggerEnter DefaultCar/SpawnUnits");
        Assert.NotEqual(pedestrian, Obj("SpawnPoint1/Pedestrian(Clone)"));
        // A bullet hit with vector (0,3,0) also kills, and the body part takes that vector as its
        // velocity.
        Do("SpawnPoint2 OnTriggerEnter DefaultCar/SpawnUnits", "wait 0.1", "SpawnPoint2/Pedestrian(Clone)/BodyPart OnBulleHit 0,3,0");
        Assert.True(Get<Pedestrian>("SpawnPoint2/Pedestrian(Clone)").IsDead);
        Assert.Equal(3, Get<Rigidbody>("SpawnPoint2/Pedestrian(Clone)/BodyPart").velocity.y);
    }

    [Fact]
    public void NpcIsArmedPlaysItsAnimationAndTargetsThePlayer()
    {
        City();
        Do("wait 0.1");
        Animator animator = Get<Animator>("Enemy");
        // After the 0.1 second start, Armed reads 1 and Taunt is the only trigger that has been
        // set.
        Assert.Equal(1, animator.GetFloat("Armed"));
        Assert.Equal(new[] { "Taunt" }, animator.triggered);
        Do("EnemyBodyPart SetTarget");
        Assert.Equal(Obj("ThirdPersonCharacter").transform, Get<CustomNpc>("Enemy").Target);
    }

    [Fact]
    public void OnlyAHardHitMakesSparksAtTheContactPoint()
    {
        City();
        // A hit at (3,0,0) makes no sparks while (3,0,1.1) does; the sparks then move to the
        // contact point, here PoliceCar's position.
        Do("set PoliceCar Rigidbody.velocity 3,0,0", "DefaultCar OnCollisionEnter PoliceCar");
        Assert.Equal(0, Get<ParticleSystem>("DefaultCar/sparks").playCount);
        Do("set PoliceCar Rigidbody.velocity 3,0,1.1", "DefaultCar OnCollisionEnter PoliceCar");
        Assert.Equal(1, Get<ParticleSystem>("DefaultCar/sparks").playCount);
        Assert.Equal(Obj("PoliceCar").transform.position, Obj("DefaultCar/sparks").transform.position);
    }

    [Fact]
    public void SensivitySliderSetsTheCameraSensitivityAndShowsIt()
    {
        City();
        // The slider value reaches xMouseSensitivity, and the label shows it as "7.5".
        Do("set SensivitySlider Slider.value 7.5");
        Assert.Equal(7.5f, Get<vThirdPersonCamera>("ThirdPersonCamera").currentState.xMouseSensitivity);
        Assert.Equal("7.5", Text("SensivityText"));
    }

    [Fact]
    public void CarCameraFollowsBehindAndAboveAndTurnsWithTheAxis()
    {
        City();
        // After 5 seconds the camera has settled 10 units behind and 5 above the car, pitched 24
        // degrees down with no yaw.
        Do("GameManager StartInCar", "wait 5");
        Transform camera = Obj("CarCamera").transform;
        Vector3 offset = camera.position - Obj("DefaultCar").transform.position;
        Assert.Equal(-10, offset.z, 1);
        Assert.Equal(5, offset.y, 1);
        Assert.Equal(24, camera.eulerAngles.x, 1);
        Assert.Equal(0, camera.eulerAngles.y, 1);

        // With camera move on, Mouse X held at 1 for a second yaws the camera to 25 degrees. With
        // move off it returns to 0 within a second; the expression maps a yaw such as 359.9 to
        // -0.1.
        Do("CarCamera SetCameraMove true", "axis Mouse X 1", "wait 1", "axis Mouse X 0", "wait 1");
        Assert.Equal(25, camera.eulerAngles.y, 1);
        Do("CarCamera SetCameraMove false", "wait 1");
        Assert.Equal(0, (camera.eulerAngles.y + 180) % 360 - 180, 1);
    }

    [Fact]
    public void GizmoDrawsAGreenWireSphere()
    {
        City();
        Obj("Marker").transform.position = new Vector3(1, 2, 3);
        // The host prints gizmo calls, so the log shows the Marker's green sphere of radius 0.5 at
        // its position.
        Do("Marker OnDrawGizmos");
        Assert.Contains("wire sphere at (1, 2, 3), radius 0.5, color (0, 1, 0, 1)", Output.ToString());
    }

    [Fact]
    public void InventoryEquipsItemsAndTheSlotSwapsThem()
    {
        City();
        Do("wait 0.1");
        var equipment = Get<InvEquipment>("Equipment");
        Assert.Null(Get<EquipItems>("Equipment"));
        Assert.Equal("Sword", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Head).itemLevel, 2, 4);

        var before = equipment.equipped.Values.ToList();
        // Comparing against the items equipped before the click isolates the single item the
        // button added, and its base item must be the database entry at its id.
        Do("RandomItemButton OnClick");
        InvGameItem added = equipment.equipped.Values.Single(i => !before.Contains(i));
        Assert.Same(Get<InvDatabase>("ItemDatabase").items[added.id], added.baseItem);

        InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
        // The first click moves the sword out of the weapon slot, and the second returns that same
        // instance.
        Do("WeaponSlot OnClick");
        Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
        Do("WeaponSlot OnClick");
        Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));
    }

    [Fact]
    public void EquipItemsWarnsOnAnUnknownIdAndEquipRandomItemSkipsAnEmptyDatabase()
    {
        City();
        var equipItems = new GameObject("More", typeof(EquipItems)).GetComponent<EquipItems>();
        // Id 2 resolves to Armor in the Body slot, while 99 has no database entry and only logs a
        // warning.
        equipItems.itemIDs = new[] { 2, 99 };
        Do("wait 0.1");
        Assert.Contains("Warning: Can't resolve the item ID of 99", Output.ToString());
        Assert.Equal("Armor", Get<InvEquipment>("More").GetItem(InvBaseItem.Slot.Body).baseItem.name);

        // With the database cleared, the random-item button equips nothing.
        Get<InvDatabase>("ItemDatabase").items.Clear();
        int equipped = Get<InvEquipment>("Equipment").equipped.Count;
        Do("RandomItemButton OnClick");
        Assert.Equal(equipped, Get<InvEquipment>("Equipment").equipped.Count);
    }
}
