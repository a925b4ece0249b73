/*
 * Balances one body on two procedurally placed feet. Each physics step while standing, ApplyForces
 * pushes and tilts the body from key input and its current tilt, and hands the player to the game
 * controller's KillPlayer once the tilt passes a limit while the floor flag is set. A jump fires
 * when the jump key is released. UpdateFeetPositionIfNecessary then picks new foot targets,
 * stepping one foot at a time. Each frame, Update eases the foot objects toward those targets and
 * redraws each leg line to a fixed point on the body.
 */
using UnityEngine;

public class PrototypeMesh : MonoBehaviour
{
    public GameObject leftFoot, rightFoot;

    public GameObject eye;

    /// <summary>
    /// Stays null if no object named "Game1Controller" exists; its one use is guarded.
    /// </summary>
    private Game1Controller gameController;
    private Rigidbody2D rigidBody;
    private Transform transform;
    private Vector3 bottomPos;

    public bool disabled = false;
    public float jumpingForce = 200;
    public bool standing { get; private set; } = true;
    public bool jumping { get; private set; } = false;
    public KeyCode leftKey = KeyCode.LeftArrow;
    public KeyCode rightKey = KeyCode.RightArrow;
    public KeyCode jumpKey = KeyCode.UpArrow;
    public float difficulty = 3;

    /// <summary>
    /// Index of the collider vertex with the lowest local y, found once in Start.
    /// </summary>
    private int lowestPointIndex;
    private RaycastHit2D hit;

    /// <summary>
    /// Foot that stepped last; null until the first step, so the first step goes to the left foot.
    /// </summary>
    private GameObject movingFoot;

    public float legLength = 1.5f;

    private PolygonCollider2D collider;

    /// <summary>
    /// World-space targets the feet ease toward; set only when a step happens, read every frame.
    /// </summary>
    private Vector2 leftFootPos, rightFootPos;

    public bool facingLeft = false;

    public float minDist = 0.75f, maxDist = 0.75f;

    /// <summary>
    /// Time.time of the last step; steps come at most every 0.25 s unless a foot is more than 2
    /// units off vertically.
    /// </summary>
    private float lastFootUpdate = 0f;

    /// <summary>
    /// Leg attachment point kept in the body's local space, so it follows the body as it moves and
    /// rotates.
    /// </summary>
    private Vector3 legTopPoint;

    private bool fruitTouchingFloor = false;

    private bool jumpKeyHeld = false;

    private PlayerCustomisationBehaviour customisedPlayer;

    // Use this for initialization
    void Start()
    {
        // Find game controller object
        gameController = GameObject.Find("Game1Controller")?.GetComponent("Game1Controller") as Game1Controller;

        rigidBody = GetComponent<Rigidbody2D>();
        transform = GetComponent<Transform>();
        collider = GetComponent<PolygonCollider2D>();
        customisedPlayer = GetComponent<PlayerCustomisationBehaviour>();

        // The collider point nearest a spot 10 units below the centre of mass lies on the
        // underside; it is raised 0.2 and stored locally.
        Vector3 downPos = rigidBody.worldCenterOfMass + Vector2.down * 10;
        Vector2 closestPoint = collider.ClosestPoint(downPos);
        legTopPoint = transform.InverseTransformPoint(new Vector3(closestPoint.x, closestPoint.y + 0.2f, 0));

        if (facingLeft)
        {
            // The eye goes on the collider point nearest a spot up and to the facing side, lowered
            // 0.25, at z -2 so it draws in front; facing left also turns it 180 degrees about y.
            Vector3 eyePos = rigidBody.worldCenterOfMass + Vector2.up * 10 + Vector2.left * 10;
            Vector2 closest = collider.ClosestPoint(eyePos);
            eye.transform.position = new Vector3(closest.x, closest.y - 0.25f, -2);
            eye.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            Vector3 eyePos = rigidBody.worldCenterOfMass + Vector2.up * 10 + Vector2.right * 10;
            Vector2 closest = collider.ClosestPoint(eyePos);
            eye.transform.position = new Vector3(closest.x, closest.y - 0.25f, -2);
        }

        lowestPointIndex = GetLowestColliderPointIndex();

        // Both feet start at the centre of mass, so the first call places a foot only if the
        // body's lowest point is 2 or more units below it, or more than 0.25 s has passed.
        leftFootPos = rigidBody.worldCenterOfMass;

        rightFootPos = rigidBody.worldCenterOfMass;

        UpdateFeetPositionIfNecessary();
    }

