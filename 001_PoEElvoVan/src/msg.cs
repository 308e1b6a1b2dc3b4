using System;

namespace PoE_ElvoVan
{
    class msg
    {
        /// <summary>
        /// Writes text to the console in the colour of its kind: 1 information, 2 success,
        /// 3 error, any other the console's own. With newline false the line is left open.
        /// </summary>
        public static void CMW(string text, bool newline, int kind)
        {
            switch (kind)
            {
                case 1:
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    break;
                case 2:
                    Console.ForegroundColor = ConsoleColor.Green;
                    break;
                case 3:
                    Console.ForegroundColor = ConsoleColor.Red;
                    break;
            }
            if (newline) { Console.WriteLine(text); } else { Console.Write(text); }
            Console.ResetColor();
        }
    }
}
