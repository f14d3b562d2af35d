// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

public partial struct Quaternion {
	public float x;
	public float y;
	public float z;
	public float w;

	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

	public static Quaternion operator *(Quaternion lhs, Quaternion rhs) {
		return new Quaternion(
			lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
			lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
			lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
			lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
	}

	public static Vector3 operator *(Quaternion rotation, Vector3 point) {
		float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
		float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
		float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
		float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
		return new Vector3(
			(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
			(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
			(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
	}

	public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

	public static Quaternion Inverse(Quaternion rotation) {
		float n = Dot(rotation, rotation);
		if (n <= 0f) return identity;
		return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
	}

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		float m = axis.magnitude;
		if (m < Vector3.kEpsilon) return identity;
		double half = angle * Mathf.Deg2Rad * 0.5;
		float s = (float)Math.Sin(half) / m;
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
	}

	// The engine's order: rotate about z, then x, then y.
	public static Quaternion Euler(float x, float y, float z) {
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}
	public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

	public Vector3 eulerAngles {
		get {
			Quaternion q = Normalized(this);
			double m12 = 2.0 * (q.y * q.z - q.w * q.x);
			double ex, ey, ez;
			if (Math.Abs(m12) < 0.999999) {
				ex = Math.Asin(-m12);
				ey = Math.Atan2(2.0 * (q.x * q.z + q.w * q.y), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
				ez = Math.Atan2(2.0 * (q.x * q.y + q.w * q.z), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
			} else {
				ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
				ey = Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
				ez = 0.0;
			}
			return new Vector3(Degrees360(ex), Degrees360(ey), Degrees360(ez));
		}
		set { this = Euler(value); }
	}

	static float Degrees360(double radians) {
		float d = (float)(radians * (180.0 / Math.PI));
		d %= 360f;
		if (d < 0f) d += 360f;
		if (d >= 360f) d -= 360f;
		return d == 0f ? 0f : d;
	}

	internal static Quaternion Normalized(Quaternion q) {
		float m = (float)Math.Sqrt(Dot(q, q));
		if (m < Mathf.Epsilon) return identity;
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}

	public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
		Vector3 f = forward.normalized;
		// Returns identity without the log message the engine gives for a zero viewing vector.
		if (f == Vector3.zero) return identity;
		Vector3 r = Vector3.Cross(upwards, f);
		if (r.sqrMagnitude < 1e-10f) {
			r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
		}
		r = r.normalized;
		Vector3 u = Vector3.Cross(f, r);
		return FromBasis(r, u, f);
	}

	// Rotation whose matrix has the columns r, u, f.
	internal static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f) {
		float m00 = r.x, m10 = r.y, m20 = r.z;
		float m01 = u.x, m11 = u.y, m21 = u.z;
		float m02 = f.x, m12 = f.y, m22 = f.z;
		float trace = m00 + m11 + m22;
		Quaternion q;
		if (trace > 0f) {
			float s = (float)Math.Sqrt(trace + 1f) * 2f;
			q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
		} else if (m00 > m11 && m00 > m22) {
			float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
			q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
		} else if (m11 > m22) {
			float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
			q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
		} else {
			float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
		}
		return Normalized(q);
	}

	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }
	public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
		double dot = Dot(a, b);
		if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
		double wa, wb;
		if (dot > 0.9995) {
			wa = 1.0 - t;
			wb = t;
		} else {
			double theta = Math.Acos(dot);
			double sin = Math.Sin(theta);
			wa = Math.Sin((1.0 - t) * theta) / sin;
			wb = Math.Sin(t * theta) / sin;
		}
		return Normalized(new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)));
	}

	public override bool Equals(object other) { return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
	public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
	public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
}

}
