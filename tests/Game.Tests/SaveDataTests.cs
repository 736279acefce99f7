/*
 * Checks that GlobalClass writes, reads and resets the XML save under
 * Application.persistentDataPath. Each test points that path at a new empty temp directory, so no
 * test reads another test's file. Tests run one at a time because GlobalClass.GameDataAccess and
 * the data path are shared static state.
 */
using System.IO;
using System.Xml.Linq;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The XML save file through GlobalClass.
public class SaveDataTests
{
	static string NewDataDir()
	{
		// A Guid makes the directory name unique to each call.
		string dir = Path.Combine(Path.GetTempPath(), "savetest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		return dir;
	}

	[Fact]
	public void NewGameWritesTwentyMissionsAndLoadsThemBack()
	{
		string dir = NewDataDir();
		Assert.False(GlobalClass.CheckFileExist());
		GlobalClass.StartGame();
		Assert.True(GlobalClass.CheckFileExist());

		XDocument xml = XDocument.Load(Path.Combine(dir, "RSGameData.xml"));
		// Each mission is a "Missions" element nested inside the root's "Missions" element.
		var statuses = xml.Root.Element("Missions").Elements("Missions").Select(m => m.Element("CurrentStatus").Value).ToList();
		Assert.Equal(20, statuses.Count);
		Assert.Equal("AVAILABLE", statuses[0]);
		Assert.All(statuses.Skip(1), s => Assert.Equal("LOCKED", s));
		Assert.Equal("true", xml.Root.Element("isNewGame").Value);

		GlobalClass.GameDataAccess.Missions[1].CurrentStatus = MissionStatus.AVAILABLE;
		GlobalClass.GameDataAccess.isNewGame = false;
		GlobalClass.SaveGame();
		// The in-memory data is cleared so that the values checked next can only come from the
		// saved file.
		GlobalClass.GameDataAccess = null;
		GlobalClass.LoadGame();
		Assert.False(GlobalClass.GameDataAccess.isNewGame);
		Assert.Equal(2, GlobalClass.GameDataAccess.CountMissionStatus(MissionStatus.AVAILABLE));
		Assert.Equal(18, GlobalClass.GameDataAccess.CountMissionStatus(MissionStatus.LOCKED));
		Assert.Equal(0, GlobalClass.GameDataAccess.CountMissionStatus(MissionStatus.COMPLETED));
	}

	[Fact]
	public void SoundChoiceSurvivesNewGameButNotInMemoryReset()
	{
		NewDataDir();
		GlobalClass.StartGame();
		GlobalClass.GameDataAccess.soundOn = false;
		// Calling StartGame again keeps the sound choice, and it survives a load from the file.
		GlobalClass.StartGame();
		Assert.False(GlobalClass.GameDataAccess.soundOn);
		GlobalClass.LoadGame();
		Assert.False(GlobalClass.GameDataAccess.soundOn);

		// StartGameRM resets in memory only: sound goes back to on, and the full 20 missions are
		// there.
		GlobalClass.StartGameRM();
		Assert.True(GlobalClass.GameDataAccess.soundOn);
		Assert.Equal(20, GlobalClass.GameDataAccess.Missions.Count);
	}

	[Fact]
	public void LoadWithoutFileKeepsDataInMemory()
	{
		NewDataDir();
		GlobalClass.StartGameRM();
		GlobalClass.GameDataAccess.ActiveMissionID = 7;
		// In a directory with no save file, LoadGame keeps the in-memory ActiveMissionID of 7.
		GlobalClass.LoadGame();
		Assert.Equal(7, GlobalClass.GameDataAccess.ActiveMissionID);
	}
}
