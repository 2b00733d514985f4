/*
 * Defines the two race modes that the play command parses by name.
 */
namespace Com.Mod.ThumbRun.Misc.Application
{
    public class RaceMode
    {
        public enum mode { SINGLE, MULTI }
    }
}
