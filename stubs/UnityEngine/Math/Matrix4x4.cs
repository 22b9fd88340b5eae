// Stand-in for Unity's UnityEngine.Matrix4x4 (engine: not rebuilt; plain working replacement, column-vector convention).
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

        float[] A => new[] { m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33 };

        static Matrix4x4 Of(float[] a) => new Matrix4x4
        {
            m00 = a[0], m10 = a[1], m20 = a[2], m30 = a[3], m01 = a[4], m11 = a[5], m21 = a[6], m31 = a[7],
            m02 = a[8], m12 = a[9], m22 = a[10], m32 = a[11], m03 = a[12], m13 = a[13], m23 = a[14], m33 = a[15]
        };

        /// <summary>
        /// This indexer is read only here; Unity's can also be assigned.
        /// </summary>
        public float this[int row, int column] => A[row + column * 4];

        public static Matrix4x4 zero => new Matrix4x4();
        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        public Vector4 GetColumn(int i) => new Vector4(this[0, i], this[1, i], this[2, i], this[3, i]);

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 c0 = q * Vector3.right * s.x, c1 = q * Vector3.up * s.y, c2 = q * Vector3.forward * s.z;
            return new Matrix4x4
            {
                m00 = c0.x, m10 = c0.y, m20 = c0.z, m01 = c1.x, m11 = c1.y, m21 = c1.z,
                m02 = c2.x, m12 = c2.y, m22 = c2.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f
            };
        }

        public Matrix4x4 transpose
        {
            get { var a = A; var t = new float[16]; for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[r + c * 4] = a[c + r * 4]; return Of(t); }
        }

        public Matrix4x4 inverse
        {
            get
            {
                var a = A; var inv = identity.A;
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r + c * 4]) > Math.Abs(a[p + c * 4])) p = r;
                    if (Math.Abs(a[p + c * 4]) < 1E-12f) return zero;
                    for (int k = 0; k < 4; k++)
                    {
                        (a[c + k * 4], a[p + k * 4]) = (a[p + k * 4], a[c + k * 4]);
                        (inv[c + k * 4], inv[p + k * 4]) = (inv[p + k * 4], inv[c + k * 4]);
                    }
                    float d = a[c + c * 4];
                    for (int k = 0; k < 4; k++) { a[c + k * 4] /= d; inv[c + k * 4] /= d; }
                    for (int r = 0; r < 4; r++)
                    {
                        if (r == c) continue;
                        float f = a[r + c * 4];
                        for (int k = 0; k < 4; k++) { a[r + k * 4] -= f * a[c + k * 4]; inv[r + k * 4] -= f * inv[c + k * 4]; }
                    }
                }
                return Of(inv);
            }
        }

        public Vector3 MultiplyPoint(Vector3 v)
        {
            float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
            return MultiplyPoint3x4(v) / w;
        }

        public Vector3 MultiplyPoint3x4(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z + m03, m10 * v.x + m11 * v.y + m12 * v.z + m13, m20 * v.x + m21 * v.y + m22 * v.z + m23);

        public Vector3 MultiplyVector(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);

        public static Matrix4x4 operator *(Matrix4x4 l, Matrix4x4 r)
        {
            float[] a = l.A, b = r.A, c = new float[16];
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) for (int k = 0; k < 4; k++) c[i + j * 4] += a[i + k * 4] * b[k + j * 4];
            return Of(c);
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
            m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w, m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
            m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w, m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
    }
}
