/*
 * Passes a sliced object's DetectObject data on to each piece. Slice always adds a DetectObject to
 * the child but stops before copying if the parent has none or its type is None. previousParent
 * makes the hit and splatter sound happen once for a run of pieces from the same parent.
 */
using UnityEngine;

public class SupportableSlicer : MonoBehaviour
{
    public AudioClip[] splatter;
    public static SupportableSlicer Instance;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    GameObject previousParent;
    public void Slice(GameObject parent, GameObject child)
    {

        child.AddComponent<DetectObject>();
        if (!parent.GetComponent<DetectObject>())
        {
            return;
        }
        if (parent.GetComponent<DetectObject>().typeObject == DetectObject.ObjectType.None)
        {
            return;
        }
        // Copying parrentArrow lets the piece keep the owning arrow's tag, which ScoreController
        // uses for scoring.
        child.GetComponent<DetectObject>().typeObject = parent.GetComponent<DetectObject>().typeObject;
        child.GetComponent<DetectObject>().nameObject = parent.GetComponent<DetectObject>().nameObject;
        child.GetComponent<DetectObject>().sliceCount = parent.GetComponent<DetectObject>().sliceCount;
        child.GetComponent<DetectObject>().effect = parent.GetComponent<DetectObject>().effect;
        child.GetComponent<DetectObject>().parrentArrow = parent.GetComponent<DetectObject>().parrentArrow;

        child.GetComponent<Rigidbody2D>().AddForce(new Vector2(30, 30));
        // Only the first piece from a new parent calls Hitting and plays a sound; later pieces
        // from the same parent just get the data and the push.
        if (parent != previousParent)
        {
            child.GetComponent<DetectObject>().Hitting(parent);
            SoundManager.PlaySound(splatter[Random.Range(0, splatter.Length)]);
        }
        previousParent = parent;
    }
}
