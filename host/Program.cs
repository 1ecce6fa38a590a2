using System;

namespace Host
{
    /// <summary>
    /// The start: plays the engine's part. Reads one command a line from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Session session = new Session(args, Console.Out);
            session.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!session.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}
