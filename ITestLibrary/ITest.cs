namespace ITestLibrary
{
    /// <summary>
    /// Contract shared by LoadAndRun and the libraries it loads.
    /// </summary>
    public interface ITest
    {
        bool test();
    }
}
