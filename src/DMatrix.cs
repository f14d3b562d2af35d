/*
 * Holds a 2D affine transform as two rows of three floats, [m00 m01 m02; m10 m11 m12], where the
 * left 2x2 block is the linear part and m02, m12 are the translation. Points map as x' = m00*x +
 * m01*y + m02 and y' = m10*x + m11*y + m12. Translate, Rotate, Scale, the skews and Apply multiply
 * the new transform on the right, so it acts on points before what is already stored; PreApply
 * multiplies on the left. Because it is a struct, holders such as a stack get a copy and must
 * write the changed value back.
 */
using UnityEngine;

public struct DMatrix
{
	public float m00;
	public float m01;
	public float m02;
	public float m10;
	public float m11;
	public float m12;
	
	public DMatrix(float m00, float m01, float m02, float m10, float m11, float m12)
	{
		this.m00 = m00;
		this.m01 = m01;
		this.m02 = m02;
		this.m10 = m10;
		this.m11 = m11;
		this.m12 = m12;
	}
	
	public DMatrix(DMatrix matrix)
	{
		m00 = matrix.m00;
		m01 = matrix.m01;
		m02 = matrix.m02;
		m10 = matrix.m10;
		m11 = matrix.m11;
		m12 = matrix.m12;
	}
	
	public static DMatrix identity
	{
		get
		{
			return new DMatrix(1f,0f,0f,0f,1f,0f);
		}
	}
	
	public void Reset()
	{
		Set(1f,0f,0f,0f,1f,0f);
	}
	
	public DMatrix Get()
	{
		DMatrix m = new DMatrix();
		
		m.Set(this);
		
		return m;
	}
	
	/// <summary>
	/// Writes the six values row by row into target, reusing it only when it already has exactly
	/// six entries; otherwise a new array is made, so callers must use the return value.
	/// </summary>
	public float[] Get(float[] target)
	{
		if (target == null || target.Length != 6)
		{
			target = new float[6];
		}
		
		target[0] = m00;
		target[1] = m01;
		target[2] = m02;
		target[3] = m10;
		target[4] = m11;
		target[5] = m12;
		
		return target;
	}
	
	public void Set(DMatrix matrix)
	{
		Set(matrix.m00,matrix.m01,matrix.m02,matrix.m10,matrix.m11,matrix.m12);
	}
	
	/// <summary>
	/// Reads the same row-by-row order that Get(float[]) writes; source needs at least six entries.
	/// </summary>
	public void Set(float[] source)
	{
		m00 = source[0];
		m01 = source[1];
		m02 = source[2];
		m10 = source[3];
		m11 = source[4];
		m12 = source[5];
	}
	
	public void Set(float m00, float m01, float m02, float m10, float m11, float m12)
	{
		this.m00 = m00;
		this.m01 = m01;
		this.m02 = m02;
		this.m10 = m10;
		this.m11 = m11;
		this.m12 = m12;
	}
	
	public void SetIdentity()
	{
		Set(1f,0f,0f,0f,1f,0f);
	}
	
	/// <summary>
	/// Post-multiplies by a translation, so the offset first passes through the linear part: with a
	/// 2x scale stored, Translate(1,0) adds 2 to m02.
	/// </summary>
	public void Translate(Vect2 t)
	{
		m02 = t.x * m00 + t.y * m01 + m02;
		m12 = t.x * m10 + t.y * m11 + m12;
	}
	
	public void Translate(float tx, float ty)
	{
		m02 = tx * m00 + ty * m01 + m02;
		m12 = tx * m10 + ty * m11 + m12;
	}
	
	/// <summary>
	/// Post-multiplies by a rotation of angle radians; each row's old pair is saved first because
	/// both new values depend on both old ones, and the translation column is untouched.
	/// </summary>
	public void Rotate(float angle)
	{
		float sin = Mathf.Sin(angle);
		float cos = Mathf.Cos(angle);
		
		float t0 = m00;
		float t1 = m01;
		
		m00 = cos * t0 + sin * t1;
		m01 = -sin * t0 + cos * t1;
		
		t0 = m10;
		t1 = m11;
		
		m10 = cos * t0 + sin * t1;
		m11 = -sin * t0 + cos * t1;
	}
	
	public void Scale(float s)
	{
		Scale(s,s);
	}
	
	/// <summary>
	/// Scales the columns of the linear part, so the scaling happens in local space before any
	/// stored rotation; translation is untouched.
	/// </summary>
	public void Scale(float sx, float sy)
	{
		m00 *= sx;
		m01 *= sy;
		m10 *= sx;
		m11 *= sy;
	}
	
	public void Scale(Vect2 s)
	{
		m00 *= s.x;
		m01 *= s.y;
		m10 *= s.x;
		m11 *= s.y;
	}
	
	/// <summary>
	/// The argument goes directly into the off-diagonal slot as the shear coefficient, with no
	/// trigonometric conversion.
	/// </summary>
	public void SkewX(float angle)
	{
		Apply(1f,angle,0f,0f,1f,0f);
	}
	
	public void SkewY(float angle)
	{
		Apply(1f,0f,0f,angle,1f,0f);
	}
	
	public void Apply(DMatrix source)
	{
		Apply(source.m00,source.m01,source.m02,source.m10,source.m11,source.m12);
	}
	
