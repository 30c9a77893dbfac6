/*
 * The game's enums: text language, play mode and robot strength.
 */
namespace BlackHole
{
    public enum LanguageType
    {
        Chinese = 0,
        English = 1,
        ChineseTraditional = 2
    }

    public enum PlayMode
    {
        Rank = 1,
        Survival = 2
    }

    public enum RobotType
    {
        High,
        Middle,
        Lower
    }
}
