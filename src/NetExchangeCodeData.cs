// 兑奖码
public class NetExchangeCodeData
{
    /* ############################## Network ############################## */


    // 兑换码使用
    public static void SndExchangeCode(string exchange_code)
    {
        // Sends the entered exchange code to the server as a player use-exchange-code request.
        NetLayer.Send(new tos_player_use_exchange_code()
        {
            exchange_code = exchange_code
        });
    }

}
