using System;
using DllLocalization;

// Usage: Example <file.xml> <block> <key>...
// Loads one block of a localization file and prints three lookups for every key.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: Example <file.xml> <block> <key>...");
            return 1;
        }
        Localization localization = new Localization(args[0], args[1]);
        for (int i = 2; i < args.Length; i++)
        {
            Console.WriteLine("{0}: {1} | {2} | {3}", args[i], localization.GetString(args[i]),
                localization.GetCapitalString(args[i]), localization.GetFirstCapitalString(args[i]));
        }
        return 0;
    }
}
