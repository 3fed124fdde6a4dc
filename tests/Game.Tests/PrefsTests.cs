/*
 * Saves one value of each kind Prefs handles, then relaunches on the same storage so the values
 * are read back from it.
 */
using UnityEngine;
using Xunit;

public class PrefsTests
{
	[Fact]
	public void EachKindSavedComesBackEqualAndAMissingKeyReadsAsTheDefault()
	{
		string prefs = Game.Launch();
		Prefs.Save("i", 42);
		Prefs.Save("ia", new[] { 1, 2, 3 });
		Prefs.Save("f", 0.25f);
		Prefs.Save("s", "text");
		Prefs.Save("sa", new[] { "a", "b" });
		Prefs.Save("b", true);
		Prefs.Save("ba", new[] { true, false });
		Prefs.Save("ia0", new int[0]);
		Prefs.Save("ba0", new bool[0]);
		Prefs.Save("v", new List<BundleVersion> { new BundleVersion { name = "Bgm", version = 3 } });

		Game.Launch(prefs);
		Assert.Equal(42, Prefs.Load<int>("i"));
		Assert.Equal(new[] { 1, 2, 3 }, Prefs.Load<int[]>("ia"));
		Assert.Equal(0.25f, Prefs.Load<float>("f"));
		Assert.Equal("text", Prefs.Load<string>("s"));
		Assert.Equal(new[] { "a", "b" }, Prefs.Load<string[]>("sa"));
		Assert.True(Prefs.Load<bool>("b"));
		Assert.Equal(new[] { true, false }, Prefs.Load<bool[]>("ba"));
		// Empty arrays come back empty. A key never saved reads as the type's default: 0 for int,
		// and null for string and the list.
		Assert.Empty(Prefs.Load<int[]>("ia0"));
		Assert.Empty(Prefs.Load<bool[]>("ba0"));
		BundleVersion v = Assert.Single(Prefs.Load<List<BundleVersion>>("v"));
		Assert.Equal(("Bgm", 3), (v.name, v.version));
		Assert.Equal(0, Prefs.Load<int>("missing"));
		Assert.Null(Prefs.Load<string>("missing"));
		Assert.Null(Prefs.Load<List<BundleVersion>>("missing"));
	}
}
