/*
 * Steers a bot along the track. Each physics step it checks for ground under the body, kills the
 * bot if it has left the ground while on camera, and grows a look-ahead length. Unless the parent
 * is stopped, it then casts boxes forward and sideways. A forward hit on a new collider runs
 * WayBuilder, which picks a target x and calls Parent.MoveTo; a side hit triggers Dodge. The hit
 * field is shared, and each planner reads the cast made just before it.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using Telretor.Application.Managers;
using static Telretor.Application.Managers.SettingsManager;

namespace Telretor.Application.Entities
{
    public class BotBody : Entity
    {
        /// <summary>
        /// Owning bot; OnCreate writes this body into Parent.body, so Parent must be assigned
        /// before OnCreate runs.
        /// </summary>
        public Bot Parent;
        /// <summary>
        /// Result of the latest cast; WayBuilder and Dodge read it right after the cast that filled
        /// it, so the order of cast and call matters.
        /// </summary>
        RaycastHit hit;
        /// <summary>
        /// Last forward hit that led to planning; a forward hit on the same collider does not
        /// replan until this is cleared.
        /// </summary>
        RaycastHit prevHit;
        Ray ray;
        /// <summary>
        /// Forward cast distance: reset to 0.05 × speed after planning and grown each physics step,
        /// up to 15.
        /// </summary>
        public float rayLength;
        /// <summary>
        /// True from a Dodge call until the delayed reset, and blocks further dodges meanwhile.
        /// </summary>
        bool dodge;

        LayerMask mask;

        List<Ray> rays = new List<Ray>();
        List<Ray> sideRays = new List<Ray>();
        List<float> gateHoles = new List<float>();
        
        public BotBody() { }

        protected override void OnCreate()
        {
            base.OnCreate();
            // Casts use ~mask, so these layers are ignored and all others are hit.
            mask = LayerMask.GetMask("Marker", "Bot", "Coin", "Default", "Boost", "EraseBlock", "Ground");

            Parent.body = this;
            ClearPrev();
            rays.Add(new Ray(new Vector3(-0.3f, 0.3f, 0), new Vector3(-2.5f, 0, 15)));
            rays.Add(new Ray(new Vector3(0, 0.3f, 0), new Vector3(0, 0, 15)));
            rays.Add(new Ray(new Vector3(0.3f, 0.3f, 0), new Vector3(2.5f, 0, 15)));

            // The first three side directions point left (negative x) and the last three point
            // right; Dodge relies on this split at Count / 2.
            sideRays.Add(new Ray(Vector3.zero, new Vector3(-4, 0, 0.5f)));
            sideRays.Add(new Ray(Vector3.zero, new Vector3(-4, 0, 3)));
            sideRays.Add(new Ray(Vector3.zero, new Vector3(-4, 0, -2)));
            sideRays.Add(new Ray(Vector3.zero, new Vector3(4, 0, -2)));
            sideRays.Add(new Ray(Vector3.zero, new Vector3(4, 0, 3)));
            sideRays.Add(new Ray(Vector3.zero, new Vector3(4, 0, 0.5f)));
        }


        void OnCollisionEnter(Collision collision)
        {
            // Touching an Obstacle-layer collider kills the bot; the isDead check keeps BotDied
            // from running twice.
            if(collision.collider.gameObject.layer == LayerMask.NameToLayer("Obstacle"))
            {
                if (!Parent.isDead)
                {
                    Parent.BotDied();
                }
                return;
            }
            
        }

        void RayThrow()
        {
            for (int i = 0; i < rays.Count; i++)
            {
                ray = new Ray(gameObject.transform.position + rays[i].origin, rays[i].direction.normalized * rayLength);
                // The box, with half extents 0.5 × 6, is swept along each forward direction up to
                // rayLength; a hit replans only if its collider differs from prevHit.
                if (Physics.BoxCast(GetPosition() + new Vector3(0, 0, Parent.GetPositionZ()), new Vector3(0.5f, 6), rays[i].direction, out hit, Quaternion.identity, rayLength, ~mask))
                {
                    if (prevHit.collider != hit.collider)
                    {
                        WayBuilder();
                    }
                    // Moving traps are never stored in prevHit, so every forward hit on one
                    // replans against the trap's current position.
                    if (hit.collider.GetComponent<MovingTrap>() == null)
                    {
                        prevHit = hit;
                    }
                }
                if (Physics.Raycast(ray, out hit, rayLength, ~mask)) { }
            }

            for (int i1 = 0; i1 < sideRays.Count; i1++)
            {
                ray = new Ray(gameObject.transform.position + sideRays[i1].origin, sideRays[i1].direction);
                if (Physics.BoxCast(GetPosition() + new Vector3(0, 0.4f, Parent.GetPositionZ()), new Vector3(0.1f, 0.4f), sideRays[i1].direction, out hit, Quaternion.identity, 1.5f, ~mask))
                {
                    // Gates never cause a dodge, and only one dodge runs at a time; the flag
                    // clears after 20 / speed, e.g. 2 at speed 10.
                    if (hit.collider.GetComponent<Gates>() == null && !dodge)
                    {
                        Dodge(i1);
                        this.Sequence(
                            this.Delay(20 / 
                            Parent.speed), 
                            this.Finish(() => dodge = false));
                    }
                    // Any side hit, gate or not, clears prevHit, so the next forward hit replans
                    // even on the same collider.
                    ClearPrev();
                    this.Sequence(
                        this.Delay(20 / 
                        Parent.speed), 
                        this.Finish(() => dodge = false));
                }
            }

        }

        /// <summary>
        /// A left-side ray (i &lt; Count / 2) sends the bot past the obstacle's right edge plus
        /// Math.Random(10f, 15f) / 10f, and a right-side ray sends it past the left edge minus that
        /// amount. Example: center 2 and width 2 give a right edge of 3 and a threshold of 4.5; a
        /// bot at 3.5 with a draw of 12 moves to 4.2. A bot already past the threshold stays put.
        /// </summary>
        void Dodge(int i)
        {
            dodge = true;
            if(hit.collider != null)
            {
                if(i < sideRays.Count / 2)
                {
                    if(GetPositionX() < hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + 1.5f)
                    {
                        Parent.MoveTo(Math.Random(2f, 4f) / Parent.speed, hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + Math.Random(10f, 15f) / 10f, true);
                    }                   
                }
                else if(i >= sideRays.Count / 2)
                {
                    if(GetPositionX() > hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - 1.5f)
                    {
                        Parent.MoveTo(Math.Random(2f, 4f) / Parent.speed, hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - Math.Random(10f, 15f) / 10f, true);
                    }
                }
            }
        }

        /// <summary>
        /// For gates and other obstacles, x is sampled from -8 to 8 in 0.1 steps at the obstacle's
        /// z. Each sample whose OverlapBox (triggers included) finds nothing outside mask is kept,
        /// and the bot moves to one of them over hit.distance / speed. For moving traps, the side
        /// is chosen from the trap's direction and the borders.
        /// </summary>
        void WayBuilder()
        {
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.tag.Equals("GATES"))
                {
                    double step = 0.1;
                    double area = 16;
                    Vector3 pos = hit.collider.transform.position;

                    List<float> coordinates = new List<float>();

                    for (double i = -(area / 2); i <= area / 2; i += step)
                    {
                        var colliders = Physics.OverlapBox(new Vector3((float)i, 0, pos.z), new Vector3(1, 1, 5), Quaternion.identity, ~mask, QueryTriggerInteraction.Collide);
                        if (colliders.Length <= 0)
                        {
                            coordinates.Add((float)i);
                        }
                    }

                    // With no free x, prevHit is cleared so this collider is replanned on its next
                    // hit; the return also skips the rayLength reset.
                    if(coordinates.Count < 1)
                    {
                        prevHit = new RaycastHit();
                        return;
                    }

                    // The comparator sorts candidates from farthest to nearest to the bot's x. The
                    // index comes from Math.Random(0, min(40, Count - 1)), e.g. a bound of 40 when
                    // 161 samples are free.
                    coordinates.Sort((pos1, pos2) => Mathf.Abs(Parent.transform.position.x - pos2).CompareTo(Mathf.Abs(Parent.transform.position.x - pos1)));

                    Parent.MoveTo(hit.distance / Parent.speed, coordinates[Math.Random(0, Math.Min(40, coordinates.Count - 1))]);
                }
                else if (hit.collider.GetComponent<MovingTrap>() != null)
                {
                    // Trap moving left: the target is normally its right edge + 1.4, but its left
                    // edge − 4 if right edge + 0.7 passes rightBorder. Every target gets
                    // Math.Random(-3f, 3f) / 10f jitter, and the duration is the gap from the
                    // bot's z to the trap's near z face, divided by speed.
                    if (hit.collider.GetComponent<MovingTrap>().currentDirection == MovingTrap.Direction.LEFT)
                    {
                        if(hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + 0.7f > Parent.rightBorder)
                        {
                            Parent.MoveTo((hit.collider.bounds.center.z - hit.collider.bounds.size.z / 2 - Parent.GetPositionZ()) / Parent.speed, hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - 4 + Math.Random(-3f, 3f) / 10f);
                        }
                        else if(hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - 0.7f < Parent.leftBorder)
                        {
                            Parent.MoveTo((hit.collider.bounds.center.z - hit.collider.bounds.size.z / 2 - Parent.GetPositionZ()) / Parent.speed, hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + 1.4f + Math.Random(-3f, 3f) / 10f);
                        }
                        else
                        {
                            Parent.MoveTo((hit.collider.bounds.center.z - hit.collider.bounds.size.z / 2 - Parent.GetPositionZ()) / Parent.speed, hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + 1.4f + Math.Random(-3f, 3f) / 10f);
                        }
                    }
                    else if(hit.collider.GetComponent<MovingTrap>().currentDirection == MovingTrap.Direction.RIGHT)
                    {
                        // Trap moving right mirrors this: the target is normally its left edge −
                        // 1.4, but its right edge + 4 when left edge − 0.7 is below leftBorder.
                        if (hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + 0.7f > Parent.rightBorder)
                        {
                            Parent.MoveTo((hit.collider.bounds.center.z - hit.collider.bounds.size.z / 2 - Parent.GetPositionZ()) / Parent.speed, hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - 1.4f + Math.Random(-3f, 3f) / 10f);
                        }
                        else if (hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - 0.7f < Parent.leftBorder)
                        {
                            Parent.MoveTo((hit.collider.bounds.center.z - hit.collider.bounds.size.z / 2 - Parent.GetPositionZ()) / Parent.speed, hit.collider.bounds.center.x + hit.collider.bounds.size.x / 2 + 4 + Math.Random(-3f, 3f) / 10f);
                        }
                        else
                        {
                            Parent.MoveTo((hit.collider.bounds.center.z - hit.collider.bounds.size.z / 2 - Parent.GetPositionZ()) / Parent.speed, hit.collider.bounds.center.x - hit.collider.bounds.size.x / 2 - 1.4f + Math.Random(-3f, 3f) / 10f);
                        }
                    }
                }
                else
                {
                    double step = 0.1;
                    double area = 16;
                    Vector3 pos = hit.collider.transform.position;

                    List<float> coordinates = new List<float>();

                    for (double i = -(area / 2); i <= area / 2; i += step)
                    {
                        // Same scan as for gates, but the box's half height is 20 instead of 1, so
                        // higher obstacles also block a candidate x.
                        var colliders = Physics.OverlapBox(new Vector3((float)i, 0, pos.z), new Vector3(1, 20 , 5), Quaternion.identity, ~mask, QueryTriggerInteraction.Collide);
                        if (colliders.Length <= 0)
                        {
                            coordinates.Add((float)i);
                        }
                    }

                    if (coordinates.Count < 1)
                    {
                        prevHit = new RaycastHit();
                        return;
                    }

                    coordinates.Sort((pos1, pos2) => Mathf.Abs(Parent.transform.position.x - pos2).CompareTo(Mathf.Abs(Parent.transform.position.x - pos1)));

                    Parent.MoveTo(hit.distance / Parent.speed, coordinates[Math.Random(0, Math.Min(40, coordinates.Count - 1))]);
                }
            }
            // Shortens the look-ahead after planning, e.g. to 1 at speed 20; FixedUpdate grows it
            // by speed × fixedDeltaTime × 0.5 per step, capped at 15.
            rayLength = 0.05f * Parent.speed;
        }


        protected override void FixedUpdate()
        {       
            // If the small box below the body overlaps no collider on any layer, the bot has left
            // the ground; it dies only if it is alive and on camera.
            if(!Physics.CheckBox(gameObject.transform.position + new Vector3(0, -0.8f, 0), new Vector3(0.2f, 0.5f, 0.2f)) && !Parent.isDead && Parent.onCamera)
            {
                Parent.BotDied();
            }
            rayLength = Mathf.Clamp(rayLength + Parent.speed * Time.fixedDeltaTime * 0.5f, 0, 15);
            if (!Parent.stop)
            {
                RayThrow();
            }
        }

        /// <summary>
        /// Forgets the last planned collider, so the next forward hit replans even on the same one.
        /// </summary>
        public void ClearPrev()
        {
            prevHit = new RaycastHit();
        }

    }
}
