/*
 * Fits a fruit half's physics collider to its mask. RefreshCollider rebuilds every path of the
 * polygon collider from the sprite's physics shapes. It pulls each point that lies outside the
 * mask outline onto that outline, using a temporary collider built from the mask sprite.
 * SetMaskSprite should run before it, and Awake caches the components that both methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class Fruit : MonoBehaviour
{
    [SerializeField]
    private SpriteMask spriteMask;

    private PolygonCollider2D polygonCollider;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        polygonCollider = GetComponent<PolygonCollider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void RefreshCollider()
    {
        for (var currentPath = 0; currentPath < polygonCollider.pathCount; currentPath++)
            polygonCollider.SetPath(currentPath, new List<Vector2>());

        // Clearing first and then resizing leaves one empty path for each sprite physics shape,
        // and the loop below fills each one.
        polygonCollider.pathCount = spriteRenderer.sprite.GetPhysicsShapeCount();

        var maskPolygon = new List<Vector2>();
        // Only the mask sprite's first physics shape is used as the outline.
        spriteMask.sprite.GetPhysicsShape(0, maskPolygon);
        var maskPolygonCollider = spriteMask.gameObject.AddComponent<PolygonCollider2D>();
        maskPolygonCollider.SetPath(0, maskPolygon.ToArray());
        var points = new List<Vector2>();

        for (var currentPath = 0; currentPath < polygonCollider.pathCount; currentPath++)
        {
            points.Clear();

            //The target and source sprites are placed slightly apart.
            //Therefore snap them to the collider by taking the closest point to the mask collider.
            spriteRenderer.sprite.GetPhysicsShape(currentPath, points);
            var newPoints = new List<Vector2>();
            foreach (var p in points)
            {
                var globalPoint = transform.TransformPoint(p);

                if (maskPolygonCollider.OverlapPoint(globalPoint))
                {
                    newPoints.Add(p);
                    continue;
                }

                // A point outside the mask is moved to the nearest point on the mask collider and
                // converted back to local space, so the new path hugs the mask edge.
                var closestGlobalTarget = maskPolygonCollider.ClosestPoint(globalPoint);
                var local = transform.InverseTransformPoint(closestGlobalTarget);
                newPoints.Add(local);
            }

            polygonCollider.SetPath(currentPath, newPoints.ToArray());
        }

        Destroy(maskPolygonCollider);
    }

    public void SetMaskSprite(Sprite sprite, bool flip = false)
    {
        spriteMask.sprite = sprite;
        spriteRenderer.maskInteraction =
            flip ? SpriteMaskInteraction.VisibleOutsideMask : SpriteMaskInteraction.VisibleInsideMask;
    }
}
