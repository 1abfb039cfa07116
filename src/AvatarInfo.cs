/*
 * Declares an empty class with no fields and only a parameterless constructor.
 */
namespace Avatar_Sniper
{
    public class AvatarInfo
    {
        public AvatarInfo()
        {
        }
    }
}
