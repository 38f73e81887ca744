/*
 * Each test runs the built LoadAndRun as a separate dotnet process and checks its standard output.
 * The run helper makes a fresh temp directory, copies the named libraries into its LibrariesToLoad
 * folder, and starts LoadAndRun in a nested working directory. It returns everything printed once
 * the process has exited with code 0. The abstract and constructor-taking classes at the end are
 * fixtures that LoadAndRun sees through this test assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using ITestLibrary;
using Xunit;

namespace Testing
{
    /// <summary>
    /// Starts the built LoadAndRun three folders below a LibrariesToLoad/ holding the given libraries.
    /// </summary>
    public class LoadAndRunTests
    {
        /// <summary>
        /// Three levels above the test binaries' folder; both library sources and the LoadAndRun
        /// build are found from here.
        /// </summary>
        private static readonly string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../"));

        private static string run(params string[] libraries)
        {
            string temp = Directory.CreateTempSubdirectory().FullName;
            string libs = Directory.CreateDirectory(Path.Combine(temp, "LibrariesToLoad")).FullName;
            // Path.Combine drops the earlier parts when a later one is rooted, so an absolute path
            // such as this assembly's location is copied as is.
            foreach (string library in libraries)
                File.Copy(Path.Combine(root, "LibrariesToLoad", library), Path.Combine(libs, Path.GetFileName(library)));
            var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(root, "LoadAndRun/bin/Debug/LoadAndRun.dll") })
            {
                WorkingDirectory = Directory.CreateDirectory(Path.Combine(temp, "1/2/3")).FullName,
                RedirectStandardOutput = true
            };
            using Process process = Process.Start(start);
            // Reading to the end before waiting keeps a full output pipe from blocking the child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        [Fact]
        public void RunsEachLibrarysTest()
        {
            string output = run("Tester1.dll", "Tester2.dll");
            // The newline and indent require the result line directly after its type line.
            Assert.Contains("type Tester1 implements interface ITest\n    test passed", output);
            Assert.Contains("type Tester2 implements interface ITest\n    test failed", output);
        }

        [Fact]
        public void SkipsClassesItCannotCreate()
        {
            // This assembly holds the abstract class and the one without a parameterless constructor below.
            string output = run(typeof(LoadAndRunTests).Assembly.Location, "Tester1.dll");
            Assert.DoesNotContain("AbstractTest", output);
            Assert.DoesNotContain("TestWithoutDefaultConstructor", output);
            Assert.Contains("type Tester1 implements interface ITest\n    test passed", output);
        }

        [Fact]
        public void ReportsEmptyFolder()
        {
            // With no libraries the folder still exists but is empty.
            Assert.Contains("couldn't find assemblies", run());
        }
    }

    public abstract class AbstractTest : ITest
    {
        public abstract bool test();
    }

    public class TestWithoutDefaultConstructor : AbstractTest
    {
        private readonly bool result;
        public TestWithoutDefaultConstructor(bool result) { this.result = result; }
        public override bool test() { return result; }
    }
}
