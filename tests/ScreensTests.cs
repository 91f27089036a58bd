/*
 * Loads each screen through Play.Level or Host.Load and drives it with held inputs. Progress is
 * checked through Engine.Level, object positions, printed sounds and level loads. The idle tests
 * count title loads from the printed lines, so they can tell a reload from the first load.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The title, the idle reset, the input check, the character select and the win screen.
/// </summary>
public class ScreensTests
{
	[Theory]
	[InlineData("p1Start")]
	[InlineData("p2Start")]
	public void TitleLandsTheLogoAndStartsOnceItHasLanded(string start)
	{
		Play.Level("s_title");
		// Start on the first step does nothing: the logo is still at y 10, and holding start for
		// 60 more steps stays on the title.
		Host.Play("1 " + start);
		Assert.Equal(new Vector3(0, 10, 0), Play.Find("logo").transform.position);
		Host.Play("60 " + start);
		Assert.Equal("s_title", Engine.Level);
		// The logo lands by step 74, after which the glitter, music and "kwe" sounds have played
		// in that order.
		Host.Play("13");
		Assert.Equal(Vector3.zero, Play.Find("logo").transform.position);
		Assert.Equal(new[] { "snd_glitter", "music", "snd_kwe" }, Play.Sounds());
		Host.Play("20");
		Assert.Equal(new Vector3(0.09f, -4.5f, 0), Play.Find("btn_start").transform.position);
		Assert.Equal(new Vector3(0, -8, 0), Play.Find("chars").transform.position);
		Host.Play("1 " + start);
		Assert.Equal("s_select", Engine.Level);
	}

	static int TitleLoads()
	{
		// Each title load prints one line ending in "level: s_title".
		return Engine.Printed.FindAll(l => l.EndsWith("level: s_title")).Count;
	}

	[Fact]
	public void IdleTitleReloadsAfterThirtySecondsWithoutCountedInput()
	{
		Play.Level("s_title");
		// Start held before the logo lands doesn't reset the idle count: the reload comes between
		// step 1798 and step 1802.
		Host.Play("60 p1Start");
		Host.Play("1738");
		Assert.Equal(1, TitleLoads());
		Host.Play("4");
		Assert.Equal(2, TitleLoads());
		Assert.Single(Object.FindSceneObjectsOfType(typeof(scr_resetTimer)));

		Host.Play("1200");
		// One input after the reload restarts the count, so no reload comes in the following 1795
		// steps; it comes within 10 more.
		Host.Play("1 p2Horizontal=1");
		Host.Play("1795");
		Assert.Equal(2, TitleLoads());
		Host.Play("10");
		Assert.Equal(3, TitleLoads());
	}

	[Fact]
	public void IdleSelectGoesBackToTheTitle()
	{
		Play.Level("s_title");
		Host.Play("80");
		Host.Play("1 p1Start");
		Host.Play("1 p1Horizontal=1");
		// The last input is the horizontal press, and 1795 steps after it the select screen is
		// still shown.
		Host.Play("1795");
		Assert.Equal("s_select", Engine.Level);
		Host.Play("10");
		Assert.Equal("s_title", Engine.Level);
		Assert.Single(Object.FindSceneObjectsOfType(typeof(scr_resetTimer)));
	}

	[Fact]
	public void InputCheckIsGreenWhileStartIsHeld()
	{
		Play.Level("s_inputTest");
		Camera camera = Play.Find("camera").GetComponent<Camera>();
		Host.Play("1 p1Start");
		Assert.Equal(Color.green, camera.backgroundColor);
		Host.Play("1");
		Assert.Equal(Color.red, camera.backgroundColor);
	}

	[Fact]
	public void SelectCyclesTheFightersAndStartsTheMatchOnceBothHaveChosen()
	{
		Play.Level("s_select");
		Host.Play("1");
		scr_select select = Play.Find("camera").GetComponent<scr_select>();
		// The displays are scaled 16, with player 2's mirrored at -16.
		Assert.Equal((new Vector3(-4, 0, 0), 16f), (select.p1_current_fighter.transform.position, select.p1_current_fighter.transform.localScale.x));
		Assert.Equal((new Vector3(4, 0, 0), -16f), (select.p2_current_fighter.transform.position, select.p2_current_fighter.transform.localScale.x));
		Assert.Equal("plumber(Clone)", select.p2_current_fighter.name);
		foreach (string expected in new[] { "plumber", "snake", "ryu", "freddy" })
		{
			// 20 steps of holding right move player 1 on by only one fighter; four moves come back
			// round to freddy.
			Host.Play("20 p1Horizontal=1");
			Host.Play("1");
			Assert.Equal(expected + "(Clone)", select.p1_current_fighter.name);
		}
		// Starting on plumber, player 2 goes left twice and lands on index 3.
		Host.Play("1 p2Horizontal=-1");
		Host.Play("1");
		Host.Play("1 p2Horizontal=-1");
		Assert.Equal(3, select.p2ChosenFighter);
		// Each move replaces the displayed fighter, so only two clones exist; 4 moves plus 2 moves
		// give 6 marker sounds.
		Assert.Equal(2, Engine.objects.FindAll(o => o.name.EndsWith("(Clone)")).Count);
		Assert.Equal(6, System.Array.FindAll(Play.Sounds(), s => s == "snd_movemarker").Length);

		Host.Play("1 p1Jump");
		Assert.Equal(0, PlayerPrefs.GetInt("p1"));
		Assert.Equal("snd_selecthero", Play.Sounds()[^1]);
		// Once player 1 has chosen, moving doesn't change its choice.
		Host.Play("1 p1Horizontal=-1");
		Assert.Equal(0, select.p1ChosenFighter);
		Host.Play("1 p2Jump");
		Assert.Equal(3, PlayerPrefs.GetInt("p2"));
		// The match loads between 89 and 91 steps after the second choice.
		Host.Play("88");
		Assert.Equal("s_select", Engine.Level);
		Host.Play("3");
		Assert.Equal("s_game", Engine.Level);
	}

	[Theory]
	[InlineData(1, "p1", 2, "p1_won_nr", "snake")]
	[InlineData(0, "p2", 3, "p2_won_nr", "ryu")]
	public void WinSlidesTheWinnerInAndStartReturnsToTheTitle(int p1w, string player, int fighter, string number, string fighterName)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("p1w", p1w);
		PlayerPrefs.SetInt(player, fighter);
		Host.Load("s_win");
		// Start held while the winner slides in is ignored; by then the winner's number and
		// fighter have arrived and "pow" has played twice.
		Host.Play("60 p1Start");
		Assert.Equal("s_win", Engine.Level);
		Assert.Equal(Vector3.zero, Play.Find(number).transform.position);
		Assert.Equal(new Vector3(-3, -1, 0), Play.Find(fighterName).transform.position);
		Assert.Equal(new[] { "snd_pow", "snd_pow" }, Play.Sounds());
		Host.Play("15");
		Assert.Equal(3, Play.Sounds().Length);
		Host.Play("1 p1Start");
		Assert.Equal("s_title", Engine.Level);
	}
}
