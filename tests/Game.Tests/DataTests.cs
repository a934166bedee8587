using System;
using System.IO;
using Core;
using Managers;
using MMO.Client.Unity;
using UI;
using Utils;
using Xunit;

namespace Game.Tests
{
	/// <summary>Rules of the static data, the local storage, the settings and the texts.</summary>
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
			Assert.Equal(7, new LocalStorageImpl().LoadStruct("DataTests.None", new GameSettings.SettingsData { m_region = 7 }).m_region);
		}

		[Fact]
		public void SettingsAreSavedAndTheEnvironmentFlagTellsItsChanges()
		{
			// Nothing stored: the defaults.
			Assert.Equal(2, GameSettings.SettingsDataStorage.m_renderQuality);
			Assert.Equal(0, GameSettings.SettingsDataStorage.m_additionalEnvironment);

			GameSettings.SaveSetting(d => { d.m_additionalEnvironment = 1; return d; });
			Assert.Equal(1, GameSettings.SettingsDataStorage.m_additionalEnvironment);
			Assert.Equal(2, GameSettings.SettingsDataStorage.m_renderQuality);
			GameSettings.ApplyAdditionalEnviroment();
			Assert.False(GameSettings.AdditionalEnviromentIsOn);

			string told = "";
			Action<bool> listener = on => told += on ? "on;" : "off;";
			GameSettings.onAdditionalEnviromentChanged += listener;
			try
			{
				GameSettings.ApplyAdditionalEnviroment();
				GameSettings.SaveSetting(d => { d.m_additionalEnvironment = 0; return d; });
				GameSettings.ApplyAdditionalEnviroment();
				GameSettings.ApplyAdditionalEnviroment();
			}
			finally
			{
				GameSettings.onAdditionalEnviromentChanged -= listener;
			}
			Assert.Equal("on;", told);
			Assert.True(GameSettings.AdditionalEnviromentIsOn);
		}

		[Fact]
		public void AKeyWithNoTextShowsTheKey()
		{
			Assert.Equal("NO.SUCH.KEY", LocalizedText.GetText("NO.SUCH.KEY"));
		}

		[Fact]
		public void MoneyAndTimeAreFormatted()
		{
			Assert.Equal("0", TextUtils.MoneyFormat(0));
			Assert.Equal("999", TextUtils.MoneyFormat(999));
			Assert.Equal("25 000", TextUtils.MoneyFormat(25000));
			Assert.Equal("1 234 567", TextUtils.MoneyFormat(1234567));
			Assert.Equal("00:00:00", TimeUtils.Time2Str(-5));
			Assert.Equal("00:00:59", TimeUtils.Time2Str(59));
			Assert.Equal("01:02:05", TimeUtils.Time2Str(3725));
			Assert.Equal("100:00:00", TimeUtils.Time2Str(360000));
		}
	}
}
