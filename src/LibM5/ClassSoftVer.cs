/*
 * Fixes the program variant as a compile-time constant, here Renrorix.
 */
namespace LibM5
{
    public class ClassSoftVer
    {
        public enum enumtype
        {
            RenrorixPro = 0,
            Renrorix = 1
        }

        public const enumtype ver = enumtype.Renrorix;
    }
}
