// Stand-in for XNA 3.1's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices): the guide, the
// marketplace, sign-in and avatars. Nobody is ever signed in, so the marketplace answers unpaid and
// the trial stays; avatars are random description bytes that print where they are drawn.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public class GamerPrivilegeException : Exception { }

    public static class Guide
    {
        /// <summary>
        /// Only the game's own setting, or a test's own call, changes the trial: nothing here buys.
        /// </summary>
        public static bool SimulateTrialMode { get; set; }

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// No profile is ever signed in here, so the marketplace can't be shown.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new GamerPrivilegeException();
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("guide sign-in");
        }
    }

    public abstract class Gamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }

        public string Gamertag { get { return ""; } }
    }

    public class SignedInGamer : Gamer
    {
        SignedInGamer() { }
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Nobody is signed in on any pad.
        /// </summary>
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public enum AvatarAnimationPreset { Stand3 }

    public struct AvatarExpression { }

    public class AvatarDescription
    {
        const int DESCRIPTION_SIZE = 1021;
        static Random random = new Random();

        byte[] description;

        public AvatarDescription(byte[] data)
        {
            description = data;
        }

        public static AvatarDescription CreateRandom()
        {
            byte[] data = new byte[DESCRIPTION_SIZE];
            random.NextBytes(data);
            return new AvatarDescription(data);
        }

        public byte[] Description { get { return description; } }

        /// <summary>
        /// The height in metres, from 1.40 to 1.70, worked out from the description.
        /// </summary>
        public float Height { get { return 1.40f + description[4] / 255f * 0.30f; } }
    }

    public class AvatarAnimation
    {
        public const int BONE_COUNT = 71;

        List<Matrix> boneTransforms = new List<Matrix>();

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            for (int i = 0; i < BONE_COUNT; i++)
                boneTransforms.Add(Matrix.Identity);
        }

        public IList<Matrix> BoneTransforms { get { return boneTransforms.AsReadOnly(); } }
        public AvatarExpression Expression { get { return new AvatarExpression(); } }

        public void Update(TimeSpan elapsedAnimationTime, bool loop) { }
    }

    public class AvatarRenderer
    {
        string id;

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
            id = BitConverter.ToString(avatarDescription.Description, 0, 4).Replace("-", "");
        }

        public bool IsLoaded { get { return true; } }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
            GraphicsDevice.Current.Add("avatar " + id + " " + GraphicsDevice.ScreenPoint(World, View, Projection));
        }

        public void Dispose() { }
    }
}
