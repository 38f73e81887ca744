/*
 * Implements the ITest interface with a test method that unconditionally returns false.
 */
using ITestLibrary;

namespace Testing {
    public class Tester2 : ITest {
        public bool test() {
            return false;
        }
    }
}
