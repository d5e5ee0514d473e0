/*
 * Routes up to two simultaneous touches to the two archers. Each tracked finger's press point and
 * current point form a drag, and that drag aims and then fires Player_Aiming_K or
 * Player_Two_Aiming_K. Update runs only while GlobalVariables reports aiming and no game over, and
 * then walks every touch each frame. The touches at indices 0 and 1 claim the finger IDs kept in
 * fid1 and fid2, and each claimed finger keeps its own start and current pair (pos1/pos2 or
 * pos3/pos4). A press picks a player by which side of world x = 0 it lands on, while drags and
 * releases pick a player by drag direction.
 */
using UnityEngine;

public class Multi_Touch_System_K : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if more than one instance exists, the one whose Awake ran last
    /// is kept.
    /// </summary>
    public static Multi_Touch_System_K Instance;

    /// <summary>
    /// Start and current world points of the finger held in fid1; pos3 and pos4 below hold the same
    /// pair for fid2.
    /// </summary>
    private Vector2 pos1;
    private Vector2 pos2;
    private Vector2 pos3;
    private Vector2 pos4;
    /// <summary>
    /// Finger IDs bound to the two slots; -1 matches no touch, since Unity finger IDs start at
    /// zero.
    /// </summary>
    private int fid1;
    private int fid2;

    /// <summary>
    /// True while a slot is open to take a new finger ID from its touch index.
    /// </summary>
    private bool firsttap;
    private bool secondtap;
    private bool secondtapUp;

    public bool isGameOver = false;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Both slots start unbound and open, so the first touches seen at indices 0 and 1 claim
        // them.
        fid1 = -1;
        fid2 = -1;

        firsttap = true;
        secondtap = true;

        secondtapUp = false;
    }

    // Update is called once per frame
    void Update()
    {
        // No touch is read while the round is over or while aiming is switched off globally.
        if(GlobalVariables.Instance.GetGameOver())
        {
            return;
        }

        if(!GlobalVariables.Instance.GetAiming())
        {
            return;
        }

        // Any touch that begins this frame reopens both slots, so fid1 and fid2 are re-read from
        // whichever fingers now sit at indices 0 and 1, but a finger that holds one slot is never
        // taken for the other.
        for(int i = 0; i < Input.touchCount; i++)
        {
            if(Input.GetTouch(i).phase == TouchPhase.Began)
            {
                firsttap = true;
                secondtap = true;
            }

            Touch touch = Input.GetTouch(i);
            if(i == 0 && firsttap && touch.fingerId != fid2)
            {
                firsttap = false;
                fid1 = touch.fingerId;
            }

            if(i == 1 && secondtap && touch.fingerId != fid1)
            {
                secondtap = false;
                fid2 = touch.fingerId;
            }

            // Phases are tested one after another on the same touch, and a touch has one phase per
            // frame, so at most one of the Began, Moved or Ended blocks runs for this finger in a
            // frame.
            if(touch.fingerId == fid1)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    pos1.x = 0;

                    Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                    pos1 = new Vector2(wp.x, wp.y);
                    // pos2 starts at the press point, so the end point of an earlier drag is not
                    // reused, and a finger that lifts without moving drives neither player.
                    pos2 = pos1;

                    // A press left of world x = 0 readies player 1, and a press right of it
                    // readies player 2; a press exactly at x = 0 readies neither. An early return
                    // here ends the whole Update, so touches at later indices wait for the next
                    // frame.
                    if (pos1.x < 0) // Player 1
                    {
                        if (Player_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Aiming_K.Instance.isAiming)
                        {
                            Player_Aiming_K.Instance.isAiming = true;
                        }

                        Player_Aiming_K.Instance.arrow.SetActive(true);
                    }
                    else if (pos1.x > 0) // Player 2
                    {
                        if (Player_Two_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Two_Aiming_K.Instance.isAiming)
                        {
                            Player_Two_Aiming_K.Instance.isAiming = true;
                        }

                        Player_Two_Aiming_K.Instance.arrow.SetActive(true);
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                    pos2 = new Vector2(wp.x, wp.y);

                    // Here the player is chosen by drag direction, not by the side of the press.
                    // Pulling left (pos1.x > pos2.x) aims player 1 and pulling right aims player
                    // 2. Example: a press at x = 2 dragged to x = 0.5 gives pos1.x > pos2.x, so
                    // player 1 turns even though the press readied player 2. Equal x values aim
                    // neither player.
                    if (pos1.x > pos2.x) // Player 1
                    {
                        if (Player_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        // Only a player readied by a press is aimed; isAiming is false again once
                        // that player's shot has been released.
                        if (!Player_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Aiming_K.Instance.RotateAimingBlog(pos1, pos2);
                    }
                    else if (pos1.x < pos2.x) // Player 2
                    {
                        if (Player_Two_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Two_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Two_Aiming_K.Instance.RotateAimingBlog(pos1, pos2);
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    // The release uses the same drag-direction rule as Moved, so the player that
                    // was being rotated fires, using the same two points.
                    if (pos1.x > pos2.x) // Player 1
                    {
                        if (Player_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        // isAiming is cleared before launching, so further Moved or Ended events
                        // are ignored for this player until a new press.
                        Player_Aiming_K.Instance.isAiming = false;
                        // The bowstring's middle vertex goes back to its rest position, which
                        // undoes the pull drawn during aiming.
                        Player_Aiming_K.Instance.bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
                        Player_Aiming_K.Instance.LunchArrow(pos1, pos2);
                    }
                    else if (pos1.x < pos2.x) // Player 2
                    {
                        if (Player_Two_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Two_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Two_Aiming_K.Instance.isAiming = false;
                        Player_Two_Aiming_K.Instance.bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
                        Player_Two_Aiming_K.Instance.LunchArrow(pos1, pos2);
                    }

                    // Lifting the fid1 finger reopens both slots, so the touches that remain can
                    // claim them again on later passes.
                    firsttap = true;
                    secondtap = true;
                }
            }

            if (touch.fingerId == fid2)
            {
                // The fid2 finger follows the same press, drag and release rules as fid1, with
                // pos3 as its press point and pos4 as its current point.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    pos3.x = 0;

                    Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                    pos3 = new Vector2(wp.x, wp.y);
                    pos4 = pos3;

                    if (pos3.x < 0) // Player 1
                    {
                        if (Player_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Aiming_K.Instance.isAiming)
                        {
                            Player_Aiming_K.Instance.isAiming = true;
                        }

                        Player_Aiming_K.Instance.arrow.SetActive(true);
                    }
                    else if (pos3.x > 0) // Player 2
                    {
                        if (Player_Two_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Two_Aiming_K.Instance.isAiming)
                        {
                            Player_Two_Aiming_K.Instance.isAiming = true;
                        }

                        Player_Two_Aiming_K.Instance.arrow.SetActive(true);
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                    pos4 = new Vector2(wp.x, wp.y);

                    if (pos3.x > pos4.x) // Player 1
                    {
                        if (Player_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Aiming_K.Instance.RotateAimingBlog(pos3, pos4);
                    }
                    else if (pos3.x < pos4.x) // Player 2
                    {
                        if (Player_Two_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Two_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Two_Aiming_K.Instance.RotateAimingBlog(pos3, pos4);
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    if (pos3.x > pos4.x) // Player 1
                    {
                        if (Player_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Aiming_K.Instance.isAiming = false;
                        Player_Aiming_K.Instance.bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
                        Player_Aiming_K.Instance.LunchArrow(pos3, pos4);
                    }
                    else if (pos3.x < pos4.x) // Player 2
                    {
                        if (Player_Two_Aiming_K.Instance.is_Dead)
                        {
                            return;
                        }

                        if (!Player_Two_Aiming_K.Instance.isAiming)
                        {
                            return;
                        }

                        Player_Two_Aiming_K.Instance.isAiming = false;
                        Player_Two_Aiming_K.Instance.bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
                        Player_Two_Aiming_K.Instance.LunchArrow(pos3, pos4);
                    }

                    // Lifting the fid2 finger reopens only the second slot, so fid1 stays bound to
                    // the finger that is still held.
                    secondtap = true;
                }
            }
        }
    }
}
