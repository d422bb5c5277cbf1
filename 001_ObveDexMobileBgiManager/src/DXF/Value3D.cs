/*
 * A three-component coordinate in which EmptyValue marks a component that was never set, so a
 * point read without Z keeps Z empty rather than zero. Arithmetic works component by component and
 * keeps a component empty if it is empty on either side. Equality compares components exactly.
 * Parsers start from Empty and fill in components as group codes arrive.
 */
using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
	struct Value3D : IEquatable<Value3D> 
	{
		/// <summary>
		/// Sentinel for an unset component. Comparisons with it are exact, so a computed value that
		/// is merely close to it does not count as empty.
		/// </summary>
		public static readonly double EmptyValue = 1.0e-37;
		public static readonly Value3D Empty = new Value3D(EmptyValue, EmptyValue, EmptyValue);


		public Value3D(double x, double y)
			: this()
		{
			this.X = x;
			this.Y = y;
			// Two-value points have no Z, so HasZ is false.
			this.Z = EmptyValue;
		}

		public Value3D(double x, double y, double z)
			: this()
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public double		 X { get; set; }
		public double		 Y { get; set; }
		public double		 Z { get; set; }


		/// <summary>
		/// True only when all three components are empty; a point with only X set is not empty.
		/// </summary>
		public bool			IsEmpty { get { return X == EmptyValue && Y == EmptyValue && Z == EmptyValue; } }

		public bool			HasZ	{ get { return Z != EmptyValue; } }


		public Value3D Rotate(double radRotate)
		{
			double sin = Math.Sin(radRotate);
			double cos = Math.Cos(radRotate);
			// Rotates about the Z axis by an angle in radians: (1,0) rotated by π/2 gives about
			// (0,1). An empty X stays empty, and Z passes through unchanged.
			Value3D rp = new Value3D(X == EmptyValue ? EmptyValue : X * cos-Y * sin,
									 Y == EmptyValue ? EmptyValue : X * sin+Y * cos,
									 Z);

			return rp;
		}


		//----------------------------------------------------
		// 演算子
		//----------------------------------------------------
		// 比較
		public static bool operator == (Value3D lhs, Value3D rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator != (Value3D lhs, Value3D rhs)
		{
			return !lhs.Equals(rhs);
		}


		// 加減乗除
		public static Value3D operator + (Value3D lhs, Value3D rhs)
		{
			// For example, (1,2,Empty) + (3,4,5) gives (4,6,Empty).
			return new Value3D(lhs.X == EmptyValue || rhs.X == EmptyValue ? EmptyValue : lhs.X + rhs.X,
							   lhs.Y == EmptyValue || rhs.Y == EmptyValue ? EmptyValue : lhs.Y + rhs.Y,
							   lhs.Z == EmptyValue || rhs.Z == EmptyValue ? EmptyValue : lhs.Z + rhs.Z);
		}

		public static Value3D operator - (Value3D lhs, Value3D rhs)
		{
			return new Value3D(lhs.X == EmptyValue || rhs.X == EmptyValue ? EmptyValue : lhs.X - rhs.X,
							   lhs.Y == EmptyValue || rhs.Y == EmptyValue ? EmptyValue : lhs.Y - rhs.Y,
							   lhs.Z == EmptyValue || rhs.Z == EmptyValue ? EmptyValue : lhs.Z - rhs.Z);
		}

		public static Value3D operator * (Value3D lhs, Value3D rhs)
		{
			return new Value3D(lhs.X == EmptyValue || rhs.X == EmptyValue ? EmptyValue : lhs.X * rhs.X,
							   lhs.Y == EmptyValue || rhs.Y == EmptyValue ? EmptyValue : lhs.Y * rhs.Y,
							   lhs.Z == EmptyValue || rhs.Z == EmptyValue ? EmptyValue : lhs.Z * rhs.Z);
		}

		public static Value3D operator / (Value3D lhs, Value3D rhs)
		{
			// Division follows double rules, so a zero component in rhs gives infinity or NaN
			// rather than throwing.
			return new Value3D(lhs.X == EmptyValue || rhs.X == EmptyValue ? EmptyValue : lhs.X / rhs.X,
							   lhs.Y == EmptyValue || rhs.Y == EmptyValue ? EmptyValue : lhs.Y / rhs.Y,
							   lhs.Z == EmptyValue || rhs.Z == EmptyValue ? EmptyValue : lhs.Z / rhs.Z);
		}
		public static Value3D operator - (Value3D val)
		{
			return new Value3D( val.X == EmptyValue ? EmptyValue : -val.X,
								val.Y == EmptyValue ? EmptyValue : -val.Y,
								val.Z == EmptyValue ? EmptyValue : -val.Z);
		}



		//----------------------------------------------------
		// オーバーライド
		//----------------------------------------------------
		public override bool Equals(object obj)
		{
			return obj is Value3D ? Equals((Value3D)obj) : false;
		}

		public override int GetHashCode()
		{
			// XOR of the component hashes; equal points hash alike, because Equals compares the
			// same three values.
			return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
		}


		// IEquatable<Value3D> のメンバ
		public bool Equals(Value3D p)
		{
			// Exact double comparison, with no tolerance.
			return X == p.X && Y == p.Y && Z == p.Z;
		}
	}
}
