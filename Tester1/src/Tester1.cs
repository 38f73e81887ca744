/*
 * Implements ITest with a test method that always returns true, and an empty constructor.
 */
using ITestLibrary;

namespace Testing
{
    public class Tester1 : ITest
    {
        public bool test()
        {
            return true;
        }
        public Tester1()
        { }

    }
}
