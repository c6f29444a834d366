///<summary>
///ステージの広告(メニューのハーフバナーと同じく、読み込まれたシーンのもの)
///</summary>
public class AdGame : AdHalfBannerMenu
{
}
