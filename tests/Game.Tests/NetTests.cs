/*
 * Checks that server messages in either form reach the handlers that update the hall. One form is
 * send with a toc message name; the other is json with typ and key. It also checks that an error
 * message reaches only the callback of the request with the same sid.
 */
using Xunit;

public partial class JobTests
{
    [Fact]
    public void N1_PushedMessageReachesItsPrivateHandler()
    {
        game.Push("send toc_player_rename {\"name\":\"Renamed\"}");
        Assert.True(game.Until(() => game.Ui(Hall + "/playerinfo").Contains("name text=\"Renamed\"")));
    }

    [Fact]
    public void N2_JsonMessageReachesItsHandler()
    {
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"coin\",\"val\":500}}");
        Assert.True(game.Until(() => game.Ui(Hall + "/money").Contains("coin text=\"500\"")));
    }

    [Fact]
    public void N3_ErrorMessageReachesTheCallbackOfTheRequestWithItsSid()
    {
        int failed = 0;
        var request = new tos_player_rename { name = "x" };
        NetLayer.Send(request, e => failed = e.err_code);
        // An error whose sid is one above the request's must leave the callback unrun, so failed
        // stays 0.
        game.Push("send toc_player_err_msg {\"err_code\":7,\"sid\":" + (request.sid + 1) + "}");
        game.Count("none");
        Assert.Equal(0, failed);
        game.Push("send toc_player_err_msg {\"err_code\":7,\"sid\":" + request.sid + "}");
        Assert.True(game.Until(() => failed == 7));
    }
}
