// Stands in for the Unity engine: where an object is, and the objects under it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // A new parent keeps the world position and rotation; a child of a prefab is a prefab too.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var position = this.position;
                var rotation = this.rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                if (value is not null && !Engine.objects.Contains(value.gameObject))
                    Engine.objects.Remove(gameObject);
                this.position = position;
                this.rotation = rotation;
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>
        /// Multiplies scales down the chain component by component with no regard to rotation,
        /// whereas Unity's lossyScale accounts for rotated parents.
        /// </summary>
        internal Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 position)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, position);
            return parentTransform is null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var local = parentTransform is null ? position : parentTransform.InverseTransformPoint(position);
            var unscaled = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(unscaled.x / localScale.x, unscaled.y / localScale.y, unscaled.z / localScale.z);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }
}
