using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Sniper
{
    /// <summary>
    /// Animation kinds for crowd avatars.
    /// </summary>
    public enum AnimationType
    {
        Faint,
        Run,
        Sit,
        Walk
    }
}
