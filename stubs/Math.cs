// Stand-in for XNA 3.1's math types (Microsoft.Xna.Framework): Vector2, Vector3, Vector4, Matrix,
// MathHelper, Color and Rectangle. The arithmetic is real; System.Numerics does the matrix work.
using System;
using System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator *(Vector2 value, float scale) { return new Vector2(value.X * scale, value.Y * scale); }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float value) { X = value; Y = value; Z = value; }
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(0); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }

        public static Vector3 Normalize(Vector3 value) { return value * (1f / value.Length()); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 value, float scale) { return new Vector3(value.X * scale, value.Y * scale, value.Z * scale); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode(); }

        internal System.Numerics.Vector3 ToNumerics() { return new System.Numerics.Vector3(X, Y, Z); }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    /// <summary>
    /// Row-vector matrix, as XNA's: a point is transformed as point * matrix.
    /// </summary>
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity { get { return FromNumerics(Matrix4x4.Identity); } }

        public static Matrix CreateScale(float scale) { return FromNumerics(Matrix4x4.CreateScale(scale)); }
        public static Matrix CreateScale(Vector3 scales) { return FromNumerics(Matrix4x4.CreateScale(scales.ToNumerics())); }
        public static Matrix CreateRotationY(float radians) { return FromNumerics(Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateTranslation(Vector3 position) { return FromNumerics(Matrix4x4.CreateTranslation(position.ToNumerics())); }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return FromNumerics(Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return FromNumerics(Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix Invert(Matrix matrix)
        {
            Matrix4x4 result;
            Matrix4x4.Invert(matrix.ToNumerics(), out result);
            return FromNumerics(result);
        }

        public static Matrix operator *(Matrix a, Matrix b) { return FromNumerics(a.ToNumerics() * b.ToNumerics()); }

        Matrix4x4 ToNumerics()
        {
            return new Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }

        static Matrix FromNumerics(Matrix4x4 m)
        {
            Matrix result;
            result.M11 = m.M11; result.M12 = m.M12; result.M13 = m.M13; result.M14 = m.M14;
            result.M21 = m.M21; result.M22 = m.M22; result.M23 = m.M23; result.M24 = m.M24;
            result.M31 = m.M31; result.M32 = m.M32; result.M33 = m.M33; result.M34 = m.M34;
            result.M41 = m.M41; result.M42 = m.M42; result.M43 = m.M43; result.M44 = m.M44;
            return result;
        }
    }

    public static class MathHelper
    {
        public static float ToRadians(float degrees) { return degrees * (float)(Math.PI / 180.0); }
    }

    /// <summary>
    /// A colour of four bytes, not premultiplied, as XNA 3.1's.
    /// </summary>
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b) { R = r; G = g; B = b; A = 255; }
        public Color(Color rgb, byte a) { R = rgb.R; G = rgb.G; B = rgb.B; A = a; }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color DarkGray { get { return new Color(169, 169, 169); } }

        public Vector4 ToVector4() { return new Vector4(R / 255f, G / 255f, B / 255f, A / 255f); }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }
}
