/*
 * Checks the ballistics helpers by flying each solved angle, speed or time through
 * GetPositionAtTime and requiring it to land within 0.01 of the target. The constructor resets the
 * shared gravity, colliders and rays, since several tests change gravity midway. Obstacle tests
 * place sphere colliders at points taken from GetPositionAtTime, so they sit on the arc that
 * CanHitTarget sweeps.
 */
using SimpleBallistic;
using UnityEngine;
using Xunit;

// Physics.gravity, Physics.colliders and Debug.rays are static: no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BallisticsTests
{
    static readonly Vector3 start = new Vector3(0, 0, 0);
    static readonly Vector3 target = new Vector3(20, 5, 0);
    static readonly Vector3 forward = new Vector3(1, 0, 0);

    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor restores defaults that an
    /// earlier test changed.
    /// </summary>
    public BallisticsTests()
    {
        Physics.gravity = new Vector3(0, -9.81f, 0);
        Physics.colliders.Clear();
        Debug.rays.Clear();
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
    }

    // Flies the arc under Physics.gravity until it is above the target's XZ position.
    static void AssertLands(float speed, float angle)
    {
        // Horizontal distance over horizontal speed: forward is +X and the target's z is 0, so
        // target.x is the whole ground distance.
        float time = target.x / (speed * Mathf.Cos(angle * Mathf.Deg2Rad));
        AssertNear(target, Ballistics.GetPositionAtTime(start, forward, speed, angle, time));
    }

    static void AddSphere(Vector3 position, float radius)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.position = position;
        Physics.colliders.Add(new Collider { gameObject = gameObject, radius = radius });
    }

    [Fact]
    public void GetPositionAtTime_FollowsTheArc()
    {
        Vector3 position = Ballistics.GetPositionAtTime(new Vector3(1, 2, 3), new Vector3(0, 0, 1), 10, 45, 1);
        // 10·sin 45° = 10·cos 45° ≈ 7.0711 goes up and along +Z, and gravity takes off 9.81·1²/2 =
        // 4.905.
        AssertNear(new Vector3(1, 2 + 7.0711f - 4.905f, 3 + 7.0711f), position);
    }

    [Fact]
    public void GetAngle_GivesLowAndHighAnglesThatLand_OrNullOutOfReach()
    {
        float[] angles = Ballistics.GetAngle(start, target, 20);
        Assert.True(angles[0] > 45 && angles[1] < 45);
        AssertLands(20, angles[0]);
        AssertLands(20, angles[1]);
        Assert.Null(Ballistics.GetAngle(start, new Vector3(100, 0, 0), 20));

        float[] custom = Ballistics.GetAngle(start, target, 20, -5);
        Assert.Null(Ballistics.GetAngle(start, new Vector3(100, 0, 0), 20, -5));
        // custom was solved with gravity -5 while Physics.gravity was still -9.81, so the argument
        // set it, and the check flight needs the matching field.
        Physics.gravity = new Vector3(0, -5, 0);
        AssertLands(20, custom[0]);
        AssertLands(20, custom[1]);
    }

    [Fact]
    public void GetForce_GivesTheSpeedThatLands()
    {
        AssertLands(Ballistics.GetForce(start, target, 50), 50);

        float custom = Ballistics.GetForce(start, target, 50, -5);
        Physics.gravity = new Vector3(0, -5, 0);
        AssertLands(custom, 50);
    }

    [Fact]
    public void GetAngleAndForceWithTime_ReachesTheTargetAtThatTime()
    {
        float[] angleAndForce = Ballistics.GetAngleAndForceWithTime(start, target, 2);
        AssertNear(target, Ballistics.GetPositionAtTime(start, forward, angleAndForce[1], angleAndForce[0], 2));

        float[] custom = Ballistics.GetAngleAndForceWithTime(start, target, 2, -5);
        Physics.gravity = new Vector3(0, -5, 0);
        AssertNear(target, Ballistics.GetPositionAtTime(start, forward, custom[1], custom[0], 2));
    }

    [Fact]
    public void TrajectoryProjection_FillsTheLineWithTheArc()
    {
        LineRenderer line = new LineRenderer();
        // Expected points use forward, so the vertical part of (2, 7, 0) does not tilt the arc;
        // point i sits at i·0.2 s.
        Ballistics.TrajectoryProjection(start, new Vector3(2, 7, 0), 10, 45, 5, 0.2f, line);
        Assert.Equal(5, line.positionCount);
        for (int i = 0; i < 5; i++)
        {
            AssertNear(Ballistics.GetPositionAtTime(start, forward, 10, 45, i * 0.2f), line.GetPosition(i));
        }
    }

    [Fact]
    public void CanHitTarget_IsFalseOnlyForAnObstacleOnTheArcBeforeTheTarget()
    {
        Vector3 flatTarget = new Vector3(20, 0, 0);
        float low = Ballistics.GetAngle(start, flatTarget, 20)[1];
        Assert.True(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.05f, 0.25f, ~0));

        AddSphere(flatTarget, 1);
        Assert.True(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.05f, 0.25f, ~0));

        // Past the target on the arc: ignored, unless the target lies beyond it.
        AddSphere(Ballistics.GetPositionAtTime(start, forward, 20, low, 1.1f), 0.5f);
        // The low arc (about 14.7°) reaches x = 20 near t = 1.03 s, so the sphere at t = 1.1 s
        // lies past the target.
        Assert.True(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.05f, 0.25f, ~0));
        Assert.False(Ballistics.CanHitTarget(start, flatTarget, new Vector3(40, 0, 0), low, 20, 100, 0.05f, 0.25f, ~0));

        AddSphere(Ballistics.GetPositionAtTime(start, forward, 20, low, 0.5f), 1);
        Assert.Empty(Debug.rays);
        // The trailing true turns on ray drawing: Debug.rays is empty before this call and holds
        // blue rays after it.
        Assert.False(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.05f, 0.25f, ~0, true));
        Assert.NotEmpty(Debug.rays);
        Assert.Equal(Color.blue, Debug.rays[0].color);

        // The projectile's size is the radius of the swept sphere.
        Physics.colliders.Clear();
        // Halfway between the 0.4 s and 0.5 s samples, offset 0.4 sideways: a 0.5 projectile plus
        // the 0.1 sphere reaches 0.6 and hits, while 0.1 plus 0.1 reaches only 0.2.
        Vector3 middle = (Ballistics.GetPositionAtTime(start, forward, 20, low, 0.4f) + Ballistics.GetPositionAtTime(start, forward, 20, low, 0.5f)) * 0.5f;
        AddSphere(middle + new Vector3(0, 0, 0.4f), 0.1f);
        Assert.False(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.1f, 0.5f, ~0));
        Assert.True(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.1f, 0.1f, ~0));

        // Between the last sample (t = 1, x = 19.35) and the target: the final segment is cast too.
        AddSphere(new Vector3(19.7f, 0.08f, 0), 0.05f);
        // With a 0.25 s step the arc at x = 19.7 is near y = 0.08, so only the segment from the t
        // = 1 sample to the target can touch this sphere.
        Assert.False(Ballistics.CanHitTarget(start, flatTarget, flatTarget, low, 20, 100, 0.25f, 0.1f, ~0));
    }
}
