// Stands in for the Unity engine: sprites, masks, lines and the camera. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Vector2 size;
        private readonly Vector2[][] physicsShapes;

        // The host gives the size in world units and the physics shapes, as a sprite asset holds them.
        public Sprite(string name, Vector2 size, params Vector2[][] physicsShapes)
        {
            this.name = name;
            this.size = size;
            this.physicsShapes = physicsShapes;
        }

        public int GetPhysicsShapeCount() => physicsShapes.Length;

        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            physicsShape.Clear();
            physicsShape.AddRange(physicsShapes[shapeIdx]);
            return physicsShape.Count;
        }
    }

    public enum SpriteMaskInteraction
    {
        None, VisibleInsideMask, VisibleOutsideMask
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
        public SpriteMaskInteraction maskInteraction;

        /// <summary>
        /// Size times world scale only, with no rotation, unlike Unity's world-space renderer
        /// bounds.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.Scale(sprite.size, transform.lossyScale));
    }

    public class SpriteMask : Component
    {
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        // Nothing is drawn, so the line's points are not kept.
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Fixed here, while Unity lets each camera set its orthographic size; the conversions
        /// below also ignore the camera's rotation.
        /// </summary>
        private const float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(found => found.CompareTag("MainCamera") && !found.marked).Select(found => found.GetComponent<Camera>()).FirstOrDefault(camera => camera is not null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            var halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(centre.x + (position.x * 2 - 1) * halfWidth, centre.y + (position.y * 2 - 1) * orthographicSize, centre.z + position.z);
        }
    }
}
