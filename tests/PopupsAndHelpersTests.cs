/*
 * Drives popups and helper classes through the GameTest base. It clicks buttons, presses keys and
 * reads label texts and sprite names, then checks what reached the engine, the stubbed Facebook
 * API, PlayerPrefs or disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupsAndHelpersTests : GameTest
{
	[Fact]
	public void EscapeAsksToLeaveTheGame_CancelarCloses_ConfirmarQuits()
	{
		Engine.PressKey(KeyCode.Escape);
		Assert.Equal("Sair do Jogo!", Text("Label (Title)"));
		// Cancel must close the confirm popup without quitting, so the next Exit click opens a new
		// confirmation.
		Click("Button (Cancelar)");
		Assert.Null(Find("PopUp (Confirm)"));
		Click("Button (Exit)");
		Confirm("Sair do Jogo!");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SharingPostsTheScreenToFacebook_AfterACancel_AndACancelOrAFailedPostSaysSo()
	{
		Click("Button (Share)");
		Click("Button (Cancelar)");
		Assert.Null(Find("PopUp (Confirm)"));
		Click("Button (Share)");
		Confirm("Compartilhar!");
		Assert.Equal("me/photos", FB.lastQuery);
		// The uploaded image must begin with the PNG signature, so the captured screen was encoded
		// as PNG before posting.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, FB.lastForm.files["image"].data.Take(4));
		Assert.StartsWith("#BoladaMix", FB.lastForm.fields["message"]);
		Assert.Equal("Sucesso!", Text("Label (Title)"));
		Click("Button (Confirmar)");
		Assert.Null(Find("PopUp (Alert)"));

		// A share cancelled after confirming is reported in its own alert rather than closing
		// silently.
		Click("Button (Share)");
		Click("Button (Cancelar)");
		Confirm("Cancelado! (011)");

		// Forcing an API error makes the post fail, and the alert reports it under a different
		// code from the cancel.
		FB.apiError = "falhou";
		Click("Button (Share)");
		Confirm("Compartilhar!");
		FB.apiError = null;
		Assert.Equal("Erro! (020)", Text("Label (Title)"));
	}

	[Fact]
	public void FakePerguntasLoadsTheSceneOfItsType()
	{
		Click("Button (Conhecimento)");
		Assert.Equal("8-PerguntaConhecimento", Engine.scene);
	}

	[Fact]
	public void FileUtilSavesAPictureAndReadsItBack()
	{
		// Points the save folder at a new, empty temporary directory so the file written below
		// cannot clash with others.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		FileUtil.SaveTextureToFile(new Texture2D(4, 3, TextureFormat.RGB24, false), "100000000000001");
		Texture2D picture = FileUtil.ReadFileToTexture("100000000000001");
		Assert.Equal((4, 3), (picture.width, picture.height));
	}

	[Fact]
	public void ScoreboardShowsTheScoreAndTheBallsLeft()
	{
		PlayerPrefs.SetInt("PlayerScore", 70);
		PlayerPrefs.SetInt("BetBallsAvailable", 3);
		Application.LoadLevel("6-Principal");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("[1FB864]70[-]", Text("Label (Current score)"));
		// There are ten ball icons in all. With 3 balls left, the first 7 are disabled and the
		// last 3 are enabled.
		Assert.Equal(Enumerable.Repeat("ball-disable-icon", 7).Concat(Enumerable.Repeat("ball-icon", 3)), Balls());
	}

	[Fact]
	public void ScoreboardManagerShowsAGamesScoreboard()
	{
		Find("Scoreboard").GetComponent<ScoreboardManager>().ShowScoreboard(new Dictionary<string, object> {
			["id"] = 4L, ["time_A_pais"] = "Chile", ["time_B_pais"] = "Australia", ["time_A_placar"] = 1L, ["time_B_placar"] = 0L, ["pontos"] = "40", ["chances"] = 8L });
		GameObject game = Find("CurrentGameScore");
		Assert.Equal(("flag-chile", "flag-australia"), (SpriteName(game, "Sprite (FlagTeamA)"), SpriteName(game, "Sprite (FlagTeamB)")));
		Assert.Equal(("1", "0"), (Text(game, "Label (ScoreTeamA)"), Text(game, "Label (ScoreTeamB)")));
		Assert.Equal("[1FB864]40[-]", Text("Label (Current score)"));
		// Here the balls come from the game's chances: 8 of 10 are enabled, leaving 2 disabled.
		// The score comes from the string in pontos.
		Assert.Equal(Enumerable.Repeat("ball-disable-icon", 2).Concat(Enumerable.Repeat("ball-icon", 8)), Balls());
	}

	[Fact]
	public void RankingListsAHundredFriendsInAlternatingColours()
	{
		Transform ranking = Find("Ranking").transform;
		Assert.Equal(100, ranking.childCount);
		Assert.Equal(("1", "Test User 1"), (Text(ranking.GetChild(0).gameObject, "Label (Position)"), Text(ranking.GetChild(0).gameObject, "Label (Name player)")));
		Assert.Equal("100", Text(ranking.GetChild(99).gameObject, "Label (Position)"));
		// Rows alternate their background sprite, starting with dark on the first row.
		Assert.Equal(new[] { "square-dark-green", "square-medium-green", "square-dark-green" },
			Enumerable.Range(0, 3).Select(i => SpriteName(ranking.GetChild(i).gameObject, "Sprite (square-dark-green)")));
	}
}
