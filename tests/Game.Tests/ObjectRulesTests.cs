using UnityEngine;
using Xunit;

// Challenge stage gimmicks (J14) as a stage prefab joins them: sensors, shelves and moving objects.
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
