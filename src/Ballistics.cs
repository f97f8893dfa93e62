/*
 * Solves projectile motion under constant vertical gravity, taking launch speed as force and
 * elevation in degrees, with horizontal travel along a flattened direction. The angle solvers
 * build a quadratic in the tangent of the elevation and hand it to EquationSolve. The time-based
 * solver derives the angle from the flight time and then reuses GetForce for the speed. Each
 * solver has an overload that takes a gravity value in place of Physics.gravity.y.
 * TrajectoryProjection and CanHitTarget both sample GetPositionAtTime at fixed time steps, one to
 * fill a LineRenderer and the other to sphere-cast between consecutive samples.
 */
using UnityEngine;

namespace SimpleBallistic
{
    public static class Ballistics
    {
        /// <summary>
        /// Closed-form position after time seconds: the horizontal distance force·cos·t runs along
        /// dir and the height is force·sin·t + ½·g·t². A dir longer than one scales the horizontal
        /// travel, which is why both callers below flatten and normalize it first.
        /// </summary>
        public static Vector3 GetPositionAtTime(Vector3 startingPosition, Vector3 dir, float force, float angle, float time)
        {
            float xComponent = force * (Mathf.Cos(angle * Mathf.Deg2Rad) * time);
            float yComponent = force * Mathf.Sin(angle * Mathf.Deg2Rad) * time + 0.5f * Physics.gravity.y * Mathf.Pow(time, 2);
            Vector3 horizontalOffset = dir * xComponent;
            Vector3 verticalOffset = Vector3.up * yComponent;
            return horizontalOffset + startingPosition + verticalOffset;
        }
        /// <summary>
        /// Substituting t = x/(v·cosθ) into the height equation and using 1/cos² = 1 + tan² gives
        /// g·x²·T² + 2·v²·x·T + (g·x² − 2·v²·h) = 0 in T = tanθ, which a, b and c encode. Example
        /// with g = −9.81, x = 10, h = 0 and v = 10: a = −981, b = 2000, c = −981, giving about
        /// 50.6° and 39.4°. With negative gravity the first element is the steeper angle. Null
        /// means no elevation reaches the target at this speed.
        /// </summary>
        public static float[] GetAngle(Vector3 startingPos, Vector3 targetPos, float m_Force)
        {
            Vector3 targetPosXZ = targetPos - startingPos;
            targetPosXZ.y = 0;
            float h = targetPos.y - startingPos.y;

            float a = Physics.gravity.y * targetPosXZ.sqrMagnitude;
            float b = targetPosXZ.magnitude * 2 * Mathf.Pow(m_Force, 2);
            float c = Physics.gravity.y * targetPosXZ.sqrMagnitude - h * 2 * Mathf.Pow(m_Force, 2);

            float[] numbers = EquationSolve(a, b, c);
            if (numbers != null)
            {
                numbers[0] = Mathf.Rad2Deg * Mathf.Atan(numbers[0]);
                numbers[1] = Mathf.Rad2Deg * Mathf.Atan(numbers[1]);
                return numbers;
            }
            return null;
        }
        /// <summary>
        /// Same solve as the overload above, with customYGravity replacing Physics.gravity.y. The
        /// first element is the steeper angle only while customYGravity is negative.
        /// </summary>
        public static float[] GetAngle(Vector3 startingPos, Vector3 targetPos, float m_Force, float customYGravity)
        {
            Vector3 targetPosXZ = targetPos - startingPos;
            targetPosXZ.y = 0;
            float h = targetPos.y - startingPos.y;

            float a = customYGravity * targetPosXZ.sqrMagnitude;
            float b = targetPosXZ.magnitude * 2 * Mathf.Pow(m_Force, 2);
            float c = customYGravity * targetPosXZ.sqrMagnitude - h * 2 * Mathf.Pow(m_Force, 2);

            float[] numbers = EquationSolve(a, b, c);
            if (numbers != null)
            {
                numbers[0] = Mathf.Rad2Deg * Mathf.Atan(numbers[0]);
                numbers[1] = Mathf.Rad2Deg * Mathf.Atan(numbers[1]);
                return numbers;
            }
            return null;
        }
        /// <summary>
        /// Rearranges the same trajectory equation for speed: v² = −g·x²·(1 + tan²θ) / (2·x·tanθ −
        /// 2·h). Example with g = −9.81, x = 10, h = 0 and 45°: a = 1962, b = 20, and the speed is
        /// √98.1 ≈ 9.9. When the aim line at this angle passes at or below the target, b is zero or
        /// negative and the result is not a finite speed, because Mathf.Sqrt of a negative returns
        /// NaN.
        /// </summary>
        public static float GetForce(Vector3 startPos, Vector3 targetPos, float angle)
        {
            Vector3 distance = targetPos - startPos;
            distance.y = 0;
            float h = targetPos.y - startPos.y;
            float x = distance.magnitude;
            float gravity = Physics.gravity.y;
            float angleTAN = Mathf.Tan(angle * Mathf.Deg2Rad);

            float a = -(Mathf.Pow(angleTAN, 2) * gravity * Mathf.Pow(x, 2)) + -(gravity * Mathf.Pow(x, 2));
            float b = angleTAN * x * 2 - h * 2;

            return Mathf.Sqrt(a / b);
        }
        /// <summary>
        /// Overload of GetForce that reads customYGravity instead of Physics.gravity.y.
        /// </summary>
        public static float GetForce(Vector3 startPos, Vector3 targetPos, float angle, float customYGravity)
        {
            Vector3 distance = targetPos - startPos;
            distance.y = 0;
            float h = targetPos.y - startPos.y;
            float x = distance.magnitude;
            float gravity = customYGravity;
            float angleTAN = Mathf.Tan(angle * Mathf.Deg2Rad);

            float a = -(Mathf.Pow(angleTAN, 2) * gravity * Mathf.Pow(x, 2)) + -(gravity * Mathf.Pow(x, 2));
            float b = angleTAN * x * 2 - h * 2;

            return Mathf.Sqrt(a / b);
        }
        /// <summary>
        /// Picks the launch velocity that arrives after exactly time seconds: horizontal speed x/t
        /// and vertical speed h/t − ½·g·t, whose ratio is tanθ. Example with g = −9.81, x = 10, h =
        /// 0 and t = 1: tanθ = 0.4905, about 26.1°, and GetForce then returns about 11.14, the
        /// length of that velocity. The result is [angle in degrees, speed].
        /// </summary>
        public static float[] GetAngleAndForceWithTime(Vector3 startPos, Vector3 targetPos, float time)
        {
            Vector3 distance = targetPos - startPos;
            distance.y = 0;
            float h = targetPos.y - startPos.y;
            float x = distance.magnitude;
            float gravity = Physics.gravity.y;

            float angleTan = (-(0.5f * gravity * time) + h / time) / (x / time);
            // From here angleTan holds degrees, the unit GetForce expects.
            angleTan = Mathf.Rad2Deg * Mathf.Atan(angleTan);

            float[] m_angleAndVelocity = new float[2];
            m_angleAndVelocity[0] = angleTan;
            m_angleAndVelocity[1] = GetForce(startPos, targetPos, angleTan);
            return m_angleAndVelocity;
        }
        public static float[] GetAngleAndForceWithTime(Vector3 startPos, Vector3 targetPos, float time, float customYGravity)
        {
            Vector3 distance = targetPos - startPos;
            distance.y = 0;
            float h = targetPos.y - startPos.y;
            float x = distance.magnitude;
            float gravity = customYGravity;

            float angleTan = (-(0.5f * gravity * time) + h / time) / (x / time);
            angleTan = Mathf.Rad2Deg * Mathf.Atan(angleTan);

            float[] m_angleAndVelocity = new float[2];
            m_angleAndVelocity[0] = angleTan;
            // Passes customYGravity on so the speed is solved under the same gravity as the angle;
            // the overload above lets GetForce read Physics.gravity.y instead.
            m_angleAndVelocity[1] = GetForce(startPos, targetPos, angleTan, customYGravity);
            return m_angleAndVelocity;
        }
        /// <summary>
        /// Point i is placed at time i·spaceBetweenPoint, so the line starts at startingPos and
        /// covers (pointQuantity − 1)·spaceBetweenPoint seconds of flight.
        /// </summary>
        public static void TrajectoryProjection(Vector3 startingPos, Vector3 direction, float force, float angle, int pointQuantity, float spaceBetweenPoint, LineRenderer lineRenderer)
        {
            Gizmos.color = Color.yellow;
            float spaceBetween = 0;
            Vector3 tossDirection = direction;
            // Flattening and normalizing keeps the horizontal speed at exactly force·cos(angle),
            // whatever the aim vector's pitch or length.
            tossDirection.y = 0;
            tossDirection.Normalize();
            lineRenderer.positionCount = pointQuantity;
            lineRenderer.SetPosition(0, GetPositionAtTime(startingPos, tossDirection, force, angle, spaceBetween));
            for (int i = 1; i < pointQuantity; i++)
            {
                spaceBetween += spaceBetweenPoint;

                lineRenderer.SetPosition(i, GetPositionAtTime(startingPos, tossDirection, force, angle, spaceBetween));
            }
        }
        /// <summary>
        /// Walks the arc segment by segment and returns false at the first collider on layer that
        /// is not at targetPos. Once the target is no farther away than the next sample, the last
        /// segment runs to the target itself, so objects past the target are ignored.
        /// </summary>
        public static bool CanHitTarget(Vector3 startPos, Vector3 direction, Vector3 targetPos, float angle, float force, float pointQuantity, float pointSpace, float projectileSize, LayerMask layer,bool gizmoDebugOn=false)
        {
            Gizmos.color = Color.yellow;
            float spaceBetween = 0;
            Vector3 tossDirection = direction;
            tossDirection.y = 0;
            tossDirection.Normalize();
            // lastPosition starts at startPos and the first sample is taken at time 0, so the
            // first cast has zero length.
            Vector3 lastPosition = startPos;
            for (int i = 0; i < pointQuantity; i++)
            {
                Vector3 pos = GetPositionAtTime(startPos, tossDirection, force, angle, spaceBetween);

                // Uses straight-line distances from lastPosition: the target counts as reached
                // when it is no farther away than the next sample.
                bool lastSegment = Vector3.Distance(lastPosition, targetPos) <= Vector3.Distance(lastPosition, pos);
                if (lastSegment)
                {
                    pos = targetPos;
                }

                //make the collision check from the two last point and make one step further
                if (gizmoDebugOn) Debug.DrawRay(lastPosition, (pos - lastPosition).normalized * Vector3.Distance(pos, lastPosition), Color.blue);
                if (Physics.SphereCast(lastPosition, projectileSize, (pos - lastPosition).normalized, out RaycastHit raycastHit, Vector3.Distance(pos, lastPosition), layer)) 
                {
                    // A hit on an object whose transform sits at targetPos, by Unity's approximate
                    // Vector3 comparison, counts as the target rather than an obstacle. Struck
                    // objects are judged by their pivot position, not by the hit point.
                    if (raycastHit.collider.gameObject != null && raycastHit.collider.gameObject.transform.position != targetPos)
                    {
                        return false;
                    }
                }
                if (lastSegment)
                {
                    break;
                }

                lastPosition = pos;
                spaceBetween += pointSpace; 
            }
            // Also reached when all pointQuantity samples are used before the target, so the
            // result covers only the sampled span of the arc.
            return true;
        }

        /// <summary>
        /// Real roots of a·T² + b·T + c by the quadratic formula, with the −√discriminant root
        /// stored first. Returns null when the discriminant is negative.
        /// </summary>
        static float[] EquationSolve(float a, float b, float c)
        {
            float[] numbers = new float[2];
            float discriminant = b * b - 4 * a * c;
            if (discriminant < 0)
                return null;
            if (discriminant >= 0)
            {
                numbers[0] = (((-b) - Mathf.Sqrt(discriminant)) / (2 * a));
                numbers[1] = (((-b) + Mathf.Sqrt(discriminant)) / (2 * a));
            }
            return numbers;
        }
    }
}
