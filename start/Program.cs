using System;

namespace RALRAVIA.Start
{
    class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("hello");
            return 0;
        }
    }
}