    void FixedUpdate()
    {
        if (disabled) return;

        bottomPos = rigidBody.worldCenterOfMass - Vector2.up;

        // Once a fall clears standing, nothing in this class sets it again, so the body gets no
        // further balance forces.
        if (standing) ApplyForces();

        // A release is found against the key at the last physics step, so one that falls in a
        // frame without a physics step is not missed.
        bool jumpReleased = jumpKeyHeld && !Input.GetKey(jumpKey);
        jumpKeyHeld = Input.GetKey(jumpKey);

        if (jumpReleased && !jumping && standing)
        {
            jumping = true;
            // With a tilt component of 0.1, the jump force is (-100, jumpingForce). jumping stays
            // true until ApplyForces finds ground under the leg ray.
            rigidBody.AddForce(new Vector2((transform.rotation.z) * -1000, jumpingForce));

            // Play Jumping Sound
            customisedPlayer.PlaySoundJump();
        }

        UpdateFeetPositionIfNecessary();
    }

    void Update()
    {
        if (leftFoot != null && rightFoot != null)
        {
            // The left foot's z is zeroed so it eases toward targets at z 0, then set to -1
            // afterwards, which draws it in front.
            leftFoot.transform.position = new Vector3(leftFoot.transform.position.x, leftFoot.transform.position.y, 0);

            // Feet move before the leg tops are set, because each leg line's end is expressed in
            // its foot's local space.
            UpdateFootAfterPhysics(leftFoot, leftFootPos);
            UpdateFootAfterPhysics(rightFoot, rightFootPos);

            UpdateLegTop(leftFoot);
            UpdateLegTop(rightFoot);

            leftFoot.transform.position = new Vector3(leftFoot.transform.position.x, leftFoot.transform.position.y, -1);
        }

    }

    Vector2 GetLowestPoint()
    {
        // The vertex was chosen in the unrotated local frame, so once the body tilts it may not be
        // the lowest point in world space.
        return collider.transform.TransformPoint(collider.points[lowestPointIndex]);
    }

    void ApplyForces()
    {
        Vector2 lowestPoint = GetLowestPoint();

        // The ray starts on a vertex of the body's own collider, so the check below ignores hits
        // on that collider.
        hit = Physics2D.Raycast(lowestPoint, Vector2.down, legLength);

        // rotation.z is the quaternion component, sin(angle/2) for a turn about z, so 0.45 is
        // roughly a 53 degree tilt; both the tilt and the floor flag must hold.
        if (Mathf.Abs(transform.rotation.z) >= 0.45f && fruitTouchingFloor)
        {
            standing = false;

            // Play Fall Sound
            customisedPlayer.PlaySoundFall();


            if (gameController)
            {
                gameController.KillPlayer(gameObject);
            }

        }

        // Ground within legLength clears jumping and adds an upward force of twice gravity times
        // mass, which holds the body up on its legs.
        if (hit.collider != null && hit.collider != collider)
        {
            jumping = false;

            rigidBody.AddForce(-Physics.gravity * 2 * rigidBody.mass);

        }

        if (!jumping) rigidBody.AddForce(new Vector2(transform.rotation.z, 0) * -10f);

        // The torque has the same sign as the tilt, so it grows the tilt; a higher difficulty tips
        // the body faster.
        rigidBody.AddTorque(transform.rotation.z * difficulty);

        // Left gives +1, pushing the base rightwards, which turns the body counterclockwise so its
        // top leans left; both keys together cancel to zero.
        rigidBody.AddForceAtPosition(GetInputAxisVector() * 3, lowestPoint);
    }

    Vector2 GetInputAxisVector()
    {
        float val = 0;

        val -= Input.GetKey(rightKey) ? 1 : 0;

        val += Input.GetKey(leftKey) ? 1 : 0;

        return new Vector2(val, 0);
    }

    int GetLowestColliderPointIndex()
    {
        float lowestPoint = float.PositiveInfinity;
        int index = 0;

        for (int i = 0; i < collider.points.Length; i++)
        {
            // Strict less-than keeps the first vertex on ties; with no points the result is 0.
            if (collider.points[i].y < lowestPoint)
            {
                lowestPoint = collider.points[i].y;
                index = i;
            }
        }

        return index;
    }

    void UpdateFeetPositionIfNecessary()
    {
        float leftDistX = Mathf.Abs(leftFootPos.x - rigidBody.worldCenterOfMass.x);
        float rightDistX = Mathf.Abs(rightFootPos.x - rigidBody.worldCenterOfMass.x);

        float leftDistY = Mathf.Abs(leftFootPos.y - GetLowestPoint().y);
        float rightDistY = Mathf.Abs(rightFootPos.y - GetLowestPoint().y);

        // No step is taken while both feet are within 2 units vertically of the lowest point and
        // closer than minDist horizontally to the centre of mass.
        if (leftDistY < 2 && rightDistY < 2 && leftDistX < minDist && rightDistX < minDist) return;

        Vector2[] newFeetPos = findNewFeetPositions();

        // With the defaults minDist = maxDist = 0.75, a new foot lands exactly 0.75 from the
        // centre and fails the strict check at once, so the 0.25 s timer sets the stepping pace.
        if (leftDistY > 2 || rightDistY > 2 || Time.time - lastFootUpdate > 0.25f)
        {
            lastFootUpdate = Time.time;
        // Feet alternate: if the left moved last, the right gets the right-hand target, and the
        // reverse.
        UpdateMovingFoot(movingFoot == leftFoot ? newFeetPos[1] : newFeetPos[0]);
        }

    }

