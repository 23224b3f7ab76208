namespace TalleTix
{
    public static class EnumOperations
    {
        /// <summary>
        /// The member named value, in any case; a name with no member gives the first member.
        /// </summary>
        public static T ParseEnum<T>(string value) where T : struct
        {
            T result;
            return System.Enum.TryParse(value, true, out result) ? result : default(T);
        }
    }
}
