/*
 * Checks the level table read from StaticDb.json, a settings struct saved through
 * LocaleStorage.Instance and read back by new LocalStorageImpl instances, and the fallback of
 * LocalizedText to the key itself.
 */
using Core;
using Managers;
using MMO.Client.Unity;
using UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Rules of the static data, the local storage and the texts.</summary>
	public class DataTests : ClientTest
	{
		[Fact]
		public void LevelIsTheLastReachedLevelUpOfTheDataFile()
		{
			// StaticDb.json: 1 Recruit from 0 xp, 2 Private from 100, 3 Sergeant from 300.
			Core.Game game = Core.Game.Instance;
			Assert.Equal(1, game.Xp2Level(99));
			Assert.Equal(2, game.Xp2Level(100));
			Assert.Equal(3, game.Xp2Level(5000));
			// Negative xp falls below every threshold yet still names the first level, Recruit.
			Assert.Equal("Recruit", game.Xp2LevelName(-1));
			Assert.Equal("Private", game.Xp2LevelName(299));
			Assert.Equal("Sergeant", game.Xp2LevelName(300));
		}

		[Fact]
		public void StoredStructSurvivesANewStorageInstance()
		{
			GameSettings.SettingsData data = new GameSettings.SettingsData { m_host = "127.0.0.1:5055", m_sound = 1 };
			LocaleStorage.Instance.SaveStruct("DataTests", data);

			GameSettings.SettingsData loaded = new LocalStorageImpl().LoadStruct("DataTests", default(GameSettings.SettingsData));
			Assert.Equal("127.0.0.1:5055", loaded.m_host);
			Assert.Equal(1, loaded.m_sound);
			// A key that was never saved returns the default passed in, so its m_region stays 7.
			Assert.Equal(7, new LocalStorageImpl().LoadStruct("DataTests.None", new GameSettings.SettingsData { m_region = 7 }).m_region);
		}

		[Fact]
		public void AKeyWithNoTextShowsTheKey()
		{
			Assert.Equal("NO.SUCH.KEY", LocalizedText.GetText("NO.SUCH.KEY"));
		}
	}
}