    Vector2[] findNewFeetPositions()
    {
        float posX = rigidBody.worldCenterOfMass.x;

        float left_X = posX - UnityEngine.Random.Range(minDist, maxDist);
        float right_X = posX + UnityEngine.Random.Range(minDist, maxDist);

        float left_y = GetFootYComponent(left_X);
        float right_y = GetFootYComponent(right_X);

        return new Vector2[] { new Vector2(left_X, left_y), new Vector2(right_X, right_y) };
    }

    float GetFootYComponent(float xPos)
    {
        Vector2 lowestPoint = GetLowestPoint();

        Vector2 footPos = new Vector2(xPos, lowestPoint.y);

        // This local hit shadows the field, so the ApplyForces result is untouched.
        RaycastHit2D hit = Physics2D.Raycast(footPos, Vector2.down, legLength);
        
        if (hit.collider != null)
        {
            return hit.point.y;
        }

        // With no ground, the foot hangs a full leg below: lowest y 1.0 and legLength 1.5 give
        // -0.5.
        return footPos.y - legLength;
    }

    void UpdateMovingFoot(Vector3 pos)
    {
        // Targets are raised by half the left foot sprite's height, and that height is used for
        // both feet.
        float height = leftFoot.GetComponent<SpriteRenderer>().bounds.size.y;

        Vector3 newPos = new Vector3(pos.x, pos.y + (height / 2), pos.z);

        Debug.DrawLine(transform.position, newPos);

        // update appropriate foot pos
        if (movingFoot == leftFoot)
        {
            movingFoot = rightFoot;

            rightFootPos = newPos;
        }
        else
        {
            movingFoot = leftFoot;

            leftFootPos = newPos;
        }
    }

    /// <summary>
    /// Sets one foot's target directly, lifting it by that foot's own sprite height, without
    /// changing movingFoot.
    /// </summary>
    void MoveFootTo(GameObject foot, Vector3 newPos)
    {
        float height = foot.GetComponent<SpriteRenderer>().bounds.size.y;

        Vector3 pos = new Vector3(newPos.x, newPos.y + (height / 2), newPos.z);

        // update appropriate foot pos
        if (foot == leftFoot)
        {
            leftFootPos = pos;
        }
        else
        {
            rightFootPos = pos;
        }
    }

    void UpdateFootAfterPhysics(GameObject foot, Vector3 pos)
    {
        // Feet freeze in place while fallen or in the air.
        if (!standing || jumping) return;

        Debug.DrawLine(transform.position, pos);

        float dist = Vector3.Distance(foot.transform.position, pos);

        // Closer feet snap faster: a distance of 0.2 gives a lerp factor of 0.8, and any distance
        // of 0.75 or more gives 0.25.
        float speed = Mathf.Clamp(1f - dist, 0.25f, 1f);

        // Only the stepping foot arcs up: at a distance of 0.5 it lifts by sin(0.5) × 0.5, about
        // 0.24.
        float moveUp = foot == movingFoot ? Mathf.Clamp(Mathf.Sin(dist), 0f, 1f) * 0.5f : 0f;

        Vector3 newFootPos = new Vector3(pos.x, pos.y + moveUp, pos.z);

        foot.transform.position = Vector3.Lerp(foot.transform.position, newFootPos, (speed));

        //faces feet left or right
        foot.transform.rotation = Quaternion.Euler(0, facingLeft ? 180 : 0, 0);
    }

    void UpdateLegTop(GameObject foot)
    {
        LineRenderer renderer = foot.GetComponent<LineRenderer>();

        Vector3 worldPoint = transform.TransformPoint(legTopPoint);
        // Point 1 of the leg line is the body's leg top, converted into the foot's local space.
        renderer.SetPosition(1, renderer.gameObject.transform.InverseTransformPoint(worldPoint));

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only collisions with parented objects change the flag: true for a parent tagged "floor",
        // false for any other parent; leaving a collision does not reset it.
        if (collision.gameObject.transform.parent)
        {
            GameObject parentObject = collision.gameObject.transform.parent.gameObject;
            fruitTouchingFloor = parentObject != null && parentObject.CompareTag("floor");
        }
    }
}