	/// <summary>
	/// Computes this = this * n: each row of the linear part is combined with n's columns, and n's
	/// translation is mapped through the old linear part before being added. Example: identity
	/// translated by (5,0) with n a translation by (1,2) gives m02 = 6, m12 = 2.
	/// </summary>
	public void Apply(float n00, float n01, float n02, float n10, float n11, float n12)
	{
		float t0 = m00;
		float t1 = m01;
		
		m00 = n00 * t0 + n10 * t1;
		m01 = n01 * t0 + n11 * t1;
		m02 += n02 * t0 + n12 * t1;
		
		t0 = m10;
		t1 = m11;
		
		m10 = n00 * t0 + n10 * t1;
		m11 = n01 * t0 + n11 * t1;
		m12 += n02 * t0 + n12 * t1;
	}
	
	public void PreApply(DMatrix left)
	{
		PreApply(left.m00, left.m01, left.m02, left.m10, left.m11, left.m12);
	}	
	
	/// <summary>
	/// Computes this = n * this, so n acts after the stored transform: the stored translation is
	/// mapped through n's linear part and n's translation is added, then each column of the linear
	/// part is mapped through n.
	/// </summary>
	public  void PreApply(float n00, float n01, float n02, float n10, float n11, float n12)
	{
		float t0 = m02;
		float t1 = m12;
		
		n02 += t0 * n00 + t1 * n01;
		n12 += t0 * n10 + t1 * n11;
		
		m02 = n02;
		m12 = n12;
		
		t0 = m00;
		t1 = m10;
		
		m00 = t0 * n00 + t1 * n01;
		m10 = t0 * n10 + t1 * n11;
		
		t0 = m01;
		t1 = m11;
		
		m01 = t0 * n00 + t1 * n01;
		m11 = t0 * n10 + t1 * n11;
	}
	
	public Vect2 MultiplyPoint(Vect2 point)
	{
		return new Vect2
		{
			x = m00 * point.x + m01 * point.y + m02,
			y = m10 * point.x + m11 * point.y + m12
		};
	}
	
	public void MultiplyPointsByReference(ref Vect2[] points)
	{
		for (int i=0;i<points.Length;i++)
		{
			float x = m00 * points[i].x + m01 * points[i].y + m02;
			float y = m10 * points[i].x + m11 * points[i].y + m12;
			
			points[i].Set(x,y);
		}
	}
	
	/// <summary>
	/// Replaces transformed with a new array when it is null or its length differs from originals;
	/// a null originals leaves transformed as it was.
	/// </summary>
	public void MultiplyPoints(Vect2[] originals, ref Vect2[] transformed)
	{
		if (originals == null)
		{
			return;
		}
		
		if (transformed == null)
		{
			transformed = new Vect2[originals.Length];
		}
		else if (transformed.Length != originals.Length)
		{
			transformed = new Vect2[originals.Length];
		}
		
		for (int i=0;i<originals.Length;i++)
		{
			transformed[i].x = m00 * originals[i].x + m01 * originals[i].y + m02;
			transformed[i].y = m10 * originals[i].x + m11 * originals[i].y + m12;
		}
	}
	
	public float MultiplyX(float x, float y)
	{
		return m00 * x + m01 * y + m02;
	}
	
	public float MultiplyY(float x, float y)
	{
		return m10 * x + m11 * y + m12;
	}
	
	/// <summary>
	/// Replaces the matrix with its inverse, using the 2x2 adjugate over the determinant and a
	/// translation that maps the original output back to its input. When the determinant's
	/// magnitude is at most float.Epsilon, the smallest positive float, it returns false and leaves
	/// the values unchanged.
	/// </summary>
	public bool Invert()
	{
		float det = Determinant();
		
		if (Mathf.Abs(det) <= float.Epsilon)
		{
			return false;
		}
		
		float n00 = m00;
		float n01 = m01;
		float n02 = m02;
		float n10 = m10;
		float n11 = m11;
		float n12 = m12;
		
		m00 = n11/det;
		m10 = -n10/det;
		m01 = -n01/det;
		m11 = n00/det;
		m02 = (n01*n12 - n11*n02)/det;
		m12 = (n10*n02 - n00*n12)/det;
		
		return true;
	}
	
	public float Determinant()
	{
		return m00 * m11 - m01 * m10;
	}
	
	public bool IsIdentity()
	{
		return (m00 == 1f && m01 == 0f && m02 == 0f && m10 == 0f && m11 == 1f && m12 == 0f);
	}
	
	/// <summary>
	/// Looks only at the linear part, so a pure translation counts as not warped.
	/// </summary>
	public bool IsWarped()
	{
		return (m00 != 1f || m01 != 0f || m10 != 0f || m11 != 1f);
	}
	
	public Matrix4x4 AsMatrix4x4()
	{
		Matrix4x4 m = new Matrix4x4();
		
		m.SetColumn(0, new Vector4(m00,m01,m02,0f));
		m.SetColumn(1, new Vector4(m10,m11,m12,0f));
		m.SetColumn(2, new Vector4(0f,0f,1f,0f));
		m.SetColumn(3, new Vector4(0f,0f,0f,1f));
		
		return m;
	}
	
	public override string ToString()
	{
		return  m00.ToString("F2") + " " + m01.ToString("F2") + " " + m02.ToString("F2") + "\n" +
				m10.ToString("F2") + " " + m11.ToString("F2") + " " + m12.ToString("F2");
	}
}
