/*
 * Holds one static, process-wide enumType setting, which starts as All.
 */
namespace LibM5
{
    public class ClassFormAspect
    {
        public enum enumType { SoloDisplay, DisplayEConsolRenrorix, All };

        public static enumType tipo = enumType.All;
    }
}
