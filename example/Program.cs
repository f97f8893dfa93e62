// A game script's part: aim at a target, draw the arc and check it for obstacles.
using System;
using SimpleBallistic;
using UnityEngine;

Vector3 start = new Vector3(0, 0, 0);
Vector3 target = new Vector3(20, 0, 0);
Vector3 direction = target - start;
float speed = 20;

GameObject rock = new GameObject();
rock.transform.position = new Vector3(10, 1.3f, 0);
// The stub's SphereCast scans Physics.colliders, so the rock counts once added; its default layer
// 0 is inside the ~0 mask used below.
Physics.colliders.Add(new Collider { gameObject = rock, radius = 1 });

float[] angles = Ballistics.GetAngle(start, target, speed);
// Min and Max sort the pair so nothing depends on which index holds the flatter angle.
float low = Math.Min(angles[0], angles[1]);
float high = Math.Max(angles[0], angles[1]);
Console.WriteLine($"GetAngle at speed {speed}: low {low:0.00}, high {high:0.00}");
// Flat range at speed 20 peaks at 20²/9.81 ≈ 40.8, so x = 100 lies beyond it.
float[] none = Ballistics.GetAngle(start, new Vector3(100, 0, 0), speed);
Console.WriteLine($"GetAngle for (100, 0, 0): {(none == null ? "null, out of reach" : "reachable")}");
Console.WriteLine($"GetForce at 45 degrees: {Ballistics.GetForce(start, target, 45):0.00}");
float[] timed = Ballistics.GetAngleAndForceWithTime(start, target, 2);
Console.WriteLine($"GetAngleAndForceWithTime for 2 s: angle {timed[0]:0.00}, speed {timed[1]:0.00}");

LineRenderer line = new LineRenderer();
Ballistics.TrajectoryProjection(start, direction, speed, low, 6, 0.2f, line);
for (int i = 0; i < line.positionCount; i++)
{
    Console.WriteLine($"TrajectoryProjection point {i}: {line.GetPosition(i)}");
}

foreach (float angle in new[] { low, high })
{
    // The low arc (about 14.7°) is near y = 1.31 at x = 10, inside the rock; the high arc (about
    // 75.3°) passes there near y = 19.
    bool clear = Ballistics.CanHitTarget(start, direction, target, angle, speed, 100, 0.05f, 0.25f, ~0);
    Console.WriteLine($"CanHitTarget at {angle:0.00} degrees: {(clear ? "clear" : "blocked by the rock")}");
}
