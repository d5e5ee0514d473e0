/*
 * Mouse aiming for a single archer with a shorter bow. A press readies the arrow and stores the
 * start point, holding re-poses the head, arms, bow and string from the drag, and releasing fires
 * a projectile whose force comes from the drag length. Power is worked out at release inside
 * LunchArrow from the stored pos1 and pos2, while RotateAimingBlog only sets directionVector and
 * the pose. is_Dead, set by KillPlayer, blocks every input phase.
 */
using UnityEngine;

public class PlayerBowShooting_0 : MonoBehaviour
{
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
    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;
    /// <summary>
    /// Ratio of the arm spacing to the left arm's distance from bow_point, used to solve the left
    /// arm angle.
    /// </summary>
    private float k;
    public GameObject arrow;
    public GameObject bullet;
    public bool is_Dead;

    float angle;

    public AudioClip[] lunching_arrow_sound;

    // Use this for initialization
    void Start()
    {
        bowstring.SetVertexCount(3);
        bowstring.GetComponent<LineRenderer>().sortingOrder = 3;
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));

        float X1 = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float X2 = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = X1 / X2;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (is_Dead)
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
            if (is_Dead)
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
            if (is_Dead)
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
        Vector2 vDistance = pos1 - pos2;
        vDistance = Vector2.ClampMagnitude(vDistance, 6.0f);
        // Power rises by 142 per unit of drag up to the 6-unit cap, which gives at most 852. The
        // 300 floor needs a drag of about 2.11 units.
        float power = vDistance.magnitude * 142;

        if(power < 300)
        {
            return;
        }

        // A drag whose end lies right of its start (negative x in pos1 - pos2) fires nothing.
        if(vDistance.x < 0)
        {
            return;
        }

        arrow.SetActive(false);

        // Instantiating bullet (Spining arrow)
        var bulletInstance = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
        // Example: a 3-unit drag gives power 426 and a force of 3 × 426 = 1278 along
        // directionVector.
        Vector2 force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);
    }

    void RotateAimingBlog()
    {
        // directionVector is stored before the angle check. A drag beyond ±60 degrees still sets
        // the launch direction, while the pose stays at the last accepted angle.
        directionVector = (pos1 - pos2);
        directionVector.Normalize();

        angle = Mathf.Atan2(directionVector.y, directionVector.x) * Mathf.Rad2Deg;

        if (angle > 60 || angle < -60)
        {
            return;
        }

        // The head follows only inside ±25 degrees and otherwise keeps its last rotation.
        if (angle < 25 && angle > -25)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        // The +90 turns the right arm to face the aim, and the -90 below restores angle for the
        // left arm solution.
        angle += 90;

        R_arm.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        angle -= 90;

        // This is the same law-of-sines step as for the other archer; Mathf.Asin takes D only
        // within -1 to 1.
        float D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        float deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        float required_angle = 180.0f - deg - angle;
        required_angle += 90;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

        float distance = Vector2.Distance(pos1, pos2);
        if (distance > 6.0f)
        {
            distance = 6.0f;
        }

        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        // The pull is a quarter of the drag, which is at most 1.5 units past the rest offset. The
        // string's middle vertex moves back by the same quarter.
        R_arm_part.localPosition = new Vector2(0, offset + (distance / 4.0f));
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }

        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg)));

        //Bowstring
        bowstring.SetPosition(1, new Vector3(-0.4f - (distance / 4), -0.1f, 0.0f));
    }

    private void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }

    private void Reset_R_arm_part()
    {
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset);
        R_arm_spr_rnd.enabled = true;
    }

    public void KillPlayer()
    {
        // is_Dead is set first, so Update ignores input from here on.
        is_Dead = true;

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

    void ReleaseBow()
    {
        // Deattaching bow
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        // The bow takes the left arm part's velocity as it detaches.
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
