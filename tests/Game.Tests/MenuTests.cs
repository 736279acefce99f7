/*
 * Plays the menu scenes the way a player would. Tests load a scene through Play, tap what the last
 * frame drew by texture path or text, run frames or seconds, and then check the scene reached, the
 * drawn GUI and the save file on disk. Play.Start returns the save folder. Passing that folder
 * back into Play.Start starts a scene with the same save, which is how tests set up progress and
 * read what the menus wrote.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The menu screens, played through the host's scenes and commands.
public class MenuTests
{
	static bool Shows(string content) { return GUI.Drawn.Any(d => d.Content == content); }

	// taps the middle of what the last frame drew under that name, which must be on the 480x320 screen
	static void Tap(string content)
	{
		Rect r = GUI.Drawn.First(d => d.Content == content).ScreenRect;
		Assert.True(new Rect(0, 0, 480, 320).Contains(r.center), content + " is off screen");
		Play.Do(Play.TapOn(content), "frames 2");
	}

	/// <summary>
	/// Reads the save as text from the folder Play.Start returned, so checks see what was written
	/// to disk rather than the in-memory data.
	/// </summary>
	static string Save(string dir) { return File.ReadAllText(Path.Combine(dir, "RSGameData.xml")); }

	[Fact]
	public void SplashWritesOrLoadsTheSaveThenStory()
	{
		// On a first run, Splash writes a fresh save: twenty missions with the first AVAILABLE and
		// the other nineteen LOCKED, a new game, and sound on. It moves to Story after about two
		// seconds: still Splash at 1.9, Story by 2.1.
		string dir = Play.Start("Splash");
		Play.Do("frames 1");
		string xml = Save(dir);
		Assert.Equal(20, Regex.Matches(xml, "<CurrentStatus>").Count);
		Assert.Equal(19, Regex.Matches(xml, "<CurrentStatus>LOCKED").Count);
		Assert.True(xml.IndexOf("<CurrentStatus>AVAILABLE") < xml.IndexOf("<CurrentStatus>LOCKED"));
		Assert.Contains("<isNewGame>true</isNewGame>", xml);
		Assert.Contains("<soundOn>true</soundOn>", xml);
		Play.Do("seconds 1.9");
		Assert.Equal("Splash", Play.Scene);
		Play.Do("seconds 0.2");
		Assert.Equal("Story", Play.Scene);

		// The in-memory data is cleared and the file edited to sound off. Starting Splash again on
		// the same folder then loads that file instead of writing a new one.
		File.WriteAllText(Path.Combine(dir, "RSGameData.xml"), Save(dir).Replace("<soundOn>true", "<soundOn>false"));
		GlobalClass.GameDataAccess = null;
		Play.Start("Splash", dir);
		Play.Do("frames 1");
		Assert.False(GlobalClass.GameDataAccess.soundOn);
	}

	[Fact]
	public void MainMenuButtons()
	{
		string dir = Play.Start("Main Menu");
		Play.Do("frames 2");
		AudioSource music = Camera.main.audio;
		Assert.True(music.isPlaying);
		// In a new game, Continue is drawn grey and tapping it does nothing. The link button
		// prints an open request and the menu stays. The music button stops the camera's music and
		// writes soundOn false to the save at once, and its off version turns both back on.
		Tap("Textures/Main_menu/Continue_Gray_off");
		Tap("Textures/Main_menu/Facebook");
		Assert.Equal("Main Menu", Play.Scene);
		Assert.Contains(Play.Printed, p => p.StartsWith("open: http://www.facebook.com/"));
		Tap("Textures/Main_menu/Music");
		Assert.False(music.isPlaying);
		Assert.Contains("<soundOn>false</soundOn>", Save(dir));
		Tap("Textures/Main_menu/Music_Off");
		Assert.True(music.isPlaying);
		Assert.Contains("<soundOn>true</soundOn>", Save(dir));
		// With isNewGame true, New Game goes straight to the Mission Map without asking.
		Tap("Textures/Main_menu/New Game off");
		Assert.Equal("Mission Map", Play.Scene);

		// with progress: the question window holds the taps, Cancel frees the menu, then OK starts over
		GlobalClass.GameDataAccess.isNewGame = false;
		GlobalClass.SaveGame();
		Play.Start("Main Menu", dir);
		Play.Do("frames 2");
		Tap("Textures/Main_menu/New Game off");
		Assert.True(Shows("Start a new game? Your progress will be lost."));
		Tap("Textures/Main_menu/Credits off");	// inside the window, between OK and Cancel
		Assert.Equal("Main Menu", Play.Scene);
		Assert.True(Shows("Start a new game? Your progress will be lost."));
		// Cancel closes the question window and New Game is drawn in its on state. Tapping New
		// Game again reopens the question, and its OK goes to the map with a new game saved.
		Tap("Textures/Mission_Map/Icons/cancel");
		Assert.False(Shows("Start a new game? Your progress will be lost."));
		Tap("Textures/Main_menu/New Game on");
		Tap("Textures/Mission_Map/Icons/ok");
		Assert.Equal("Mission Map", Play.Scene);
		Assert.Contains("<isNewGame>true</isNewGame>", Save(dir));

		// Continue reloads the save and goes to the story
		GlobalClass.GameDataAccess.isNewGame = false;
		GlobalClass.SaveGame();
		Play.Start("Main Menu", dir);
		Play.Do("frames 2");
		// ActiveMissionID 7 is set only in memory. Continue reloads the save, so the ID returns to
		// the saved 0.
		GlobalClass.GameDataAccess.ActiveMissionID = 7;
		Tap("Textures/Main_menu/Continue off");
		Assert.Equal("Story", Play.Scene);
		Assert.Equal(0, GlobalClass.GameDataAccess.ActiveMissionID);
	}

	[Fact]
	public void CreditsScrollWrapAndReturn()
	{
		Play.Start("Main Menu");
		Play.Do("frames 2");
		Tap("Textures/Main_menu/Credits off");
		Assert.Equal("Credits", Play.Scene);
		// Over 40 seconds the credits text scrolls up more than 700 pixels. By 42 seconds it has
		// wrapped back to within 30 pixels of where it started. The lak button then returns to
		// Main Menu.
		System.Func<float> textY = () => GUI.Drawn.First(d => d.Content.Contains("Royal Sails Ver")).ScreenRect.y;
		Play.Do("frames 1");
		float start = textY();
		Play.Do("seconds 40");
		Assert.True(textY() < start - 700);
		Play.Do("seconds 2");
		Assert.True(textY() > start - 30);
		Tap("Textures/GUI/lak");
		Assert.Equal("Main Menu", Play.Scene);
	}

	[Fact]
	public void StoryShowsIntroOrBriefingScrollsAndStarts()
	{
		string dir = Play.Start("Story");
		Play.Do("frames 1");
		Transform text = GameObject.Find("TextTexture").transform;
		// A new game shows the intro text. Dragging up 150 pixels and running 7 frames moves the
		// text up by 5 units. The tap near the bottom right goes to the map.
		Assert.Equal("missionIntroTex", text.renderer.material.mainTexture.name);
		float y = text.position.y;
		Play.Do("drag 240 250 240 100", "frames 7");
		Assert.Equal(y + 5, text.position.y, 2);
		Play.Do("tap 440 299", "frames 1");
		Assert.Equal("Mission Map", Play.Scene);

		// With progress saved and mission 0 active, Story shows mission I's briefing instead of
		// the intro.
		GlobalClass.GameDataAccess.isNewGame = false;
		GlobalClass.GameDataAccess.ActiveMissionID = 0;
		GlobalClass.SaveGame();
		Play.Start("Story", dir);
		Play.Do("frames 1");
		Assert.Equal("missionITex", GameObject.Find("TextTexture").renderer.material.mainTexture.name);
		Play.Do("tap 440 299", "frames 1");
		Assert.Equal("Mission Map", Play.Scene);
	}

	// the tap commands for the mission icons, in mission order, from the host's objects list
	static string[] Icons()
	{
		// Each objects-list line for a Mission Icon that carries a screen point becomes a tap
		// command at that point.
		return Regex.Matches(Play.Do("objects"), @"Mission Icon.* screen \((\d+),(\d+)\)").Select(m => "tap " + m.Groups[1] + " " + m.Groups[2]).ToArray();
	}

	[Fact]
	public void MissionMapIconsPromptAndButtons()
	{
		Play.Start("Main Menu");
		// Missions[0] is available, Missions[1] completed and Missions[2] made available, so three
		// icons show. The first plays its animation and keeps its number hidden, while the second
		// shows its number, 2.
		GlobalClass.GameDataAccess.Missions[1].CompleteMission();
		GlobalClass.GameDataAccess.Missions[2].CurrentStatus = MissionStatus.AVAILABLE;
		Play.Do("scene Mission Map", "frames 2");
		GameObject[] icons = GameObject.FindGameObjectsWithTag("Mission Icon");
		Assert.Equal(3, icons.Length);
		Assert.True(icons[0].animation.isPlaying);
		Assert.False(icons[0].GetComponent<MissionNumber>().enabled);
		Assert.True(icons[1].GetComponent<MissionNumber>().enabled);
		Assert.True(Shows("2"));
		string backTap = "tap 457 5";

		// In a new game, the first icon's prompt shows its title and goal. The tap at the top
		// right leaves the map in place while the prompt is open, and OK then sends the player to
		// Tutorials instead of the mission.
		Play.Do(Icons()[0], "frames 2");
		Assert.True(Shows("Mission 1") && Shows("Locate and sink three Spanish hulks"));
		Play.Do(backTap, "frames 2");
		Assert.Equal("Mission Map", Play.Scene);
		Tap("Textures/Mission_Map/Icons/ok");
		Assert.Equal("Tutorials", Play.Scene);

		GlobalClass.GameDataAccess.isNewGame = false;
		Play.Do("scene Mission Map", "frames 2");
		// Outside a new game, Cancel closes the third icon's prompt. OK goes to Loading with
		// ActiveMissionID 2, the icon's zero-based position.
		Play.Do(Icons()[2], "frames 2");
		Assert.True(Shows("Mission 3"));
		Tap("Textures/Mission_Map/Icons/cancel");
		Assert.False(Shows("Mission 3"));
		Play.Do(Icons()[2], "frames 2");
		Tap("Textures/Mission_Map/Icons/ok");
		Assert.Equal("Loading", Play.Scene);
		Assert.Equal(2, GlobalClass.GameDataAccess.ActiveMissionID);
		// entries past the 21st keep their own positions as IDs
		for (int i = 21; i <= 23; i++) GlobalClass.GameDataAccess.Missions.Add(new Missions(i, "", Difficulty.HARD, MissionStatus.AVAILABLE, false, new List<Objectives>()));
		Play.Do("scene Mission Map", "frames 2");
		Assert.Equal(22, GameObject.FindGameObjectsWithTag("Mission Icon").Max(g => g.GetComponent<MissionData>().missionID));
		// With no prompt open, the same top-right tap leaves the map for Main Menu.
		Play.Do("scene Mission Map", "frames 2", backTap, "frames 2");
		Assert.Equal("Main Menu", Play.Scene);
	}

	[Fact]
	public void TutorialsPageThenLoading()
	{
		Play.Start("Tutorials");
		Play.Do("frames 1");
		// There are five pages. The left arrow on page one stays put, four right taps reach page
		// five, and a right tap on the last page moves to Loading.
		Assert.True(Shows("Textures/Tutorials/1_tutorial"));
		Tap("Textures/GUI/Arrow_left");
		Assert.True(Shows("Textures/Tutorials/1_tutorial"));
		for (int i = 0; i < 4; i++) Tap("Textures/GUI/Arrow");
		Assert.True(Shows("Textures/Tutorials/5_tutorial"));
		Tap("Textures/GUI/Arrow_left");
		Assert.True(Shows("Textures/Tutorials/4_tutorial"));
		Tap("Textures/GUI/Arrow");
		Assert.Equal("Tutorials", Play.Scene);
		Tap("Textures/GUI/Arrow");
		Assert.Equal("Loading", Play.Scene);
	}

	[Fact]
	public void LoadingShowsTipThenLoadsTheMission()
	{
		string dir = Play.Start("Loading");
		// StartGame sets up the data. The mission at index 1 is then completed and its objectives
		// filled in, so the test can show that Loading clears them.
		GlobalClass.StartGame();
		Missions m = GlobalClass.GameDataAccess.Missions[1];
		m.CompleteMission();
		m.Objectives.ForEach(o => { o.isCompleted = true; o.ItemsCollected = 4; o.CurrentlyDestroyedObjects = 1; });
		GlobalClass.GameDataAccess.ActiveMissionID = 1;
		var loads = new List<string>();
		Engine.SceneLoader = loads.Add; // records the load instead of building the mission scene
		Play.Do("frames 1");
		// A tip label over 20 characters is drawn. Nothing loads before three seconds. At 3.1 the
		// scene for ActiveMissionID 1 loads as Mission_2, the save is rewritten with isNewGame
		// false, and the active mission's objectives are cleared. Three more seconds load nothing
		// else.
		Assert.Contains(GUI.Drawn, d => d.Kind == "label" && d.Content.Length > 20);
		Play.Do("seconds 2.9");
		Assert.Empty(loads);
		Assert.Contains("<isNewGame>true</isNewGame>", Save(dir));
		Play.Do("seconds 0.2");
		Assert.Equal(new[] { "Mission_2" }, loads);
		Assert.Contains("<isNewGame>false</isNewGame>", Save(dir));
		Assert.All(m.Objectives, o => Assert.True(!o.isCompleted && o.ItemsCollected == 0 && o.CurrentlyDestroyedObjects == 0));
		Play.Do("seconds 3");
		Assert.Single(loads);
	}
}
