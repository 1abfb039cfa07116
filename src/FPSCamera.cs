using System;
using Microsoft.Xna.Framework;

namespace Avatar_Sniper
{
    /// <summary>
    /// The sniper's view from the origin down -Z, turned by the aim; while a dart flies it follows
    /// the dart instead.
    /// </summary>
    public class FPSCamera
    {
        #region fields and stuff
        /// <summary>
        /// How far behind the dart the camera follows it.
        /// </summary>
        const float FOLLOW_DISTANCE = 40;

        Vector3 position = Vector3.Zero;
        Matrix viewMatrix;
        Matrix projectionMatrix;

        /// <summary>
        /// The aim in radians: left/right (positive is left) and up/down (positive is up).
        /// </summary>
        public float AimLR = 0;
        public float AimUD = 0;

        Bullet followedBullet;
        #endregion

        public FPSCamera(float fieldOfView, int width, int height, float nearPlane, float farPlane, Game1 game)
        {
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fieldOfView), (float)width / height, nearPlane, farPlane);
            customUpdate();
        }

        #region properties
        public Vector3 Position
        {
            get { return position; }
        }

        public Matrix ViewMatrix
        {
            get { return viewMatrix; }
        }

        public Matrix ProjectionMatrix
        {
            get { return projectionMatrix; }
        }

        /// <summary>
        /// The direction the sniper aims in.
        /// </summary>
        public Vector3 AimDirection
        {
            get
            {
                return new Vector3((float)(-Math.Sin(AimLR) * Math.Cos(AimUD)),
                                   (float)Math.Sin(AimUD),
                                   (float)(-Math.Cos(AimLR) * Math.Cos(AimUD)));
            }
        }

        /// <summary>
        /// True from the moment a dart is fired for as long as that dart is alive.
        /// </summary>
        public bool FollowingBullet
        {
            get { return followedBullet != null && followedBullet.Alive; }
        }
        #endregion

        #region methods
        public void FollowBullet(Bullet bullet)
        {
            followedBullet = bullet;
        }

        /// <summary>
        /// Back on the sniper's view, aiming straight ahead.
        /// </summary>
        public void Reset()
        {
            followedBullet = null;
            AimLR = 0;
            AimUD = 0;
            customUpdate();
        }

        public void customUpdate()
        {
            if (FollowingBullet)
            {
                // Just behind the dart, looking along its flight.
                Vector3 flight = Vector3.Normalize(followedBullet.Velocity);
                position = followedBullet.Position - flight * FOLLOW_DISTANCE;
                viewMatrix = Matrix.CreateLookAt(position, followedBullet.Position, Vector3.Up);
            }
            else
            {
                position = Vector3.Zero;
                viewMatrix = Matrix.CreateLookAt(position, position + AimDirection, Vector3.Up);
            }
        }
        #endregion
    }
}
