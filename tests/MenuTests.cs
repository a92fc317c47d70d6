using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstLaunchAsGuestOnline()
	{
		Game game = new Game();
		Assert.Contains("[guest_panel]", game.Do("wait 1", "show"));
		game.Do("type guest_player_nickname Jo", "press Okay");
		Assert.Contains("NickName: 3-50", Game.Text("error_message_text").text);
		game.Do("press CloseErrorMessage", "type guest_player_nickname Johnny", "press Okay", "wait 1");
		Assert.Equal("Johnny", Game.Text("corner_player_nickname").text);
		Assert.True(Game.Visible("main_menu"));
		Assert.Equal(32, PlayerPrefs.GetString("CCId").Length);
	}
}
