using UnityEngine;
using Xunit;

// Challenge stage gimmicks as a stage prefab joins them: sensors, shelves and moving objects.
[Collection("Engine")]
public class ObjectRulesTests
{
    public ObjectRulesTests()
    {
        EngineHost.Reset();
        Scene_Challenge.isGameStart = false;
        Scene_Challenge.isGameEnd = false;
    }

    [Fact]
    public void ATargetSensorDropsItsShelfOnlyWhenATargetTaggedObjectReachesIt()
    {
        var shelf = new GameObject("Shelf");
        shelf.transform.position = new Vector3(10f, 0f, 0f);
        var body = shelf.AddComponent<Rigidbody>();
        body.isKinematic = true;
        shelf.AddComponent<BoxCollider>();
        var drop = shelf.AddComponent<ObjRigidGravity>();
        EngineHost.SetField(drop, "IS_USE_GRAVITY", true);
        EngineHost.SetField(drop, "IS_CHECK_OBJCOLLISION", true);
        var sensor = new GameObject("Sensor");
        sensor.transform.position = new Vector3(0f, 0f, 3f);
        sensor.AddComponent<BoxCollider>();
        var coll = sensor.AddComponent<ObjCollision>();
        EngineHost.SetField(coll, "IS_TARGET", true);
        EngineHost.SetField(drop, "objCollision", coll);

        Slide("ChallengeTarget");
        Assert.Equal(0f, shelf.transform.position.y);
        Slide("Target");
        Assert.True(shelf.transform.position.y < -0.1f);
    }

    [Fact]
    public void AMoverWithoutAChallengeObjWaitsItsStartDelayThenReachesItsPoint()
    {
        var point = new GameObject("Point");
        point.transform.position = new Vector3(0f, 0f, 2f);
        var mover = new GameObject("Mover");
        var move = mover.AddComponent<ObjMove>();
        EngineHost.SetField(move, "moveTarget", new[] { point.transform });
        EngineHost.SetField(move, "START_DELAY", 1f);
        EngineHost.SetField(move, "MOVE_SPEED", 2f);
        EngineHost.Frame();
        Scene_Challenge.isGameStart = true;

        EngineHost.Run(0.5f);
        Assert.Equal(Vector3.zero, mover.transform.position);
        EngineHost.Run(2f);
        Assert.True(Vector3.Distance(point.transform.position, mover.transform.position) < 0.1f);
        Assert.DoesNotContain(EngineHost.Log, line => line.Contains("Exception"));
    }

    [Fact]
    public void ARotateOnlyMoverTurnsItsRotateObjectStepByStepToFaceTheWayItMoves()
    {
        var point = new GameObject("Point");
        point.transform.position = new Vector3(5f, 0f, 0f);
        var mover = new GameObject("Mover");
        var body = new GameObject("Body");
        body.transform.parent = mover.transform;
        var move = mover.AddComponent<ObjMove>();
        EngineHost.SetField(move, "moveTarget", new[] { point.transform });
        EngineHost.SetField(move, "START_WAIT", false);
        EngineHost.SetField(move, "LOOK_AT_TARGET_ROT_ONLY", true);
        EngineHost.SetField(move, "rotObj", body.transform);
        EngineHost.SetField(move, "lookRotSpeed", 0.1f);

        EngineHost.Run(1f);
        Assert.True(Vector3.Angle(Vector3.right, body.transform.forward) < 1f);
    }

    [Fact]
    public void ARotatorAndAShuffleTurnOnTheXAxisPastAQuarterTurn()
    {
        var wheel = new GameObject("Wheel");
        var rotate = wheel.AddComponent<ObjRotate>();
        EngineHost.SetField(rotate, "FREEZE_ROT_IS_Y", true);
        EngineHost.SetField(rotate, "FREEZE_ROT_IS_Z", true);
        EngineHost.SetField(rotate, "START_WAIT", false);
        EngineHost.SetField(rotate, "ROT_IS_CLOCKWISE", false);
        var root = new GameObject("Shuffle");
        var cups = new[] { new GameObject("Cup0"), new GameObject("Cup1") };
        cups[0].transform.position = new Vector3(0f, 0f, -1f);
        cups[1].transform.position = new Vector3(0f, 0f, 1f);
        var shuffle = root.AddComponent<ObjShuffle>();
        EngineHost.SetField(shuffle, "_shuffleObjects", cups);
        EngineHost.SetField(shuffle, "_shuffleCountPlan", 1);
        EngineHost.SetField(shuffle, "IS_ROTATE_X", true);
        EngineHost.SetField(shuffle, "_shuffleSpeed", 90f);
        EngineHost.Frame();
        shuffle.SetShuffleMode();

        // 30 degrees a second for 4 s; the swap is a half turn at 90 degrees a second.
        EngineHost.Run(4f);
        Assert.InRange(Vector3.Angle(Vector3.up, wheel.transform.up), 115f, 125f);
        Assert.True(shuffle.GetShuffleDone());
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, 1f), cups[0].transform.position) < 0.01f);
    }

    static void Slide(string _tag)
    {
        var block = new GameObject(_tag);
        block.tag = _tag;
        block.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        var body = block.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(0f, 0f, 5f);
        EngineHost.Run(1f);
        Object.Destroy(block);
        EngineHost.Frame();
    }
}
