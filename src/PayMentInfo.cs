/// <summary>
/// One purchase as the platform SDKs take it: the recharge line, who buys, and the text the server
/// gets back with the payment (callbackInfo: "rechargeId|roleId|serverId", no '&amp;' or '=').
/// </summary>
public class PayMentInfo
{
    public TDRecharge CfgRecharge;
    public string productId;
    public string productName;
    public string productDesc;
    public string price;
    public string productCount;
    public string rate;
    public string coinName;
    public string Sku;
    public string serverId;
    public string roleId;
    public string roleName;
    public string level;
    public string callbackInfo;
}
