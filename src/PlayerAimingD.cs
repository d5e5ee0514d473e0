/*
 * Mouse-driven aiming for one archer: pressing readies the arrow, holding poses the arms, head,
 * bow and bowstring to follow the drag, and releasing fires a projectile. Update stores the press
 * point in pos1 and the current pointer in pos2. RotateAimingBlog turns that drag into a power
 * value, then Moving pulls the arm and string, and Rotating turns the body parts and sets
 * directionVector. LunchArrow reuses the power and directionVector left by the last aiming pass,
 * and KillPlayer hands the arm, bow and arrow over to physics.
 */
using UnityEngine;

public class PlayerAimingD : MonoBehaviour
{
    public static PlayerAimingD Instance;

    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part; // not a parent
    public Transform L_arm_part; // not a parent
    public Transform head;
    public Transform bow;
    public Transform bow_point;

    // Aiming
    public bool isAiming = false;
    private Vector2 pos1;
    private Vector2 pos2;
    private Vector2 directionVector;

    private Vector2 fingerVector;
    private Vector2 previous_fingerVector;
    private Vector2 vDistance;
    private Vector2 force;

    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;
    /// <summary>
    /// Ratio of the spacing between the two arms to the left arm's distance from bow_point; it is
    /// set once in Start and used by Rotating to solve the left arm angle.
    /// </summary>
    private float k;
    private GameObject bulletInstance;
    public GameObject arrow;
    public GameObject[] bullets;
    public bool isGameOver = false;
    public bool arrow_is_active = false;

    float angle;
    float power;
    float distance;
    float offset;
    float D;
    float deg;
    float required_angle;

    public AudioClip[] lunching_arrow_sound;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The string has three vertices: the top end, the middle that gets pulled, and the bottom
        // end. Only the middle vertex moves while aiming.
        bowstring.SetVertexCount(3);
        bowstring.GetComponent<LineRenderer>().sortingOrder = 3;
        bowstring.SetPosition(0, new Vector3(-0.4f, 3.07f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -3.07f, 0));

        float X1 = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float X2 = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = X1 / X2;
    }

    // Update is called once per frame
    void Update()
    {
        // A press needs GlobalVariables to allow aiming, while holding and releasing check only
        // game over and this archer's isAiming.
        if(Input.GetMouseButtonDown(0))
        {
            if(GlobalVariables.Instance.GetGameOver())
            {
                return;
            }

            if (!GlobalVariables.Instance.GetAiming())
            {
                return;
            }

            if (!isAiming)
            {
                isAiming = true;
            }

            arrow.SetActive(true);

            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos1 = new Vector2(wp.x, wp.y);
        }

        if (Input.GetMouseButton(0))
        {
            if (GlobalVariables.Instance.GetGameOver())
            {
                return;
            }

            if (!isAiming)
            {
                return;
            }

            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos2 = new Vector2(wp.x, wp.y);
            RotateAimingBlog();
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (GlobalVariables.Instance.GetGameOver())
            {
                return;
            }

            if (!isAiming)
            {
                return;
            }

            isAiming = false;
            bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
            LunchArrow();
        }
    }

    void LunchArrow()
    {
        // Power comes from the last RotateAimingBlog call. If the drag was too short to reach 71,
        // nothing is fired and the aiming arrow stays shown.
        if (power < 71)
        {
            return;
        }

        arrow.SetActive(false);
        arrow_is_active = false;

        // Instantiating bullet (Spining arrow)
        bulletInstance = Instantiate(bullets[0], arrow.transform.position, arrow.transform.rotation);
        // Force grows with the square of the pull: a 2-unit drag gives power 600 and a force of 2
        // × 600 = 1200 along directionVector, and the 6-unit cap gives at most 6 × 1800 = 10800.
        force = directionVector * vDistance.magnitude * power;
        // The spawned projectile is turned a further -90 degrees about z from the aiming arrow's
        // rotation.
        bulletInstance.transform.Rotate(0, 0, -90);
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);
    }

    void RotateAimingBlog()
    {
        fingerVector = (pos1 - pos2);

        if (previous_fingerVector == fingerVector)
        {
            return;
        }

        fingerVector.Normalize();
        vDistance = pos1 - pos2;
        // The drag is capped at 6 world units, so power tops out at 1800. Power is stored before
        // the 71 check, so a drag shorter than about 0.24 units leaves the pose unchanged and
        // makes LunchArrow refuse to fire.
        vDistance = Vector2.ClampMagnitude(vDistance, 6);

        power = vDistance.magnitude * 300;

        if (power < 71)
        {
            return;
        }

        if (!arrow_is_active)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        Moving();
        Rotating();
        previous_fingerVector = fingerVector;
    }

    private void Moving()
    {
        // Distance is capped at 6 to match the clamp on vDistance.
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6)
        {
            distance = 6;
        }

        offset = R_arm.InverseTransformPoint(bow_point.position).y + 2.0f;
        // The right arm part slides out by a third of the drag, which is at most 2 units past its
        // rest offset from bow_point. The bowstring's middle vertex moves back by the same third.
        R_arm_part.localPosition = new Vector2(0, offset + (distance / 3));
        // Once the part passes 0.029 on its local y axis, the right arm sprite is hidden.
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }

        //Bowstring
        bowstring.SetPosition(1, new Vector3(-0.4f - (distance / 3), -0.1f, 0.0f));
    }

    private void Rotating()
    {
        // Example: with pos1 - pos2 = (1, 1), the angle is 45 degrees, so the head stops at 25 and
        // the right arm turns to 135.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        // The aim is held within -60 to 65 degrees. directionVector is built from this limited
        // angle, so shots leave along the posed aim rather than along the raw drag.
        if (angle > 65)
        {
            angle = 65.0f;
        }
        else if (angle < -60)
        {
            angle = -60;
        }

        if (angle < 25 && angle > -25)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else if (angle > 25)
        {
            head.rotation = Quaternion.AngleAxis(25, Vector3.forward);
        }
        else
        {
            head.rotation = Quaternion.AngleAxis(-25, Vector3.forward);
        }

        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);

        // This is a law-of-sines step, with deg the angle that k's side ratio gives. Mathf.Asin
        // takes D only within -1 to 1, which holds while k times sin(angle) stays in that range.
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;
        required_angle += 90;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

        // The bow tilt uses the same deg, so it stays in line with the left arm solution.
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg)));
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    private void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 3.07f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -3.07f, 0));
    }

    private void Reset_R_arm_part()
    {
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 2.0f;
        R_arm_part.localPosition = new Vector2(0, offset);
        R_arm_spr_rnd.enabled = true;
    }

    /// <summary>
    /// Lets the right arm part swing freely on its hinge, restores the string, and schedules the
    /// arrow and the bow to drop off after separate random delays of 0.1 to 0.3 seconds.
    /// </summary>
    public void KillPlayer()
    {
        // Stopping rotation
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");

        // Spining R_arm_part
        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        // Resetting BowString and R_arm_part
        ResetBowString();
        R_arm_part.localPosition = new Vector2(0, -0.76f);
        R_arm_spr_rnd.enabled = true;

        // Bow release
        Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
    }

    /// <summary>
    /// The bow leaves the hierarchy and takes the left arm part's current velocity, so it falls
    /// away moving with the arm.
    /// </summary>
    void ReleaseBow()
    {
        // Deattaching bow
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrow()
    {
        // Deattaching arrow
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }
}
