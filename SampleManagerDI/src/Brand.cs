namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The brand of the LC system that the console's texts name, e.g. "nanoDallenor" for a
    /// system with the nano pump.
    /// </summary>
    public static class Brand
    {
        private static string name = "Dallenor";

        public static string Name
        {
            get { return name; }
        }

        public static void Set(string brand)
        {
            name = brand;
        }
    }
}
