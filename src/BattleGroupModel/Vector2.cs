using System;

namespace BattleGroupModel
{
	/// <summary>
	/// The model's 2D vector, in world units (the screen is 960 x 640 with 0,0 in its middle).
	/// </summary>
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.X + b.X, a.Y + b.Y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.X - b.X, a.Y - b.Y);
		}

		public static Vector2 operator -(Vector2 a)
		{
			return new Vector2(-a.X, -a.Y);
		}

		public static Vector2 operator *(Vector2 a, float f)
		{
			return new Vector2(a.X * f, a.Y * f);
		}

		public float Magnitude()
		{
			return (float)Math.Sqrt(X * X + Y * Y);
		}

		public float MagnitudeSquared()
		{
			return X * X + Y * Y;
		}

		public float Dot(Vector2 other)
		{
			return X * other.X + Y * other.Y;
		}

		/// <summary>
		/// Makes this vector one unit long (a zero vector stays zero) and returns it.
		/// </summary>
		public Vector2 Normalize()
		{
			float m = Magnitude();
			if (m > 0)
			{
				X /= m;
				Y /= m;
			}
			return this;
		}

		/// <summary>
		/// This vector turned by the given degrees, counter-clockwise.
		/// </summary>
		public Vector2 Rotate(float degrees)
		{
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector2(X * c - Y * s, X * s + Y * c);
		}
	}

	/// <summary>
	/// Whole-number pair from the data (sizes and offsets); a missing one is null.
	/// </summary>
	public class iVector2
	{
		public int X;
		public int Y;

		public static implicit operator Vector2(iVector2 v)
		{
			return new Vector2(v.X, v.Y);
		}
	}
}
