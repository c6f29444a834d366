///<summary>
///レクタングル広告の表示枠
///</summary>
public class AdRectangle : AdBanner
{
}
