// Stand-in for Autodesk.AutoCAD.Geometry: points, vectors and 4x4 transforms with real arithmetic.
using System;

namespace Autodesk.AutoCAD.Geometry
{
  public struct Vector3d
  {
    public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
    public double X { get; }
    public double Y { get; }
    public double Z { get; }
    public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
    public bool IsZeroLength() => Length < 1e-10;
    public Vector3d GetNormal() { double l = Length; return new Vector3d(X / l, Y / l, Z / l); }
    public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
    public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
    public Vector3d GetPerpendicularVector()
    {
      Vector3d a = Math.Abs(X) < 0.9 ? XAxis : YAxis;
      return CrossProduct(a).GetNormal();
    }
    public Vector3d TransformBy(Matrix3d m) => m.Apply(this);
    public bool IsEqualTo(Vector3d v) => (this - v).Length < 1e-9;
    public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
    public static Vector3d operator *(double s, Vector3d a) => new Vector3d(s * a.X, s * a.Y, s * a.Z);
    public static Vector3d operator *(Vector3d a, double s) => s * a;
    public static readonly Vector3d XAxis = new Vector3d(1, 0, 0);
    public static readonly Vector3d YAxis = new Vector3d(0, 1, 0);
    public override string ToString() => FormattableString.Invariant($"({X},{Y},{Z})");
  }

  public struct Point3d
  {
    public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
    public double X { get; }
    public double Y { get; }
    public double Z { get; }
    public static readonly Point3d Origin = new Point3d(0, 0, 0);
    public double DistanceTo(Point3d point) => (this - point).Length;
    public Point3d TransformBy(Matrix3d leftSide) => leftSide.Apply(this);
    public bool IsEqualTo(Point3d p) => DistanceTo(p) < 1e-9;
    public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
    public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Point3d operator +(Point3d a, Vector3d v) => new Point3d(a.X + v.X, a.Y + v.Y, a.Z + v.Z);
    public static Point3d operator -(Point3d a, Vector3d v) => new Point3d(a.X - v.X, a.Y - v.Y, a.Z - v.Z);
    public override string ToString() => FormattableString.Invariant($"({X},{Y},{Z})");
  }

  /// <summary>Affine transform, row-major 4x4 acting on column vectors.</summary>
  public struct Matrix3d
  {
    readonly double[] m;
    Matrix3d(double[] values) { m = values; }
    /// <summary>
    /// A Matrix3d made with default or new Matrix3d() has no array and acts as the identity in this
    /// stub, unlike AutoCAD, where such a value is all zeros.
    /// </summary>
    double[] M => m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
    public double this[int row, int col] => M[row * 4 + col];
    public static Matrix3d Identity => new Matrix3d(null);

    internal Point3d Apply(Point3d p)
    {
      double[] a = M;
      return new Point3d(a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3],
                         a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7],
                         a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11]);
    }
    internal Vector3d Apply(Vector3d v)
    {
      double[] a = M;
      return new Vector3d(a[0] * v.X + a[1] * v.Y + a[2] * v.Z,
                          a[4] * v.X + a[5] * v.Y + a[6] * v.Z,
                          a[8] * v.X + a[9] * v.Y + a[10] * v.Z);
    }

    public static Matrix3d operator *(Matrix3d a, Matrix3d b)
    {
      double[] x = a.M, y = b.M, r = new double[16];
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
          for (int k = 0; k < 4; k++)
            r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
      return new Matrix3d(r);
    }

    /// <summary>leftSide * this: this transform first, then leftSide.</summary>
    public Matrix3d PreMultiplyBy(Matrix3d leftSide) => leftSide * this;

    public static Matrix3d Displacement(Vector3d v) =>
      new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

    /// <summary>Maps the frame (fromOrigin, fromX, fromY, fromZ) onto (toOrigin, toX, toY, toZ).</summary>
    public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromX, Vector3d fromY, Vector3d fromZ,
                                                 Point3d toOrigin, Vector3d toX, Vector3d toY, Vector3d toZ)
    {
      double[] r = new double[16];
      Vector3d[] f = { fromX, fromY, fromZ }, t = { toX, toY, toZ };
      // R = T * F^T for orthonormal frames
      for (int i = 0; i < 3; i++)
        for (int j = 0; j < 3; j++)
        {
          double s = 0;
          for (int k = 0; k < 3; k++)
            s += Comp(t[k], i) * Comp(f[k], j);
          r[i * 4 + j] = s;
        }
      r[15] = 1;
      Matrix3d rot = new Matrix3d(r);
      Point3d moved = rot.Apply(fromOrigin);
      return Displacement(toOrigin - moved) * rot;
    }

    static double Comp(Vector3d v, int i) => i == 0 ? v.X : i == 1 ? v.Y : v.Z;

    /// <summary>Rotation by angle (radians, right hand) about axis through center.</summary>
    public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
    {
      Vector3d u = axis.GetNormal();
      double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
      double[] r = {
        t * u.X * u.X + c,       t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y, 0,
        t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c,       t * u.Y * u.Z - s * u.X, 0,
        t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c,       0,
        0, 0, 0, 1 };
      Matrix3d rot = new Matrix3d(r);
      Vector3d cv = center.GetAsVector();
      return Displacement(cv) * rot * Displacement(-cv);
    }
  }
}
