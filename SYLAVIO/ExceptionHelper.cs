using System;
using System.Linq;

namespace SYLAVIO
{
   /// <summary>
   /// Extension helpers for exceptions.
   /// </summary>
   public static class ExceptionHelper
   {
        /// <summary>
        /// Returns the number after the last ":line" in the stack trace, or 0 when none can be
        /// read. For "at M() in C:\a.cs:line 42" this gives 42.
        /// </summary>
        public static int LineNumber(this Exception e)
        {
            int linenum = 0;
            // With no ":line", LastIndexOf returns -1, so Substring starts at 4 and the parse
            // fails. A null trace throws too. Both cases fall to the catch and give 0.
            try
            {
                //StackTrace is too long to parse, so we must get just the part we want
                //First, get the last occurence of ":line", then pull out everything from
                //there to the end of the string
                linenum = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.LastIndexOf(":line") + 5));
            }
            catch { }//Stack trace is not available!
            return linenum;
        }
    }
}
