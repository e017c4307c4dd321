/// <summary>
/// Ad provider types ManageStartApp switches on. Banner type 0, the one it starts with, is the
/// Amazon banner; the fallbacks follow it.
/// </summary>
public static class StartAppConst
{
	public const int BannerTypeInMobi = 1;
	public const int BannerTypeMUG = 2;

	public const int InterstitialAdTypeAppLovin = 0;
	public const int InterstitialAdTypeADC = 1;
	public const int InterstitialAdTypeVUN = 2;
	public const int InterstitialAdTypeMUG = 3;
}
