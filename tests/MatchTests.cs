/*
 * Plays matches in s_game, with the fighters chosen through the "p1" and "p2" prefs, and drives
 * them with held inputs. Tests read state through scr_gameManager.Instance, the fighters' fields
 * and events, the animator clip and the printed sounds. Place moves fighters next to each other,
 * so attacks land without walking.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The match: the fighters' setup, movement, coins and combat.
/// </summary>
public class MatchTests
{
	/// <summary>
	/// Runs one step after loading, and only then reads the Instance.
	/// </summary>
	static scr_gameManager Match(int p1, int p2)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("p1", p1);
		PlayerPrefs.SetInt("p2", p2);
		Host.Load("s_game");
		Host.Play("1");
		return scr_gameManager.Instance;
	}

	static string Clip(scr_entity fighter)
	{
		return fighter.GetComponentInChildren<tk2dSpriteAnimator>().clip;
	}

	[Fact]
	public void BothChosenFightersStandOnTheGroundFacingEachOther()
	{
		scr_gameManager manager = Match(0, 3);
		Host.Play("1");
		scr_entity p1 = manager.player1;
		scr_entity p2 = manager.player2;
		Assert.IsType<scr_freddy>(p1);
		Assert.Equal("ryu(Clone)", p2.gameObject.name);
		// Fighter 0 is scr_freddy and fighter 3 is the ryu prefab. Player 1 starts at x -8 on
		// layer 8 facing right, and player 2 is its mirror at x 8 on layer 9.
		Assert.Equal((new Vector3(-8, -2.5f, -1), 8, 1f), (p1.transform.position, p1.gameObject.layer, p1.transform.localScale.x));
		Assert.Equal((new Vector3(8, -2.5f, -1), 9, -1f), (p2.transform.position, p2.gameObject.layer, p2.transform.localScale.x));
		Assert.True(p1.IsGrounded() && p2.IsGrounded());
		Assert.Equal("Coins: 10", p1.ui.text);
		Assert.Equal("Coins: 10", Play.Find("ui2").GetComponent<tk2dTextMesh>().text);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void FightersWalkTurnJumpAndLand(int fighter, bool doubleJumps)
	{
		scr_entity p1 = Match(fighter, 3).player1;
		int presses = 0;
		p1.aButtonPressed += () => presses++;
		// 30 steps to the right move player 1 from -8 to -6.5, 0.05 a step; 10 steps left then
		// turn it and bring it back 0.5, to -7.
		Host.Play("30 p1Horizontal=1");
		Assert.Equal(-6.5f, p1.transform.position.x, 0.05f);
		Assert.Equal("walk", Clip(p1));
		Host.Play("10 p1Horizontal=-1");
		Assert.Equal(-1, p1.transform.localScale.x);
		Assert.Equal(-7f, p1.transform.position.x, 0.05f);
		Host.Play("1 p1Jump");
		Assert.Equal(("jump", "snd_jump"), (Clip(p1), Play.Sounds()[^1]));
		Host.Play("30");
		Assert.Equal("fall", Clip(p1));
		Assert.False(p1.IsGrounded());
		// A second jump press in mid-air: after 5 steps, only a fighter that double jumps is
		// rising faster than 8.
		Host.Play("1 p1Jump");
		Host.Play("5");
		Assert.Equal(doubleJumps, p1.rigidbody2D.velocity.y > 8);
		Host.Play("200");
		Assert.Equal(("idle", -2.5f), (Clip(p1), p1.transform.position.y));
		// aButtonPressed fires for both jump presses, even the mid-air one that a single-jumping
		// fighter ignores.
		Assert.Equal(2, presses);
	}

	[Fact]
	public void CoinsFallAreTakenAndComeAgain()
	{
		scr_gameManager manager = Match(0, 3);
		GameObject coin = Play.Find("coin(Clone)");
		Assert.InRange(coin.transform.position.x, -6, 6);
		Assert.InRange(coin.transform.position.y, 0, 2);
		// The coin spawns between x -6 and 6 and at a height from 0 to 2, then rests at y -3.25.
		Host.Play("80");
		Assert.Equal(-3.25f, coin.transform.position.y);
		// The second coin comes between 295 and 300 steps after the match's first step.
		Host.Play("215");
		Assert.Equal(1, Play.Count("coin(Clone)"));
		Host.Play("5");
		Assert.Equal(2, Play.Count("coin(Clone)"));

		// Coins count down from 10, so walking right stops once player 1 has taken one, or after
		// 300 steps.
		for (int frame = 0; manager.player1.totalPickUps == 10 && frame < 300; frame++)
			Host.Play("1 p1Horizontal=1");
		Assert.Equal(("Coins: 9", "snd_coin"), (manager.player1.ui.text, Play.Sounds()[^1]));
		Assert.True(coin == null);
		float taken = Time.time;
		while (Play.Count("coin(Clone)") == 1)
			Host.Play("1");
		// With two coins out and one taken, a replacement appears about one second later.
		Assert.Equal(taken + 1, Time.time, 0.02f);
	}

	[Theory]
	[InlineData("p1Horizontal=1", 1)]
	[InlineData("p2Horizontal=-1", 0)]
	public void TakingTheLastCoinWins(string walk, int p1w)
	{
		Engine.Reset();
		Host.Load("s_game");
		Play.Find("gameManager").GetComponent<scr_gameManager>().freddy.totalPickUps = 1;
		// The loop ends once the win screen loads, or after 600 steps. Player 1 taking the coin
		// stores p1w 1, and player 2 taking it stores 0.
		for (int frame = 0; Engine.Level == "s_game" && frame < 600; frame++)
			Host.Play("1 " + walk);
		Assert.Equal("s_win", Engine.Level);
		Assert.Equal(p1w, PlayerPrefs.GetInt("p1w"));
	}

	/// <summary>
	/// Sets a fighter down on the ground at x.
	/// </summary>
	static void Place(scr_entity fighter, float x)
	{
		fighter.transform.position = new Vector3(x, -2.5f, -1);
	}

	[Fact]
	public void APunchKnocksBackAndStunsThenCoolsDown()
	{
		scr_gameManager manager = Match(0, 2);
		scr_entity p1 = manager.player1;
		scr_entity p2 = manager.player2;
		int attacks = 0;
		p1.xButtonPressed += () => attacks++;
		Place(p1, -0.5f);
		Place(p2, 0.5f);
		// Standing 1 apart, the attack plays a swipe, then a punch.
		Host.Play("1 p1Attack");
		Assert.Equal(new[] { "snd_swipe", "snd_punch" }, Play.Sounds()[^2..]);
		// Although player 2 holds left, the stun pushes it right past 0.6.
		Host.Play("6 p2Horizontal=-1");
		Assert.True(p2.IsStunned());
		Assert.NotNull(p2.transform.FindChild("stunFX(Clone)"));
		Assert.True(p2.transform.position.x > 0.6f && p2.rigidbody2D.velocity.x > 0);
		Host.Play("12 p2Horizontal=-1");
		float x = p2.transform.position.x;
		Host.Play("10 p2Horizontal=-1");
		Assert.False(p2.IsStunned());
		Assert.True(p2.transform.position.x < x);
		Assert.Equal(1, attacks);

		Place(p2, 0.5f);
		// A press within the cooldown still raises xButtonPressed, but plays no second swipe.
		Host.Play("1 p1Attack");
		Assert.Equal(2, attacks);
		Assert.Single(System.Array.FindAll(Play.Sounds(), s => s == "snd_swipe"));
		Host.Play("20");
		// About 50 steps after the first punch, an attack lands again.
		Host.Play("1 p1Attack");
		Assert.Equal(2, System.Array.FindAll(Play.Sounds(), s => s == "snd_punch").Length);
	}

	[Fact]
	public void ABlockedPunchMovesNobody()
	{
		scr_gameManager manager = Match(0, 2);
		int blocks = 0;
		manager.player2.bButtonPressed += () => blocks++;
		Place(manager.player1, -0.5f);
		Place(manager.player2, 0.5f);
		// Block is held for 2 steps before the punch, and for 13 in all; bButtonPressed fires on
		// each of those steps.
		Host.Play("2 p2Block");
		Host.Play("1 p2Block p1Attack");
		Host.Play("10 p2Block");
		Assert.Equal(new[] { "snd_swipe", "snd_block" }, Play.Sounds()[^2..]);
		Assert.Equal(("block", 0.5f), (Clip(manager.player2), manager.player2.transform.position.x));
		Assert.False(manager.player2.IsStunned());
		Assert.Equal(13, blocks);
	}

	[Fact]
	public void AnAirKickWaitsForALandingFromAFallThenComesOnceAJump()
	{
		scr_entity p1 = Match(0, 2).player1;
		Host.Play("1 p1Jump");
		Host.Play("30");
		// This first air attack comes from a jump made right after the match's first step, and no
		// kick comes from it.
		Host.Play("1 p1Attack");
		Assert.Equal("fall", Clip(p1));
		Host.Play("200");
		Host.Play("1 p1Jump");
		Host.Play("30");
		Host.Play("1 p1Attack");
		Assert.Equal(("airkick", "snd_swipe"), (Clip(p1), Play.Sounds()[^1]));
		Host.Play("20");
		// A second attack in the same jump gives nothing: the whole test plays one swipe.
		Host.Play("1 p1Attack");
		Assert.Equal("fall", Clip(p1));
		Assert.Single(System.Array.FindAll(Play.Sounds(), s => s == "snd_swipe"));
	}

	[Fact]
	public void OnlyAFighterWhoHasTakenAsManyCoinsDropsOneWhenHit()
	{
		scr_gameManager manager = Match(0, 2);
		scr_entity p1 = manager.player1;
		scr_entity p2 = manager.player2;
		while (p1.totalPickUps == 10)
			Host.Play("1 p1Horizontal=1");
		Place(p2, p1.transform.position.x + 1);
		// Player 2 has taken no coin, so the hit drops none and its count stays at 10.
		Host.Play("1 p1Attack");
		Assert.Equal(("snd_punch", "Coins: 10"), (Play.Sounds()[^1], p2.ui.text));
		Assert.Equal(0, Play.Count("coin(Clone)"));

		Host.Play("40");
		Place(p2, p1.transform.position.x + 1);
		// Setting the bar to 0.5 first shows that the hit sets it to GetHealthPrec.
		p1.healthbar.transform.localScale = new Vector3(0.5f, 1, 1);
		Host.Play("1 p2Attack");
		Assert.Equal("Coins: 10", p1.ui.text);
		Assert.Equal(p1.GetHealthPrec(), p1.healthbar.transform.localScale.x);
		Assert.Same(p1.transform, p1.healthbar.transform.root);
		GameObject coin = Play.Find("coin(Clone)");
		// Player 1 had taken one coin, so it gives it back, and the coin appears about 3 above
		// player 1.
		Assert.Equal(p1.transform.position.y + 3, coin.transform.position.y, 0.5f);
		Host.Play("1");
		// Moving player 2 onto the dropped coin lets it take the coin, going from 10 to 9.
		p2.transform.position = coin.transform.position;
		Host.Play("1");
		Assert.Equal("Coins: 9", p2.ui.text);
	}
}
