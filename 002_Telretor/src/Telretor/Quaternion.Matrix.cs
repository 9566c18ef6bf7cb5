using UnityEngine;

namespace Telretor {
    public static class Quaternion_Matrix {
        /// <summary>
        /// Matrix4x4's constructor takes columns, so each Vector4 below fills one column of the
        /// rotation, with no translation and a last row of 0, 0, 0, 1. The 1 - 2y² - 2z² diagonal
        /// terms match the rotation only for a unit quaternion, so normalise the input first.
        /// </summary>
        public static Matrix4x4 ToMatrix(this Quaternion quaternion) {
            return new Matrix4x4(
                new Vector4(
                    1.0f - (2.0f * quaternion.y * quaternion.y) - (2.0f * quaternion.z * quaternion.z),
                    (2.0f * quaternion.x * quaternion.y) + (2.0f * quaternion.z * quaternion.w),
                    (2.0f * quaternion.x * quaternion.z) - (2.0f * quaternion.y * quaternion.w),
                    0.0f
                ),
                new Vector4(
                    (2.0f * quaternion.x * quaternion.y) - (2.0f * quaternion.z * quaternion.w),
                    1.0f - (2.0f * quaternion.x * quaternion.x) - (2.0f * quaternion.z * quaternion.z),
                    (2.0f * quaternion.y * quaternion.z) + (2.0f * quaternion.x * quaternion.w),
                    0.0f
                ),
                new Vector4(
                    (2.0f * quaternion.x * quaternion.z) + (2.0f * quaternion.y * quaternion.w),
                    (2.0f * quaternion.y * quaternion.z) - (2.0f * quaternion.x * quaternion.w),
                    1.0f - (2.0f * quaternion.x * quaternion.x) - (2.0f * quaternion.y * quaternion.y),
                    0.0f
                ),
                new Vector4(
                    0.0f,
                    0.0f,
                    0.0f,
                    1.0f
                )
            );
        }
    }
}
