/*
 * Pins down the DoCheck helpers and DoAssert.IfArgumentNull on fixed inputs. It covers tolerant
 * floating-point comparisons, type checks with their own null rules, a file's read-only attribute
 * and the parameter name on a null argument. Each fact calls the static helpers directly; only the
 * file test touches disk, in a fresh folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using torneTec.SystemDesk.Core;
using Xunit;

public class DoCheckTests
{
    [Fact]
    public void IsEqualUsesARelativeTolerance()
    {
        // A difference of 5e-13 counts as equal and 1e-6 does not. Zero against 1e-300 is unequal,
        // so the tolerance is not a fixed absolute margin near zero. NaN never equals itself.
        Assert.True(DoCheck.IsEqual(1.0, 1.0000000000005));
        Assert.False(DoCheck.IsEqual(1.0, 1.000001));
        Assert.False(DoCheck.IsEqual(0.0, 1e-300));
        Assert.True(DoCheck.IsEqual(0.0, 0.0));
        // Opposite signs stay unequal even with the third argument 10.
        Assert.False(DoCheck.IsEqual(1.0, -1.0, 10));
        Assert.False(DoCheck.IsEqual(double.NaN, double.NaN));
    }

    [Fact]
    public void OrderingChecksAcceptValuesWithinTheTolerance()
    {
        // The ordering checks use the same tolerance: 0.9999999999999 counts as at least 1.0, but
        // 0.99 does not.
        Assert.True(DoCheck.IsGreaterOrEqual(0.9999999999999, 1.0));
        Assert.False(DoCheck.IsGreaterOrEqual(0.99, 1.0));
        Assert.True(DoCheck.IsLessOrEqual(1.0000000000001, 1.0));
        Assert.False(DoCheck.IsLessOrEqual(1.01, 1.0));
        Assert.True(DoCheck.IsInInterval(2.0, 1.0, 2.0));
        Assert.False(DoCheck.IsInInterval(2.5, 1.0, 2.0));
        // Bounds are inside the interval (2.0 lies in [1.0, 2.0]), but a reversed interval with
        // its lower bound above its upper contains nothing.
        Assert.False(DoCheck.IsInInterval(1.5, 2.0, 1.0));
    }

    [Fact]
    public void TypeChecksFollowTheirNullRules()
    {
        Assert.True(DoCheck.IsAssignableFrom(typeof(IEnumerable<int>), new List<int>()));
        Assert.False(DoCheck.IsAssignableFrom(typeof(string), new List<int>()));
        // A null instance is assignable to any type, and null is assignable to a null type. A
        // non-null instance is not assignable to a null type, and IsInstanceOfType rejects null on
        // either side.
        Assert.True(DoCheck.IsAssignableFrom(typeof(string), null));
        Assert.True(DoCheck.IsAssignableFrom(null, null));
        Assert.False(DoCheck.IsAssignableFrom(null, "x"));
        Assert.False(DoCheck.IsInstanceOfType(typeof(object), null));
        Assert.False(DoCheck.IsInstanceOfType(null, "x"));
        Assert.True(DoCheck.IsInstanceOfType(typeof(object), "x"));
        Assert.True(DoCheck.IsSubclassOf(typeof(ArgumentNullException), typeof(Exception)));
        // A type is not its own subclass.
        Assert.False(DoCheck.IsSubclassOf(typeof(Exception), typeof(Exception)));
        Assert.False(DoCheck.IsSubclassOf(null, typeof(Exception)));
        Assert.True(DoCheck.ImplementsInterface<List<int>, System.Collections.IEnumerable>());
        Assert.False(DoCheck.ImplementsInterface<object, IDisposable>());
    }

    [Fact]
    public void FileIsReadOnlyReadsTheAttributeOfAnExistingFile()
    {
        string folder = TestPaths.NewFolder();
        string file = Path.Combine(folder, "r.txt");
        File.WriteAllText(file, "x");
        File.SetAttributes(file, FileAttributes.ReadOnly);
        Assert.True(DoCheck.FileIsReadOnly(file));
        // A missing path throws FileNotFoundException rather than returning false.
        Assert.Throws<FileNotFoundException>(() => DoCheck.FileIsReadOnly(Path.Combine(folder, "missing.txt")));
    }

    [Fact]
    public void IfArgumentNullNamesTheArgument()
    {
        ArgumentNullException exception = Assert.Throws<ArgumentNullException>(() => DoAssert.IfArgumentNull<string>(null, "name"));
        Assert.Equal("name", exception.ParamName);
        // A non-null value passes without throwing.
        DoAssert.IfArgumentNull("value", "name");
    }
}
