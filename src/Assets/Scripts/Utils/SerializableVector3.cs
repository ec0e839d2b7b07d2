/*
 * Copies a Vector3's x, y and z into a serializable struct, and the implicit conversion lets a
 * Vector3 be assigned to it directly.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    [System.Serializable]
    public struct SerializableVector3
    {
        public float x;
        public float y;
        public float z;

        public static implicit operator SerializableVector3(Vector3 vector)
        {
            return new SerializableVector3 { x = vector.x, y = vector.y, z = vector.z };
        }
    }
}
