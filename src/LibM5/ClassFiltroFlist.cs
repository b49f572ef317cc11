/*
 * Holds one shared, static set of seven boolean flags, L0 through L6, each true until a caller
 * changes it.
 */
namespace LibM5
{
    public class ClassFiltroFlist
    {
        public static classTipo Tipo = new classTipo();

        public class classTipo
        {
            public bool L0 = true;
            public bool L1 = true;
            public bool L2 = true;
            public bool L3 = true;
            public bool L4 = true;
            public bool L5 = true;
            public bool L6 = true;
        }
    }
}
