// Stand-in for the sprite-slicing plugin: it cuts a sprite into plain pieces, one each side of a
// line or spread around it, and hands each piece to SupportableSlicer, which scores the cut. The cut
// sprite is hidden at once, so that no later cut in the same frame reaches it.
using System.Linq;
using UnityEngine;

public static class SpriteSlicer2D
{
    /// <summary>Cuts every object with a sprite and a solid collider that the segment crosses into two pieces.</summary>
    public static void SliceAllSprites(Vector3 start, Vector3 end)
    {
        Vector2 along = ((Vector2)(end - start)).normalized;
        var sides = new[] { new Vector2(-along.y, along.x), new Vector2(along.y, -along.x) };
        foreach (var hit in Physics2D.LinecastAll(start, end))
        {
            if (!hit.collider.isTrigger && hit.collider.GetComponent<SpriteRenderer>())
            {
                Cut(hit.collider.gameObject, sides, 0, (Vector2)start - along * 100, (Vector2)end + along * 100);
            }
        }
    }

    /// <summary>Cuts go into that many pieces pushed apart by force.</summary>
    public static void ExplodeSprite(GameObject go, int parts, float force)
    {
        Cut(go, Enumerable.Range(0, parts).Select(i => 2 * Mathf.PI * i / parts).Select(a => new Vector2(Mathf.Cos(a), Mathf.Sin(a))).ToArray(), force);
    }

    /// <summary>Where a line made the cut, each piece is moved out on its own side until the line misses it.</summary>
    static void Cut(GameObject parent, Vector2[] directions, float force, Vector2? lineStart = null, Vector2? lineEnd = null)
    {
        var collider = parent.GetComponent<Collider2D>();
        var body = collider.attachedRigidbody;
        foreach (var direction in directions)
        {
            var piece = new GameObject(parent.name + " piece") { layer = parent.layer };
            piece.AddComponent<SpriteRenderer>().sprite = parent.GetComponent<SpriteRenderer>().sprite;
            float reach;
            if (collider is CircleCollider2D circle)
            {
                reach = circle.radius / 2;
                piece.AddComponent<CircleCollider2D>().radius = reach;
            }
            else
            {
                var size = ((BoxCollider2D)collider).size;
                reach = size.magnitude / 4;
                piece.AddComponent<BoxCollider2D>().size = size / 2;
            }
            piece.transform.position = parent.transform.position + (Vector3)(direction * reach);
            piece.transform.rotation = parent.transform.rotation;
            var pieceCollider = piece.GetComponent<Collider2D>();
            while (lineStart.HasValue && Physics2D.LinecastAll(lineStart.Value, lineEnd.Value).Any(h => h.collider == pieceCollider))
            {
                piece.transform.position += (Vector3)(direction * reach / 4);
            }
            var pieceBody = piece.AddComponent<Rigidbody2D>();
            if (body)
            {
                pieceBody.velocity = body.velocity;
            }
            pieceBody.AddForce(direction * force);
            SupportableSlicer.Instance.Slice(parent, piece);
        }
        parent.SetActive(false);
        Object.Destroy(parent);
    }
}
