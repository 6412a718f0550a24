/*
 * Forces a label to exactly five characters by cutting longer text or right-padding shorter text
 * with spaces: "DB" gives "DB   " and "ROLLBACK" gives "ROLLB".
 */
namespace BELROBEX.Common
{
    public static class ShortHandCreator
    {
        private const int ShortHandLength = 5;


        public static string Create(string shortHand)
        {
            // Make sure that the shorthand is exactly 5 characters long
            if (shortHand.Length > ShortHandLength)
            {
                shortHand = shortHand.Substring(0,ShortHandLength);
            }
            else if (shortHand.Length < ShortHandLength)
            {
                shortHand = shortHand.PadRight(ShortHandLength);
            }

            return shortHand;
        }
    }
}
