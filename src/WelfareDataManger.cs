/// <summary>
/// Welfare figures shared between panels: the sign-in vouchers this month's sign-in reward gives
/// (signVoucher) and how many of them are already taken today (signVoucherGet).
/// </summary>
public class WelfareDataManger
{
    private static WelfareDataManger s_singleton;

    public static int signVoucher;
    public static int signVoucherGet;

    public static WelfareDataManger singleton
    {
        get
        {
            if (s_singleton == null)
            {
                s_singleton = new WelfareDataManger();
            }
            return s_singleton;
        }
    }
}
