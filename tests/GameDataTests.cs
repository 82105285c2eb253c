using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using TELRELIN.GameData;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	/// <summary>The shipped tables, read by the game's own loader as the patcher's Awake reads them.</summary>
	public class GameDataTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with a reset engine and
		/// freshly loaded tables. A table with no TextAsset yields a null reader.
		/// </summary>
		public GameDataTests()
		{
			EngineLoop.Reset();
			EngineLoop.AssetsPath = AssetsPath();
			_GAMEDATA_.LoadDataFromXML3(name =>
				Resources.Load("Data/aloaduse/" + name) is TextAsset table ? new XmlTextReader(new StringReader(table.text)) : null);
		}

		static string AssetsPath([CallerFilePath] string here = "")
		{
			// CallerFilePath gives this source file's path, and Assets lies one folder above
			// tests.
			return Path.Combine(Path.GetDirectoryName(here), "..", "Assets");
		}

		[Fact]
		public void LookupsFindRowsByKeyByIndexAndByKeyRange()
		{
			Assert.Equal("Notice", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString);
			Assert.Null(_STRINGDATA_.GetData(1012));
			// Index 0 holds the smallest id and the max count is past the end, so rows are ordered
			// by id.
			Assert.Equal(_STRINGDATA_.GetDataList().Min(x => x.id), _STRINGDATA_.GetByIndex(0).id);
			Assert.Null(_STRINGDATA_.GetByIndex(_STRINGDATA_.GetMaxCount()));
			Assert.Equal(new[] { "Warrior", "Mage", "Healer" }, _STRINGDATA_.RangeData(4011, 4013).Select(x => x.pString));
		}

		[Fact]
		public void NamesWithAFilteredCharacterOrAReservedWordAreCaught()
		{
			Assert.True(_STRINGDATA_.IsFilterWord("Al!ce"));
			Assert.False(_STRINGDATA_.IsFilterWord("Alice"));
			Assert.True(_STRINGDATA_.IsReservedWord("TheGMcat"));
			Assert.False(_STRINGDATA_.IsReservedWord("Alice"));
		}

		[Fact]
		public void ColorRowsAreKeyedByIdElementAndRank()
		{
			// Key = id*1000 + element*100 + rank, for example 1001*1000 + 1*100 + 4 = 1001104.
			Assert.Equal("1001A", _COLORDATA_.GetData(1001 * 1000 + 1 * 100 + 4).pSprite);
			Assert.Equal("1001", _COLORDATA_.Range(1001, 1, 3).pSprite);
			// Rank 5 returns the same row as the rank-4 key, so Range does not need an exact key.
			Assert.Equal("1001A", _COLORDATA_.Range(1001, 1, 5).pSprite);
			Assert.Equal("1001H", _COLORDATA_.Range(1001, 2, 5).pSprite);
		}
	}
}
