/*
 * Tests the DllLocalization library against small XML files written to a temporary file: only the
 * named block is loaded, lookups ignore case, a missing id comes back as block and id, and
 * changing the block or path reloads.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
using DllLocalization;

// L1: the localization library (inside a namespace: the game's own global Localization would hide it).
public class LocalizationLibraryTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own empty temporary file,
	/// which Dispose deletes.
	/// </summary>
	private readonly string _file = Path.GetTempFileName();

	private void Write(string xml)
	{
		File.WriteAllText(_file, xml);
	}

	public void Dispose()
	{
		File.Delete(_file);
	}

	[Fact]
	public void LoadsOneBlockAndLooksUpAnyCase()
	{
		// The names block also has ids_ok, but only the strings block is read, so the table holds
		// one entry.
		Write("<localization><strings><!-- buttons --><s ids='ids_OK'>ok then</s></strings><names><s ids='ids_ok'>other</s></names></localization>");
		Localization loc = new Localization(_file, "strings");
		Assert.Equal("ok then", loc.GetString("IDS_ok"));
		Assert.Equal("OK THEN", loc.GetCapitalString("ids_ok"));
		Assert.Equal("Ok then", loc.GetFirstCapitalString("ids_ok"));
		Assert.Single(loc.GetDictionary());
		Assert.Equal("strings:ids_none", loc.GetString("ids_none"));
	}

	[Fact]
	public void ChangingBlockOrPathReloads()
	{
		Write("<localization><strings><s ids='a'>one</s></strings><names><s ids='a'>two</s></names></localization>");
		Localization loc = new Localization(_file, "strings");
		loc.Block = "names";
		Assert.Equal("two", loc.GetString("a"));
		string other = Path.GetTempFileName();
		File.WriteAllText(other, "<localization><names><s ids='a'>three</s></names></localization>");
		// The second file has only a names block; with Block already set to names, the lookup
		// reads three from it.
		loc.Path = other;
		Assert.Equal("three", loc.GetString("a"));
		File.Delete(other);
	}

	[Fact]
	public void DuplicateKeyIsAnError()
	{
		Write("<localization><strings><s ids='a'>one</s><s ids='A'>two</s></strings></localization>");
		// The ids a and A collide because keys ignore case; Assert.Throws passes only on exactly
		// Exception, not a subclass.
		Assert.Throws<Exception>(() => new Localization(_file, "strings"));
	}

	[Fact]
	public void MissingFileOrBlockGivesAnEmptyTable()
	{
		Localization loc = new Localization(_file + ".missing", "strings");
		Assert.Empty(loc.GetDictionary());
		Assert.Equal("strings:a", loc.GetString("a"));
		Write("<localization><strings><s ids='a'>one</s></strings></localization>");
		loc = new Localization(_file, "names");
		Assert.Empty(loc.GetDictionary());
		Assert.Equal("names:a", loc.GetString("a"));
	}
}
}
