/*
 * Feeds a typed script to Program.Play and checks the text it writes: the help line, popup titles,
 * scene loads and the final quit.
 */
using System.IO;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheStartPlaysTypedCommands()
	{
		StringWriter output = new StringWriter();
		// Six seconds of waiting reach the question scene, where escape and confirm lead back to
		// the main scene. The last escape and confirm end the game.
		Program.Play(new StringReader(string.Join("\n", "wait", "wait abc", "click GameItem (4)", "show PopUp (Confirm)", "click Button (Confirmar)", "wait 6",
			"show Label (Question)", "key escape", "click Button (Confirmar)", "wait 1", "key escape", "click Button (Confirmar)")), output);
		Assert.Contains("scene loaded: 6-Principal\ncommands: click NAME, key escape, wait SECONDS, show [NAME], quit\ncommands:", output.ToString().Replace("\r", ""));
		Assert.Contains("Label (Title) \"Selecionar Jogo!\"", output.ToString());
		Assert.Contains("scene loaded: 7-PerguntaEvento\nLabel (Question) \"Quem marca o proximo gol?\"\nscene loaded: 6-Principal", output.ToString().Replace("\r", ""));
		Assert.EndsWith("game quit", output.ToString().Trim());
	}
}
