/*
 * Mirrors the player-one aiming rig for player two. The drag is read the other way round (pos2
 * minus pos1), the right arm is offset by -90 degrees instead of +90, and the left arm's extra
 * term is -90 instead of +90. The arrow is pushed against directionVector and tagged "Two".
 * RotateAimingBlog checks the drag, shows the arrow and calls Moving then Rotating. LunchArrow
 * relies on the power and directionVector that call leaves in fields. Start publishes Instance,
 * lays out the bowstring and computes k, which Rotating uses.
 */
using UnityEngine;

public class Player_Two_Aiming_K : MonoBehaviour
{
    public Transform R_arm, L_arm, R_arm_part, L_arm_part, head, bow, bow_point;
    public bool isAiming;
    Vector2 directionVector;

    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;

    /// <summary>
    /// Ratio of the arm spacing to the left-arm-to-bow-point spacing from the starting pose; the
    /// left arm and bow angles depend on it.
    /// </summary>
    float k;

    public GameObject arrow;
    public GameObject[] bullets;

    public bool is_Dead;

    float angle;

    public bool is_frozen;
    public AudioClip[] lunching_arrow_sound;

    public int countArrow;
    public GameObject[] arrowsEffect;

    public static Player_Two_Aiming_K Instance
    {
        get;
        set;
    }
    void Start()
    {
        Instance = this;

        bowstring.SetVertexCount(3);
        bowstring.sortingOrder = 3;
        bowstring.SetPosition(0, new Vector3(-0.4f, +3.07f, 0f));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
        bowstring.SetPosition(2, new Vector3(-0.4f, -3.07f, 0f));

        // Start of my code
        float R_L_arm_distance = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);

        float l_arm_point_distance =
            Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);

        // Example: arms 1.5 apart and left arm 3.0 from the bow point give k = 0.5.
        k = R_L_arm_distance / l_arm_point_distance;
        // End my code
    }

    /// <summary>
    /// Has no body, so calling it does nothing.
    /// </summary>
    public void ArrowEffect()
    {
    }

    Vector2 previous_fingerVector;

    float power;
    Vector2 vDistance;
    Vector2 fingerVector;
    float D, deg, required_angle;
    bool arrow_is_active;
    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        if (is_frozen)
            return;

        // current position relative to starting point
        fingerVector = pos2 - pos1;

        if (previous_fingerVector == fingerVector) return;
        // calculate angle
        fingerVector.Normalize();

        // Capping the drag at 6 units keeps power in the range 0 to 1800; a 4 unit drag gives
        // 1200.
        vDistance = Vector2.ClampMagnitude(pos2 - pos1, 6);

        // calculate power
        power = vDistance.magnitude * 300;

        // Drags under 1 unit still overwrite power with a value below 300, so the next LunchArrow
        // does nothing.
        if (power < 300) return;

        // Shows the arrow once per draw; LunchArrow resets the flag when it fires.
        if (!arrow_is_active) {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        Moving(pos1, pos2);
        Rotating();

        previous_fingerVector = fingerVector;
    }

	float offset;
    float distance;
    void Moving(Vector2 pos1, Vector2 pos2)
    {
        // Arm Part Moving
        distance = Vector2.Distance(pos1, pos2);

        // With the 6 unit cap, the arm part and the string's middle point shift by at most
        // distance / 3 = 2 units.
        if (distance > 6f)
        {
            distance = 6f;
        }

        // Base height is the bow point's y in R_arm's local space plus 2, the same base
        // Reset_R_arm_part uses.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 2;
        R_arm_part.localPosition = new Vector2(0, offset + (distance / 3));

        // The arm sprite is hidden as soon as the part rises above 0.029 local y.
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }
        // bowstring Moving
        bowstring.SetPosition(1, new Vector3(-0.4f - (distance / 3f), -0.1f, 0f));
    }

    /// <summary>
    /// Aims the rig at the clamped angle, turns the head within ±25 degrees, and stores
    /// directionVector as the unit vector at that angle.
    /// </summary>
    void Rotating()
    {
        // atan2 slow, but if someone want angle from -180 to 180, it is perfect!
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

		// Aim range is -60 to 65 degrees; -70 becomes -60, which leaves the head at -25.
		if(angle > 65f) {
			angle = 65f;
		} else if(angle < -60f) {
			angle = -60f;
		}
		if (angle<25f && angle>-25f) {
			head.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		} else if (angle>25f) {
			head.rotation = Quaternion.AngleAxis (25f, Vector3.forward);
		} else {
			head.rotation = Quaternion.AngleAxis (-25f, Vector3.forward);
		}
        // RightArm
        R_arm.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);

        // LeftArm
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        // D must lie within [-1, 1] for Asin. Example: k = 0.5 and angle 30 give deg ≈ 14.48, so
        // required_angle = 180 - 14.48 - 30 - 90 = 45.52.
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180f - deg - angle;
        required_angle = required_angle - 90;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);
        // Bow
        bow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -(90f + deg)));

        // End of my code

        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    public void LunchArrow(Vector2 pos1, Vector2 pos2)
    {
        if (is_frozen)
            return;

        // Only fires if the last aiming call reached the 300 power threshold.
        if (power < 300) return;

        arrow.SetActive(false);
        arrow_is_active = false;
        GameObject tm_bullet = Instantiate(bullets[0], arrow.transform.position, arrow.transform.rotation);

        tm_bullet.transform.Rotate(0, 0, -90);

        // Negating directionVector sends the arrow the mirrored way; the magnitude is 300·d², for
        // example 4800 at a 4 unit drag.
        Vector2 ff = -directionVector * (vDistance.magnitude * power);

        // The "Two" tag sends hits from this arrow to player two's score in ScoreController.
        tm_bullet.GetComponent<ArrowControllerD>().SetParent("Two");

        tm_bullet.GetComponent<Rigidbody2D>().AddForce(ff);

        SoundManager.PlaySound(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)]);
        
    }

    /// <summary>
    /// Restores the string points set in Start.
    /// </summary>
    void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, +3.07f, 0f));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
        bowstring.SetPosition(2, new Vector3(-0.4f, -3.07f, 0f));
    }

    /// <summary>
    /// Puts the arm part back at its base with no pull and shows the arm sprite.
    /// </summary>
    void Reset_R_arm_part()
    {
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 2;

        R_arm_part.localPosition = new Vector2(0, offset);

        R_arm_spr_rnd.enabled = true;
    }
}
